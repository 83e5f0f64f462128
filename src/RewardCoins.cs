/*
 * Offer dialog whose texts are set in Awake; pressing the button shows an ad and, one second
 * later, adds 10 coins, once per press.
 */
using UnityEngine;

public class RewardCoins : MonoBehaviour
	{

	public tk2dUIItem playButton;
	public tk2dTextMesh description;
	public tk2dTextMesh buttonText;
	
	void OnEnable()
		{
		playButton.OnClick += playClicked;
		}
	
	void OnDisable()
		{
		playButton.OnClick -= playClicked;
		}
	
	void Awake()
		{
		description.text = "Install app to get 10 coins";
		buttonText.text = "Install";
		}
	
	void playClicked()
		{
		AdsGol.instance.showAd();

		Invoke("addCoins", 1);
		}

	void addCoins()
		{
		GameDataController.instance.addCoins(10);
		}

	void Start()
		{
		
		}

	}
