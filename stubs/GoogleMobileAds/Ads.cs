// Stand-in for the mobile ads SDK (not the SDK, and no ad network): a load succeeds at once
// unless the ad unit id is empty; the views only keep the state their calls name.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public abstract class Ad
    {
        readonly string adUnitId;
        protected Ad(string adUnitId) { this.adUnitId = adUnitId; }
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public bool Loaded { get; protected set; }
        public bool Visible { get; protected set; }
        public bool Destroyed { get; private set; }

        public void LoadAd(AdRequest request)
        {
            if (string.IsNullOrEmpty(adUnitId))
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
            else
            {
                Loaded = true;
                Visible = this is BannerView;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Show()
        {
            Visible = true;
            // An interstitial is shown once; a new one must be loaded.
            if (this is InterstitialAd) Loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { Destroyed = true; Loaded = Visible = false; }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId) { }
        public void Hide() => Visible = false;
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }
        public bool IsLoaded() => Loaded;
    }
}
