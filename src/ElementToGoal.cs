/*
 * One goal icon on the upper panel, showing the piece sprite, "collected / goal" text and a done
 * mark. Two counters run side by side: previewCollectedCount grows when a piece starts flying and
 * can set done early, while collectedCount grows on arrival, updates the text and pops in the done
 * sprite.
 */
using Holoville.HOTween;
using UnityEngine;

public class ElementToGoal : MonoBehaviour {

	public tk2dSprite elementSprite;
	public tk2dTextMesh goalText;
	public tk2dSprite doneSprite;

	public int collectedCount { get; set; }
	public int countToGoal { get; set; }
	public int elementType { get; set; }
	public bool done { get; set; }
	public int previewCollectedCount { get; set; }

	void Start() {
		done = false;
		// E.g. "0 / 10" before anything is collected.
		goalText.text = collectedCount + " / " + countToGoal;
	}

	public void setSprite(int type) {
		elementType = type;
		elementSprite.SetSprite("type_" + type);
	}

	/// <summary>
	/// The text is not capped: 8 + 3 against 10 shows "11 / 10" and marks done.
	/// </summary>
	public void updateGoalCount(int count) {
		collectedCount+= count;
		goalText.text = collectedCount + " / " + countToGoal;
		if (collectedCount >= countToGoal) {
			done = true;
			showDoneSprite();
		}
	}

	/// <summary>
	/// Shows the given count and the "uncompleted" mark with the same pop-in.
	/// </summary>
	public void setFailed(int count) {
		goalText.text = count + " / " + countToGoal;
		doneSprite.SetSprite("uncompleted");
		showDoneSprite();
	}

	public void addPreviewCollectedCount(int count) {
		previewCollectedCount+= count;
		if (previewCollectedCount >= countToGoal) {
			done = true;
		}
	}

	/// <summary>
	/// Grows the mark to full scale over 0.5 s with a slight overshoot.
	/// </summary>
	void showDoneSprite() {
		TweenParms param = new TweenParms();
		param.Prop("localScale", new Vector3(1, 1, 1));
		param.Ease(EaseType.EaseOutBack);

		HOTween.To(doneSprite.transform, 0.5f, param);
	}
	// Update is called once per frame
	void Update() {
	}
}
