/*
 * Wraps one rewarded video placement: check whether it is ready, then show it, and the callback
 * gets how the ad ended.
 */
using System;
using UnityEngine.Advertisements;

namespace Game.Marketing
{
    /// <summary>
    /// Rewarded videos through Unity Ads.
    /// </summary>
    public static class AdsManager
    {
        private const string REWARDED_VIDEO = "rewardedVideo";

        public static bool IsRewardedVideoAvailable()
        {
            return Advertisement.IsReady(REWARDED_VIDEO);
        }

        public static void ShowRewardedVideo(Action<ShowResult> callback)
        {
            Advertisement.Show(REWARDED_VIDEO, new ShowOptions { resultCallback = callback });
        }
    }
}
