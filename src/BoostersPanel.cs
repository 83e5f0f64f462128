/*
 * Confirmation panel for boosters that need a target: Booster sets its sprite and shows it, OK
 * tells BoostersController to use the booster and Cancel to cancel it. Both buttons hide the panel
 * and set the board's selected booster back to -1, meaning none.
 */
using UnityEngine;

public class BoostersPanel : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it is null until then; if several panels wake, the last one is kept.
	/// </summary>
	private static BoostersPanel _instance;
	public static BoostersPanel instance {
		get { return _instance; }
	}

	public tk2dSprite boosterSprite;
	public tk2dUIItem okButton;
	public tk2dUIItem cancelButton;

	#region Awake OnEnable OnDisable
	void Awake() {
		_instance = this;
	}

	void OnEnable() {
		okButton.OnClick += okButtonClicked;
		cancelButton.OnClick += cancelButtonClicked;
	}

	void OnDisable() {
		okButton.OnClick -= okButtonClicked;
		cancelButton.OnClick -= cancelButtonClicked;
	}
	#endregion

	#region Buttons callbacks
	/// <summary>
	/// The booster is used while it is still the board's selected type; clearing to -1 comes after.
	/// </summary>
	void okButtonClicked() {
		BoostersController.instance.useBooster();
		GUIController.instance.hideBoostersPanel();
		MatrixController.instance.selectedBoosterType = -1;
	}

	/// <summary>
	/// Here the selection is cleared before BoostersController cancels.
	/// </summary>
	void cancelButtonClicked() {
		GUIController.instance.hideBoostersPanel();
		MatrixController.instance.selectedBoosterType = -1;
		BoostersController.instance.cancelBooster();
	}
	#endregion

	// Use this for initialization
	void Start() {
	
	}

	#region Public methods
	/// <summary>
	/// Uses the same "booster_" + type sprite naming as the buttons.
	/// </summary>
	public void setBoosterSprite(int type) {
		boosterSprite.SetSprite("booster_" + type);
	}
	#endregion

}
