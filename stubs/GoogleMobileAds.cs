// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): an ad service, not here and not rebuilt. A
// plain stand-in: LoadAd makes an ad loaded, Show shows it (a line printed), Destroy unloads it,
// and a rewarded video raises OnAdRewarded when shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Debug.Log("[ad] interstitial " + adUnitId + " shown");
        }

        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        private string adUnitId;

        public void LoadAd(AdRequest request, string adUnitId) => this.adUnitId = adUnitId;
        public bool IsLoaded() => adUnitId != null;

        public void Show()
        {
            Debug.Log("[ad] rewarded video " + adUnitId + " shown");
            adUnitId = null;
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
