/*
 * Internal hooks that forward purchase-finished events and SKU validity checks.
 */
namespace GoogleMobileAds.Common {

internal interface IInAppPurchaseListener
{
    void FireOnInAppPurchaseFinished(global::GoogleMobileAds.Api.IInAppPurchaseResult result);
    bool FireIsValidPurchase(string sku);

}
}
