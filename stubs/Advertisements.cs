// Stand-in for the Unity Ads package (namespace UnityEngine.Advertisements). There is no ad network
// here: an ad is always ready unless a test makes none ready, Show plays nothing, and a video's
// outcome reaches resultCallback on the next frame; it is Finished unless a test sets another.
using System;
using System.Collections;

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
        public static bool ready = true;
        public static ShowResult outcome = ShowResult.Finished;

        public static bool IsReady()
        {
            return ready;
        }

        public static bool IsReady(string placementId)
        {
            return ready;
        }

        public static void Show()
        {
            Debug.Log("Unity ad shown");
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity ad shown: " + placementId);
            Engine.Run(Finish(options.resultCallback));
        }

        static IEnumerator Finish(Action<ShowResult> resultCallback)
        {
            yield return null;
            resultCallback(outcome);
        }
    }
}
