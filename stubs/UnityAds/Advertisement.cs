// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service, not rebuilt. A placement is
// ready when its id is not empty; Show answers with the result the host chose for the next ad.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Host side: the result of the next ad shown (Finished unless set).</summary>
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool IsReady(string placementId)
        {
            return !string.IsNullOrEmpty(placementId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = NextResult;
            NextResult = ShowResult.Finished;
            Debug.Log("Ad shown: " + placementId + " -> " + result);
            options?.resultCallback?.Invoke(result);
        }
    }
}
