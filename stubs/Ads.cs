// Stand-ins for the ad services: Unity Ads (UnityEngine.Advertisements) and AdmobInterface, the
// game's layer over the AdMob SDK. No ad is fetched or shown; each call is printed.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Whether a video is ready; true unless a test sets it.</summary>
        public static bool ready = true;

        public static bool IsReady(string placementId) { return ready; }

        /// <summary>A shown video reports that it was watched to the end.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Video shown: " + placementId);
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

public class AdmobInterface
{
    public static AdmobInterface instance = new AdmobInterface();

    public void ShowInterstitialIE() { Debug.Log("Interstitial shown"); }
}
