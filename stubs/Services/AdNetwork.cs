// Stand-in for the ad network SDK: a rewarded video plays at once and is watched to the end; the app wall pays nothing.
using System;
using UnityEngine;

namespace StandIns
{
    public static class AdNetwork
    {
        private static bool _failNext;

        /// <summary>Reports true (watched to the end), or false once after FailNextVideo.</summary>
        public static void ShowRewardedVideo(string placement, Action<bool> onFinished)
        {
            bool watched = !_failNext;
            _failNext = false;
            Debug.Log($"[ads] rewarded video '{placement}': {(watched ? "watched" : "failed")}");
            onFinished?.Invoke(watched);
        }

        /// <summary>Only tests call this: the next rewarded video fails.</summary>
        public static void FailNextVideo() => _failNext = true;

        public static void ShowAppWall(string placement, Action<int> onReward)
        {
            Debug.Log($"[ads] app wall '{placement}': reward 0");
            onReward?.Invoke(0);
        }
    }
}
