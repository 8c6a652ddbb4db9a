// Stand-in for the Google Mobile Ads plugin's InterstitialAd: a request loads it at once,
// Show() plays it, prints a line and closes it at once (OnAdClosed). A shown ad needs a new request.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;

        private string m_adUnitId;
        private bool m_isLoaded;

        public InterstitialAd(string adUnitId)
        {
            m_adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            m_isLoaded = true;
        }

        public bool IsLoaded()
        {
            return m_isLoaded;
        }

        public void Show()
        {
            if (!m_isLoaded)
                return;
            m_isLoaded = false;
            UnityEngine.Debug.Log("ad: interstitial " + m_adUnitId + " shown");
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }
}
