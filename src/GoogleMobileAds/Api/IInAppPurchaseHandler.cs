/*
 * Purchase handler contract: receives finished purchase results, checks whether an SKU is a valid
 * purchase, and supplies the Android public key.
 */
namespace GoogleMobileAds.Api {

/// <summary>
/// <para>Handles In-App Purchases.</para>
/// </summary>
public interface IInAppPurchaseHandler
{
    void OnInAppPurchaseFinished(global::GoogleMobileAds.Api.IInAppPurchaseResult result);
    bool IsValidPurchase(string sku);
    string AndroidPublicKey{
        get;
    }

}
}
