using System;
using Acme.Cloud.DataService.Interfaces;
using Advertising.Enums;
using StandIns;
using UnityEngine;

namespace DefaultNamespace
{
    /// <summary>
    /// Shows rewarded videos through the ad network and keeps whether ads were turned off by a
    /// purchase.
    /// </summary>
    public class AdvertiseShow
    {
        private const string DISABLED_KEY = "Advertise.Disabled";

        private readonly IDataService _dataService;

        public AdvertiseShow(IDataService dataService)
        {
            _dataService = dataService;
        }

        /// <summary>
        /// True while a video is on screen, so the pause it causes does not schedule pushes.
        /// </summary>
        public bool IsAdvertiseShowNow { get; set; }

        /// <summary>
        /// Plays a rewarded video at the given placement; reward gets Success when
        /// it was watched to the end, otherwise Failed. onStart runs just before it plays.
        /// </summary>
        public void ShowVideo(string placement, Action<Result> reward, Action onStart = null)
        {
            IsAdvertiseShowNow = true;
            onStart?.Invoke();
            AdNetwork.ShowRewardedVideo(placement, watched =>
            {
                IsAdvertiseShowNow = false;
                Debug.Log($"[Advertise] video {placement}: {(watched ? Result.Success : Result.Failed)}");
                reward?.Invoke(watched ? Result.Success : Result.Failed);
            });
        }

        /// <summary>
        /// Turns ads off for good (after a paid purchase); kept in the save data.
        /// </summary>
        public void DisableAdvertise()
        {
            _dataService.SetBool(DISABLED_KEY, true);
            _dataService.Save();
        }

        public bool NoInternet()
        {
            return Application.internetReachability == NetworkReachability.NotReachable;
        }
    }
}
