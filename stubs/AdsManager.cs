// Stand-in for the game's ad manager over several ad networks (an ad service, not rebuilt here): each call
// writes what it would show or hide, and the two banners keep whether they are shown.
using System;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();
    public bool nativeBannerShown;
    public bool topLeftBannerShown;

    public void ShowBannerAsNative_Admob()
    {
        nativeBannerShown = true;
        Console.WriteLine("Ad: native banner shown");
    }

    public void HideBannerAsNative_Admob()
    {
        nativeBannerShown = false;
        Console.WriteLine("Ad: native banner hidden");
    }

    public void ShowBannerAtTopLeft_Admob()
    {
        topLeftBannerShown = true;
        Console.WriteLine("Ad: top-left banner shown");
    }

    public void HideBanner_Admob()
    {
        topLeftBannerShown = false;
        Console.WriteLine("Ad: top-left banner hidden");
    }

    public void ShowInterstitial()
    {
        Console.WriteLine("Ad: interstitial shown");
    }

    public void QuitAd()
    {
        Console.WriteLine("Ad: quit interstitial shown");
    }

    public void CompleteAd_Unity_Admob_Applovin_StartAppIntertitial()
    {
        Console.WriteLine("Ad: mission complete interstitial shown");
    }

    public void FailAd_Heyzapp_Admob_Unity_Applovin_Startapp()
    {
        Console.WriteLine("Ad: mission fail interstitial shown");
    }

    public void PauseAd_Unity_Heyzapp_admob_applovin_Startapp()
    {
        Console.WriteLine("Ad: pause interstitial shown");
    }

    public void ShowRewardedUnityAppLovin()
    {
        Console.WriteLine("Ad: no rewarded video available");
    }
}
