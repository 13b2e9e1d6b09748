/*
 * Wraps the shared AdMob rewarded video object for one scene. Start subscribes this script's
 * handlers and requests a first ad, and the public wrappers load or show it. If no AdMob ad is
 * ready when showing, the show path plays AdsManager's rewarded ad instead and requests a new
 * AdMob ad, while the AdMob-only path just requests one. A granted reward calls the game manager's
 * reward, clears OneTimeRevive and loads the next ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class RewardedVideo_Admob : MonoBehaviour
{
    private RewardBasedVideoAd rewardBasedVideoAd;
    /// <summary>
    /// Static, so while an instance of this script has its handlers subscribed, others skip both the
    /// handler subscription and the first load request. OnDestroy clears it for the next scene's instance.
    /// </summary>
    public static bool rewardBasedEventHandlersSet = false;

    public Text infoText;
    public string rewardedVideoID;

    // Start is called before the first frame update
    void Start()
    {
        // RewardBasedVideoAd.Instance is one object shared across scenes, so handlers added here
        // stay attached after this object goes away unless OnDestroy removes them.
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;

        if (rewardBasedEventHandlersSet == false)
        {
            rewardBasedVideoAd.OnAdRewarded += HandleOnAdRewarded;
            rewardBasedVideoAd.OnAdClosed += HandleOnAdClosed;
            rewardBasedVideoAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            rewardBasedVideoAd.OnAdLeavingApplication += HandleOnAdLeavingApplication;
            rewardBasedVideoAd.OnAdLoaded += HandleOnAdLoaded;
            rewardBasedVideoAd.OnAdOpening += HandleOnAdOpening;
            rewardBasedVideoAd.OnAdStarted += handleOnAdStarted;

            rewardBasedEventHandlersSet = true;
            loadRewardVideoAd();
        }

    }

    void OnDestroy()
    {
        // Removing a handler that was never added has no effect, so this also works for an
        // instance that skipped subscribing in Start.
        rewardBasedVideoAd.OnAdRewarded -= HandleOnAdRewarded;
        rewardBasedVideoAd.OnAdClosed -= HandleOnAdClosed;
        rewardBasedVideoAd.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
        rewardBasedVideoAd.OnAdLeavingApplication -= HandleOnAdLeavingApplication;
        rewardBasedVideoAd.OnAdLoaded -= HandleOnAdLoaded;
        rewardBasedVideoAd.OnAdOpening -= HandleOnAdOpening;
        rewardBasedVideoAd.OnAdStarted -= handleOnAdStarted;

        rewardBasedEventHandlersSet = false;
    }

    public void Reward_Video_Load()
    {
        loadRewardVideoAd();
    }

    public void Reward_Video_Show()
    {
        showRewardVideoAd();
    }

    public void Reward_Video_Show_Only_Admob()
    {
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
        }
        else
        {
            loadRewardVideoAd();
        }
    }

    private void loadRewardVideoAd()
    {
        // Each call sends a new request with a default AdRequest; the "Loading..." text stays
        // because the loaded handler never changes infoText.
        rewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), rewardedVideoID);
        infoText.text = "Loading...";
    }

    private void showRewardVideoAd()
    {
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
            
        }
        else
        {
            // The other network's ad plays now, while AdMob loads for the next show request.
            AdsManager.Instance.ShowRewardedUnityAppLovin();
            loadRewardVideoAd();
            

        }
    }

    public void HandleOnAdRewarded(object sender, EventArgs args)
    {

        GameManagerScript.instance.RewardVideo();
        GameManagerScript.OneTimeRevive = false;
        // Loading straight after the reward lets the next show request find an ad already loaded.
        loadRewardVideoAd();


    }



    /// <summary>
    /// These handlers are empty, so a failed load is never retried from here.
    /// </summary>
    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleOnAdOpening(object sender, EventArgs args)
    {
    }

    public void handleOnAdStarted(object sender, EventArgs args)
    {
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
    }

    public void ResetScene()
    {
        // Index 0 is the first scene in the build settings.
        SceneManager.LoadScene(0);

    }


}
