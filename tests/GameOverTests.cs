using DefaultNamespace.Survival.GameOver;
using Containers.Controllers;
using Containers.Models;
using Save.Models;
using StandIns;
using Survival.Controllers;
using Survival.Models;
using Survival.Views.UIView;
using Survival.Widgets.UI.Button;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Death in play: Die opens the game-over window, and its choice respawns the player.
    /// </summary>
    public class GameOverTests : SceneTest
    {
        private GameOverView View => Get<GameOverView>();
        private PlayerJson Player => Get<PlayerManager>().GetPlayerJson();
        private PlayerStatus Vitals => Get<PlayerStatus>();
        private CellContainer Belt => Get<ContainersFactory>().Cell(new Settings {Uid = "Belt", Size = 5});

        private StatusesSettings.Respawn Entry(RespawnType type) => Get<StatusesSettings>().GetRespawn(type);

        /// <summary>
        /// Empty thirst drives the last health points to 0.
        /// </summary>
        private void Die()
        {
            Start();
            // Stones in the backpack show whether a respawn empties the inventory.
            Get<StackContainer>("Backpack").Put(new ThingType("Stone"), 5);
            Vitals.Thirst.SetValue(0);
            Vitals.Health.SetValue(3);
            // A little over 5 seconds drains the last 3 health points.
            FrameDriver.Run(5.1f);
        }

        private void Click(string button) => Field<UISimpleButton>(View, button).Click();

        private void AssertVitals(RespawnType type)
        {
            var entry = Entry(type);
            // Health is the entry's fraction of the maximum, truncated, so 0.5 of 100 gives 50;
            // hunger and thirst are absolute values.
            Assert.Equal(((int) (entry.Health * Vitals.Health.Maximum), entry.Hunger, entry.Thirst),
                (Vitals.Health.Value, Vitals.Hunger.Value, Vitals.Thirst.Value));
        }

        [Fact]
        public void DeathOpensTheRespawnChoice()
        {
            Die();
            Assert.True(View.gameObject.activeSelf);
            var saved = Get<PlayerManager>().LoadData();
            Assert.True(saved.IsDie);
            Assert.Equal("Thirst", saved.Death);
            Assert.Equal(Entry(RespawnType.Dublon).Cost.ToString(), Field<Text>(View, "_cost").text);
            // Thirst hurting on at zero health is no new death: the new game question stays.
            Click("_newGameButton");
            FrameDriver.Run(5.1f);
            Assert.True(Get<UINewGameView>().gameObject.activeSelf);
        }

        [Fact]
        public void FreeRespawnsWithEmptiedInventory()
        {
            Die();
            Click("_freeButton");
            // Restart reloads, so vitals and inventory come from the saved data.
            Restart();
            Assert.False(Player.IsDie);
            AssertVitals(RespawnType.Free);
            Assert.Equal(0, Get<StackContainer>("Backpack").Count("Stone"));
        }

        [Fact]
        public void FailedVideoOrTooFewDublonsLeaveTheChoiceOpen()
        {
            Die();
            var cost = Entry(RespawnType.Dublon).Cost;
            // One dublon short and a failing video: neither click respawns, and no dublon is
            // taken.
            Player.Dublon = cost - 1;
            AdNetwork.FailNextVideo();
            Click("_videoButton");
            Click("_dublonButton");
            Assert.True(View != null && View.gameObject.activeSelf);
            Assert.Equal((true, RespawnType.None, cost - 1), (Player.IsDie, Player.RespawnType, Player.Dublon));

            // A kept inventory: the Pickaxe in the kit's ThatchFoundation cell stays, the Hook stays one.
            var foundation = Belt.Storage.Cells[3];
            foundation.Clear();
            foundation.Put(Get<Items>().Get("Pickaxe"));
            Player.Dublon = cost;
            // With exactly the cost, the Dublon respawn spends it all, leaving 0.
            Click("_dublonButton");
            Restart();
            Assert.Equal(0, Player.Dublon);
            AssertVitals(RespawnType.Dublon);
            Assert.Equal(("Pickaxe", 1), (Belt.Storage.Cells[3].Thing.Uid.ToString(), Belt.Storage.Cells[0].Quantity));
        }
    }
}
