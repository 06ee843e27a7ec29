using System;
using System.Linq;
using System.Threading;
using Acme.Localization.Controllers;
using Survival.Controllers;
using DefaultNamespace;
using Push.Local;
using StandIns;
using Survival.Models;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PushTests : SceneTest
    {
        private static ScheduledPush P(int id) => PushPlugin.Scheduled.Single(p => p.Id == id);
        private static int[] Ids => PushPlugin.Scheduled.Select(p => p.Id).OrderBy(i => i).ToArray();
        /// <summary>
        /// The daily pushes: even ids 114 to 122 and ids 200 to 211.
        /// </summary>
        private static readonly int[] Daily = new[] {114, 116, 118, 120, 122}.Concat(Enumerable.Range(200, 12)).ToArray();

        private void Station(string name, string receipt = null)
        {
            var s = new StationInstance {Name = name};
            s.Data.Add(new LongEntry {Key = "Recipie", Value = 0});
            // Each station runs 600 seconds from now, so its push delay falls between 595 and 600.
            s.Data.Add(new LongEntry {Key = "Duration0", Value = 600 * TimeSpan.TicksPerSecond});
            s.Data.Add(new LongEntry {Key = "Timestamp0", Value = DateTime.Now.Ticks});
            if (receipt != null) s.Recipes.Add(new StationInstance.Recipe {Uid = receipt});
            Get<StationManager>().Stations.Add(s);
        }

        /// <summary>
        /// Seconds from now to the given hour on the given day, counting from today.
        /// </summary>
        private static long Until(int day, int hour) => (long) (DateTime.Today.AddDays(day).AddHours(hour) - DateTime.Now).TotalSeconds;

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PauseOrQuitSchedulesPushes(bool quit)
        {
            // No midnight mid-test.
            while (DateTime.Now.AddSeconds(5).Date > DateTime.Today) Thread.Sleep(500);
            Start();
            Station("Workbench");
            Station("Radar");
            Station("FoodStorage", "Coconut");
            Get<CraftStudiedInfoManager>().Study("Axe", 300);
            Get<JourneyManager>().StartTrip(900);
            if (quit) FrameDriver.Quit(); else FrameDriver.Pause(true);
            // 100 Workbench, 101 Food storage, 110 study, 111 radar, 113 voyage, plus all daily
            // ids.
            Assert.Equal(new[] {100, 101, 110, 111, 113}.Concat(Daily).OrderBy(i => i), Ids);
            Assert.Equal(("Workbench is done", "Your tools are ready!"), (P(100).Title, P(100).Message));
            Assert.Equal(("Food storage is done", "Coconut - ready"), (P(101).Title, P(101).Message));
            Assert.Equal(("Map", "The radar has found new islands"), (P(111).Title, P(111).Message));
            Assert.Equal(("Study in progress", "Axe - study is done"), (P(110).Title, P(110).Message));
            Assert.Equal(("Voyage", "You have reached the island"), (P(113).Title, P(113).Message));
            Assert.InRange(P(100).Delay, 595, 600);
            Assert.InRange(P(113).Delay, 895, 900);
            Assert.Equal("Free dublons are waiting in the shop!", P(118).Message);
            // One second of slack below and five above covers the time spent between scheduling
            // and this check.
            Assert.InRange(P(118).Delay, Until(3, 19) - 1, Until(3, 19) + 5);
            Assert.Equal(("Come back!", "The sea is calm today. Time to sail!"), (P(209).Title, P(209).Message));
            Assert.InRange(P(209).Delay, Until(9, 18) - 1, Until(9, 18) + 5);
            // Every push here fires once, with no repeat.
            Assert.All(PushPlugin.Scheduled, p => Assert.Equal((0, 1), (p.RepeatDelay, p.RepeatCount)));
        }

        [Fact]
        public void ResumeCancelsAllAndClearsAdFlag()
        {
            Start();
            FrameDriver.Pause(true);
            Get<AdvertiseShow>().IsAdvertiseShowNow = true;
            FrameDriver.Pause(false);
            Assert.Empty(PushPlugin.Scheduled);
            Assert.False(Get<AdvertiseShow>().IsAdvertiseShowNow);
        }

        [Fact]
        public void PauseDuringAdOnlyCancels()
        {
            Start();
            Get<LocalPushController>().SendPush(500, "t", "m", 10);
            Get<AdvertiseShow>().IsAdvertiseShowNow = true;
            FrameDriver.Pause(true);
            Assert.Empty(PushPlugin.Scheduled);
        }

        [Fact]
        public void StationsCappedAtTenRadarKeepsItsId()
        {
            Start();
            Station("Radar");
            Station("Canopy");
            Station("Canopy", "Unknown");
            for (var i = 0; i < 9; i++) Station("Workbench");
            FrameDriver.Pause(true);
            // Of the eleven other stations only ids 100 to 106 are scheduled, and the radar still
            // uses 111.
            Assert.Equal(Enumerable.Range(100, 7).Append(111).Concat(Daily).OrderBy(i => i), Ids);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(-3)]
        public void SendPushInHourWaitsForNextSuchHour(int offset)
        {
            Start();
            var now = DateTime.Now;
            // Adding 24 keeps the modulo non-negative; with -3 the hour has passed today, so the
            // push waits until tomorrow.
            var hour = (now.Hour + offset + 24) % 24;
            var next = now.Date.AddHours(hour);
            if (next < now) next = next.AddDays(1);
            Get<LocalPushController>().SendPushInHour(7, "t", "m", hour);
            Assert.InRange(P(7).Delay, (long) (next - now).TotalSeconds - 2, (long) (next - now).TotalSeconds + 1);
        }

        [Fact]
        public void ControllerSendsAndCancels()
        {
            Start();
            var c = Get<LocalPushController>();
            c.SendPush(1, "t", "m", 60);
            c.SendRepeatPush(2, "t2", "m2", 30, 90, 4);
            Assert.Equal(("t", "m", 60L, 0L, 1), (P(1).Title, P(1).Message, P(1).Delay, P(1).RepeatDelay, P(1).RepeatCount));
            Assert.Equal((30L, 90L, 4), (P(2).Delay, P(2).RepeatDelay, P(2).RepeatCount));
            c.CancelPush(1);
            Assert.Equal(new[] {2}, Ids);
            c.CancelAllPush();
            Assert.Empty(PushPlugin.Scheduled);
        }

        [Fact]
        public void ManagerReplacesAndPicksLocalizedTexts()
        {
            Start();
            var m = Get<LocalPushManager>();
            m.CreatePushByIndex(3, 0, 10);
            // A second push with the same id replaces the first one.
            m.CreatePushByIndex(3, 2, 20);
            Assert.Equal(("Game", "Resources are waiting on the islands", 20L), (P(3).Title, P(3).Message, P(3).Delay));
            var texts = Enumerable.Range(0, 5).Select(i => Get<LocalizationManager>().Get("LocalPush", i.ToString())).ToList();
            // Thirty random draws must all come from the five localized texts.
            for (var i = 0; i < 30; i++)
            {
                m.CreateRandomPush(4, 5);
                Assert.Contains(P(4).Message, texts);
            }
        }

        [Theory]
        [InlineData(0, 23, true)]
        [InlineData(24, 24, false)]
        public void OnceDayOnlyInPrimeTime(int min, int max, bool sent)
        {
            Start();
            var settings = Get<LocalPushManager.Settings>();
            Assert.Equal((10, 21, 5), (settings.MinHour, settings.MaxHour, settings.PushCount));
            (settings.MinHour, settings.MaxHour) = (min, max);
            Get<LocalPushManager>().SendPushOnceDay();
            Assert.Equal(sent ? new[] {500} : new int[0], Ids);
            // 86400 seconds is one day.
            if (sent) Assert.Equal(86400, P(500).Delay);
        }

        [Fact]
        public void ClicksReachPushManagerEvents()
        {
            Start();
            int local = 0;
            string extra = null;
            PushManager.OnLocalOpened = id => local = id;
            PushManager.OnFirebaseOpened = e => extra = e;
            try
            {
                var listener = UnityEngine.Object.FindObjectsOfType<LocalPushListener>().Single();
                Assert.Equal("PushListener", listener.name);
                listener.PUSHED_LOCAL("113");
                listener.PUSHED_FIREBASE("shop");
                Assert.Equal((113, "shop"), (local, extra));
                // A non-numeric id is not parsed and throws.
                Assert.Throws<FormatException>(() => listener.PUSHED_LOCAL("x"));
                var second = new GameObject().AddComponent<LocalPushListener>();
                FrameDriver.Step();
                // A second listener is destroyed on the next frame, so only the first one remains.
                Assert.True(second == null);
                Assert.Equal(new[] {listener}, UnityEngine.Object.FindObjectsOfType<LocalPushListener>());
            }
            finally
            {
                // The handlers are static, so they are reset even after a failed assert to keep
                // them out of other tests.
                PushManager.OnLocalOpened = null;
                PushManager.OnFirebaseOpened = null;
            }
        }
    }
}
