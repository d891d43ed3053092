// Stand-in for the ad network: Unity Ads (UnityEngine.Advertisements). Once initialized every placement is ready, and
// an ad shows as watched: after two seconds of frames (real time) its callback answers Finished. Until then it covers
// the screen, as a phone's ad does: the player's input reaches nothing (isShowing).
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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private const float AdSeconds = 2f;
        private static AdvertisementRunner runner;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId) => isInitialized;

        public static bool isShowing => runner != null && runner.showing > 0;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!isInitialized)
            {
                showOptions?.resultCallback?.Invoke(ShowResult.Failed);
                return;
            }
            if (runner == null)
            {
                var go = new GameObject("[Advertisement]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<AdvertisementRunner>();
            }
            runner.StartCoroutine(Watch(showOptions));
        }

        private static IEnumerator Watch(ShowOptions showOptions)
        {
            runner.showing++;
            yield return new WaitForSecondsRealtime(AdSeconds);
            runner.showing--;
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }

    internal sealed class AdvertisementRunner : MonoBehaviour
    {
        internal int showing;
    }
}
