// Stand-in for the Google Play Games plugin's platform (GooglePlayGames.PlayGamesPlatform), with
// only the members that the game's scripts call. Each call passes to the client that
// PlayGamesClientFactory (src/GooglePlayGames/PluginVersion.cs) makes.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly BasicApi.IPlayGamesClient client = PlayGamesClientFactory.GetPlatformPlayGamesClient();

        /// <summary> Makes this platform the active one; once made, it is kept, and so is its sign-in. </summary>
        public static PlayGamesPlatform Activate()
        {
            if (!(Social.Active is PlayGamesPlatform))
            {
                Social.Active = new PlayGamesPlatform();
            }
            return (PlayGamesPlatform)Social.Active;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return client.IsAuthenticated(); } }

        public void Authenticate(Action<bool> callback)
        {
            client.Authenticate(callback);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            client.IncrementAchievement(achievementID, steps, callback);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            client.ReportProgress(achievementID, progress, callback);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            client.ReportScore(score, board, callback);
        }

        public void ShowAchievementsUI()
        {
            client.ShowAchievementsUI();
        }

        public void ShowLeaderboardUI()
        {
            client.ShowLeaderboardUI();
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback);
        bool IsAuthenticated();
        void IncrementAchievement(string achievementID, int steps, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace GooglePlayGames.Utils
{
    public class Logger
    {
        public static bool DebugLogEnabled;
    }
}

// Nothing of the native bindings is called; MainMenuScript and MissileExplosion only name the namespace.
namespace GooglePlayGames.Native.PInvoke
{
}
