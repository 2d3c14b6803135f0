// Stand-in for the Google Mobile Ads plug-in: no ad network; each ad prints what a user would see.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new();
    }

    public enum AdPosition { Bottom }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) => Console.WriteLine("Ads: banner loaded");
        public void Show() => Console.WriteLine("Ads: banner shown");
        public void Hide() => Console.WriteLine("Ads: banner hidden");
    }

    public class InterstitialAd
    {
        bool loaded;
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("Ads: interstitial loaded");
        }

        public bool IsLoaded() => loaded;

        // Showing uses the loaded ad up.
        public void Show()
        {
            loaded = false;
            Console.WriteLine("Ads: interstitial shown");
        }
    }
}
