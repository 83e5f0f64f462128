/*
 * Callbacks a client uses to report a finished purchase and to validate a product id.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
    interface IInAppPurchaseListener {
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);
        bool FireIsValidPurchase(string sku);
    }
}
