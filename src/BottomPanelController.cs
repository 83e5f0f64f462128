/*
 * Builds the bottom bar at Start: four booster buttons are created from a prefab, set to types 1
 * to 4, laid out in a row and kept in a list so reloadBooster can redraw one after its count
 * changes. The menu button opens the gameplay menu only while the board allows a move. The
 * instance is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class BottomPanelController : MonoBehaviour {

	private static BottomPanelController _instance;
	public static BottomPanelController instance {
		get { return _instance; }
	}

	/// <summary>
	/// Entry i holds the button for booster type i + 1.
	/// </summary>
	List<Booster> boosterButtonsList = new List<Booster>();

	public tk2dUIItem menuButton;

	#region Awake OnEnable OnDisable
	void Awake() {
		_instance = this;
	}

	void OnEnable() {
		menuButton.OnClick += menuButtonClicked;
	}

	void OnDisable() {
		menuButton.OnClick -= menuButtonClicked;
	}

	void menuButtonClicked() {
		if (!MatrixController.instance.canMakeMove) {
			return;
		}
		DialogsController.instance.showGameplayMenuDialog();
	}
	#endregion

	// Use this for initialization
	void Start() {
		addBoosterOnPanel();
	}



	#region Public methods
	void addBoosterOnPanel() {
		// Local x runs -1.8, -0.25, 1.3, 2.85 at y 0.85, z -5 as 1.55 is added per button.
		float xPos = -1.8f;
		for (int i = 0; i < 4; i++) {
			GameObject instObj = (GameObject)Instantiate(Resources.Load("Prefabs/booster"));
			instObj.transform.parent = transform;
			instObj.transform.localPosition = new Vector3(xPos, 0.85f, -5);
			instObj.GetComponent<Booster>().setType(i + 1);
			xPos += 1.55f;
			boosterButtonsList.Add(instObj.GetComponent<Booster>());
		}
	}

	/// <summary>
	/// Valid for types 1 to 4 only; 0 or 5 falls outside the four-entry list and throws.
	/// </summary>
	public void reloadBooster(int type) {
		boosterButtonsList[type-1].setType(type);
	}
	#endregion
}
