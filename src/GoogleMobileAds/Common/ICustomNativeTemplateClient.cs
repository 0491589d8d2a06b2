using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for communicating with a custom native template ad.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Returns a string identifying the configured custom native template ad.
        string GetTemplateId();

        // Returns the image bytes mapped to the |key|.
        byte[] GetImageByteArray(string key);

        // Returns a list with all available assets.
        List<string> GetAvailableAssetNames();

        // Returns the value mapped to the |key|.
        string GetText(string key);

        // Indicates that the custom ad was clicked.
        void PerformClick(string assetName);

        // Records an impression with the backend.
        void RecordImpression();
    }
}
