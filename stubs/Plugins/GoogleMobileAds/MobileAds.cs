// Stand-in for the Google Mobile Ads plugin's MobileAds: starting the ad service.
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            UnityEngine.Debug.Log("ads initialised: " + appId);
        }
    }
}
