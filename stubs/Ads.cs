// Stand-ins for the ad plug-ins: AdmobAd (the AdMob service) and AdsTest (the other ad networks).
// No ad is fetched or shown; each call says with Debug.Log which ad it stands for.
using UnityEngine;

public class AdmobAd
{
    public enum BannerAdType { SmartBanner }
    public enum AdLayout { BottomLeft }

    static readonly AdmobAd instance = new AdmobAd();
    bool interstitialLoaded;

    public static AdmobAd Instance() => instance;

    public void LoadInterstitialAd(bool hidden)
    {
        interstitialLoaded = true;
        Debug.Log("AdMob: interstitial loaded");
    }

    public void ShowInterstitialAd()
    {
        if (!interstitialLoaded) return;
        interstitialLoaded = false;
        Debug.Log("AdMob: interstitial shown");
    }

    public void LoadBannerAd(BannerAdType type, AdLayout layout) => Debug.Log("AdMob: " + type + " banner loaded at " + layout);
    public void ShowBannerAd() => Debug.Log("AdMob: banner shown");
}

public static class AdsTest
{
    public static void ShowLeadboltAudioAD() => Debug.Log("Ad: Leadbolt audio ad");
    public static void ShowLeadboltIntertestial() => Debug.Log("Ad: Leadbolt interstitial");
    public static void ShowChatboost() => Debug.Log("Ad: Chartboost interstitial");
    public static void ShowAlertAd() => Debug.Log("Ad: alert ad");
}
