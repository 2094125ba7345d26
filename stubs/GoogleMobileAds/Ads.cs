// Stand-in for the ad service: an ad loads at once from a non-empty ad unit id, and showing it prints a line.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(), SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddKeyword(string keyword) { return this; }
            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; internal set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; internal set; }
        public double Amount { get; internal set; }
    }

    public abstract class Ad
    {
        protected string adUnitId;
        protected bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Loading finishes inside the call here, raising OnAdLoaded or OnAdFailedToLoad before
        /// LoadAd returns; the real SDK loads over the network and raises these later.
        /// </summary>
        protected void Load(string id)
        {
            adUnitId = id;
            loaded = !string.IsNullOrEmpty(id);
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Invalid request: the ad unit id is empty." });
        }

        protected void Show(string kind, Action whilePlaying)
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine(kind + " ad shown: " + adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            whilePlaying?.Invoke();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        public bool visible;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { Load(adUnitId); }
        public void Show() { visible = true; Console.WriteLine("Banner ad shown: " + adUnitId); }
        public void Hide() { visible = false; Console.WriteLine("Banner ad hidden: " + adUnitId); }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { Load(adUnitId); }
        public void Show() { Show("Interstitial", null); }
    }

    public class RewardBasedVideoAd : Ad
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { Load(adUnitId); }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            Show("Rewarded video", () =>
            {
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                // The reward is always 1 of "coins" here; the real SDK reports the amount and type
                // set for the ad unit.
                OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            });
        }
    }
}
