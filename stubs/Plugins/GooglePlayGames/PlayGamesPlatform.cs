// Stand-in for the Google Play Games plugin's PlayGamesPlatform (GooglePlayGames): sign-in succeeds
// for the local player; reports are answered true while signed in, false when not. An accepted
// achievement is printed; scores are kept and ShowLeaderboardUI prints them as log lines.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;

        private static PlayGamesPlatform s_instance;

        private bool m_isAuthenticated;
        private List<KeyValuePair<string, long>> m_scores = new List<KeyValuePair<string, long>>();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new PlayGamesPlatform();
                return s_instance;
            }
        }

        // A fresh platform: not signed in, nothing reported.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            s_instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            m_isAuthenticated = true;
            callback(true);
        }

        public bool IsAuthenticated()
        {
            return m_isAuthenticated;
        }

        public void SignOut()
        {
            m_isAuthenticated = false;
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (!m_isAuthenticated)
            {
                callback(false);
                return;
            }
            Debug.Log("Play Games: achievement " + achievementId + " " + progress + "%");
            callback(true);
        }

        public void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            if (!m_isAuthenticated)
            {
                callback(false);
                return;
            }
            m_scores.Add(new KeyValuePair<string, long>(leaderboardId, score));
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Play Games: leaderboards");
            foreach (KeyValuePair<string, long> score in m_scores)
                Debug.Log("Play Games: " + score.Key + " " + score.Value);
        }
    }
}
