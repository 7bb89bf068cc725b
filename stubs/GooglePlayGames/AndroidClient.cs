// Stand-in for the device's Play Games service (GooglePlayGames.Android.AndroidClient): sign-in
// succeeds for a local player; achievement steps, unlocks and leaderboard scores are kept in memory
// and printed when their UI is shown. When nobody is signed in, every call fails.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GooglePlayGames.Android
{
    public class AndroidClient : BasicApi.IPlayGamesClient
    {
        bool signedIn;
        readonly Dictionary<string, int> steps = new Dictionary<string, int>();
        readonly List<string> unlocked = new List<string>();
        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        /// <summary>
        /// Sign-in here succeeds at once, with no account prompt, unlike the Play Games service,
        /// whose sign-in can fail or be cancelled.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            callback(true);
        }

        public bool IsAuthenticated()
        {
            return signedIn;
        }

        public void IncrementAchievement(string achievementID, int count, Action<bool> callback)
        {
            if (SignedIn(callback))
            {
                steps.TryGetValue(achievementID, out int done);
                steps[achievementID] = done + count;
                callback(true);
            }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (SignedIn(callback))
            {
                if (progress >= 100 && !unlocked.Contains(achievementID))
                {
                    unlocked.Add(achievementID);
                }
                callback(true);
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (SignedIn(callback))
            {
                if (!bestScores.ContainsKey(board) || score > bestScores[board])
                {
                    bestScores[board] = score;
                }
                callback(true);
            }
        }

        public void ShowAchievementsUI()
        {
            if (SignedIn(null))
            {
                Debug.Log("Achievements unlocked: " + string.Join(", ", unlocked));
                Debug.Log("Achievement steps: " + string.Join(", ", steps.Select(e => e.Key + " " + e.Value)));
            }
        }

        /// <summary>
        /// This only logs the best score kept for each board; the Play Games plugin opens its
        /// leaderboard screen instead.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            if (SignedIn(null))
            {
                Debug.Log("Leaderboard best scores: " + string.Join(", ", bestScores.Select(e => e.Key + " " + e.Value)));
            }
        }

        bool SignedIn(Action<bool> callback)
        {
            if (!signedIn)
            {
                Debug.LogWarning("Play Games: nobody is signed in.");
                callback?.Invoke(false);
            }
            return signedIn;
        }
    }
}
