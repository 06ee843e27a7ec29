using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Containers.Controllers;
using Containers.Models;
using DefaultNamespace;
using DefaultNamespace.ModernShop;
using DefaultNamespace.ModernShop.Mail;
using DefaultNamespace.ModernShop.Other;
using DefaultNamespace.ModernShop.ShopInCraft;
using Dublons.Signals;
using Installers;
using ModernShop.Cells;
using StandIns;
using Survival.Controllers;
using Survival.Views.HintStatus;
using Survival.Views.UIView;
using Survival.Widgets.UI.Button;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests of the bank window: its rubrics and cells, paid, video and free offers, mail, and the
    /// shop inside crafting.
    /// </summary>
    public class ShopTests : SceneTest
    {
        /// <summary>
        /// Every DublonAdd amount lands here, so a test can assert exactly which grants happened
        /// and in what order.
        /// </summary>
        private readonly List<int> _dublons = new List<int>();
        private ModernShopView View => Get<ModernShopView>();
        private List<RubricButton> Rubrics => Field<List<RubricButton>>(View, "_rubricButtons");
        private List<ModernShopBaseCellView> Cells => Field<List<ModernShopBaseCellView>>(View, "_cells");
        private MailManager Mail => Get<MailManager>();
        /// <summary>
        /// Each message reads as item uid then quantity, so Rope with 100 becomes "Rope100".
        /// </summary>
        private string[] Inbox => Mail.GetMessages().Select(m => m.Item + m.Quantity).ToArray();

        /// <summary>
        /// The scene starts only if no test step started it, so state seeded after an explicit
        /// Start() survives. NeedOpenRubric is set before Open because the window reads it while
        /// opening.
        /// </summary>
        private void Bank(string rubric = null)
        {
            if (Scene == null) Start();
            // Bank may run twice in one test; the Contains check keeps one listener, so a grant is
            // recorded once.
            if (!Get<DublonSignals>().DublonAdd.Contains(Add)) Get<DublonSignals>().DublonAdd.Listen(Add);
            ModernShopManager.NeedOpenRubric = rubric;
            Open();
        }

        private void Open() => Get<WindowsController>().Window<PanelWindow<IBank>>().Fire();
        private bool Sel(int i) => On(Rubrics[i], "_selectImage");
        private string Counter => Text(Rubrics[3], "_mailCounter");
        private void Add(int amount, string placement) => _dublons.Add(amount);
        /// <summary>
        /// Inactive cells are skipped. First throws when no active cell of that type has the uid.
        /// </summary>
        private T Cell<T>(string uid) where T : ModernShopBaseCellView =>
            Cells.OfType<T>().First(c => c.gameObject.activeSelf && Field<UISimpleButton>(c, "_button").Uid == uid);
        private static string Text(object o, string f) => Field<Text>(o, f).text;
        /// <summary>
        /// The field may hold a Component or a GameObject; the Component case is tried first.
        /// </summary>
        private static bool On(object o, string f) => Field<object>(o, f) is Component c ? c.gameObject.activeSelf : Field<GameObject>(o, f).activeSelf;
        private static void Click(ModernShopBaseCellView cell) => Field<UISimpleButton>(cell, "_button").Click();
        private void Yes() => Field<UISimpleButton>(Get<UIYesNoPopupView>(), "_yesButton").Click();

        [Fact]
        public void BankShowsRubricsSoonStaysShut()
        {
            Bank();
            Assert.Equal(new[] {"BEST", "DUBLONS", "SKINS", "MAIL"}, Rubrics.Select(r => Text(r, "_name")));
            Assert.True(On(Rubrics[0], "_lineBottom") && On(Rubrics[3], "_lineUp") && Sel(0));
            Assert.Equal("0", Counter);
            Assert.Equal(0.5f, Field<Image>(Rubrics[2], "_icon").color.a);
            Assert.Equal(2, Field<List<GameObject>>(View, "_lines").Count);
            var big = Cell<ModernShopBigCellView>("BestPack");
            Assert.Equal("BEST PACK $4.99", Text(big, "_name") + " " + Text(big, "_price"));
            Assert.Equal(new[] {"Dublon500", "Pickaxe1", "Rope250"}, Field<UIUpgradableResultSlot[]>(big, "_slots").Select(s => s.Item.Uid.Uid + s.Amount));
            var ribbon = Field<Component>(big, "_ribbon");
            Assert.Equal("BEST 0.9", ribbon.GetComponentInChildren<Text>().text + " " + ribbon.GetComponentInChildren<Image>().color.r);
            Assert.Equal("$1.99", Text(Cell<ModernShopSmallCellView>("DublonsSmall"), "_price"));
            var cells = Cells.ToList();
            // SKINS (rubric 2, icon at half alpha) reacts to a click with neither a new selection
            // nor new cells.
            Rubrics[2].Click();
            Assert.True(Sel(0) && cells.SequenceEqual(Cells));
            Rubrics[1].Click();
            // With no rubric requested, reopening shows the rubric selected last time.
            Get<OnBack>().Fire();
            Bank();
            Assert.True(Sel(1));
            Assert.Single(Cells.OfType<ModernShopAppwallCellView>());
        }

        [Fact]
        public void UnpaidOfferGrantsNothing()
        {
            Bank();
            var log = new StringWriter();
            // Log output is captured only around the click and restored before any assertion reads
            // it.
            var console = Console.Out;
            Console.SetOut(log);
            Click(Cell<ModernShopBigCellView>("BestPack"));
            Console.SetOut(console);
            // The loading indicator starts before the unpaid result is logged and stops after it.
            Assert.Matches(@"\[Loading\] run(.|\n)*unpaid(.|\n)*\[Loading\] stop", log.ToString());
            // Each recorded dublon is mapped to a blank entry, so one Empty covers both mail and
            // dublon grants.
            Assert.Empty(Inbox.Concat(_dublons.Select(d => "")));
            Assert.Equal(0, PlayerPrefs.GetInt("Advertise.Disabled"));
        }

        [Fact]
        public void PaidOfferSendsRewardsToMail()
        {
            Bank();
            StoreBilling.SetPaidForTests(true);
            Click(Cell<ModernShopBigCellView>("BestPack"));
            // The pack's 250 rope arrives split into stacks of 100, 100 and 50. The 500 dublons go
            // to the balance, not to mail.
            Assert.Equal(new[] {"Pickaxe1", "Rope100", "Rope100", "Rope50"}, Inbox);
            Assert.Equal(new[] {500}, _dublons);
            Assert.Equal(1, PlayerPrefs.GetInt("Advertise.Disabled"));
            // The mail counter counts messages (4 here), not items.
            Assert.Equal("4", Counter);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void VideoOfferAsksThenGrants(bool fail)
        {
            Bank("Dublons");
            Click(Cell<ModernShopSmallCellView>("DublonsForVideo"));
            Assert.True(Shown<YesNoPopupManager>());
            // The failure is armed after the prompt but before Yes, so it hits the video the
            // confirmation starts.
            if (fail) AdNetwork.FailNextVideo();
            Yes();
            Assert.Equal(fail ? new int[0] : new[] {20}, _dublons);
            Assert.Equal(!fail, Shown<PurchaseDonePopupManager>());
            if (!fail) Assert.Equal("20", Text(Get<PurchaseDonePopup>(), "_amount"));
        }

        [Fact]
        public void FreeDublonsStartTimer()
        {
            Bank("Dublons");
            var timer = Cells.OfType<ModernShopTimerCellView>().Single();
            // The cell just before the timer cell stays hidden.
            Assert.False(Cells[Cells.IndexOf(timer) - 1].gameObject.activeSelf);
            // The price reads FREE only after one frame.
            FrameDriver.Step();
            Assert.Equal("FREE", Text(timer, "_price"));
            Click(timer);
            Assert.Equal(new[] {10}, _dublons);
            var data = Get<IDataService>();
            // The end is stored as DateTime ticks about 30 minutes ahead. The lower bound of 29
            // minutes allows for time spent in the test.
            Assert.InRange(data.GetLong("EndTimer.FreeDublons") - DateTime.Now.Ticks, TimeSpan.TicksPerMinute * 29, TimeSpan.TicksPerMinute * 30);
            FrameDriver.Run(1);
            Assert.False(On(timer, "_button"));
            Assert.StartsWith("00:29:", Text(timer, "_timer"));
            // An end one tick in the past makes the next frame treat the timer as expired.
            data.SetLong("EndTimer.FreeDublons", DateTime.Now.Ticks - 1);
            FrameDriver.Run(1);
            Assert.True(On(timer, "_button") && !On(timer, "_timer"));
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(4, true)]
        public void AppWallNeedsLevelFour(int level, bool open)
        {
            Start();
            Get<PlayerManager>().GetPlayerJson().Level = level;
            Bank("Dublons");
            var cell = Cells.OfType<ModernShopAppwallCellView>().Single();
            Assert.Equal(open ? "Install games and get dublons" : "Opens at level 5", Text(cell, "_description"));
            Click(cell);
            // The open wall records one grant of 0. The locked wall records none.
            Assert.Equal(open ? new[] {0} : new int[0], _dublons);
        }

        [Fact]
        public void RandomRewardIsTheShownOne()
        {
            Bank("Dublons");
            var cell = Cell<ModernShopSmallCellView>("RandomResources");
            var slot = Field<UIUpgradableResultSlot>(cell, "_slot");
            Click(cell);
            Yes();
            // The granted item and amount match what the slot showed before the click.
            Assert.Equal(new[] {slot.Item.Uid.Uid + slot.Amount}, Inbox);
            Assert.Equal(slot.Amount.ToString(), Text(Get<PurchaseDonePopup>(), "_amount"));
        }

        [Fact]
        public void MailIsKeptAndTaken()
        {
            Start();
            Mail.PutMessage(new MailMessage("Rope", 30));
            Mail.PutMessage(new MailMessage("Wood", 5));
            // Messages put before a restart are still there after it.
            Restart();
            Bank("Mail");
            Assert.Equal("2", Counter);
            var rope = Get<StackContainer>("Backpack").Count(new ThingType("Rope"));
            // Taking the first message moves its 30 rope into the backpack and leaves only the
            // wood message.
            Click(Cells.OfType<MailCell>().First());
            Assert.Equal(rope + 30, Get<StackContainer>("Backpack").Count(new ThingType("Rope")));
            Assert.Equal(new[] {"Wood5"}, Inbox);
            Assert.Equal("1", Counter);
            Click(Cells.OfType<MailCell>().Single());
            // With no mail left, one placeholder cell remains.
            Assert.Equal("NO MESSAGES", Text(Cells.Single(), "_name"));
        }

        [Fact]
        public void MailTakeWaitsForRoom()
        {
            Start();
            Mail.PutMessage(new MailMessage("Stone", 5));
            var backpack = Get<ContainersFactory>().Container(new Settings {Uid = "Backpack"}).Cells;
            // Every empty backpack cell gets 20 leaves, so there is no room left.
            foreach (var c in backpack.Where(c => c.Thing == null)) c.Put(Get<Items>().Get("Leaves"), 20);
            Bank("Mail");
            var cells = Cells.ToList();
            Click(Cells.OfType<MailCell>().Single());
            Assert.Equal(new[] {"Stone5"}, Inbox);
            // A take without room keeps the message and leaves the cell objects unchanged.
            Assert.True(cells.SequenceEqual(Cells));
            Assert.Equal("1", Counter);
            // Emptying the last cell makes room for the stone.
            backpack.Last().Take(20);
            Click(Cells.OfType<MailCell>().Single());
            Assert.Equal(5, Get<StackContainer>("Backpack").Count(new ThingType("Stone")));
            Assert.Equal("0", Counter);
        }

        [Fact]
        public void MailTakeInactiveOutsideGame()
        {
            Start();
            Mail.PutMessage(new MailMessage("Rope", 30));
            Get<PanelWindow<IBank>>();
            // Keeps the bank window's root across the scene load, so the menu scene shows the same
            // view.
            UnityEngine.Object.DontDestroyOnLoad(View.transform.parent.gameObject);
            SceneManager.LoadScene("Menu");
            Bank("Mail");
            var cell = Cells.OfType<MailCell>().Single();
            Click(cell);
            // Outside the game scene the take button goes inactive and the message stays in mail.
            Assert.False(On(cell, "_activeButton"));
            Assert.Equal(new[] {"Rope30"}, Inbox);
        }

        /// <summary>
        /// Rope stacks at 100, so 250 splits into 100, 100 and 50.
        /// </summary>
        [Theory]
        [InlineData(250, new[] {100, 100, 50})]
        [InlineData(200, new[] {100, 100})]
        [InlineData(100, new[] {100})]
        public void MailSplitsByStack(int quantity, int[] split)
        {
            Start();
            Mail.PutMessage(new MailMessage("Rope", quantity));
            Assert.Equal(split, Mail.GetMessages().Select(m => m.Quantity));
        }

        /// <summary>
        /// The shop inside crafting: filled each time the crafting window shows (opened three times
        /// here), left as is while hidden.
        /// </summary>
        private ModernShopBaseCellView[] CraftShop(bool active)
        {
            var shop = Get<UICraftingView>().Shop;
            for (var i = 0; active && i < 3; i++)
            {
                // Closes the previous crafting window before opening it again.
                if (i > 0) Get<OnBack>().Fire();
                Get<WindowsController>().Window<CraftingStudiedManager, CraftingStudiedManager.CraftOpenValue>().Fire(new CraftingStudiedManager.CraftOpenValue("Shop", ""));
            }
            if (!active)
            {
                // A hidden shop is filled directly, without opening the crafting window.
                shop.gameObject.SetActive(false);
                Get<ShopInCraftManager>().CreateShop(shop);
            }
            return Field<ModernShopBaseCellView[]>(shop, "_cells");
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ShopInCraftShowsAndBuys(bool active)
        {
            Start();
            var cells = CraftShop(active);
            // Cells of the hidden shop keep empty names.
            Assert.Equal(active ? new[] {"BUILDER PACK", "ROPE FOR A VIDEO"} : new[] {"", ""}, cells.Select(c => Text(c, "_name")));
            if (!active) return;
            Assert.Empty(cells[0].GetComponentsInChildren<HintStatusComponent>(true));
            StoreBilling.SetPaidForTests(true);
            Click(cells[0]);
            // The builder pack mails wood and stone, two stacks of 20 each.
            Assert.Equal(new[] {"Wood20", "Wood20", "Stone20", "Stone20"}, Inbox);
        }

        [Fact]
        public void BackpackGrowsToNextSize()
        {
            Start();
            var sizes = new List<int>();
            for (var i = 0; i < 4; i++)
            {
                Get<BackpackExtender>().Extend();
                sizes.Add(Get<IStorage>("backpack").Cells.Length);
            }
            // Extending past the largest size (30) leaves the backpack at 30.
            Assert.Equal(new[] {20, 25, 30, 30}, sizes);
        }

        [Theory]
        [InlineData("Mail", 3)]
        [InlineData("Nope", 0)]
        public void NeedOpenRubricReadOnce(string rubric, int opened)
        {
            Bank(rubric);
            Assert.True(Sel(opened));
            Assert.Empty(ModernShopManager.NeedOpenRubric);
            Rubrics[1].Click();
            Get<OnBack>().Fire();
            Open();
            Assert.True(Sel(1));
        }
    }
}
