/*
 * Shows an offer for one booster type and grants it when the buy button is clicked. setBoosterType
 * must be called after creation to fill in the sprite, cost and description. The buy handler adds
 * to that type's count and refreshes the bottom panel when one exists. It then closes through the
 * BaseDialog on the same object.
 */
using UnityEngine;

public class BuyBoosterDialog : MonoBehaviour
{
	public tk2dUIItem buyNowButton;
	public tk2dSprite boosterSprite;
	public tk2dTextMesh descriptionLabel;
	public tk2dTextMesh costLabel;
	
	private int boosterType;
	
	void OnEnable ()
	{
	 	buyNowButton.OnClick += buyNowButtonClicked;
	}
	
	void OnDisable ()
	{
	 	buyNowButton.OnClick -= buyNowButtonClicked;
	}
	
	void buyNowButtonClicked ()
	{
		AdsGol.instance.showAd();
		GameDataController.instance.addBoosterTypeCount(boosterType);
		
		// The null check lets the dialog work where no bottom panel instance is registered.
		if (BottomPanelController.instance != null) {
			BottomPanelController.instance.reloadBooster(boosterType);
		}
	 	GetComponent<BaseDialog>().playCloseAnim();
	}
	
	public void setBoosterType (int type)
	{
		boosterType = type;
	 	boosterSprite.SetSprite("booster_"+boosterType);
		costLabel.text = BoostersParser.instance.getBoosterCost(type).ToString();
		setDescription();
	}
	
	private void setDescription ()
	{
		switch(boosterType)
		{
			case 1:
				descriptionLabel.text = "Shuffle all elements";
				break;
			
			case 2:
				descriptionLabel.text = "Remove elements on a row";
				break;

			case 3:
				descriptionLabel.text = "Add +1 for all elements";
				break;
				
			case 4:
				descriptionLabel.text = "Removes all elements of a single color.";
				break;
		}
	 	
	}
	
	
	
	void Start ()
	{

	}
}
