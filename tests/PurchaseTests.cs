using System.Linq;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Localization.Controllers;
using Containers.Controllers;
using Containers.Models;
using DefaultNamespace.NewYear.Popup;
using ItemsPurchase;
using Repair;
using Save.Models;
using StandIns;
using Survival.Controllers;
using Survival.Models;
using Survival.Views;
using Survival.Views.UIView;
using Survival.Widgets.UI.Button;
using Survival.Windows;
using Survival.Windows.Panels;
using Things.Models;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PurchaseTests : SceneTest
    {
        private bool _enough;
        private WindowsController Win => Get<WindowsController>();
        private PlayerJson Player => Get<PlayerManager>().GetPlayerJson();
        private int Count(string uid) => Get<StackContainer>().Count(uid);
        private PlayerStatus Vitals => Get<PlayerStatus>();
        /// <summary>
        /// The hook lives in the first Belt cell.
        /// </summary>
        private Cell Hook => Get<ContainersFactory>().Container(new Settings {Uid = "Belt"}).Cells[0];

        private Ingredient Ing(string uid, int amount) => new Ingredient {Thing = new ThingType(uid), Amount = amount, Item = Get<Items>().Get(uid)};

        private void Press(object view, string button) => Field<UISimpleButton>(view, button).Click();

        /// <summary>
        /// _enough turns true only when OnEnough is called, that is, when the items are covered.
        /// </summary>
        private void Try(params (string uid, int n)[] items)
        {
            Start();
            Get<Signals.TryRemoveItems>().Fire(new ItemsPurchaseManager.IngredientData {Ingredients = items.Select(i => Ing(i.uid, i.n)).ToArray(), OnEnough = () => _enough = true});
        }

        private void OpenRepair()
        {
            Start();
            // The hook takes 15 uses, which leaves it at half durability as the repair asserts
            // expect.
            Hook.UseItem(15);
            RepairManager.RepairData.Set(Hook);
            Win.Window<PanelWindow<RepairPanelManager>>().Fire();
        }

        private StationInstance Station(string name, int levels)
        {
            Start();
            var station = new StationInstance {Name = name, Data = {new LongEntry {Key = "Level"}, new LongEntry {Key = "ProcessCount", Value = 5}}};
            // Each level costs 2 Wood, and TimeCoef grows by 10 per level: two levels give 10 and
            // 20.
            station.Upgrades = Enumerable.Range(1, levels).Select(i => new StationInstance.Upgrade {Ingredients = new[] {Ing("Wood", 2)}, TimeCoef = 10 * i}).ToArray();
            Get<StationManager>().Current = station;
            return station;
        }

        [Fact]
        public void HeldItemsRunAtOnce()
        {
            // The starting inventory already holds these, so no purchase window is shown.
            Try(("Wood", 4), ("Rope", 1));
            Assert.True(_enough);
            Assert.False(Shown<ItemsPurchaseWithVideoManager>());
        }

        [Fact]
        public void ShortItemsBoughtForCoins()
        {
            Try(("Wood", 4), ("Stone", 3));
            var view = Get<UIItemsPurchaseWithVideoView>();
            Assert.True(view.gameObject.activeSelf);
            // Three Stone cost 6 Dublons, 2 each, so 50 drops to 44.
            Assert.Equal("6", Field<Text>(view, "_cost").text);
            Assert.Equal("Stone x3", Field<Text>(view, "_items").text);
            Press(view, "_coinsButton");
            Assert.Equal(44, Player.Dublon);
            Assert.Equal(3, Count("Stone"));
            Assert.True(_enough);
            Assert.False(view.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(30, false)]
        [InlineData(3, true)]
        public void TooFewDublonsOrNoRoomChangeNothing(int stones, bool full)
        {
            // 30 Stone would cost 60, more than the 50 held. The other case fills every free cell
            // with Leaves, so no room is left.
            Try(("Stone", stones));
            if (full)
                foreach (var id in new[] {"Backpack", "Belt"})
                    foreach (var c in Get<ContainersFactory>().Container(new Settings {Uid = id}).Cells.Where(c => c.Thing == null)) c.Put(Get<Items>().Get("Leaves"), 20);
            Press(Get<UIItemsPurchaseWithVideoView>(), "_coinsButton");
            Assert.Equal(50, Player.Dublon);
            Assert.Equal(0, Count("Stone"));
            Assert.False(_enough);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ShortItemsForVideo(bool watched)
        {
            Try(("Stone", 3));
            // A failed video grants nothing and keeps the coins.
            if (!watched) AdNetwork.FailNextVideo();
            Press(Get<UIItemsPurchaseWithVideoView>(), "_videoButton");
            Assert.Equal(watched ? 3 : 0, Count("Stone"));
            Assert.Equal(watched, _enough);
            Assert.Equal(50, Player.Dublon);
        }

        [Fact]
        public void UnbuyableItemAlerts()
        {
            // Candle cannot be bought, so the whole request ends in an alert even though Stone
            // could be.
            Try(("Stone", 3), ("Candle", 1));
            Assert.True(Shown<AlertPopupManager>());
            Assert.Equal(Get<LocalizationManager>().Get("NotEnoughProducts"), Field<Text>(Get<UIAlertPopupView>(), "_text").text);
            Assert.False(_enough);
        }

        [Theory]
        [InlineData(0, 10, 50)]
        [InlineData(0, 0, 50)]
        [InlineData(2, 150, 0)]
        public void NewYearOffer(int button, int balls, int dublons)
        {
            // Missing NewYearBall opens the event offer: 10 balls for free via video, 50 for 40
            // and 150 for 100 Dublons.
            Try(("Wood", 9), ("NewYearBall", 5));
            var view = Get<UINewYearItemPurchaseView>();
            Assert.True(view.gameObject.activeSelf);
            Assert.Equal(new[] {"0", "40", "100"}, Field<Text[]>(view, "_costs").Select(t => t.text));
            Assert.Equal(new[] {"10", "50", "150"}, Field<Text[]>(view, "_amounts").Select(t => t.text));
            // 100 Dublons are set so the 150-ball pack can be paid, which leaves exactly 0.
            if (dublons == 0) Player.Dublon = 100;
            if (balls == 0) AdNetwork.FailNextVideo();
            Field<UISimpleButton[]>(view, "_buttons")[button].Click();
            Assert.Equal(balls, Count("NewYearBall"));
            Assert.Equal(dublons, Player.Dublon);
        }

        [Theory]
        [InlineData(50, 50, 0)]
        [InlineData(90, 80, 50)]
        public void StatusShortfall(int hunger, int thirst, int cost)
        {
            Start();
            Get<Signals.TryRemoveStatus>().Fire(new ItemsPurchaseManager.StatusData {HValue = hunger, TValue = thirst, OnEnough = () => _enough = true});
            if (cost > 0)
            {
                var view = Get<UIItemsPurchaseWithVideoView>();
                Assert.Equal(cost.ToString(), Field<Text>(view, "_cost").text);
                Press(view, "_coinsButton");
                Assert.Equal(50 - cost, Player.Dublon);
            }
            Assert.True(_enough);
            Assert.True(Vitals.Hunger.Value >= hunger && Vitals.Thirst.Value >= thirst);
        }

        [Theory]
        [InlineData("_forIngridients", true)]
        [InlineData("_forVideo", true)]
        [InlineData("_forVideo", false)]
        public void RepairWornItem(string button, bool watched)
        {
            OpenRepair();
            var view = Get<RepairPanelView>();
            var slots = Field<UIUpgradableResultSlot[]>(view, "_slots");
            Assert.Equal(new[] {1, 1}, slots.Take(2).Select(s => s.Amount));
            Assert.Equal(new[] {true, true, false}, slots.Select(s => s.gameObject.activeSelf));
            Assert.Equal("hook", Field<Image>(view, "_icon").sprite.name);
            Assert.False(Get<SelectionManager>().CanSelect(Hook, 0, null));
            if (!watched) AdNetwork.FailNextVideo();
            Press(view, button);
            // A failed video leaves the hook at half durability, keeps it unselectable and keeps
            // the panel open.
            Assert.Equal(watched ? 1f : 0.5f, Hook.DurabilityPercent);
            // The ingredient repair uses 1 of the 4 Wood, while the video repair uses none.
            Assert.Equal(button == "_forIngridients" ? 3 : 4, Count("Wood"));
            Assert.Equal(watched, Get<SelectionManager>().CanSelect(Hook, 0, null));
            Assert.Equal(watched, Shown<PanelWindow<IHud>>());
        }

        [Fact]
        public void RepairBuysShortIngredients()
        {
            OpenRepair();
            // With all Wood removed, the 1 Wood needed is bought for 2 Dublons, so 50 drops to 48.
            Get<StackContainer>().Remove(new ThingType("Wood"), 4);
            Press(Get<RepairPanelView>(), "_forIngridients");
            Press(Get<UIItemsPurchaseWithVideoView>(), "_coinsButton");
            Assert.Equal(48, Player.Dublon);
            Assert.Equal(0, Count("Wood"));
            Assert.Equal(1f, Hook.DurabilityPercent);
            Assert.True(Shown<PanelWindow<IHud>>());
        }

        [Fact]
        public void UpgradeStation()
        {
            var station = Station("Workbench", 2);
            Win.Window<PanelWindow<ICrafting>>().Fire();
            var view = Get<UIPanels.UIUpgradeStationPanel>();
            Assert.Equal(new[] {0, 10}, view.Bonuses.Select(b => b.Value));
            // Reads as held over needed: 4 Wood held, 2 needed.
            Assert.Equal("4/2", view.IngredientAmounts[0]);
            var loc = Get<LocalizationManager>();
            Assert.Equal(new[] {loc.Get("Workbench.Name"), string.Format(loc.Get("Crafting.Level"), 1), string.Format(loc.Get("Crafting.Level"), 2)}, new[] {view.StationName, view.Level, view.BonusNextLevel});
            Press(view, "_upgrade");
            // The level goes to 1 and ProcessCount drops from 5 to 0.
            Assert.Equal(new long[] {1, 0}, station.Data.Select(d => d.Value));
            Assert.Equal(2, Count("Wood"));
            Assert.Contains("building.upgrade", AnalyticsService.Sent);
            Assert.True(Shown<CraftUpgradableManager>());
            // Setting level 2 reaches the last upgrade, so the upgrade button must be hidden.
            station.Data[0].Value = 2;
            Win.Window<PanelWindow<ICrafting>>().Fire();
            Assert.False(Field<UISimpleButton>(view, "_upgrade").gameObject.activeSelf);
        }

        [Theory]
        [InlineData("FoodStorage", "Hunger", 2, "80/100", "120")]
        [InlineData("WaterStorage", "Thirst", 1, "75/100", "120")]
        [InlineData("Canopy", "Health", 2, "100/100", "20")]
        public void StorageUpgrade(string name, string status, int levels, string value, string next)
        {
            Station(name, levels);
            Vitals.Health.SetValue(100);
            Win.Window<PanelWindow<StatusStorageManager>>().Fire();
            var view = Get<UIPanels.UIStatusStoragePanel>();
            Assert.Equal(value, view.StatusValue);
            Assert.Equal(next, view.StatusValueNext);
            Press(view, "_upgrade");
            var st = Vitals.GetStatus(status);
            // Storages raise their maximum to 120, while Canopy keeps Health at 100 and sets
            // regeneration to 20.
            Assert.Equal(status == "Health" ? 100 : 120, st.Maximum);
            if (status == "Health") Assert.Equal(20, st.Regenerate);
            Assert.Equal(levels > 1, Field<UISimpleButton>(view, "_upgrade").gameObject.activeSelf);
        }

        [Theory]
        [InlineData(70, 80, true)]
        [InlineData(70, 70, false)]
        [InlineData(80, 80, true)]
        public void CanopyVideoHeals(int health, int after, bool watched)
        {
            Station("Canopy", 1);
            Vitals.Health.SetValue(health);
            Win.Window<PanelWindow<StatusStorageManager>>().Fire();
            var button = Field<UISimpleButton>(Get<UIPanels.UIStatusStoragePanel>(), "_videoHealth");
            if (!watched) AdNetwork.FailNextVideo();
            // The button may be hidden, for instance at 80 Health, and then Health stays as it
            // was.
            if (button.gameObject.activeInHierarchy) button.Click();
            Assert.Equal(after, Vitals.Health.Value);
        }
    }
}
