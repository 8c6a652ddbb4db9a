// Stand-in for the Google Mobile Ads plugin's rewarded video: a request loads it at once,
// Show() plays it to the end, prints a line, then raises OnAdRewarded and OnAdClosed at once.
// A shown video needs a new request.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardedAd
    {
        public event EventHandler<EventArgs> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private string m_adUnitId;
        private bool m_isLoaded;

        public RewardedAd(string adUnitId)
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
            UnityEngine.Debug.Log("ad: rewarded video " + m_adUnitId + " shown");
            if (OnAdRewarded != null)
                OnAdRewarded(this, EventArgs.Empty);
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }
}
