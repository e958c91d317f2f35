// Stand-in for the Google Mobile Ads plug-in (no ad server here). A loaded ad is ready on the next
// frame; a shown ad opens on the next frame, and on the frame after (the viewer closing it) pays
// its reward and closes; it is then used up until loaded again. No event is raised inside Show.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    /// <summary>The part shared by the full-screen ads: loading, showing, and their events.</summary>
    public abstract class FullScreenAd
    {
        bool loaded, destroyed;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected void Load()
        {
            Engine.Later(() =>
            {
                if (destroyed) return;
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return loaded && !destroyed; }

        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            Console.WriteLine("ad: " + GetType().Name + " shown");
            Engine.Later(() => { if (!destroyed) OnAdOpening?.Invoke(this, EventArgs.Empty); });
            Engine.Later(() =>
            {
                if (destroyed) return;
                Closing();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }, 2);
        }

        protected virtual void Closing() { }
        public void Destroy() { destroyed = true; }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { Load(); }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) { Load(); }
        protected override void Closing() { OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 }); }
    }

    public class BannerView
    {
        /// <summary>What the console shows of the banner.</summary>
        public static string State { get; private set; } = "none";
        readonly AdPosition position;
        bool destroyed;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.position = position; }

        public void LoadAd(AdRequest request)
        {
            Engine.Later(() => { if (!destroyed) OnAdLoaded?.Invoke(this, EventArgs.Empty); });
        }

        public void Show() { if (!destroyed) State = "shown at the " + position.ToString().ToLower(); }
        public void Hide() { if (!destroyed) State = "hidden"; }

        public void Destroy()
        {
            destroyed = true;
            State = "none";
        }
    }
}
