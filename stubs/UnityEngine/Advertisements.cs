// Stand-in for the Unity Ads service (UnityEngine.Advertisements), with only the members that the
// game's scripts call. There is no ad network here: an ad is logged and reported as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("Ad shown: " + (zoneId ?? "default zone"));
            options.resultCallback(ShowResult.Finished);
        }
    }
}
