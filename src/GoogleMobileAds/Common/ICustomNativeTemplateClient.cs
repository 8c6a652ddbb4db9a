using System.Collections.Generic;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Custom native template ad interface.
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        /// <summary>
        /// Image assets come back as raw bytes for the given key.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Lists the asset names this ad carries, for use with GetText and GetImageByteArray.
        /// </summary>
        List<string> GetAvailableAssetNames();

        // Returns the string asset for the specified asset key.
        string GetText(string key);

        // Performs a click on the specified asset.
        void PerformClick(string assetName);

        // Records an impression for the ad.
        void RecordImpression();
    }
}
