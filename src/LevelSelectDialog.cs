/*
 * Pre-level dialog opened by DialogsController.showLevelSelectDialog, which sets the title before
 * Start runs. Start picks the stars sprite and places one requiredElement per LevelData goal in a
 * centered row. Play loads the gameplay scene only when at least one heart remains. Each of the
 * five booster buttons stacks a buy-booster dialog with its number, which hides this dialog until
 * the booster dialog is removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelectDialog : MonoBehaviour
	{
	
	public tk2dTextMesh title;
	public tk2dSprite starsSprite;
	public tk2dUIItem playButton;
	public tk2dUIItem booster_1;
	public tk2dUIItem booster_2;
	public tk2dUIItem booster_3;
	public tk2dUIItem booster_4;
	public tk2dUIItem booster_5;


	
	List<Booster> boostersButtonsList = new List<Booster>();
	
	void OnEnable()
		{
		foreach(Booster booster in boostersButtonsList)
			{
			booster.setType(booster.type);
			}
		
		// Subscriptions are paired with OnDisable, because DialogsController deactivates this
		// dialog while a booster dialog covers it and reactivates it afterwards.
		playButton.OnClick += playButtonClicked;
		
		booster_1.OnClick += booster_1Clicked;
		booster_2.OnClick += booster_2Clicked;
		booster_3.OnClick += booster_3Clicked;
		booster_4.OnClick += booster_4Clicked;
		booster_5.OnClick += booster_5Clicked;
		}
	
	void OnDisable()
		{
		playButton.OnClick -= playButtonClicked;
		
		booster_1.OnClick -= booster_1Clicked;
		booster_2.OnClick -= booster_2Clicked;
		booster_3.OnClick -= booster_3Clicked;
		booster_4.OnClick -= booster_4Clicked;
		booster_5.OnClick -= booster_5Clicked;
		}
	
	void playButtonClicked()
		{
		if(GameDataController.instance.getHeartsCount() > 0)
			{
			// Removed from the stack before loading, so the modal is destroyed when this was the
			// only dialog.
			DialogsController.instance.removeOpenedDialog(gameObject);
			Application.LoadLevel("GamePlayScene");
			}
		else
			{
			DialogsController.instance.showNoHeartsDialog();
			}
		}
	
	void booster_1Clicked()
		{
			DialogsController.instance.showBuyBoosterDialog(1);
		}
	
	void booster_2Clicked()
	{
		DialogsController.instance.showBuyBoosterDialog(2);
	}
	
	void booster_3Clicked()
	{
		DialogsController.instance.showBuyBoosterDialog(3);
	}
	
	void booster_4Clicked()
	{
		DialogsController.instance.showBuyBoosterDialog(4);
	}
	
	void booster_5Clicked()
	{
		DialogsController.instance.showBuyBoosterDialog(5);
	}
	

	void Start ()
		{
		
		setStarsSprite();
		
		addRequiredElements();
		}

	public void reloadBooster()
		{
		}

	void addRequiredElements()
		{
		float step = 1.35f;
		// With a step of 1.35 and 2 goals, the elements sit at x=-0.675 and x=0.675, at y=-0.37.
		float posX = 0- (LevelData.instance.getGoalElementsCount()-1)*(step/2);

		float posY = -0.37f;

		for(int i = 0; i < LevelData.instance.getGoalElementsCount(); i ++)
			{
			GameObject element = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/requiredElement")); 
			element.transform.parent = transform;
			element.transform.localPosition = new Vector3(posX, posY,-0.1f);
			element.GetComponent<RequiredElement>().setSprite(LevelData.instance.getGoalElementType(i));

			posX = posX + step;
			}
		}
	
	public void setTitle(int levelIndex)
		{
		title.text = "Level "+levelIndex.ToString();
		}
	
	void setStarsSprite()
		{
		// When the selected level equals curLevel, the generic stars sprite is shown; otherwise it
		// shows star_ plus the stored count for selectedLevel, so a sprite must exist for each
		// possible count.
		if(GameDataController.instance.curLevel==GameDataController.instance.selectedLevel)
			{
			starsSprite.SetSprite("stars");
			}
			else
			{
			starsSprite.SetSprite("star_"+GameDataController.instance.getStarsCountForLevel(GameDataController.instance.selectedLevel));
			}
		}
	}
