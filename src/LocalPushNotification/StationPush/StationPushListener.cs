/*
 * Schedules local notifications for timers still running when the app goes to the background or
 * quits, and cancels them all when it returns. On pause it first cancels all pending ones and
 * schedules nothing while a rewarded ad is showing. Otherwise, and on quit, it sends pushes for
 * station production, study, the radar, the journey, five daily free-coin reminders and twelve
 * return reminders. Each kind has its own ids, and each send is preceded by a cancel of the same
 * id so a reschedule replaces the earlier notification. GetTime turns calendar targets into
 * seconds from now.
 */
using Acme.Localization.Controllers;
using DefaultNamespace;
using Push.Local;
using Survival.GlobalMap;
using Survival.Windows.Panels;
using UnityEngine;
using Zenject;
using Survival.Controllers;

namespace LocalPushNotification.StationPush
{
    public class StationPushListener : MonoBehaviour
    {
        /// <summary>
        /// Station name paired with its timer value; Receipt is set outside the constructor and
        /// names the recipe used when the station has no own message.
        /// </summary>
        public class StationWithTime
        {
            public string StationName;
            public long Time;
            public string Receipt;

            public StationWithTime(string stationName, long time)
            {
                StationName = stationName;
                Time = time;
            }
        }

        [Inject] private StationManager _stationManager;

        [Inject] private CraftStudiedInfoManager _craftStudied;

        [Inject] private JourneyManager _journeyManager;

        [Inject] private PushManager _pushManager;
        [Inject] private LocalizationManager _localization;
        [Inject] private AdvertiseShow _advertiseShow;

        /// <summary>
        /// Resuming clears pending pushes and resets the ad flag, so these pushes exist only while
        /// the app is in the background.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
                OnPause();
            else
            {
                _pushManager.Controller.CancelAllPush();
                _advertiseShow.IsAdvertiseShowNow = false;
            }
        }

        private void OnApplicationQuit()
        {
            CreatePushes();
        }

        /// <summary>
        /// Id layout: stations 100 up to 109, study 110, radar 111, journey 113, free coins 114 to
        /// 122 in steps of 2, return reminders 200 to 211.
        /// </summary>
        private const int STATION_PUSH_ID = 100;
        private const int STUDY_PUSH_ID = 110;
        private const int RADAR_PUSH_ID = 111;
        private const int JOURNEY_PUSH_ID = 113;
        private const int FREE_COINS_PUSH_ID = 114;
        private const int BACK_PUSH_ID = 200;

        /// <summary>
        /// The cancel comes before the ad check, so pausing for an ad also removes earlier pushes.
        /// </summary>
        private void OnPause()
        {
            Debug.Log($"[Raft] IS ADV SHOW= {_advertiseShow.IsAdvertiseShowNow}");
            _pushManager.Controller.CancelAllPush();
            if (_advertiseShow.IsAdvertiseShowNow)
            {
                return;
            }
            CreatePushes();
        }

        private void CreatePushes()
        {
            Debug.Log($"[Raft] CREATE LOCAL PUSH");
            CreateStationsPush();
            CreateStudyPush();
            CreateJourneyPush();
            CreateFreeCoinsPush();
            CreateBackPushes();
        }

        /// <summary>
        /// Takes at most the first 10 station timers. A Radar entry goes to its own fixed id and
        /// does not consume a station id, so station ids stay consecutive from 100.
        /// </summary>
        private void CreateStationsPush()
        {
            if (_stationManager == null || _pushManager == null) return;
            var times = _stationManager.GetStationTimes();
            if (times == null || times.Count == 0) return;
            var id = STATION_PUSH_ID;
            var count = Mathf.Min(10, times.Count);
            for (var i = 0; i < count; i++)
            {
                if (times[i].StationName == "Radar")
                {
                    CreateRadarPush(times[i].Time);
                    continue;
                }

                Debug.Log($"[Raft] push station name = {times[i].StationName}");
                Debug.Log($"[Raft] push station time = {times[i].Time}");
                Debug.Log($"[Raft] push station item = {times[i].Receipt}");
                
                var message = _localization.Get("StationPush." + times[i].StationName, "1", true);

                // A lookup that returns "Exception" means the station has no own message. The
                // recipe name from Receipt is then used, and the entry is skipped when there is no
                // receipt or its name lookup also returns "Exception".
                if (message != "Exception")
                {
                    _pushManager.Controller.CancelPush(id);
                    _pushManager.Controller.SendPush(id, _localization.Get("Station.Manufacture", times[i].StationName), message, times[i].Time);
                    id++;
                }
                else
                {
                    var receipt = times[i].Receipt;
                    if (string.IsNullOrEmpty(receipt)) continue;

                    var recipeName = _localization.Get(receipt, "Name");
                    if (recipeName == "Exception") continue;
                    _pushManager.Controller.CancelPush(id);
                    _pushManager.Controller.SendPush(id, _localization.Get("Station.Manufacture", times[i].StationName), recipeName + " - " + _localization.Get("StationPush.Other"), times[i].Time);
                    id++;
                }
            }
        }

        private void CreateStudyPush()
        {
            // A null timer means no study is running, so no study push is sent.
            var studyTimer = _craftStudied.GetStudyTimer();
            if (studyTimer == null) return;
            _pushManager.Controller.CancelPush(STUDY_PUSH_ID);
            Debug.Log($"[Raft] push study name = {_localization.Get(studyTimer.Receipt, "Name")}");
            Debug.Log($"[Raft] push study time = {studyTimer.Time}");
            _pushManager.Controller.SendPush(STUDY_PUSH_ID, _localization.Get("Craft", "StudyInProgress"),  _localization.Get(studyTimer.Receipt, "Name") + " - " + _localization.Get("StudyPush"), studyTimer.Time);
        }

        private void CreateRadarPush(long time)
        {
            Debug.Log($"[Raft] push radar time = {time}");
            Debug.Log($"[Raft] push radar string = {_localization.Get("Map", "Name")}, {_localization.Get("MapResearchPush")}");
            _pushManager.Controller.CancelPush(RADAR_PUSH_ID);
            _pushManager.Controller.SendPush(RADAR_PUSH_ID, _localization.Get("Map","Name"),
                _localization.Get("MapResearchPush"), time);
        }

        private void CreateJourneyPush()
        {
            var time = _journeyManager.GetTripRemainingTime();
            // Zero or negative remaining time means no trip is in progress.
            if (time <= 0) return;
            Debug.Log($"[Raft] push journey time = {time}");
            _pushManager.Controller.CancelPush(JOURNEY_PUSH_ID);
            _pushManager.Controller.SendPush(JOURNEY_PUSH_ID, _localization.Get("MapWindow", "SwimAnchorWindow"),
                _localization.Get("TripFinishPush"), time);
        }

        /// <summary>
        /// Sends to ids 114, 116, 118, 120 and 122, one at 19:00 on each of the next five days.
        /// </summary>
        private void CreateFreeCoinsPush()
        {
            for (var i = 0; i < 5; i++)
            {
                _pushManager.Controller.CancelPush(FREE_COINS_PUSH_ID + i * 2);
                _pushManager.Controller.SendPush(FREE_COINS_PUSH_ID + i * 2, Application.productName,  _localization.Get("LocalPush", "FreeCoins"), GetTime(i + 1, 19));
            }
        }

        /// <summary>
        /// Twelve reminders: counter = i + 4j covers 0 to 11 once each and is both the id offset
        /// from 200 and the day offset at 18:00. Message i therefore repeats every four days; for
        /// example, i = 1 lands on days 1, 5 and 9.
        /// </summary>
        private void CreateBackPushes()
        {
            for (var i = 0; i < 4; i++)
            {
                var message = _localization.Get("LocalPush.Message", i.ToString());
                var title = _localization.Get("LocalPush.Title", i.ToString());
                for (var j = 0; j < 3; j++)
                {
                    var counter = i + 4 * j;
                    _pushManager.Controller.CancelPush(BACK_PUSH_ID + counter);
                    _pushManager.Controller.SendPush(BACK_PUSH_ID + counter, title, message, GetTime(counter, 18));
                }
            }
        }

        /// <summary>
        /// Returns the seconds from now to midnight today plus day days and hour hours. Example: at
        /// 10:00, GetTime(1, 19) targets tomorrow at 19:00, 33 hours ahead, which is 118800.
        /// </summary>
        private long GetTime(int day, float hour)
        {
            var currentDate = System.DateTime.Today;
            var pushDate = currentDate.AddDays(day).AddHours(hour);
            var delay = pushDate.Ticks - System.DateTime.Now.Ticks;
            delay /= System.TimeSpan.TicksPerSecond;
            return delay;
        }
    }
}
