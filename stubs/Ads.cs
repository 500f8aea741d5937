// Stand-in for the mobile-ads plug-in (UM_AdManager, GoogleMobileAd): no ad network. It keeps the state the game's
// AdManager reads, raises the plug-in's events and logs what a player would be shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { SMART_BANNER }

public class GoogleMobileBanner
{
    public bool IsVisible;

    public void Hide() => IsVisible = false;
}

public static class GoogleMobileAd
{
    public static readonly Dictionary<int, GoogleMobileBanner> Banners = new Dictionary<int, GoogleMobileBanner>();
    public static bool IsInterstitialReady, IsRewardedVideoReady;

    public static GoogleMobileBanner GetBanner(int id) => Banners.GetValueOrDefault(id);

    public static void DestroyBanner(int id) => Banners.Remove(id);

    public static event Action OnRewardedVideoLoaded, OnRewardedVideoAdOpened, OnRewardedVideoAdClosed;
    public static event Action<string, int> OnRewarded;

    public static void LoadRewardedVideo()
    {
        IsRewardedVideoReady = true;
        OnRewardedVideoLoaded?.Invoke();
    }

    public static void ShowRewardedVideo()
    {
        IsRewardedVideoReady = false;
        Debug.Log("[Ads] rewarded video shown");
        OnRewardedVideoAdOpened?.Invoke();
        OnRewarded?.Invoke("reward", 1);
        OnRewardedVideoAdClosed?.Invoke();
    }
}

public static class UM_AdManager
{
    private static int lastBannerId;

    public static event Action OnInterstitialLoaded, OnInterstitialLoadFail, OnInterstitialClosed;

    public static void Init() { }

    public static int CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        GoogleMobileAd.Banners[++lastBannerId] = new GoogleMobileBanner();
        return lastBannerId;
    }

    public static bool IsBannerLoaded(int id) => GoogleMobileAd.Banners.ContainsKey(id);

    public static void ShowBanner(int id)
    {
        GoogleMobileAd.Banners[id].IsVisible = true;
        Debug.Log("[Ads] banner " + id + " shown");
    }

    public static void HideBanner(int id)
    {
        GoogleMobileAd.GetBanner(id)?.Hide();
        Debug.Log("[Ads] banner " + id + " hidden");
    }

    public static void DestroyBanner(int id) => GoogleMobileAd.DestroyBanner(id);

    public static void LoadInterstitialAd()
    {
        GoogleMobileAd.IsInterstitialReady = true;
        OnInterstitialLoaded?.Invoke();
    }

    public static void ShowInterstitialAd()
    {
        GoogleMobileAd.IsInterstitialReady = false;
        Debug.Log("[Ads] interstitial shown");
        OnInterstitialClosed?.Invoke();
    }

    public static void ResetActions() => OnInterstitialLoaded = OnInterstitialLoadFail = OnInterstitialClosed = null;
}
