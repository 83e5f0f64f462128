/*
 * The buy button trades heartCost coins for a heart and closes the dialog, or stacks the
 * reward-coins dialog when there are too few coins. A repeating timer refreshes the countdown
 * every second and closes the dialog once the heart count reaches 5.
 */
using UnityEngine;

public class NoHeartsDialog : MonoBehaviour
	{
	public tk2dUIItem buyButton;

	public tk2dTextMesh timeText;

	void OnEnable()
		{
		buyButton.OnClick += buyButtonClicked;
		}
	
	void OnDisable()
		{
		buyButton.OnClick -= buyButtonClicked;
		}
	
	void buyButtonClicked()
		{
		if(GameDataController.instance.getCoinsCount() >= GameDataController.instance.heartCost)
			{
			GameDataController.instance.reduceCoins(GameDataController.instance.heartCost);
			GameDataController.instance.addHeart(true);

			gameObject.GetComponent<BaseDialog>().playCloseAnim();
			}
			else
			{
			DialogsController.instance.showRewardCoinsDialog();
			}
	
		}


	void Start ()
		{
		// First refresh at 0.5 s, then every second for as long as the object lives.
		InvokeRepeating("updateTimeLabel", 0.5f, 1f);
		}

	void updateTimeLabel()
		{
		if(GameDataController.instance.getHeartsCount()==5)
			{
			gameObject.GetComponent<BaseDialog>().playCloseAnim();
			return;
			}
		// Only seconds are zero-padded: 4 min 7 s gives 4:07, and 12 min 30 s gives 12:30.
		string timeString = "{0}:{1}";

		if(GameDataController.instance.timeToNextHeart.Seconds < 10)
			{
			timeString = "{0}:0{1}";
			}

		string text = string.Format(timeString, GameDataController.instance.timeToNextHeart.Minutes, GameDataController.instance.timeToNextHeart.Seconds);
		timeText.text = text;
		}
	
	void Update ()
		{
		
		}
		
	}
