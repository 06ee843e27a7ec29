using System.Collections.Generic;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Controllers;
using Containers.Controllers;
using InteractableInterface.StandartView;
using LoadLevelManager.Signals;
using Markers;
using Markers.Models;
using Markers.Signals;
using Observer;
using StandIns;
using Survival.GlobalMap.Data;
using Survival.Models;
using Survival.Signals;
using Survival.Views.Panels;
using Survival.Views.UIView;
using Survival.Windows;
using Survival.Windows.Panels;
using Survival.Widgets.UI.Button;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HudTests : SceneTest
    {
        private UIHudStatusBar Bar => Get<UIHudStatusBar>();
        private PlayerStatus Vitals => Get<PlayerStatus>();
        private int[] All => new[] {Vitals.Hunger.Value, Vitals.Thirst.Value, Vitals.Health.Value};
        private CellContainer Belt => Get<CellContainer>();
        private UIHudBeltPanel BeltBar => Get<UIHudBeltPanel>();
        private UIHudMarkerView View => Get<UIHudMarkerView>();
        private UISimpleButton ThirstButton => Field<UISimpleButton>(Bar, "_thirstButton");
        private UISimpleButton HungerButton => Field<UISimpleButton>(Bar, "_hungerButton");
        private UISimpleButton Cell(int i) => Field<UISimpleButton[]>(BeltBar, "_cellButtons")[i];
        private bool BeltHidden => !Field<GameObject>(BeltBar, "_cellsRoot").activeSelf;

        private UIMarkerPanel Panel(string uid) => Field<Dictionary<string, UIMarkerPanel>>(View, "_objects")[uid];

        private static bool Shown(Component c) => c.gameObject.activeSelf;

        private Marker Mark(string uid, float z, bool less = false, bool always = false, string icon = "i", float x = 0)
        {
            var marker = new Marker(uid, icon, new Vector3(x, 0, z), 10, Color.white, Color.red, always, less, true, null) {WithArrow = true};
            Get<ListenMarker>().Fire(marker);
            return marker;
        }

        /// <summary>
        /// Sets the vital, lets a frame pass so the bar reacts, then clicks its restore button and
        /// confirms the popup.
        /// </summary>
        private void Restore(int value, bool thirst = false)
        {
            (thirst ? Vitals.Thirst : Vitals.Hunger).SetValue(value);
            FrameDriver.Step();
            (thirst ? ThirstButton : HungerButton).Click();
            Field<UISimpleButton>(Get<UIYesNoPopupView>(), "_yesButton").Click();
        }

        /// <summary>
        /// Empties all five belt cells, then puts one of each uid from cell 0; uids past the fifth
        /// are ignored.
        /// </summary>
        private void Fill(params string[] uids)
        {
            Start();
            for (var i = 0; i < 5; i++)
            {
                Belt.Storage.Cells[i].Clear();
                if (i < uids.Length) Belt.Put(i, new ThingType(uids[i]), 1);
            }
        }

        [Fact]
        public void VideoRestoresUpToMaximum()
        {
            Start();
            // A restore adds 30 (40 to 70, 20 to 50), capped at the maximum (50 gives 60 when the
            // maximum is 60), and resets the timer below 1.
            Restore(40);
            Assert.Equal(70, Vitals.Hunger.Value);
            Assert.True(Vitals.Hunger.TimerAdv < 1);
            Assert.Contains("player.status.restore", AnalyticsService.Sent);
            FrameDriver.Step();
            Assert.Equal(70, Bar.Hunger);
            Assert.Equal(All, new[] {Bar.Hunger, Bar.Thirst, Bar.Health});
            Assert.True(Bar.RatingShown);
            Assert.False(Shown(HungerButton));
            // The timer is raised again, so a further restore is due.
            Vitals.Thirst.TimerAdv = 10;
            Restore(20, true);
            Assert.Equal(50, Vitals.Thirst.Value);
            Assert.True(Vitals.Thirst.TimerAdv < 1);
            Vitals.Hunger.TimerAdv = 10;
            Vitals.Hunger.Maximum = 60;
            Restore(50);
            Assert.Equal(60, Vitals.Hunger.Value);
        }

        [Fact]
        public void FailedVideoLocksButton()
        {
            Start();
            AdNetwork.FailNextVideo();
            Restore(40);
            // A failed video changes nothing and sends no analytics event, yet the button still
            // hides.
            Assert.Equal(40, Vitals.Hunger.Value);
            FrameDriver.Step();
            Assert.False(Shown(HungerButton));
            Assert.DoesNotContain("player.status.restore", AnalyticsService.Sent);
            AdNetwork.FailNextVideo();
            Restore(40, true);
            FrameDriver.Step();
            Assert.False(Shown(ThirstButton));
        }

        /// <summary>
        /// Each row breaks one condition: 51 is not low, a timer of 1 is not due, and pause hides
        /// the button.
        /// </summary>
        [Theory]
        [InlineData(51, 10f, false)]
        [InlineData(40, 1f, false)]
        [InlineData(40, 10f, true)]
        public void ButtonHiddenUnlessLowAndDue(int value, float timer, bool paused)
        {
            Start();
            Vitals.Hunger.SetValue(value);
            Vitals.Hunger.TimerAdv = timer;
            Get<Pause>().Fire(paused);
            FrameDriver.Step();
            Assert.False(Shown(HungerButton));
        }

        [Fact]
        public void PressWhileSwingingPickaxeDoesNothing()
        {
            Fill("Pickaxe");
            var eye = Camera.main.transform;
            // A rock 2 units ahead of the camera, marked for a pickaxe, makes pressing cell 0
            // start a swing; a restore during the swing is ignored.
            var rock = new GameObject("Rock") {transform = {position = eye.position + eye.forward * 2}};
            rock.AddComponent<BoxCollider>();
            rock.AddComponent<ResOnIslandComponentMarker>().Tool = "PickAxe";
            Get<ActivityController>().PressButton(0);
            Restore(40);
            Assert.Equal(40, Vitals.Hunger.Value);
            FrameDriver.Run(1);
            Restore(40);
            Assert.Equal(70, Vitals.Hunger.Value);
        }

        [Fact]
        public void StatusSignalsReachBar()
        {
            Start();
            var signals = Get<StatusSignals>();
            signals.Show.Fire();
            Assert.True(Bar.StatusShown);
            signals.Hide.Fire();
            Assert.False(Bar.StatusShown);
            // Once the manager unlistens, Show no longer reaches the bar.
            Get<StatusManager>().Unlisten();
            signals.Show.Fire();
            Assert.False(Bar.StatusShown);
        }

        [Fact]
        public void VitalsDecayAndPausesStopThem()
        {
            Start();
            Vitals.Health.SetValue(50);
            FrameDriver.Run(10);
            // Over 10 seconds health rises from 50 to 51; under Pause, hunger and thirst still
            // fall by 2, and only PauseSettings holds thirst at 71.
            Assert.Equal(new[] {79, 73, 51}, All);
            Assert.True(Vitals.Hunger.TimerAdv > 15 && Vitals.Thirst.TimerAdv > 15);
            Get<Pause>().Fire(true);
            FrameDriver.Run(10);
            Assert.Equal(new[] {77, 71, 51}, All);
            Get<PauseSettings>().Fire(true);
            FrameDriver.Run(10);
            Assert.Equal(71, Vitals.Thirst.Value);
        }

        [Fact]
        public void EmptyVitalHurtsUntilDeath()
        {
            Start();
            var died = new List<string>();
            Get<Die>().Listen(died.Add);
            Vitals.Thirst.SetValue(0);
            Vitals.Health.SetValue(3);
            FrameDriver.Run(5.1f);
            Assert.Equal(0, Vitals.Health.Value);
            // Die fires once, with "Thirst", even though health stays at 0.
            Assert.Equal(new[] {"Thirst"}, died);
        }

        [Fact]
        public void ConsumeChangesVitals()
        {
            Start();
            Vitals.Health.SetValue(50);
            Get<Consume>().Fire(Get<Items>().Get(new ThingType("QuestCanned")));
            // QuestCanned sets hunger to 100 and thirst to 75, and adds 5 health (50 to 55).
            Assert.Equal(new[] {100, 75, 55}, All);
        }

        /// <summary>
        /// Clicking empty cell 3 moves the selection there only while a buildable item is selected;
        /// that item stays selected and its construction place is requested.
        /// </summary>
        [Theory]
        [InlineData(1, 3, "Workbench")]
        [InlineData(0, 0, "Axe")]
        public void EmptySlotKeepsOnlyBuildable(int first, int selected, string item)
        {
            Fill("Axe", "Workbench");
            var places = new List<string>();
            Get<FindConstructionPlace>().Listen(places.Add);
            Cell(first).Click();
            Assert.Equal(first, Belt.Selected);
            Cell(3).Click();
            Assert.Equal(selected, Belt.Selected);
            Assert.Equal(item, Get<HudBeltManager>().GetSelectedItem());
            Assert.Equal(first == 1, places.Contains("Workbench"));
        }

        [Fact]
        public void QueuedItemSelectedOnListen()
        {
            Fill("Axe", "Spear", "Rope");
            // The Spear is queued; while the belt is hidden, clicks are ignored, and showing the
            // belt selects the queued cell.
            Get<HudBeltManager>().OnBelt(Belt.Storage.Cells[1].Thing);
            Get<HideBeltBar>().Fire(true);
            Assert.True(BeltHidden);
            Cell(2).Click();
            Assert.Equal(0, Belt.Selected);
            Get<HideBeltBar>().Fire(false);
            Assert.Equal(1, Belt.Selected);
        }

        [Fact]
        public void SwimmingKeepsBarHidden()
        {
            Start();
            Get<HideBeltBar>().Fire(true);
            // Swimming keeps the belt hidden even after the HUD window listens again.
            Get<Swimming>().Fire(true);
            var hud = Get<PanelWindow<IHud>>();
            hud.Unlisten();
            hud.Listen();
            Assert.True(BeltHidden);
        }

        [Fact]
        public void PressesActOnCells()
        {
            Fill("Axe", "Hook", "Spear");
            var manager = Get<HudBeltManager>();
            Assert.True(manager.PressOnItem("Hook"));
            Assert.Equal(1, Belt.Selected);
            // Returns false for an item that is not on the belt.
            Assert.False(manager.PressOnItem("Rope"));
            Assert.Equal("Spear", manager.PressCellWeapon().Uid);
            Assert.Equal(2, Belt.Selected);
            Cell(0).Click();
            manager.PressSelected();
            Assert.Equal(0, Belt.Selected);
        }

        [Fact]
        public void PressCellWeaponTakesWeaponWhenQueuedHookIsInHand()
        {
            Fill("Axe", "Hook", "Spear");
            var manager = Get<HudBeltManager>();
            // The Hook is queued behind the selected Spear; opening the pause window and going
            // back brings the Hook into the hand.
            manager.PressOnItem("Spear");
            manager.OnBelt(Belt.Storage.Cells[1].Thing);
            Get<WindowsController>().Window<PauseManager>().Fire();
            Get<OnBack>().Fire();
            Assert.Equal("Hook", manager.GetSelectedItem());
            Assert.Equal("Spear", manager.PressCellWeapon().Uid);
            Assert.Equal("Spear", manager.GetSelectedItem());
        }

        [Fact]
        public void MarkerGetsOnePanelUntilRemoved()
        {
            Start();
            // After the tutorial's turn to its box, the camera looks along z from the origin.
            FrameDriver.Run(1f);
            Camera.main.transform.position = Vector3.zero;
            Camera.main.transform.forward = Vector3.forward;
            // The tutorial box of a first launch has its own panel.
            var panels = View.GetComponentsInChildren<UIMarkerPanel>(true).Length;
            var marker = Mark("Chest", 50);
            // Firing the same marker again adds no second panel, so only Chest and Back add
            // panels.
            Get<ListenMarker>().Fire(marker);
            Mark("Back", -50, always: true, x: 10);
            var panel = Panel("Chest");
            FrameDriver.Step();
            // The first frame leaves the panel at the origin; the second places it at the screen
            // centre, 960 by 540.
            Assert.Equal(Vector3.zero, panel.transform.position);
            FrameDriver.Step();
            Assert.Equal((960f, 540f), (panel.transform.position.x, panel.transform.position.y));
            // The always-shown marker behind the camera is pinned at x 1870.
            Assert.Equal((1870f, 540f), (Panel("Back").transform.position.x, Panel("Back").transform.position.y));
            Assert.Equal(panels + 2, View.GetComponentsInChildren<UIMarkerPanel>(true).Length);
            Assert.True(Field<Image>(panel, "_sprite").enabled);
            // The romb is grey (191) and the circle takes the second marker colour.
            Assert.Equal((Color) new Color32(191, 191, 191, 255), Field<Image>(panel, "_romb").color);
            Assert.Equal(Color.red, Field<Image>(panel, "_circleSprite").color);
            Assert.True(Field<bool>(panel.GetComponent<InteractableComponentMarker>(), "_selected"));
            var arrow = Field<GameObject>(panel, "_arrow");
            Assert.NotNull(arrow.GetComponentInParent<Other.UISupport.WaterMove>());
            Get<UnlistenMarker>().Fire(marker);
            FrameDriver.Step();
            Assert.Equal(panels + 1, View.GetComponentsInChildren<UIMarkerPanel>(true).Length);
            // The arrow is destroyed with its panel.
            Assert.True(arrow == null);
        }

        /// <summary>
        /// Far markers show and near ones hide, and less swaps that; a marker behind the camera
        /// shows only when always is set.
        /// </summary>
        [Theory]
        [InlineData(50, false, false, true)]
        [InlineData(5, false, false, false)]
        [InlineData(5, true, false, true)]
        [InlineData(50, true, false, false)]
        [InlineData(-50, false, true, true)]
        [InlineData(-50, false, false, false)]
        public void MarkerShowsByDistanceAndSide(float z, bool less, bool always, bool shown)
        {
            Start();
            Mark("M", z, less, always);
            FrameDriver.Run(0.1f);
            Assert.Equal(shown, Shown(Panel("M")));
        }

        [Fact]
        public void IslandMarkerOnlyInFreeWater()
        {
            Start();
            Mark("Isle", 50).NewRomb = "island_1";
            var at = Get<ObserverManager>().GetObserver<Position>("PlayerPosition");
            // A marker with an island romb shows only while the player is in free water.
            at.Value = Position.Anchor;
            FrameDriver.Run(0.1f);
            Assert.False(Shown(Panel("Isle")));
            at.Value = Position.FreeWater;
            FrameDriver.Run(0.1f);
            Assert.True(Shown(Panel("Isle")));
        }

        [Fact]
        public void PauseAndAttackHideMarkers()
        {
            Start();
            Mark("Chest", 50);
            Mark("Crab", 50, icon: "marker_crab");
            FrameDriver.Run(0.1f);
            var arrow = Field<GameObject>(Panel("Chest"), "_arrow");
            Get<Pause>().Fire(true);
            // Pause hides every panel and arrow; a shark attack hides the chest but keeps the
            // marker_crab icon.
            Assert.False(Shown(Panel("Chest")) || arrow.activeSelf || Shown(Panel("Crab")));
            Get<Pause>().Fire(false);
            Assert.True(Shown(Panel("Chest")) && arrow.activeSelf);
            Get<SharkAttacked>().Fire(true);
            FrameDriver.Run(0.1f);
            Assert.False(Shown(Panel("Chest")));
            Assert.True(Shown(Panel("Crab")));
        }

        [Fact]
        public void BubbleShowsCraftTimer()
        {
            Start();
            // Ticks are 100 ns, so the stamp is 10 s ago and the duration is 100 s: 90 s remain
            // ("00:01:30"), and progress is 0.1.
            var stamp = new LongEntry {Key = "Timestamp0", Value = System.DateTime.Now.Ticks - 100000000};
            var station = new StationInstance();
            station.Data.AddRange(new[] {new LongEntry {Key = "Recipie"}, new LongEntry {Key = "Duration0", Value = 1000000000}, stamp});
            Get<ListenMarker>().Fire(new StationMarker("Furnace", "i", new Vector3(0, 0, 50), 100, station, null));
            FrameDriver.Run(0.1f);
            var panel = Panel("Furnace");
            var flash = Field<Animator>(panel, "_animator");
            Assert.StartsWith("00:01:", Field<Text>(panel, "_timer").text);
            Assert.False(flash.GetBool("Flash"));
            Assert.InRange(Field<Slider>(panel, "_slider").value, 0.09f, 0.2f);
            // Moving the stamp back another 200 s finishes the craft: empty timer, full slider,
            // flashing.
            stamp.Value -= 2000000000;
            FrameDriver.Run(0.1f);
            Assert.Equal("", Field<Text>(panel, "_timer").text);
            Assert.Equal(1f, Field<Slider>(panel, "_slider").value);
            Assert.True(flash.GetBool("Flash"));
        }

        [Fact]
        public void SelectMarkerByPartOfUid()
        {
            Start();
            Mark("Chest_7", 50);
            var linker = Panel("Chest_7").GetComponent<InteractableComponentMarker>();
            // The fragment "est_" matches Chest_7; false leaves the panel unselected and true
            // selects it.
            View.SelectMarker("est_", false);
            Assert.False(Field<bool>(linker, "_selected"));
            View.SelectMarker("est_", true);
            Assert.True(Field<bool>(linker, "_selected"));
        }
    }
}
