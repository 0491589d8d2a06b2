namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad format types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Ad format with native components configured from the AdMob UI.
        /// </summary>
        CustomTemplate = 0
    }
}
