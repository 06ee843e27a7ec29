using System;
using System.Collections.Generic;
using System.IO;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Market;
using Construct.Replace.Signals;
using Markers;
using Markers.Models;
using Markers.Signals;
using Setting.Models;
using StandIns;
using Survival.Ai.Enemy;
using Survival.Ai.Enemy.Models;
using Survival.Signals;
using Survival.Views.UIView;
using Survival.Widgets.UI.Button;
using Survival.Windows;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WindowsTests : SceneTest, IDisposable
    {
        /// <summary>
        /// The original console writer is kept because OpenPause and PrivacyAcceptAndMore redirect
        /// Console to _log.
        /// </summary>
        private readonly TextWriter _out = Console.Out;
        private readonly StringWriter _log = new StringWriter();
        private readonly List<bool> _paused = new List<bool>();

        /// <summary>
        /// Console.Out is restored before the inherited Dispose runs, so nothing written during
        /// teardown or by later tests lands in this test's log.
        /// </summary>
        void IDisposable.Dispose()
        {
            Console.SetOut(_out);
            Dispose();
        }

        private WindowsController Windows => Get<WindowsController>();

        /// <summary>
        /// A negative index means the field holds one button; otherwise the field is a button array
        /// and index picks the element.
        /// </summary>
        private void Click<TView>(string button, int index = -1)
        {
            var view = Get<TView>();
            (index < 0 ? Field<UISimpleButton>(view, button) : Field<UISimpleButton[]>(view, button)[index]).Click();
        }

        private T Ui<T>(object view, string name) where T : Component => Field<T>(view, name);

        private UIPauseView OpenPause()
        {
            // The listener and the console redirect are both set before the window fires, so the
            // pause flag and the log lines from opening are captured.
            Get<PauseSettings>().Listen(_paused.Add);
            Console.SetOut(_log);
            Windows.Window<PauseManager>().Fire();
            return Get<UIPauseView>();
        }

        [Fact]
        public void PauseShowsSettings()
        {
            Start();
            var reset = 0;
            Get<ReplaceSignals.Reset>().Listen(() => reset++);
            var view = OpenPause();
            Assert.True(view.gameObject.activeSelf);
            // Opening the window must report paused exactly once.
            Assert.Equal(new[] {true}, _paused);
            Assert.Equal(1, reset);
            Assert.Equal("True", Ui<Text>(view, "_vibration").text);
            Assert.Equal("True", Ui<Text>(view, "_graphics").text);
            Assert.Equal(0.5f, Ui<Slider>(view, "_sensitivity").value);
            Assert.Equal(1f, Ui<Slider>(view, "_volume").value);
            Assert.False(Ui<UISimpleButton>(view, "_vkontakteButton").gameObject.activeSelf);
            Assert.Contains("com.ls.rewardad.utils.RewardManager.dsds", _log.ToString());
        }

        [Fact]
        public void PauseChangesSurviveRestart()
        {
            Start();
            var view = OpenPause();
            Ui<Slider>(view, "_volume").value = 0.3f;
            Ui<Slider>(view, "_sensitivity").value = 0.2f;
            Click<UIPauseView>("_vibrateButton");
            Click<UIPauseView>("_graphicsButton");
            Click<UIPauseView>("_languageButton");
            Assert.Equal("False", Ui<Text>(view, "_vibration").text);
            Click<UIPauseView>("_closeButton");
            Assert.False(view.gameObject.activeSelf);
            // Closing reports unpaused, which is appended after the opening true.
            Assert.Equal(new[] {true, false}, _paused);
            Restart();
            var s = Get<GameSettings>();
            // These values are read after Restart, so they show only what the close button
            // persisted.
            Assert.Equal((0.3f, 0.7f, false, false), (s.Volume, s.Sensitivity, s.Vibration, s.Graphics));
            view = OpenPause();
            Click<UIPauseView>("_vibrateButton");
            // Back is followed by a reopen; the check below expects the vibration text from the
            // click made before Back.
            Get<OnBack>().Fire();
            Windows.Window<PauseManager>().Fire();
            Assert.Equal(("True", "False"), (Ui<Text>(view, "_vibration").text, Ui<Text>(view, "_graphics").text));
            Click<UIPauseView>("_vkontakteButton");
            Assert.Contains("OpenURL: https://vk.com/", _log.ToString());
        }

        [Fact]
        public void PauseWindowPausesEnemiesAndMarkers()
        {
            Start();
            var hits = 0;
            Get<Damage>().Listen((kind, amount) => hits++);
            Get<ListenMarker>().Fire(new Marker("Chest", "i", new Vector3(0, 0, 50), 10, Color.white, Color.red, false, false, true, null));
            var marker = Field<Dictionary<string, UIMarkerPanel>>(Get<UIHudMarkerView>(), "_objects")["Chest"].gameObject;
            // The pause opens before the enemy is created, so every frame run below happens while
            // paused.
            OpenPause();
            Get<EnemyFabric>().Create(Get<EnemyModels>().Get("Crab"), new Vector3(0, 0, 2), null);
            FrameDriver.Run(3);
            // No damage may arrive during the three paused frames, and the marker must stay
            // hidden.
            Assert.Equal(0, hits);
            Assert.False(marker.activeSelf);
            Click<UIPauseView>("_closeButton");
            FrameDriver.Run(3);
            Assert.NotEqual(0, hits);
            Assert.True(marker.activeSelf);
        }

        [Fact]
        public void PauseBackWithoutCloseDoesNotSave()
        {
            Start();
            Ui<Slider>(OpenPause(), "_volume").value = 0.3f;
            Get<OnBack>().Fire();
            // Back reports unpaused just like the close button.
            Assert.Equal(new[] {true, false}, _paused);
            Restart();
            // Volume is still 1 after Restart because Back does not save the slider change.
            Assert.Equal(1f, Get<GameSettings>().Volume);
        }

        [Fact]
        public void PauseOpensRestoreAndNewGame()
        {
            Start();
            OpenPause();
            Click<UIPauseView>("_restoreButton");
            Assert.True(Shown<AlertAttentionPopupManager>());
            Assert.Equal("Purchases restored", Ui<Text>(Get<UIAlertAttentionPopupView>(), "_text").text);
            // Back dismisses the alert before the next pause button is clicked.
            Get<OnBack>().Fire();
            Click<UIPauseView>("_newGameButton");
            Assert.True(Shown<NewGameManager>());
        }

        [Fact]
        public void PauseLinksReport()
        {
            Start();
            OpenPause();
            // Events from opening the pause are cleared so that only the three clicks are
            // compared.
            AnalyticsService.Sent.Clear();
            Click<UIPauseView>("_socialButtons", 1);
            Click<UIPauseView>("_vkontakteButton");
            Click<UIPauseView>("_rateUsButton");
            // Three clicks produce only two events; the vkontakte click adds none.
            Assert.Equal(new[] {"social.in_pause_click", "press_rate_us"}, AnalyticsService.Sent);
            Assert.Contains("OpenURL: https://www.instagram.com/", _log.ToString());
            Assert.Contains("OpenURL: market://", _log.ToString());
        }

        [Fact]
        public void PrivacyAcceptAndMore()
        {
            Start();
            Console.SetOut(_log);
            Windows.Window<PrivacyUpdateManager>().Fire();
            Click<UIPrivacyUpdateView>("_moreButton");
            Assert.Contains("OpenURL: http://studio.example/terms.php", _log.ToString());
            // The more button opens the terms link without setting the permission flag; only
            // accept sets it to 1.
            Assert.Equal(0, PlayerPrefs.GetInt("IsPermissionShow"));
            Click<UIPrivacyUpdateView>("_acceptButton");
            Assert.False(Shown<PrivacyUpdateManager>());
            Restart();
            Assert.Equal(1, PlayerPrefs.GetInt("IsPermissionShow"));
        }

        [Fact]
        public void VideoOrDublons()
        {
            Start();
            var pressed = "";
            Windows.Window<VideoOrDublonsPopupManager, VideoOrDublonsPopupManager.Data>().Fire(new VideoOrDublonsPopupManager.Data
                {DublonsCost = 15, OnVideo = () => pressed += "v", OnDublons = () => pressed += "d"});
            Assert.Equal("15", Ui<Text>(Get<VideoOrDublonsPopup>(), "_cost").text);
            Click<VideoOrDublonsPopup>("_videoButton");
            Click<VideoOrDublonsPopup>("_dublonsButton");
            // Each callback runs once, in click order.
            Assert.Equal("vd", pressed);
            Click<VideoOrDublonsPopup>("_closeButton");
            Assert.False(Shown<VideoOrDublonsPopupManager>());
        }

        [Fact]
        public void PurchaseDoneShowsReward()
        {
            Start();
            var view = Get<PurchaseDonePopup>();
            // One view and one window signal are reused, so the second purchase must overwrite the
            // icon, amount and name from the first.
            var open = Windows.Window<PurchaseDonePopupManager, Goods>();
            open.Fire(new Goods("DublonsSmall", 199, true, new Valuable(new Product("Dublon"), 7)));
            Assert.Equal(("iap_dublons_small", "100", false), (Ui<Image>(view, "_icon").sprite.name, Ui<Text>(view, "_amount").text, Ui<Text>(view, "_name").gameObject.activeSelf));
            Click<PurchaseDonePopup>("_okButton");
            open.Fire(new Goods("Pack", 99, true, new Valuable(new Product("CopperOre"), 10)));
            Assert.Equal(("copper_ore", "10", true, "Copper ore"), (Ui<Image>(view, "_icon").sprite.name, Ui<Text>(view, "_amount").text, Ui<Text>(view, "_name").gameObject.activeSelf, Ui<Text>(view, "_name").text));
            Click<PurchaseDonePopup>("_closeButton");
            Assert.False(view.gameObject.activeSelf);
        }
    }
}
