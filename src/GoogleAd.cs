using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

/// <summary>
/// Ads are requested only if GameManager.instance.ShowAds() is true when Start runs, and Start runs
/// once per component.
/// </summary>
public class GoogleAd : MonoBehaviour
{
    private BannerView bannerView;
    public RewardBasedVideoAd rewardBasedVideo;
    public InterstitialAd interstitial;
    public InterstitialAd videoInterstitial;
    private AdSize currentAdsize;
    void Start()
    {
        if (GameManager.instance.ShowAds())
        {
            StartCoroutine("RequestAds");
        }
    }

    /// <summary>
    /// Each request waits 0.5 seconds after the previous one, so all four ads are requested about
    /// 2.5 seconds after Start.
    /// </summary>
    IEnumerator RequestAds()
    {
        yield return new WaitForSeconds(0.5f);
        //Request Banner
        RequestBanner();
        yield return new WaitForSeconds(0.5f);
        // This must be assigned before RequestRewardBasedVideo, which calls LoadAd on this field.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        yield return new WaitForSeconds(0.5f);

        //Request RewardBased Video
        RequestRewardBasedVideo();
        yield return new WaitForSeconds(0.5f);
        //Request Interstitial
        RequestInterstitial();
        yield return new WaitForSeconds(0.5f);
        //Request Video Interstitial
        RequestVideoInterstitial();

        StopCoroutine("RequestAds");
    }

    //Create Ad Request;
    private AdRequest CreateAdRequest()
    {
        AdRequest request = new AdRequest.Builder().Build();
        return request;
    }

    //Request Banner Ad
    public void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

        string crntScene = SceneManager.GetActiveScene().name;
        // Only the Home scene puts the banner at the bottom; every other scene, including unlisted
        // ones, gets a top banner.
        switch (crntScene)
        {

            case "Home":
                bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
                break;
            case "GamePlay":
                bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
                break;
            case "UserHands":
                bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
                break;
            default:
                bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
                break;
        }

        // Called when an ad request has successfully loaded.
        this.bannerView.OnAdLoaded += this.HandleAdLoaded;
        // Called when an ad request failed to load.
        this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        // Called when an ad is clicked.
        this.bannerView.OnAdOpening += this.HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        this.bannerView.OnAdClosed += this.HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        bannerView.LoadAd(request);
        
        // The banner may be shown both here and in HandleAdLoaded; both paths check ShowAds first.
        StartCoroutine(ShowBannerAds());
    }

    //Request Reward Based Video Ad 
    public void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

        rewardBasedVideo.LoadAd(CreateAdRequest(), adUnitId);
    }

    //Request Interstitial Ad 
    public void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        interstitial = new InterstitialAd(adUnitId);
        
        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        this.interstitial.LoadAd(CreateAdRequest());

    }

    //Request Video Interstitial 
    private void RequestVideoInterstitial()
    {
        string adUnitId = "YOUR_VIDEO_INTERSTITIAL_AD_UNIT_ID";

        videoInterstitial = new InterstitialAd(adUnitId);
        // Called when an ad request has successfully loaded.
        this.videoInterstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this.videoInterstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        this.videoInterstitial.OnAdOpening += this.HandleInterstitialOpened;
        // Called when the ad is closed.
        this.videoInterstitial.OnAdClosed += this.HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        this.videoInterstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        this.videoInterstitial.LoadAd(CreateAdRequest());
    }

    public void ShowBanner()
    {
        StartCoroutine(ShowBannerAds());
    }

    /// <summary>
    /// bannerView must already exist, so RequestBanner has to run before this.
    /// </summary>
    IEnumerator ShowBannerAds()
    {
        yield return new WaitForSeconds(1);
        // ShowAds is checked again after the delay, so a change during that second takes effect.
        if (GameManager.instance.ShowAds())
        {
            bannerView.Show();
        }
        else
        {
            bannerView.Hide();
        }
    }

    /// <summary>
    /// A banner that finishes loading is shown only while ads are still enabled.
    /// </summary>
    public void HandleAdLoaded(object sender, System.EventArgs args)
    {
        if (GameManager.instance.ShowAds())
        {
           bannerView.Show();
        }
    }
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }
    public void HandleAdOpened(object sender, System.EventArgs args)
    {
    }

    public void HandleAdClosed(object sender, System.EventArgs args)
    {
    }

    //Trigger When User Leave Application
    public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {
    }

    public void HandleInterstitialLoaded(object sender, System.EventArgs args) { }
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) { }
    public void HandleInterstitialOpened(object sender, System.EventArgs args) { }
    public void HandleInterstitialClosed(object sender, System.EventArgs args) { }
    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args) { }

    /// <summary>
    /// The banner is released here. Re-enabling the component does not call Start again, so no new
    /// banner is requested.
    /// </summary>
    void OnDisable()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }
}
