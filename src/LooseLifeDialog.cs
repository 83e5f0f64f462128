/*
 * Dialog whose OK button spends a heart, clears DialogsController's list, switches to the menu
 * music, hides the gameplay banner and loads the map.
 */
using UnityEngine;

public class LooseLifeDialog : MonoBehaviour
	{
	
	public tk2dUIItem okButton;

	void OnEnable()
		{
		okButton.OnClick += okButtonClicked;
		}
	
	void OnDisable()
		{
		okButton.OnClick -= okButtonClicked;
		}
	
	void okButtonClicked()
		{
		GameDataController.instance.reduceHeart();
		DialogsController.instance.removeAllOpenedDialogs();
		AudioManager.instance.playMainMenuTheme();
		AdsGol.instance.hideBannerGameplay();
		Application.LoadLevel("MapMenu");
		}


	void Start ()
		{

		}
	
	void Update ()
		{
		
		}
	}
