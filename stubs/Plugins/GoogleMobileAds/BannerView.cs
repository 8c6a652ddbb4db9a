// Stand-in for the Google Mobile Ads plugin's BannerView: a banner that a request loads and that
// shows and hides. Each change prints a line.
namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private string m_adUnitId;
        private AdPosition m_position;
        private bool m_isLoaded;
        private bool m_isShowing;

        public BannerView(string adUnitId, AdPosition position)
        {
            m_adUnitId = adUnitId;
            m_position = position;
        }

        public void LoadAd(AdRequest request)
        {
            m_isLoaded = true;
        }

        public void Show()
        {
            if (m_isLoaded && !m_isShowing)
            {
                m_isShowing = true;
                UnityEngine.Debug.Log("ad: banner " + m_adUnitId + " shown at " + m_position);
            }
        }

        public void Hide()
        {
            if (m_isShowing)
            {
                m_isShowing = false;
                UnityEngine.Debug.Log("ad: banner " + m_adUnitId + " hidden");
            }
        }
    }
}
