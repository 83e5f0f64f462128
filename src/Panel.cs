/*
 * Top bar showing hearts and coins from GameDataController, with buttons that open the buy-hearts,
 * reward-coins and settings dialogs. On Start it fills both labels and slides into view. While
 * hearts are below 5 a repeating invoke refreshes the countdown label once a second; at 5 it is
 * cancelled and the label reads "Full".
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Panel : MonoBehaviour{
	
	public tk2dUIItem addHeartsButton;
	public tk2dUIItem addCoinsButton;
	public tk2dTextMesh heartsCountLabel;
	public tk2dTextMesh heartsTimeLabel;
	public tk2dTextMesh coinsCountLabel;
	public tk2dUIItem settingsButton;

	private static Panel _instance;
	public static Panel instance {
		get { return _instance; }
	}
	
	void Awake (){
		_instance = this;
	}
	
	/// <summary>
	/// Handlers are added here and removed in OnDisable so each button holds one subscription while
	/// the panel is active.
	/// </summary>
	void OnEnable () {
		addHeartsButton.OnClick += addHeartsButtonClicked;
		addCoinsButton.OnClick += addCoinsButtonClicked;
		settingsButton.OnClick += settingsButtonClicked;
	}
	
	void OnDisable () {
		addHeartsButton.OnClick -= addHeartsButtonClicked;
		addCoinsButton.OnClick -= addCoinsButtonClicked;
		settingsButton.OnClick -= settingsButtonClicked;
	}

	void addHeartsButtonClicked(){
		DialogsController.instance.showBuyHeartDialog();
	}

	void addCoinsButtonClicked(){
		DialogsController.instance.showRewardCoinsDialog();
	}

	void settingsButtonClicked(){
		DialogsController.instance.showSettingsDialog();
	}

	void Start(){
		updateCoinsCountLabel();
		updateHeartsCountLabel();

		showPanelAnim();
	}

	void showPanelAnim(){
		TweenParms tParms = new TweenParms ();
		// Slides to y -1.68 over 0.5 s after a 0.2 s delay, overshooting slightly before settling.
		tParms.Prop("localPosition", new Vector3(0,-1.68f,-5));
		tParms.Ease(EaseType.EaseOutBack);
		tParms.Delay(0.2f);
		HOTween.To(transform, 0.5f, tParms);
	}

	void hidePanelAnim(){
		TweenParms tParms = new TweenParms ();
		// Moves up to y 0.65 over 0.3 s, pulling back slightly first.
		tParms.Prop("localPosition", new Vector3(0,0.65f,-5));
		tParms.Ease(EaseType.EaseInBack);
		tParms.Delay(0.2f);
		HOTween.To(transform, 0.3f, tParms);
	}

	public void updateCoinsCountLabel(){
		coinsCountLabel.text = GameDataController.instance.getCoinsCount().ToString();
	}

	public void updateHeartsCountLabel(){
		heartsCountLabel.text = GameDataController.instance.getHeartsCount ().ToString ();

		// Five hearts counts as full, so the add button is hidden and the countdown stops.
		if (GameDataController.instance.getHeartsCount () == 5) {
			heartsTimeLabel.text = "Full";
			addHeartsButton.gameObject.SetActive(false);
			// Cancelled only while it is running.
			if(IsInvoking ("updateTimeLabel")){
				CancelInvoke("updateTimeLabel");
			}
		} else {
			addHeartsButton.gameObject.SetActive(true);
			// First refresh after 0.1 s, then every second.
			InvokeRepeating ("updateTimeLabel", .1f, 1f);
		}
	}

	void updateTimeLabel(){
		string format = "{0}:{1}";

		// Seconds are padded to two digits: 3 min 7 s shows "3:07", while 3 min 12 s shows "3:12".
		if (GameDataController.instance.timeToNextHeart.Seconds < 10) {
			format = "{0}:0{1}";
		}

		string timeToNetStr = string.Format(format, GameDataController.instance.timeToNextHeart.Minutes, GameDataController.instance.timeToNextHeart.Seconds);
		heartsTimeLabel.text = timeToNetStr;
	}
}
