using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for communicating with the platform-specific banner view objects.
    /// </summary>
    public interface IBannerClient
    {
		// Raised when an ad is loaded into the banner view.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad is failed to load into the banner view.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a banner view is opened.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when a banner view is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a banner view with the specified |adSize|, |adUnitId| and |position|.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a banner view with the specified |adSize|, |adUnitId|, and position values.
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        // Loads an ad into the banner
        void LoadAd(AdRequest request);

        // Shows the banner view on the screen.
        void ShowBannerView();

        // Hides the banner view on the screen.
        void HideBannerView();

        // Destroys the banner view.
        void DestroyBannerView();
    }
}
