using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        // Raised when an ad has failed to fetch.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Raised when a custom native template ad loads. Failures go through OnAdFailedToLoad
        /// instead.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Asynchronously fetch ad unit defined on AdLoader.
        void LoadAd(AdRequest request);
    }
}
