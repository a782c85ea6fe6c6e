// Stand-in for the Google Mobile Ads Unity SDK: only the members AdmobControl calls. There is no ad
// server: loading marks an ad loaded, and showing or hiding prints what a player would see.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        // A banner shows as soon as it has loaded.
        public void LoadAd(AdRequest request) => Console.WriteLine("Ad: banner " + adUnitId + " shown");

        public void Hide() => Console.WriteLine("Ad: banner hidden");
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        // A loaded interstitial shows once.
        public void Show()
        {
            if (loaded)
            {
                Console.WriteLine("Ad: interstitial " + adUnitId + " shown");
                loaded = false;
            }
        }
    }
}
