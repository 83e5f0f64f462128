/*
 * Toggles the music and sound flags in GameDataController, updates each button's child sprite and
 * passes the change to AudioManager. Start syncs the sprites with the stored flags. The main-menu
 * button removes this dialog from the stack before loading MainMenu.
 */
using UnityEngine;

public class SettingsDialog : MonoBehaviour {

	public tk2dUIItem mainMenuButton;
	public tk2dUIItem musicOffButton;
	public tk2dUIItem soundsOffButton;
	
	void OnEnable()
		{
		mainMenuButton.OnClick += mainMenuButtonClicked;
		musicOffButton.OnClick += musicOffClicked;
		soundsOffButton.OnClick += soundsOffClicked;
		}
	
	void OnDisable()
		{
		mainMenuButton.OnClick -= mainMenuButtonClicked;
		musicOffButton.OnClick -= musicOffClicked;
		soundsOffButton.OnClick -= soundsOffClicked;
		}
	
	void mainMenuButtonClicked()
		{
		DialogsController.instance.removeOpenedDialog(gameObject);
		Application.LoadLevel("MainMenu");
		}
	
	void musicOffClicked()
		{
		// Each branch changes the flag, the icon and AudioManager together, so the icon matches
		// the stored flag.
		if(!GameDataController.instance.musicOff)
			{
			GameDataController.instance.musicOff = true;
			musicOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("musicOff");
			AudioManager.instance.turnOffMusic(true);
			}
		else
			{
			GameDataController.instance.musicOff = false;
			musicOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("musicOn");
			AudioManager.instance.turnOffMusic(false);
			}
		}
	
	void soundsOffClicked()
		{
		if(!GameDataController.instance.soundsOff)
			{
			GameDataController.instance.soundsOff = true;
			soundsOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("volumeOff");
			AudioManager.instance.turnSounsOff(true);
			}
		else
			{
			GameDataController.instance.soundsOff = false;
			soundsOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("volumeOn");
			AudioManager.instance.turnSounsOff(false);
			}
		}
	
	
	void Start ()
		{
				if(GameDataController.instance.musicOff)
					{
					musicOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("musicOff");

					}
					else
					{
					GameDataController.instance.musicOff = false;
					}
				
				// The sound sprite is set in both branches, so its icon follows the flag whatever
				// the prefab shows.
				if(GameDataController.instance.soundsOff)
					{
					soundsOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("volumeOff");
					}
					else
					{
					soundsOffButton.GetComponentInChildren<tk2dSprite>().SetSprite("volumeOn");
					}

		}
	
	void Update ()
		{
		
		}

}
