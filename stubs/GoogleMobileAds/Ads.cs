// Stand-in for the ads plug-in and its ad service, which are not rebuilt: AdSize and AdRequest with
// what AdsManager uses, and a banner client that writes each call with its arguments to standard
// output instead of showing an ad.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        readonly int width, height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            return width + "x" + height;
        }
    }

    public class AdRequest
    {
    }
}

namespace GoogleMobileAds.Common
{
    internal class BannerClient : IGoogleMobileAdsBannerClient
    {
        public void CreateBannerView(string adUnitId, Api.AdSize adSize, Api.AdPosition position)
        {
            Console.WriteLine("banner: create " + adUnitId + " " + adSize + " " + position);
        }

        public void LoadAd(Api.AdRequest request)
        {
            Console.WriteLine("banner: load ad");
        }

        public void ShowBannerView()
        {
            Console.WriteLine("banner: show");
        }

        public void HideBannerView()
        {
            Console.WriteLine("banner: hide");
        }

        public void DestroyBannerView()
        {
            Console.WriteLine("banner: destroy");
        }
    }
}
