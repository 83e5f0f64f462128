/*
 * Contract a platform interstitial client implements: create with an ad unit id, load a request,
 * check IsLoaded, then show and finally destroy.
 */
#region

using GoogleMobileAds.Api;

#endregion

namespace GoogleMobileAds.Common {
    internal interface IGoogleMobileAdsInterstitialClient {
        void CreateInterstitialAd(string adUnitId);

        void LoadAd(AdRequest request);

        bool IsLoaded();

        void ShowInterstitial();

        void DestroyInterstitial();

        void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey);
    }
}
