/*
 * Rating star that switches its sprite between a filled and an empty image; index is a plain
 * settable value for callers.
 */
using UnityEngine;

public class RateStar : MonoBehaviour {

	public tk2dSprite starSprite;

	public int index{ get; set;}

	void Start () {
	
	}

	public void setFullStar()
		{
		starSprite.SetSprite("starLevelCompleted");
		}

	public void setEmptyStar()
		{
		starSprite.SetSprite("stars_empty");
		}
}
