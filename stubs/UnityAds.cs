// Stand-in for Unity Ads (UnityEngine.Advertisements; no ad server here): the rewarded placements
// are ready, and Show calls the result callback on a later frame, the video watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static readonly string[] placements = { "video", "rewardedVideo" };

        public static bool IsReady(string placementId) { return Array.IndexOf(placements, placementId) >= 0; }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("ad: " + placementId + " shown");
            Engine.Later(() => options?.resultCallback?.Invoke(IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed), 2);
        }
    }
}
