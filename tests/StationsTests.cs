using Acme.Localization.Controllers;
using Containers.Controllers;
using Survival.Activities;
using Survival.Models;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Widgets.UI.Button;
using Survival.Windows.Panels;
using Things.Models;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests of the workbench and the storage stations: their panels, levels and effects, including
    /// after a restart.
    /// </summary>
    public class StationsTests : SceneTest
    {
        private UIPanels.UIUpgradeStationPanel Upgrade => Get<UIPanels.UIUpgradeStationPanel>();
        private UIPanels.UIStatusStoragePanel Storage => Get<UIPanels.UIStatusStoragePanel>();
        private StackContainer Belt => Get<StackContainer>("Belt");
        private string Loc(string key) => Get<LocalizationManager>().Get(key);
        /// <summary>
        /// The localized level template filled with the number.
        /// </summary>
        private string Level(int level) => string.Format(Loc("Crafting.Level"), level);

        /// <summary>
        /// The station on the belt: select it, press the activity button.
        /// </summary>
        private void Build(string uid)
        {
            Belt.Put(new ThingType(uid), 1);
            Get<HudBeltManager>().PressOnItem(uid);
            Get<ActivityController>().PressButton(0);
        }

        /// <summary>
        /// After the tutorial's turn, stands over the station looking down at it for a frame, presses the
        /// activity button.
        /// </summary>
        private void Open(string uid)
        {
            // Waits out the tutorial's turn so it cannot override the view set below.
            FrameDriver.Run(1f);
            var eye = Camera.main.transform;
            var at = GameObject.Find(uid).transform.position;
            // The player and the camera move together, 1.5 units above the station.
            eye.position = Get<Movement>().transform.position = at + Vector3.up * 1.5f;
            eye.LookAt(at);
            // One frame lets the activity button target the station before it is pressed.
            FrameDriver.Step();
            Get<ActivityController>().PressButton(0);
        }

        [Fact]
        public void BuiltStationsOpenTheirOwnPanelsAndKeepLevels()
        {
            Start();
            Build("Workbench");
            Build("FoodStorage");
            Build("WaterStorage");
            Open("Workbench");
            Assert.Equal(Loc("Workbench.Name"), Upgrade.StationName);
            Field<UISimpleButton>(Upgrade, "_upgrade").Click();
            Open("FoodStorage");
            // The storage panel shows the name in upper case; the upgrade panel does not.
            Assert.Equal(Loc("FoodStorage.Name").ToUpper(), Storage.StationName);
            Field<UISimpleButton>(Storage, "_upgrade").Click();
            Assert.Equal(Level(2), Storage.Level);
            Open("WaterStorage");
            Assert.Equal(Loc("WaterStorage.Name").ToUpper(), Storage.StationName);
            // Upgrading one storage leaves the other at level 1.
            Assert.Equal(Level(1), Storage.Level);
            // Quit saves the station levels before Restart loads them.
            FrameDriver.Quit();
            Restart();
            Open("Workbench");
            Assert.Equal(Level(2), Upgrade.Level);
            Open("FoodStorage");
            Assert.Equal(Level(2), Storage.Level);
        }

        [Fact]
        public void UpgradedStationsKeepTheirEffectsAfterARestart()
        {
            Start();
            var vitals = Get<PlayerStatus>();
            Build("FoodStorage");
            Build("Canopy");
            Assert.Equal(Get<HealthRegenerationSettings>().GetAmountRegeneration(0), vitals.Health.Regenerate);
            Open("FoodStorage");
            Field<UISimpleButton>(Storage, "_upgrade").Click();
            Open("Canopy");
            Field<UISimpleButton>(Storage, "_upgrade").Click();
            vitals.Hunger.SetValue(110);
            FrameDriver.Quit();
            Restart();
            // The restart replaces the status object, so it is fetched again.
            vitals = Get<PlayerStatus>();
            vitals.Health.SetValue(50);
            Open("Canopy");
            var bar = Get<UIHudStatusBar>();
            // The upgraded food storage raises the hunger maximum to 120. The 110 set before
            // quitting is kept above the old 100.
            Assert.Equal(120f, bar.HungerMaximum);
            Assert.True(bar.Hunger > 100);
            Field<UISimpleButton>(Storage, "_videoHealth").Click();
            // The video button adds the level-1 regeneration amount once.
            Assert.Equal(50 + Get<HealthRegenerationSettings>().GetAmountRegeneration(1), vitals.Health.Value);
        }

        [Fact]
        public void BuildingAStationRaisesTheRating()
        {
            Start();
            var before = Get<UIHudStatusBar>().Rating;
            Build("Workbench");
            FrameDriver.Step();
            Assert.True(Get<UIHudStatusBar>().Rating > before);
            // Building uses up the belt item.
            Assert.Equal(0, Belt.Count("Workbench"));
        }
    }
}
