/*
 * In-game menu dialog with quit, music and sound buttons. Click handlers are added in OnEnable and
 * removed in OnDisable, so they respond only while the dialog is enabled. The music and sound
 * toggles flip a flag on GameDataController, swap the button sprite and tell AudioManager. Start
 * matches the sprites to the stored flags.
 */
using UnityEngine;

public class gameplayMenuDialog : MonoBehaviour {

    public tk2dUIItem quitLevelButton;
    public tk2dUIItem musicOffButton;
    public tk2dUIItem soundsOffButton;

	private void OnEnable()
	{
		quitLevelButton.OnClick+=quitLevelButtonClicked;
		musicOffButton.OnClick+=musicOffClicked;
		soundsOffButton.OnClick+=soundsOffClicked;
	}

	private void OnDisable()
	{
		quitLevelButton.OnClick-=quitLevelButtonClicked;
		musicOffButton.OnClick-=musicOffClicked;
		soundsOffButton.OnClick-=soundsOffClicked;
	}

	/// <summary>
	/// Quitting opens the lose-life dialog from DialogsController.
	/// </summary>
	private void quitLevelButtonClicked ()
	{
		DialogsController.instance.showLooseLifeDialog();
	}

	private void musicOffClicked ()
	{
		// The flag lives on the GameDataController that survives scene loads, so the choice
		// outlasts this dialog. saveStats does not write it, so it is not kept between launches.
		if (!GameDataController.instance.musicOff) {
			GameDataController.instance.musicOff=true;

			musicOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("musicOff");

			AudioManager.instance.turnOffMusic(true);
		} else {
			GameDataController.instance.musicOff=false;

			musicOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("musicOn");

			AudioManager.instance.turnOffMusic(false);
		}
	}

	private void soundsOffClicked ()
	{
		// Same toggle as music, using the volume sprites and AudioManager's sound switch.
		if (!GameDataController.instance.soundsOff) {
			GameDataController.instance.soundsOff=true;

			soundsOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("volumeOff");

			AudioManager.instance.turnSounsOff(true);
		} else {
			GameDataController.instance.soundsOff=false;

			soundsOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("volumeOn");

			AudioManager.instance.turnSounsOff(false);
		}
	}

	private void Start ()
	{
		if (GameDataController.instance.musicOff) {
			musicOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("musicOff");
		} else {
			GameDataController.instance.musicOff=false;
		}
		
		if (GameDataController.instance.soundsOff) {
			soundsOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("volumeOff");
		} else {
			soundsOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("volumeOn");
		}
	}
}
