/*
 * Coin shop whose first buy button adds 1000 coins and then plays the dialog's BaseDialog close
 * animation.
 */
using UnityEngine;

public class ShopDialog : MonoBehaviour
	{
	public tk2dUIItem buyFirtsButton;
	public tk2dUIItem buySecondButton;
	public tk2dUIItem buyThirdButton;
	public tk2dUIItem buyFourthButton;
	public tk2dUIItem buyFifthButton;
	
	/// <summary>
	/// Click handlers are attached in OnEnable and detached in OnDisable, so they stay bound only
	/// while the shop is active in the dialog stack.
	/// </summary>
	void OnEnable()
		{
		buyFirtsButton.OnClick += buyFirtsClicked;
		buySecondButton.OnClick += buySecondClicked;
		buyThirdButton.OnClick += buyThirdClicked;
		buyFourthButton.OnClick += buyFourthClicked;
		buyFifthButton.OnClick += buyFifthClicked;
		}
	
	void OnDisable()
		{
		buyFirtsButton.OnClick -= buyFirtsClicked;
		buySecondButton.OnClick -= buySecondClicked;
		buyThirdButton.OnClick -= buyThirdClicked;
		buyFourthButton.OnClick -= buyFourthClicked;
		buyFifthButton.OnClick -= buyFifthClicked;
		}
	
	void buyFirtsClicked()
		{
		GameDataController.instance.addCoins(1000);

		gameObject.GetComponent<BaseDialog>().playCloseAnim();
		}
	
	void buySecondClicked()
		{
		}
	
	void buyThirdClicked()
		{
		}
	
	void buyFourthClicked()
		{
		}
	
	void buyFifthClicked()
		{
		}
	
	// Use this for initialization
	void Start()
		{
		
		}
	}
