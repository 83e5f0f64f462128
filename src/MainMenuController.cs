/*
 * Wires the main menu buttons while enabled: Play loads MapMenu and Settings opens the settings
 * dialog. The handlers detach on disable, so a disabled menu does not react.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {

	public tk2dUIItem playButton;
	public tk2dUIItem settingsButton;

	void OnEnable() {
		playButton.OnClick += playButtonClicked;
		settingsButton.OnClick += settingsButtonClicked;
	}

	void OnDisable() {
		playButton.OnClick -= playButtonClicked;
		settingsButton.OnClick -= settingsButtonClicked;
	}

	void playButtonClicked() {
		Application.LoadLevel("MapMenu");
	}

	void settingsButtonClicked() {
		DialogsController.instance.showSettingsDialogMainMenu();
	}
}
