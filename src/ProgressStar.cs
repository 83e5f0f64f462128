/*
 * Shows a collected star: plays the star sound, enables the full sprite and tweens it to unit
 * scale elastically.
 */
using UnityEngine;
using Holoville.HOTween;

public class ProgressStar : MonoBehaviour {
	public tk2dSprite fullStar;

	void Start () {
	
	}

	public void showFullStar () {
		AudioManager.instance.playStarAchivied();
		fullStar.gameObject.SetActive(true);
		TweenParms tp = new TweenParms();
		tp.Prop("localScale", new Vector3(1, 1, 1));
		tp.Ease(EaseType.EaseOutElastic);
		HOTween.To(fullStar.transform, 0.7f, tp);
	}
}
