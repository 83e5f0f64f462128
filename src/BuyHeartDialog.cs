/*
 * Sells a heart for coins. If the coin count covers heartCost, it deducts the cost, adds a heart
 * and closes the dialog. Otherwise it opens the reward-coins dialog and stays open. A balance
 * equal to the cost is enough to buy.
 */
using UnityEngine;

public class BuyHeartDialog : MonoBehaviour
{
	public tk2dUIItem buyButton;
	
	void OnEnable ()
	{
	 	buyButton.OnClick += buyButtonClicked;
	}
	
	void OnDisable ()
	{
	 	buyButton.OnClick -= buyButtonClicked;
	}
	
	void buyButtonClicked ()
	{
	 	if (GameDataController.instance.getCoinsCount() >= GameDataController.instance.heartCost) {
			GameDataController.instance.reduceCoins(GameDataController.instance.heartCost);
			GameDataController.instance.addHeart(true);
		 	GetComponent<BaseDialog>().playCloseAnim();	
		} else {
		 	DialogsController.instance.showRewardCoinsDialog();
		}
	}
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
