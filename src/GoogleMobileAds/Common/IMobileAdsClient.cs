using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for communicating with the platform-specific mobile ads objects.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initializes the IMobileAdsClient using an AdMob app ID. To find your app ID, see AdMob.
        /// </summary>
        /// <param name="appId">AdMob app ID.</param>
        void Initialize(string appId);
    }
}
