/*
 * Banner ad client contract: create a view for an ad unit, size and position, then load requests
 * into it and show, hide or destroy it.
 */
namespace GoogleMobileAds.Common {

internal interface IGoogleMobileAdsBannerClient
{
    void CreateBannerView(string adUnitId, global::GoogleMobileAds.Api.AdSize adSize, global::GoogleMobileAds.Api.AdPosition position);
    void LoadAd(global::GoogleMobileAds.Api.AdRequest request);
    void ShowBannerView();
    void HideBannerView();
    void DestroyBannerView();

}
}
