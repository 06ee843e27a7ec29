using System.Linq;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Localization.Controllers;
using Containers.Controllers;
using DefaultNamespace.NewYear;
using DefaultNamespace.NewYear.InfoPop;
using DefaultNamespace.NewYear.Popup;
using Survival.Controllers;
using Survival.Views.UIView;
using Survival.Widgets.UI.Button;
using Survival.Windows;
using Survival.Windows.Panels;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The New Year event window from the start: skin, hook, crafting tab, info pages.
    /// </summary>
    public class NewYearTests : SceneTest
    {
        private WindowsController Windows => Get<WindowsController>();
        private StackContainer Backpack => Get<StackContainer>("Backpack");
        private NewYearWindowView View => Get<NewYearWindowView>();
        private UISimpleButton Button(int i) => Field<UISimpleButton[]>(View, "_buttons")[i];
        private GameObject Bought(int i) => Field<GameObject[]>(View, "_purchasedButtons")[i];
        private string Text(object owner, string field) => Field<Text>(owner, field).text;
        private int Balls => Backpack.Count("NewYearBall");

        /// <summary>
        /// Starts on a save that holds the balls, then opens the event window.
        /// </summary>
        private void Open(int balls)
        {
            // Balls are saved and the scene restarted, so the window reads them from the loaded
            // save.
            Start();
            Backpack.Put(new ThingType("NewYearBall"), balls);
            Get<SaveGameManager>().Save();
            Restart();
            Windows.Window<NewYearWindowManager>().Fire();
        }

        private bool ShowsBought(int i) => Bought(i).activeSelf && !Button(i).gameObject.activeSelf;

        [Fact]
        public void ShowsTimeLeftAndCosts()
        {
            Open(0);
            // Days carry a leading minus sign, and hours and minutes may also be negative.
            Assert.Matches(@"^-\d+ d -?\d+ h -?\d+ m$", Text(View, "_textCounterEndAction"));
            Assert.Equal("50", Text(View, "_textCostButton2"));
            Assert.Equal("30", Text(View, "_textCostButton3"));
            Assert.True(Button(1).gameObject.activeSelf);
            // The window must be closed and opened again to show the new language's unit letters.
            Get<LocalizationManager>().NextLanguage();
            Field<UISimpleButton>(View, "_closeButton").Click();
            Windows.Window<NewYearWindowManager>().Fire();
            Assert.Matches(@"^-\d+ д -?\d+ ч -?\d+ м$", Text(View, "_textCounterEndAction"));
        }

        [Fact]
        public void BuySkinSwitchesConstructionsAndStaysAfterRestart()
        {
            Open(60);
            var changer = Object.FindObjectOfType<NewYearConstructionChanger>();
            Assert.False(Field<GameObject>(changer, "_newYear").activeSelf);
            Button(1).Click();
            // The skin costs 50, so 60 balls leave 10.
            Assert.Equal(10, Balls);
            Assert.True(NewYearWindowManager.NewYearSkin);
            Assert.True(ShowsBought(1));
            FrameDriver.Step();
            Assert.True(Field<GameObject>(changer, "_newYear").activeSelf);
            Assert.False(Field<GameObject>(changer, "_ordinary").activeSelf);

            // Clears the static flag, so the restart has to restore the skin from the save.
            NewYearWindowManager.NewYearSkin = false;
            Restart();
            changer = Object.FindObjectOfType<NewYearConstructionChanger>();
            FrameDriver.Step();
            Assert.True(Field<GameObject>(changer, "_newYear").activeSelf);
            Windows.Window<NewYearWindowManager>().Fire();
            Assert.True(ShowsBought(1));
            // Buying the skin must not mark the hook as bought.
            Assert.False(ShowsBought(2));
        }

        [Fact]
        public void BuyHookPutsItOnBeltAndSelectsIt()
        {
            Open(40);
            Button(2).Click();
            // The hook costs 30, so 40 balls leave 10.
            Assert.Equal(10, Balls);
            Assert.Equal(1, Get<StackContainer>("Belt").Count("ChristmasHook"));
            Assert.True(ShowsBought(2));
            Field<UISimpleButton>(View, "_closeButton").Click();
            Assert.True(Shown<PanelWindow<IHud>>());
            Assert.Equal("ChristmasHook", Get<HudBeltManager>().GetSelectedItem());
            Restart();
            Windows.Window<NewYearWindowManager>().Fire();
            Assert.True(ShowsBought(2));
        }

        [Fact]
        public void HookOnFullBeltKeepsBalls()
        {
            Open(40);
            // Five spears fill the belt, so the hook has no room and nothing is charged.
            Get<StackContainer>("Belt").Put(new ThingType("Spear"), 5);
            Button(2).Click();
            Assert.Equal(40, Balls);
            Assert.Equal(0, Get<StackContainer>("Belt").Count("ChristmasHook"));
            Assert.True(Button(2).gameObject.activeSelf);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void TooFewBallsOpensNewYearOffer(int slot)
        {
            // 20 balls is below both costs, so either buy opens the offer instead and changes
            // nothing.
            Open(20);
            Button(slot).Click();
            Assert.True(Shown<NewYearItemPurchaseManager>());
            Assert.Equal(20, Balls);
            Assert.False(NewYearWindowManager.NewYearSkin);
            Assert.Equal(0, Get<StackContainer>("Belt").Count("ChristmasHook"));
            Assert.True(Button(slot).gameObject.activeSelf);
        }

        [Fact]
        public void FirstButtonOpensCraftingOnNewYearTab()
        {
            Open(0);
            Button(0).Click();
            Assert.True(Shown<CraftingStudiedManager>());
            Assert.Equal("NewYear", Text(Get<UICraftingView>(), "_title"));
            Assert.False(View.gameObject.activeSelf);
            Field<UISimpleButton>(Get<UICraftingView>(), "_closeButton").Click();
            Assert.True(Shown<PanelWindow<IHud>>());
        }

        [Theory]
        [InlineData(1)]
        public void InfoButtonOpensItsPage(int page)
        {
            Open(0);
            // Info buttons are zero-based while pages count from 1.
            Field<UISimpleButton[]>(View, "_infoButtons")[page - 1].Click();
            Assert.True(Shown<NewYearInfoWindowManager>());
            var info = Get<NewYearInfoWindowView>();
            foreach (var set in new[] {"_headers", "_images", "_decriptions"})
            {
                var shown = Field<GameObject[]>(info, set).Select(g => g.activeSelf).ToArray();
                // Only the entries of the chosen page may be active, in each of the three sets.
                Assert.Equal(Enumerable.Range(1, shown.Length).Select(i => i == page), shown);
            }
            Field<UISimpleButton>(info, "_closeButton").Click();
            Assert.False(info.gameObject.activeSelf);
            Assert.True(View.gameObject.activeSelf);
        }

        [Fact]
        public void ClosedTwiceGoesBackOnce()
        {
            // Opening the window again after a close must not stack it, so the second close goes
            // straight to the HUD.
            Open(0);
            Field<UISimpleButton>(View, "_closeButton").Click();
            Windows.Window<NewYearWindowManager>().Fire();
            Field<UISimpleButton>(View, "_closeButton").Click();
            Assert.True(Shown<PanelWindow<IHud>>());
        }
    }
}
