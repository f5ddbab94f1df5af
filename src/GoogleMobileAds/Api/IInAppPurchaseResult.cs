namespace GoogleMobileAds.Api {

/// <summary>
/// <para>The result of a purchase from an ad click.</para>
/// </summary>
public interface IInAppPurchaseResult
{
    /// <summary>
    /// Completes the purchase; ProductId names the product bought.
    /// </summary>
    void FinishPurchase();
    string ProductId{
        get;
    }

}
}
