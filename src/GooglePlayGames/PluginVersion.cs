using UnityEngine;

namespace GooglePlayGames
{
    internal class PlayGamesClientFactory
    {
        /// <summary>
        /// In the editor a dummy client is returned, so the Android client is only created on a
        /// device build.
        /// </summary>
        internal static BasicApi.IPlayGamesClient GetPlatformPlayGamesClient()
        {
            if (UnityEngine.Application.isEditor)
            {
                return new BasicApi.DummyClient();
            }
            else
            {
                return new Android.AndroidClient();
            }
        }
    }

    public class PluginVersion
    {
        /// <summary>
        /// Numeric form of the version string, for ordered comparisons.
        /// </summary>
        public const int VersionInt = 2304;

        public const string VersionString = "0.9.00";

        /// <summary>
        /// This is the minimum version code of the Google Play Services client
        /// required by this version of the plugin.
        /// </summary>
        public const long MinGmsCoreVersionCode = 4234030;
    }
}
