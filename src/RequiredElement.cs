/*
 * Shows the goal element sprite named type_ followed by the element type.
 */
using UnityEngine;

public class RequiredElement : MonoBehaviour {

	public tk2dSprite sprite;

	void Start() {

	}

	public void setSprite(int type)
		{
		sprite.SetSprite("type_"+type.ToString());
		}
}
