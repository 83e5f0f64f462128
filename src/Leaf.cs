/*
 * Gives the leaf sprite a random Z rotation of 10 to 359 degrees at start.
 */
using UnityEngine;

public class Leaf : MonoBehaviour
{
	public tk2dSprite leafSprite;
	
	void Start ()
	{
		leafSprite.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(10, 360)));
	}
	
	void Update ()
	{
		
	}
}
