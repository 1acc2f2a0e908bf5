// Stand-in for the Polymer ad SDK (Polymer.PolyBaseApi): no ads are shown; a reward ad is always ready and always earned.
using System;
using UnityEngine;

namespace Polymer
{
    public static class PolyBaseApi
    {
        private static Action<string, bool> rewardAdClosed;

        public static void setAdListener(Action<string, bool> onRewardAdClosed)
        {
            rewardAdClosed = onRewardAdClosed;
        }

        public static void showIntersitialAd(string placement)
        {
            Debug.Log("PolyBaseApi.showIntersitialAd " + placement);
        }

        public static bool isRewardReady()
        {
            return true;
        }

        // The ad "plays" at once and the reward is earned.
        public static void showRewardAd(string placement)
        {
            Debug.Log("PolyBaseApi.showRewardAd " + placement);
            if (rewardAdClosed != null) rewardAdClosed(placement, true);
        }
    }
}
