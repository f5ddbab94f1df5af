using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// Shows a banner ad at the bottom of the screen through the ads plug-in's banner client.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public string adUnitId;
    private IGoogleMobileAdsBannerClient bannerView;

    public void ShowAd()
    {
        if (bannerView == null)
        {
            bannerView = new BannerClient();
            bannerView.CreateBannerView(adUnitId, new AdSize(320, 50), AdPosition.Bottom);
        }
        bannerView.LoadAd(new AdRequest());
        bannerView.ShowBannerView();
    }
}
