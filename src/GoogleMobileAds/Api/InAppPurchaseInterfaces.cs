/*
 * Contracts for purchases made through an ad: a handler checks a product id and receives a result,
 * which it finishes.
 */
namespace GoogleMobileAds.Api {
    public interface IInAppPurchaseResult {
        void FinishPurchase();
        string ProductId { get; }
    }

    public interface IInAppPurchaseHandler {
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);
        string AndroidPublicKey { get; }
    }
}
