/*
 * Draws the level's star progress bar as a singleton. On Start it places three stars along the
 * panel from LevelData's thresholds, and moveProgress tweens the fill's x scale as elements are
 * collected.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class ProgressBar : MonoBehaviour {
	public tk2dSprite progressPanel;
	public tk2dSprite progressSprite;

	private static ProgressBar _instance;
	List<ProgressStar> startsList = new List<ProgressStar>();

	public static ProgressBar instance {
		get {
			return _instance;
		}
	}

	void Awake () {
		_instance = this;
	}

	void Start () {
		addStarts();
	}

	void addStarts () {
		float progressPoint = 0;
		float starPosX = 0;
		int starCount = 0;
		for (int i = 0; i < 3; i++) {
			switch (i) {
			case 0:
				starCount = LevelData.instance.oneStarCount;
				break;
			case 1:
				starCount = LevelData.instance.twoStarCount;
				break;
			case 2:
				starCount = LevelData.instance.threeStarCount;
				break;
			}
			// Positions are scaled so the three-star threshold sits at 1/1.2 of the bar;
			// thresholds 20 and 50 give 20*100/60 = 33.3% and 83.3% of the panel width.
			progressPoint = starCount * 100f / (LevelData.instance.threeStarCount * 1.2f);
			starPosX = progressPanel.GetBounds().size.x * progressPoint / 100;
			GameObject newStar = (GameObject)Instantiate(Resources.Load("Prefabs/progressStar"));
			newStar.transform.parent = progressPanel.transform.parent.transform;
			newStar.transform.localPosition = new Vector3(starPosX, 0, -0.03f);
			newStar.transform.localScale = new Vector3(1, 1, 1);
			startsList.Add(newStar.GetComponent<ProgressStar>());
		}
	}

	public void moveProgress (int count) {
		float scaleXPoint = count * 100f / (LevelData.instance.threeStarCount * 1.2f) / 100;
		// Fill scale is count/(threeStarCount*1.2); once it reaches 1 the bar is left at its last
		// value rather than overfilled.
		if (scaleXPoint >= 1)
			return;
		TweenParms tp = new TweenParms();
		tp.Prop("localScale", new Vector3(scaleXPoint, 1, 1));
		tp.Ease(EaseType.Linear);
		HOTween.To(progressSprite.transform, 0.3f, tp);
	}

	/// <summary>
	/// starNumber is 1-based, from 1 to 3.
	/// </summary>
	public void showStar (int starNumber) {
		startsList[starNumber - 1].showFullStar();
	}

	public Vector3 getProgressBarPos () {
		return progressPanel.transform.localPosition;
	}
	
	void Update () {
	
	}
}
