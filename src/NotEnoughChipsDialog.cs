/*
 * Offered when the player lacks chips. PurchaseChips opens the in-app purchase screen, and
 * WatchAdvt tries, in order, a loaded Google rewarded video, Unity Ads' "rewardedVideo" placement,
 * and a Google video interstitial, closing the dialog in every case. A finished rewarded ad
 * credits 6000 chips, saves the balance, raises the static onRewardAdded event so listeners such
 * as HomeMenuUI refresh their labels, and shows the reward dialog.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class NotEnoughChipsDialog : MonoBehaviour {

    public delegate void NotEnoughChipsDialogEvents();
    /// <summary>
    /// Static, so HomeMenuUI can subscribe without holding a reference to this dialog.
    /// </summary>
    public static event NotEnoughChipsDialogEvents onRewardAdded;

    private RewardBasedVideoAd rewardBasedVideo;

    public GameObject RewardDialogPrefab;
    private void OnEnable()
    {
        GoogleAd ads = GameObject.FindObjectOfType<GoogleAd>();
        // Read from the scene's GoogleAd on every enable.
        rewardBasedVideo = ads.rewardBasedVideo;
    }

    private void OnDestroy()
    {
        if (rewardBasedVideo != null)
        {
            // The handler is removed on destroy, not on disable. The dialog deactivates itself
            // before the reward arrives, so the handler must stay attached while it is hidden.
            rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        }
    }

    public void Close()
    {
        Time.timeScale = 1;
        SoundManager.instance.ButtonClickSound();
        gameObject.SetActive(false);
    }

    public void PurchaseChips()
    {
        SoundManager.instance.ButtonClickSound();
        AppPurchaser.Instance.inAppUi.SetActive(true);
    }

    public void WatchAdvt()
    {
        SoundManager.instance.ButtonClickSound();
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            if (GameManager.instance.ShowAds())
            {
                // When ShowAds returns false, no video is shown, but the handler is still attached
                // and the dialog still closes.
                rewardBasedVideo.Show();
            }
            // Removing the handler before adding it keeps exactly one subscription, so repeated
            // taps cannot grant the reward more than once per ad.
            rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

            gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("Advertisement.IsReady (rewardedVideo): " + Advertisement.IsReady("rewardedVideo"));
            // With Unity Ads, chips are granted only through HandleShowResult.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;

                Advertisement.Show("rewardedVideo", options);

                gameObject.SetActive(false);
            }
            else
            {
                // The last fallback shows an interstitial with no reward callback, so it grants no
                // chips.
                GoogleMobileAds.Api.InterstitialAd interstitial = GameObject.FindObjectOfType<GoogleAd>().videoInterstitial;
                
                if (interstitial != null && interstitial.IsLoaded())
                {
                    interstitial.Show();
                    gameObject.SetActive(false);
                }
                else
                {
                    // The dialog closes even when no ad of any kind is available.
                    gameObject.SetActive(false);
                }
            }
        }
    }

    private void SpawnNoAdsDialog(string animationName)
    {
    }

    /// <summary>
    /// Credits a fixed 6000 chips whatever type and amount the ad reports.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;

        OnRewardGain(6000);
    }

    /// <summary>
    /// Order matters: add the chips, save the new balance, notify listeners so labels show it, then
    /// open the reward dialog with the same amount.
    /// </summary>
    private void OnRewardGain(int rewardAmount)
    {
        GameManager.instance.user.AddChips(rewardAmount);
        GameManager.instance.SetPlayerChips(GameManager.instance.user.chips);
        if (onRewardAdded != null)
        {
            onRewardAdded();
        }
        RewardDialogPrefab.SetActive(true);
        RewardDialogPrefab.GetComponent<RewardDialog>().SetRewardText(rewardAmount);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Only a finished view pays out; skipped and failed views do nothing.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                OnRewardGain(6000);
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:

                break;
        }
    }
}
