/*
 * Contract a platform banner client implements: create at a size and position, load a request,
 * show or hide, then destroy.
 */
#region

using GoogleMobileAds.Api;

#endregion

namespace GoogleMobileAds.Common {
    internal interface IGoogleMobileAdsBannerClient {
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
