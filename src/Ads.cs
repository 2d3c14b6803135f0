/*
 * Drives Google Mobile Ads banner and interstitial ads. An interstitial is requested once in
 * Start, so it has time to load before ShowInterstitial checks it. ShowBanner builds and loads a
 * new bottom banner on every call, then shows it. hideBanner acts on the bannerView field, which
 * only RequestBanner sets.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour {

    private InterstitialAd interstitial;
    private BannerView bannerView;

    private void Start() {
        RequestInterstitial();
    }

    public void RequestBanner() {

        Debug.Log("ads start");

        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
     
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        
        AdRequest request = new AdRequest.Builder().Build();
        
        bannerView.LoadAd(request);
    }

    public void RequestInterstitial() {

        Debug.Log("inerdtitial start");

        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        interstitial = new InterstitialAd(adUnitId);
       
        AdRequest request = new AdRequest.Builder().Build();
        
        interstitial.LoadAd(request);
    }

    public void ShowBanner() {
            
        RequestBanner();
        
        bannerView.Show();

        Debug.Log("ads show");
    }

    public void ShowInterstitial()
    {
        Debug.Log(interstitial.IsLoaded());

        // If the ad has not finished loading, Show is skipped and nothing queues it for later.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            Debug.Log("inertitial show");
        }
    }

    public void hideBanner() {

        bannerView.Hide();
        Debug.Log("ads hide");
    }
}
