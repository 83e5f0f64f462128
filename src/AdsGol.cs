/*
 * Keeps one ad object alive across scene loads. Start puts a banner at the bottom and loads an
 * interstitial. showAd shows the interstitial only when it is loaded and then requests the next
 * one, and showAdWithDelay calls showAd one second later.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsGol : MonoBehaviour {

	public string bannerUnitId;
	public string interstitialUnitId;

	private BannerView bannerView;
	private InterstitialAd interstitial;

	private static AdsGol _instance;
	public static AdsGol instance {
		get { return _instance; }
	}

	void Awake() {
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start() {
		bannerView = new BannerView(bannerUnitId, AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd(new AdRequest.Builder().Build());
		requestInterstitial();
	}

	void requestInterstitial() {
		interstitial = new InterstitialAd(interstitialUnitId);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public void showAd() {
		if (interstitial.IsLoaded()) {
			interstitial.Show();
			requestInterstitial();
		}
	}

	public void showAdWithDelay() {
		Invoke("showAd", 1f);
	}

	public void hideBannerGameplay() {
		bannerView.Hide();
	}
}
