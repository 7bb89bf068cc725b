// Stand-in for the Google Play Games plugin's editor client (GooglePlayGames.BasicApi.DummyClient):
// it signs nobody in, and every call fails and is logged.
using System;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public class DummyClient : IPlayGamesClient
    {
        public void Authenticate(Action<bool> callback)
        {
            Fail("Authenticate", callback);
        }

        public bool IsAuthenticated()
        {
            return false;
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Fail("IncrementAchievement", callback);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Fail("ReportProgress", callback);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Fail("ReportScore", callback);
        }

        public void ShowAchievementsUI()
        {
            Fail("ShowAchievementsUI", null);
        }

        public void ShowLeaderboardUI()
        {
            Fail("ShowLeaderboardUI", null);
        }

        static void Fail(string call, Action<bool> callback)
        {
            Debug.LogWarning("Play Games (dummy client): " + call + " is not available in the editor.");
            callback?.Invoke(false);
        }
    }
}
