/*
 * One board piece: it keeps its type, remaining life, goal multiplier and grid place, and plays
 * the tweens that move it along a fall path, swap it, remove it or fly it to its goal icon,
 * calling back into MatrixController at each end. Types below 100 take one hit, types 100 to 199
 * step 100 to 101 to 102 through tryToRemoveComplicatedElement, 501 loses a life per multiplier
 * stage and 601 turns others into bees every third hit. Types above 500 block their cell from
 * refilling until removed. Goal pieces add to the upper panel twice: a preview count when they
 * start flying and the real count on arrival.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class Element : MonoBehaviour {
	public tk2dSprite testSprite;
	public GameObject multiplierGo;
	public tk2dTextMesh multiplierLabel;
	public tk2dSprite brackets;
	bool shouldDelete;
	/// <summary>
	/// Next waypoint in posList; reset to 0 when the path ends.
	/// </summary>
	int _index;
	/// <summary>
	/// Target of the last switchMove, read back through getFinalElementPoisition.
	/// </summary>
	Vector3 finalPosAfterSwitch = new Vector3(0,0,0);

	public bool isMoving;
	public bool shoudBeRemoved;
	public bool canBeMoved;
	public bool isMatched = true;
	public bool isDirty;
	public bool isComplicated;
	/// <summary>
	/// Board time when this piece last stopped, after a path or a swap.
	/// </summary>
	public float stopTime;
	bool canPlayLandingAnim = true;
	public bool enableOnTutorial = true;


	// component
	public bool targetElement;
	/// <summary>
	/// The multiplierStages value when the multiplier was last raised; resetMultiplier does nothing
	/// while the stage still equals it.
	/// </summary>
	int multiplierAddedOnMove;

	/// <summary>
	/// For type 501, the stage at which it last lost a life, so it loses at most one per stage.
	/// </summary>
	int mStage = -1;

	#region Variables
	int life;
	public int _matrixCellIndex = -1;
	int _type = -1;
	public int _columnId = -1;
	int _rowId = -1;
	bool shouldPlayFallAnim;
	bool _isSelected = false;

	int _holderType = -1;
	bool _holderActive = false;

	/// <summary>
	/// Local-space waypoints from setPath, used up by startMoveElement.
	/// </summary>
	List<Vector3> posList = new List<Vector3>();
	#endregion


	#region Properties
	public int matrixCellIndex { get {
			return _matrixCellIndex;
		} set {
			_matrixCellIndex = value;
		} }

	/// <summary>
	/// Units this piece adds to its goal; the label shows multiplier - 1. A new basic piece goes
	/// from 0 to 1 in setType.
	/// </summary>
	public int multiplier;

	public int type { get {
			return _type;
		} set {
			_type = value;
		} }
	public int columnId { get {
			return _columnId;
		} set {
			_columnId = value;
		} }
	public int rowId { get {
			return _rowId;
		} set {
			_rowId = value;
		} }
	public bool isSelected { get { return _isSelected; } set {
			_isSelected = value;
		} }
	

	public int holderType { get { return _holderType; } }

	public bool holderActive { get { return _holderActive; } }

	private Holder holder;
	#endregion

	public DisappearAnim disappearAnim;
	public LightAnim lightAnim;

	void Awake() {
		isMatched = true;
		canBeMoved = true;
		finalPosAfterSwitch = new Vector3(0,0,0);
	}

    void Start() {

    }

    public Vector3 getFinalElementPoisition() {
		return finalPosAfterSwitch;
	}

	/// <summary>
	/// Shrinks the sprite to zero over 0.3 s, swaps the sprite by life at that point, and starts
	/// regrowing after delayToShow, e.g. at 0.7 s.
	/// </summary>
	private void hideSprite(float delayToShow) {
		HOTween.To(testSprite.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(0, 0, 0)).Ease(EaseType.EaseInBack).Delay(0).OnComplete(changeSprite));
		Invoke("showSprite", delayToShow);
		
	}
	
	private void showSprite() {
		HOTween.To(testSprite.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseInBack).Delay(0));

	}
	
	/// <summary>
	/// Only lives 3 and 2 have their own sprite; other lives keep the current one.
	/// </summary>
	private void changeSprite() {
		if (life == 3) {
			testSprite.SetSprite("type_502");
		} else if (life == 2) {
			testSprite.SetSprite("type_501");
		}
	}

	/// <summary>
	/// Type 501 starts with life 4: hits take it to 3 (type_502), 2 (type_501) and at 1 it leaves
	/// for the goal with multiplier 1. Type 601 counts 3, 2, 1, 0, then converts pieces around its
	/// world position and refills to 3. Goal types instead gain one multiplier and show "+n" after
	/// 0.3 s once it reaches 2.
	/// </summary>
	public void addMultiplier() {
		multiplierGo.SetActive(false);
		if (_type == 501) {
			if (mStage == MatrixController.instance.multiplierStages) {
				return;
			}
			mStage = MatrixController.instance.multiplierStages;
			multiplierGo.SetActive(false);
			life--;
			switch (life) {
				case 3:
					hideSprite(0.7f);
					playTransformAnim();
					break;
				case 2:
					hideSprite(0.7f);
					playTransformAnim();
					break;
				case 1:
					_type = 501;
					if (targetElement) {
					}
					MatrixController.instance.reaseElementsToDeleteCount();
					multiplier = 1;
					Invoke("moveElementToGoal", 0.2f);
					break;
			}
		} else if (_type == 601) {
			multiplierGo.SetActive(false);
			life--;
			switch (life) {
				case 2:
					break;
				case 1:
					break;
				case 0:
					MatrixController.instance.setDelayToRemoveElements(1f);
					MatrixController.instance.changeElementsTypeToBee(transform.position);
					life = 3;
					break;
			}
		} else if (LevelData.instance.checTypeIsGoal(_type) != -1) {
			AudioManager.instance.playPlusOne();
			multiplier++;
			multiplierAddedOnMove = MatrixController.instance.multiplierStages;
			if (multiplier >= 2) {
				playMultiplier();
				Invoke("setMultiplierLabelEnable", 0.3f);
			}
		} else {
			multiplierGo.SetActive(false);
		}
	}

	/// <summary>
	/// Multiplier 3 shows "+2".
	/// </summary>
	void setMultiplierLabelEnable() {
		multiplierGo.SetActive(true);
		multiplierLabel.text = "+" + (multiplier-1).ToString();
	}

	/// <summary>
	/// Shows the label at once and stores the next stage, so a reset in the current stage still
	/// runs.
	/// </summary>
	public void addBoosterMultiplier() {
		playMultiplier();
		multiplierAddedOnMove = MatrixController.instance.multiplierStages + 1;
		multiplierGo.SetActive(true);
		multiplier++;
		multiplierLabel.text = "+" + (multiplier-1).ToString();
	}

	private void deleteNotMovedElement() {
		Destroy(gameObject);
	}

	/// <summary>
	/// Back to 1 with the label hidden, unless raised in the current stage; the blank animation
	/// plays only for basic types.
	/// </summary>
	public void resetMultiplier() {
		if (multiplierAddedOnMove == MatrixController.instance.multiplierStages) {
			return;
		}
		multiplier = 1;
		multiplierGo.SetActive(false);
		if (type < 100) {
			stopPlayingMultiplier();
		}
	}

	/// <summary>
	/// Keeps the given list itself, which needs at least one point; a first point away from the
	/// current position marks a fall.
	/// </summary>
	public void setPath(List<Vector3> path) {
		posList = path;
		isMoving = true;
		if (path[0] != transform.position ) {
			shouldPlayFallAnim = true;
		}
	}

	/// <summary>
	/// Precondition: matrixCellIndex must be set first, as types above 500 lock that cell here.
	/// Types 200 to 500 get no life set.
	/// </summary>
	public void setType(int type) {
		_type = type;
		testSprite.SetSprite("type_" + _type);
		if (LevelData.instance.checTypeIsGoal(_type) != -1) {
			targetElement = true;
		}
		if (LevelData.instance.checTypeIsGoal(_type) == -1) {
			multiplierGo.SetActive(false);
		}
		multiplierGo.SetActive(false);
		// if element dont need to be break more than 1 time
		if (_type < 100) {
			multiplier++;
			if (_type < 100) {
				life = 1;
			}

		} else if (_type >= 501) {
			if (_type == 501) {
				testSprite.SetSprite("type_503");
				life = 4;
			}
			if (_type == 601) {
				life = 3;
			}
		} else if (_type >= 100 && _type < 200) {
			life = 2;
			isComplicated = true;
			canPlayLandingAnim = false;
			testSprite.SetSprite("type_" + _type);
			if (_type == 101) {
				life = 1;
			}
		}
		if (_type > 500) {
			isMatched = false;
			canBeMoved = false;
			MatrixController.instance.setCellCanBeFilled(_matrixCellIndex, false);
		}

	}

	// if first life then we add first life element
	public void tryToRemoveComplicatedElement(float delayForAnim) {
		MatrixController.instance.setCanMove(false);
		hideSprite(0.7f);
		playTransformAnim();
		switch (_type) {
			case 100:
				_type = 101;
				life = 1;
				break;
			case 101:
				_type = 102;
				life = 0;
				break;
		}
		Invoke("changeComplicatedSprite", 0.7f);
		Invoke("playComplicatedElementAnim", delayForAnim + 1.3f);
	}

	void changeComplicatedSprite() {
		testSprite.SetSprite("type_" + type);
	}

	/// <summary>
	/// 101 nudges stopTime and asks the board to remove with null; 102 flies to its goal if the
	/// level counts it. Type 100 does nothing here.
	/// </summary>
	void playComplicatedElementAnim() {
		switch (_type) {
			case 101:
				stopTime += 0.0001f;
				MatrixController.instance.removeElementFromMatrix(null);
				break;
			case 102:
				if (LevelData.instance.checTypeIsGoal(_type) != -1) {
					multiplier = 1;
					Invoke("moveElementToGoal", 0.3f);
					
				}
				break;
		}

	}

	public void invokePlayAction() {
		// The int overload of Random.Range excludes the top, giving 2 to 6 whole seconds.
		Invoke("playAction", UnityEngine.Random.Range(2, 7));
	}

	void playAction() {

	}

	public void playHint() {
		try {
			if (_type < 100) {

			} else {
				switch (_type) {
					case 100:
						break;
					case 101:
						break;
				}
			}
		} catch {

		}
		
	}

	/// <summary>
	/// Tween chain: each call tweens to the next waypoint and calls itself on completion until all
	/// are done. Speed is 12 units/s, 16 when x changes, so a 1.5-unit vertical step takes 0.125 s.
	/// Clearing at the end also empties the list given to setPath.
	/// </summary>
	public void startMoveElement() {
		if (shouldPlayFallAnim && canPlayLandingAnim) {
			try {
			} catch {

			}
		}
		if (_index == posList.Count) {
			if (shouldPlayFallAnim && canPlayLandingAnim) {
				shouldPlayFallAnim = false;
			}
			isMoving = false;
			_index = 0;
			stopTime = MatrixController.instance.time;
			posList.Clear();
			return;
		}
		float distance = Vector3.Distance(transform.localPosition, posList[_index]);
		float speed = 12;
		if (transform.localPosition.x != posList[_index].x 
		    ) {
			speed = 16;
		}
		float time = distance / speed;

		TweenParms param = new TweenParms();
		param.Prop("localPosition", posList[_index]);
		param.OnComplete(startMoveElement);
		param.Delay(0.01f);
		_index++;
		HOTween.To(gameObject.transform, time, param);
		isMoving = true;
	}

	/// <summary>
	/// 0.2 s linear tween; completion records stopTime, also reports the swap when callCompleted,
	/// then re-enables moves when changeCanMove, in that order.
	/// </summary>
	public void switchMove(Vector3 pos, bool callCompleted, bool changeCanMove) {
		setSelected(false);
		
		finalPosAfterSwitch = pos;
		AudioManager.instance.playSwipe(1);
		TweenParms param = new TweenParms();
		param.Prop("localPosition", pos);
		param.Ease(EaseType.Linear);
		TweenDelegate.TweenCallback onComplete = setTime;
		if (callCompleted) {
			onComplete = callSwitchCompleted;
		}
		if (changeCanMove) {
			onComplete += callSetCanMoveToTrue;
		}
		param.OnComplete(onComplete);
		param.Delay(0.01f);
		HOTween.To(gameObject.transform, 0.2f, param);
	}

	void callSetCanMoveToTrue() {
		MatrixController.instance.setCanMove(true);
	}

	void callSwitchCompleted() {
		setTime();
		MatrixController.instance.switchCompleted();
	}

	void setTime() {
		
		stopTime = MatrixController.instance.time;
	}

	void moveBack(Vector3 pos) {
		TweenParms param = new TweenParms();
		param.Prop("localPosition", pos);
		param.Ease(EaseType.Linear);
		param.Delay(0.3f);
		HOTween.To(gameObject.transform, 0.2f, param);
	}

	/// <summary>
	/// An active holder takes the hit instead of the piece. Only types below 100 lose life here; at
	/// zero, non-goal or dirty pieces shrink away after delay (+0.6 s in hero mode), clean goal
	/// pieces animate and fly after delay + 0.5 s.
	/// </summary>
	public void deleteElement(float delay) {
		AudioManager.instance.playBubble();
		if (_holderActive) {
			removeHolder();
		} else if (_type < 100) {
			life--;
			if (life == 0) {
				if (LevelData.instance.checTypeIsGoal(_type) == -1 || isDirty) {
					
					if (!isDirty) {
						playShortDisappear();
					}
					if (MatrixController.instance._heromode) {
						delay += 0.6f;
					}

					TweenParms param = new TweenParms();
					param.Prop("localScale", new Vector3(0, 0, 0));
					param.Ease(EaseType.EaseInBack);
					param.OnComplete(callRemoveFromMatrix);
					param.Delay(delay);
					HOTween.To(testSprite.transform, 0.4f, param);
				} else {
					delay += 0.5f;
					playDisappearAnim();

					Invoke("moveElementToGoal", delay);
					
				}
				
			}
		}
	}

	/// <summary>
	/// The preview count goes first, so a goal can read done before pieces land. The piece grows to
	/// 1.3 over 0.3 s, leaves the board (freeing its cell), waits 0.3 to 0.6 s and flies to the
	/// icon in distance / 5 s, e.g. 0.8 s for 4 units.
	/// </summary>
	private void moveElementToGoal() {
		
		multiplierGo.SetActive(false);
		
		float delay = UnityEngine.Random.Range(0.3f, 0.6f);

		UpperPanelController.instance.addPreviewCollectedCount(_type, multiplier);
		Vector3 elementToGoalGuiPos = new Vector3(UpperPanelController.instance.getGoalElementUIPosition(_type).x, UpperPanelController.instance.getGoalElementUIPosition(_type).y, -2);
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -2);
		float distance = Vector2.Distance(transform.localPosition, elementToGoalGuiPos);
		Sequence sequence = new Sequence(new SequenceParms().Loops(1));
		sequence.Append(HOTween.To(gameObject.transform, 0.3f,
			new TweenParms().Prop("localScale", new Vector3(1.3f, 1.3f, 1.3f)).Ease(EaseType.Linear)
			.OnComplete(callRemoveFromMatrixGoalElement)));

		sequence.Append(HOTween.To(gameObject.transform, distance / 5f, new TweenParms().Prop("localPosition", elementToGoalGuiPos).Ease(EaseType.EaseInBack).Delay(delay).OnComplete(deleteSelf)));
		sequence.Play();
	}

	/// <summary>
	/// Commits the real goal count on arrival and frees a blocked cell.
	/// </summary>
	void deleteSelf() {
		if (_type > 500) {
			MatrixController.instance.setCellCanBeFilled(_matrixCellIndex, true);
		}
		UpperPanelController.instance.addCollectedElementFor(_type, multiplier);
		Destroy(gameObject);
	}

	void Update() {

	}

	/// <summary>
	/// Unity's Destroy takes effect at frame end, so the board still gets a live reference.
	/// </summary>
	void callRemoveFromMatrix() {
		if (_type > 500) {
			MatrixController.instance.setCellCanBeFilled(_matrixCellIndex, true);
		}
		try {
			Destroy(gameObject);
		} catch {

		}
		MatrixController.instance.removeElementFromMatrix(this);
	}

	void callRemoveFromMatrixGoalElement() {
		MatrixController.instance.removeElementFromMatrix(this);
	}

	/// <summary>
	/// Blocks refilling and moving; the holder object is created unparented at the piece's
	/// position, z -3.
	/// </summary>
	public void setHolder(int type) {
		MatrixController.instance.setCellCanBeFilled(_matrixCellIndex, false);

		_holderType = type;
		_holderActive = true;
		canBeMoved = false;
		GameObject instObj = (GameObject)Instantiate(Resources.Load("Prefabs/holder"));
		instObj.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -3);
		holder = instObj.GetComponent<Holder>();
		holder.setType(type);
	}

	/// <summary>
	/// Same as removeHolderFromNut plus a sound and one less piece left to delete.
	/// </summary>
	void removeHolder() {
		AudioManager.instance.playIceBreak();
		MatrixController.instance.setCellCanBeFilled(_matrixCellIndex, true);
		_holderType = -1;
		_holderActive = false;
		canBeMoved = true;
		holder.removeHolder();
		MatrixController.instance.decreaseElementsToDeleteCount();
	}

	public void removeHolderFromNut() {
		MatrixController.instance.setCellCanBeFilled(_matrixCellIndex, true);
		_holderType = -1;
		_holderActive = false;
		canBeMoved = true;
		holder.removeHolder();
	}
	#region Dirty

	/// <summary>
	/// Types 1 to 5 play their own sound; any type is marked dirty.
	/// </summary>
	public void playTransformToDirty() {
		switch (_type) {
			case 1:
				AudioManager.instance.playDirtyStrawberry();
				break;
			case 2:
				AudioManager.instance.playDirtyCarrot();
				break;
			case 3:
				AudioManager.instance.playDirtyWater();
				break;
			case 4:
				AudioManager.instance.playDirtyBee();
				break;
			case 5:
				AudioManager.instance.playDirtyLotus();
				break;
		}
		isDirty = true;
	}

	public void setDirty() {
		// Type 100 can still be made dirty; higher types cannot.
		if (_type > 100) {
			return;
		}
		isDirty = true;
	}

	public void setClean() {
		isDirty = false;
	}
	#endregion
	#region Other

	public void setSelected(bool selected) {
		_isSelected = selected;
		brackets.gameObject.SetActive(selected);
		
	}

	/// <summary>
	/// Unlike setSelected, leaves isSelected unchanged.
	/// </summary>
	public void showBracketsForBooster(bool show) {
		brackets.gameObject.SetActive(show);
	}

	public void playMultiplier() {
	}
	private void stopPlayingMultiplier() {
		disappearAnim.playBlank();
	}

	private void playDisappearAnim() {
		AudioManager.instance.playEffect();

		TweenParms param = new TweenParms();
		param.Prop("localScale", new Vector3(0, 0, 0));
		param.Ease(EaseType.EaseInBack);
		param.Delay(0);

		multiplierGo.SetActive(false);
		disappearAnim.playDisappear();
		if (MatrixController.instance._heromode) {
			AudioManager.instance.playCrownEffect();
			lightAnim.playCrown();
		}
	}

	private void playDisappearWithDelay() {
		disappearAnim.playDisappear();
	}

	private void playShortDisappear() {
		disappearAnim.playShortDisappear();
		if (MatrixController.instance._heromode) {
			AudioManager.instance.playCrownEffect();
			lightAnim.playCrown();
		}
	}

	/// <summary>
	/// The vertical case turns the light 90 degrees; the horizontal case leaves its current
	/// rotation.
	/// </summary>
	public void playLightAnim(bool horizontal) {
		if (!horizontal) {
			lightAnim.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
			lightAnim.transform.localPosition = new Vector3(0, 0, -3);
		} else {
			
		}
		
		lightAnim.playLight();
	}

	void playTransformAnim() {
		AudioManager.instance.playTransform();
		disappearAnim.playTransform();
	}
	#endregion
}
