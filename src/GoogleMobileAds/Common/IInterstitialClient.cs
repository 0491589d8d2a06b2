using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for communicating with the platform-specific interstitial ad objects.
    /// </summary>
    public interface IInterstitialClient
    {
		// Raised when an ad request has successfully loaded an interstitial.
		event EventHandler<EventArgs> OnAdLoaded;
		
        // Raised when an ad request failed to load an interstitial. 
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an interstitial is about to present a full screen view. 
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when the interstitial is dismissed.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Sets up the interstitial object with the |adUnitId|.
        void CreateInterstitialAd(string adUnitId);
		
		// Loads an ad into the interstitial
		void LoadAd(AdRequest request);

        // Returns whether the interstitial has been loaded.
        bool IsLoaded();

        // Shows the interstitial ad.
        void ShowInterstitial();

        // Destroys the interstitial ad.
        void DestroyInterstitial();
    }
}
