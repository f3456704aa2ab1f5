// Stand-in for Unity Ads (UnityEngine.Advertisements): no video plays; every shown ad ends as watched at once.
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

        /// <summary>
        /// Initializes at once for any game ID, whereas Unity Ads initializes in the background.
        /// </summary>
        public static void Initialize(string gameId, bool testMode = false) => isInitialized = true;
        public static bool IsReady(string placementId = null) => isInitialized;
        public static void Show(ShowOptions options) => Show(null, options);

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            Console.WriteLine("[Ads] show " + (placementId ?? "default"));
            options?.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
