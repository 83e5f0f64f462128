/*
 * Places a player marker 0.8 units above the current level's selector on the map and keeps it
 * moving with map scrolls. The selector position comes from getLevelSelectorPosition on
 * MapControllerN.instance. If a new level was just unlocked, the marker starts at the previous
 * level and moves to the current one after 0.6 s, clearing the flag. MapController.moveMap calls
 * scrollImages with its own distance and direction.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UserImageController : MonoBehaviour{

	private static UserImageController _instance;
	public static UserImageController instance {
		get { return _instance; }
	}

	/// <summary>
	/// Marker objects; moveMyImagesToNextLevel moves only the first one.
	/// </summary>
	List<GameObject> images = new List<GameObject>();

	void Awake (){
		_instance = this;
	}

	void Start(){
		addMyImages ();
	}

	void addMyImages(){
		GameObject imageObj = (GameObject)Instantiate(Resources.Load("Prefabs/Map/userImage"));
		images.Add(imageObj);
		Vector3 levelPos;

		if (GameDataController.instance.newLevelUnlocked) {
			levelPos = MapControllerN.instance.getLevelSelectorPosition (GameDataController.instance.curLevel - 1);
			// The delay keeps the marker at the old level briefly before it moves on.
			Invoke ("moveMyImagesToNextLevel", 0.6f);

		} else {
			levelPos = MapControllerN.instance.getLevelSelectorPosition (GameDataController.instance.curLevel);
		}

		// Placed at z 10 here; every later tween sets z to -5.
		imageObj.transform.localPosition = new Vector3 (levelPos.x, levelPos.y + 0.8f, 10f);

	}

	public void scrollImages(float distance, bool down){
		for (int i=0; i<images.Count; i++) {
			TweenParms tParms = new TweenParms();

			if(down){
				// Keeps x and shifts y by the same distance as the tiles, animated over 0.3 s.
				tParms.Prop("localPosition", new Vector3(images[i].transform.localPosition.x, images[i].transform.localPosition.y - distance, -5));
			}else{
				tParms.Prop("localPosition", new Vector3(images[i].transform.localPosition.x, images[i].transform.localPosition.y + distance, -5));
			}
			tParms.Ease(EaseType.Linear);
			tParms.Delay(0);
			HOTween.To(images[i].transform, 0.3f, tParms);
		}
	}

	public void moveMyImagesToNextLevel(){
		// Cleared so the next addMyImages call places the marker directly at the current level.
		GameDataController.instance.newLevelUnlocked = false;
		Vector3 levelPos = MapControllerN.instance.getLevelSelectorPosition (GameDataController.instance.curLevel);

		TweenParms tParms = new TweenParms();
		
		tParms.Prop("localPosition", new Vector3(levelPos.x, levelPos.y + 0.8f, -5));
		tParms.Ease(EaseType.Linear);
		tParms.Delay(0.1f);
		HOTween.To(images[0].transform, 0.8f, tParms);
	}
}
