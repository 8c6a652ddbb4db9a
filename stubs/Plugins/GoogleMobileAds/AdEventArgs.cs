// Stand-in for the Google Mobile Ads plugin's event arguments that src/GoogleMobileAds/Common names.
// No ad fails to load here and there are no native ads, so nothing raises them.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
