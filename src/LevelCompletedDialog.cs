/*
 * End-of-level dialog: Start fills in the level title and score, requests a delayed ad and, after
 * 0.7 s, reveals the stars one at a time. Each button first removes this dialog from
 * DialogsController's stack and then loads a scene; next and close also switch to the menu music.
 */
using UnityEngine;

public class LevelCompletedDialog : MonoBehaviour {

	public tk2dUIItem replayButton;
	public tk2dUIItem nextLevelButton;
	public tk2dUIItem closeButton;

	public tk2dTextMesh titleLabel;
	public tk2dTextMesh rewardCountLabel;
	public tk2dTextMesh scoreCountLabel;

	public tk2dSprite[] stars;

	int startsIndex = 0;
	float delayToShowStar = 0;

	/// <summary>
	/// Handlers are bound only while the dialog is active, so a dialog that DialogsController has
	/// deactivated under a newer one ignores clicks.
	/// </summary>
	void OnEnable()
		{
		replayButton.OnClick += replayButtonClicked;
		nextLevelButton.OnClick += nextButtonClicked;
		closeButton.OnClick += closeButtonClicked;
		}
	
	void OnDisable()
		{
		replayButton.OnClick -= replayButtonClicked;
		nextLevelButton.OnClick -= nextButtonClicked;
		closeButton.OnClick -= closeButtonClicked;
		}
	
	void replayButtonClicked()
		{
		DialogsController.instance.removeOpenedDialog(gameObject);
		Application.LoadLevel("GamePlayScene");
		}
	
	void nextButtonClicked()
		{
		AudioManager.instance.playMainMenuTheme();
		DialogsController.instance.removeOpenedDialog(gameObject);

		// When selectedLevel is behind curLevel, advances selectedLevel by one and parses the
		// level numbered curLevel before returning to the map.
		if(GameDataController.instance.curLevel > GameDataController.instance.selectedLevel)
			{
			GameDataController.instance.selectedLevel ++;
		LevelParser.readLevel(GameDataController.instance.curLevel);
			Application.LoadLevel("MapMenu");
			}
			else
			{
			Application.LoadLevel("MapMenu");
			}
		}
	
	void closeButtonClicked()
		{
		AudioManager.instance.playMainMenuTheme();
		DialogsController.instance.removeOpenedDialog(gameObject);
		Application.LoadLevel("MapMenu");
		}
	
	void Start ()
		{
		titleLabel.text = "Level "+GameDataController.instance.selectedLevel.ToString();
		scoreCountLabel.text = UpperPanelController.instance.score.ToString();

		Invoke("showStar", 0.7f);
		
		AdsGol.instance.showAdWithDelay();
		}

	/// <summary>
	/// Chains through OnComplete: each star's pop tween calls showStar again until startsIndex
	/// equals previewStarsCount. With a count of 2, star 0 starts at 0.7 s and star 1 about 0.5 s
	/// later. stars must hold at least that many sprites.
	/// </summary>
	void showStar()
		{
		if(startsIndex==UpperPanelController.instance.previewStarsCount)
			{
			return;
			}

		AudioManager.instance.playStarAchivied();
			
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		parms.Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f));
		parms.Ease(Holoville.HOTween.EaseType.EaseOutElastic);
		parms.OnComplete(showStar);
		parms.Delay(0.1f);

		Holoville.HOTween.HOTween.To(stars[startsIndex].transform, 0.4f, parms);

		startsIndex ++;
		}

	void Update () 
		{	
		}
}
