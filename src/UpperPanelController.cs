/*
 * Runs the upper game panel as a singleton: it builds one goal widget per LevelData goal, shows
 * the moves left, and tracks collected counts, stars and score. Two tallies run side by side. A
 * preview count decides when every goal is done and signals MatrixController, while the real
 * collected count drives ProgressBar stars and score.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpperPanelController : MonoBehaviour {
	public int allElementsCount {
		get;
		set;
	}

	public int score {
		get;
		set;
	}
	public tk2dTextMesh movesCountLabel;
	List<ElementToGoal> elementsToGoalList = new List<ElementToGoal>();

	int collectedElementsCount;
	[HideInInspector]
	public int starsAchiviedCount;
	
	int previewCollectedCount;
	[HideInInspector]
	public int previewStarsCount;
	
	bool _collectedAll;
	public bool collectedAll {
		get {
			return _collectedAll;
		}
	}

	private static UpperPanelController _instance;

	public static UpperPanelController instance {
		get {
			return _instance;
		}
	}

	void Awake () {
		_instance = this;
		allElementsCount = 0;
		collectedElementsCount = 0;
	}
	
	void Start () {
		score = 0;
		addElemestToGoal();
		setMovesCount(LevelData.instance.movesCount);
	}


	void addElemestToGoal () {
		// Goal widgets start at (-0.9, -0.7) and step 1.2 units right, so the third sits at x =
		// 1.5.
		float pointX = -0.9f, pointY = -0.7f;
		for (int i = 0; i < LevelData.instance.getGoalElementsCount(); i++) {
			GameObject newElementToGoal = (GameObject)Instantiate(Resources.Load ("Prefabs/elementToGoal"));
			ElementToGoal elementToGoal = newElementToGoal.GetComponent<ElementToGoal>();
			elementToGoal.transform.parent = transform;
			elementToGoal.transform.localPosition = new Vector3(pointX, pointY, -0.01f);
			elementToGoal.transform.localScale = new Vector3(1, 1, 1);
			
			elementToGoal.setSprite(LevelData.instance.getGoalElementType(i));
			// allElementsCount is the sum of all goal counts and is the divisor in the score
			// formula.
			allElementsCount += LevelData.instance.getCountToGoal(i);
			elementToGoal.countToGoal = LevelData.instance.getCountToGoal(i);
			elementsToGoalList.Add(elementToGoal);
			pointX += 1.2f;
		}
	}

	public Vector3 getGoalElementUIPosition (int type) {
		// List.Find returns null when no goal widget has this type, so the type must be one of the
		// level's goals.
		return elementsToGoalList.Find(x => x.elementType == type).transform.position;
	}

	public void setMovesCount (int movesCount) {
		movesCountLabel.text = movesCount.ToString();
	}

	public void addPreviewCollectedCount (int type, int count) {
		previewCollectedCount += count;
		// Each threshold check raises the star count by at most one, so a single large addition
		// can move from 0 to 3 stars in one call.
		if (previewCollectedCount >= LevelData.instance.oneStarCount) {
			if (previewStarsCount < 1)
				previewStarsCount ++;
		}
		if (previewCollectedCount >= LevelData.instance.twoStarCount) {
			if (previewStarsCount < 2)
				previewStarsCount++;
		}
		if (previewCollectedCount >= LevelData.instance.threeStarCount) {
			if (previewStarsCount < 3)
				previewStarsCount++;
		}
		elementsToGoalList.Find(x => x.elementType == type).addPreviewCollectedCount(count);
		// Completion is checked only until it first succeeds, so setLevelFinished is called once.
		if (!_collectedAll)
			checkAllElementsCollected();
	}

	public void addCollectedElementFor (int type, int count) {
		collectedElementsCount += count;
		ProgressBar.instance.moveProgress(collectedElementsCount);
		if (collectedElementsCount >= LevelData.instance.oneStarCount) {
			if (starsAchiviedCount < 1) {
				ProgressBar.instance.showStar(1);
				starsAchiviedCount++;
			}
		}
		if (collectedElementsCount >= LevelData.instance.twoStarCount) {
			if (starsAchiviedCount < 2) {
				ProgressBar.instance.showStar(2);
				starsAchiviedCount++;
			}
		}
		if (collectedElementsCount >= LevelData.instance.threeStarCount) {
			if (starsAchiviedCount < 3) {
				ProgressBar.instance.showStar(3);
				starsAchiviedCount++;
			}
		}
		elementsToGoalList.Find(x => x.elementType == type).updateGoalCount(count);
		// Integer division happens first: with 30 goal elements, 70000/30 = 2333, so collecting 3
		// adds 6999 points.
		score += 70000/allElementsCount * count;
	}

	void checkAllElementsCollected () {
		bool allCollected = true;
		for (int i = 0; i < elementsToGoalList.Count; i++) {
			// Any unfinished goal blocks completion; with no goals at all the level counts as
			// collected.
			if (!elementsToGoalList[i].done)
				allCollected = false;
		}
		if (allCollected) {
			_collectedAll = true;
			MatrixController.instance.setLevelFinished();
		}
	}

	public List<ElementToGoal> getUncompletedElements () {
		List<ElementToGoal> uncompletedElementsList = new List<ElementToGoal>();
		foreach (ElementToGoal el in elementsToGoalList) {
			if (!el.done)
				uncompletedElementsList.Add (el);
		}
		return uncompletedElementsList;
	}
}
