// Stand-in of the Google Mobile Ads plug-in types that src/ calls. No ad service is rebuilt:
// a load is ready at once and a shown video ends at once.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest() { }

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }

            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize() { }
    }

    public class BannerView
    {
        private bool _loaded, _shown;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { _loaded = true; _shown = true; }

        public void Show() { _shown = _loaded; }

        public void Hide() { _shown = false; }

        public void Destroy() { _loaded = false; _shown = false; }
    }

    public class InterstitialAd
    {
        private bool _loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { _loaded = true; }

        public bool IsLoaded() { return _loaded; }

        /// <summary>Plays the ad, which ends at once; it must then be loaded again.</summary>
        public void Show() { _loaded = false; }

        public void Destroy() { _loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        private bool _loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        private RewardBasedVideoAd() { }

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { _loaded = true; }

        public bool IsLoaded() { return _loaded; }

        /// <summary>Plays the loaded video, which ends at once and rewards the viewer.</summary>
        public void Show()
        {
            if (!_loaded)
                return;
            _loaded = false;
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }

    public class Reward : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
