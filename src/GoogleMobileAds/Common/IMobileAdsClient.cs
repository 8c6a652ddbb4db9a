namespace GoogleMobileAds.Common
{
    // Mobile ads initialization interface.
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        /// <summary>
        /// Volume is a fraction from 0, silent, to 1, full app volume.
        /// </summary>
        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);

        // iOS only: sets whether the app pauses in the background.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
