/*
 * Drives one booster button: a click either opens the confirmation panel for types 2 and 4,
 * applies types 1 and 3 at once and spends one, or opens the buy dialog when the stored count is
 * zero. setType redraws the sprite, the plus or note icon, the count label and the collider from
 * availability and the stored count. The click handler ends by calling setType so the label shows
 * the count after spending. The click handler is attached in OnEnable and detached in OnDisable,
 * so a disabled button gets no clicks.
 */
using UnityEngine;

public class Booster : MonoBehaviour {

	
	/// <summary>
	/// Its Collider is switched off in setType for unavailable boosters, and on the select dialog
	/// for owned ones.
	/// </summary>
	public tk2dUIItem boosterButton;
	
	public tk2dSprite boosterSprite;
	public tk2dSprite plusSprite;
	public tk2dTextMesh countLabel;
	/// <summary>
	/// When true, a booster with a nonzero count has its collider disabled, so the button only
	/// shows the count.
	/// </summary>
	public bool onSelectDialog;

	public int type { get; set; }

	#region Awake OnEnable OnDisable
	void OnEnable() {
		boosterButton.OnClick += boosterButtonClicked;
	}

	void OnDisable() {
		boosterButton.OnClick -= boosterButtonClicked;
	}

	void boosterButtonClicked() {
		// Clicks are dropped only while a board exists and is mid-move.
		if (MatrixController.instance != null) {
			if (!MatrixController.instance.canMakeMove) {
				return;
			}
		}
		if (GameDataController.instance.getCountForBoosterType(type) != 0) {
			// Types 2 and 4 are not spent here: they become the board's selected booster and wait
			// for OK or Cancel in the panel.
			if (type == 2 || type == 4) {
				MatrixController.instance.selectedBoosterType = type;
				BoostersPanel.instance.setBoosterSprite(type);
				GUIController.instance.showBoostersPanel();
				BoostersController.instance.boosterSelected(type);
			} else {
				switch (type) {
					case 1:
						MatrixController.instance.shuffle();
						break;
					case 3:
						MatrixController.instance.booster_addMultiplier();
						break;
				}
				
				// Reached for any owned type other than 2 and 4, after the switch has applied
				// types 1 and 3.
				GameDataController.instance.reduceBoosterType(type);
			}
		} else {
			DialogsController.instance.showBuyBoosterDialog(type);
		}
		setType(type);
	}
	#endregion

	// Use this for initialization
	void Start() {
	
	}

	#region Public methods
	/// <summary>
	/// Unavailable boosters show booster_0 and lose the plus and the click. Available ones start as
	/// "+" with the label hidden, then switch to "note" with the count once the count is nonzero,
	/// e.g. count 3 shows "3".
	/// </summary>
	public void setType(int boosterType) {
		type = boosterType;
		if (!BoostersParser.instance.isBoosterAvailable(type)) {
			boosterSprite.SetSprite("booster_0");
			plusSprite.gameObject.SetActive(false);
			boosterButton.GetComponent<Collider>().enabled = false;
		} else {
			plusSprite.SetSprite("+");
			boosterSprite.SetSprite("booster_" + type);
			countLabel.gameObject.SetActive(false);
			if (GameDataController.instance.getCountForBoosterType(type) != 0) {
				plusSprite.SetSprite("note");
	
				countLabel.gameObject.SetActive(true);
				countLabel.text = GameDataController.instance.getCountForBoosterType(type).ToString();
				if (onSelectDialog) {
					boosterButton.GetComponent<Collider>().enabled = false;
				}
			}
		}
	}
	#endregion

	// Update is called once per frame
	void Update () {
	
	}
}
