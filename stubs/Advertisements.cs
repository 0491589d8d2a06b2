// Stand-in of UnityEngine.Advertisements (Unity Ads). No ad service is rebuilt: once
// initialized a video is ready, and a shown video ends at once as finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static bool isSupported { get { return true; } }
        public static bool testMode { get { return false; } }

        public static void Initialize(string gameId) { isInitialized = true; }

        public static bool IsReady() { return isInitialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null)
                options.resultCallback(ShowResult.Finished);
        }
    }
}
