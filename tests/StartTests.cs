using System.Collections.Generic;
using System.Linq;
using Containers.Controllers;
using Containers.Models;
using Containers.Models.Storage;
using LoadLevelManager.Signals;
using Save.Models;
using Statistics.Views;
using Survival.Controllers;
using Survival.Models;
using Things.Models;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// SaveGameManager with PlayerManager from the start: new game, autosave, resume, respawn.
    /// </summary>
    public class StartTests : SceneTest
    {
        private PlayerJson Player => Get<PlayerManager>().GetPlayerJson();
        private PlayerStatus Vitals => Get<PlayerStatus>();
        private StackContainer Backpack => Get<StackContainer>("Backpack");

        /// <summary>
        /// Containers are looked up by uid. Size is given as well so each call describes the same
        /// container.
        /// </summary>
        private Cell[] Cells(string uid, int size) => Get<ContainersFactory>().Container(new Settings {Uid = uid, Size = size}).Cells;

        /// <summary>
        /// Writes a save of a dead player and starts the game again on it.
        /// </summary>
        private void RestartDead(RespawnType respawn)
        {
            Start();
            // Enough stone to spill beyond the first five backpack cells.
            Backpack.Put(new ThingType("Stone"), 40);
            Cells("Chest", 4)[0].Put(Get<Items>().Get("Wood"), 5);
            // Fields a new-game respawn is expected to keep.
            Player.IsDie = true;
            Player.RespawnType = respawn;
            Player.Level = 2;
            Player.Name = "Kept";
            Player.Dublon = 77;
            // Saved items: the coconut comes back after respawn and the candle does not.
            Player.SavedItems = new List<Ingredient>
            {
                new Ingredient {Thing = new ThingType("Coconut"), Amount = 3},
                new Ingredient {Thing = new ThingType("Candle"), Amount = 1}
            };
            // The save must be written before Restart, because the restart loads from it.
            Get<PlayerManager>().Save();
            Restart();
        }

        [Fact]
        public void FirstStartCreatesPlayerKitRaftAndSave()
        {
            Start();
            var start = Get<StartIngridients>();
            Assert.Equal(0, Player.Level);
            Assert.Equal(Get<PlayerLevels>().Levels[0].HitPoints, Vitals.Health.Value);
            Assert.Equal(Vitals.Hunger.Start, Vitals.Hunger.Value);
            Assert.Equal(Vitals.Thirst.Start, Vitals.Thirst.Value);
            // The test only requires at least the kit amount of each item.
            foreach (var item in start.Backpack) Assert.True(Backpack.Count(item.Thing) >= item.Amount);
            Assert.Equal(start.Belt.Length, Cells("Belt", 5).Count(c => c.Thing != null));
            Assert.Equal("ThatchShirt", Cells("Equipment", 15)[1].Thing.Uid.Uid);
            Assert.Equal("ThatchPants", Cells("Equipment", 15)[2].Thing.Uid.Uid);
            Assert.True(Get<Builder>().IsBuild("ThatchFoundation", 9));
            Assert.True(Get<Builder>().IsBuild("LotteryBox", 1));
            Assert.Equal(start.StartDublons, Player.Dublon);
            Assert.NotNull(Get<PlayerManager>().LoadData());
        }

        [Fact]
        public void EveryFifteenSecondsSavesAndCountsGameTime()
        {
            Start();
            Vitals.Hunger.SetValue(31);
            // No game time is counted at 14 s. At 16 s one 15-second tick has added 15 and saved.
            FrameDriver.Run(14f);
            Assert.Equal(0, Get<StatisticsManager>().Get("player.gameTime"));
            FrameDriver.Run(2f);
            Assert.Equal(15, Get<StatisticsManager>().Get("player.gameTime"));
            Assert.Equal(Vitals.Hunger.Value, Get<PlayerManager>().LoadData().Hunger.Value);

            Vitals.Thirst.SetValue(22);
            // Pausing saves on the next frame without waiting for the 15-second tick.
            Get<Acme.Gui.Signals.Pause>().Fire(true);
            FrameDriver.Step();
            Assert.Equal(22, Get<PlayerManager>().LoadData().Thirst.Value);
        }

        [Fact]
        public void NextStartResumesSavedPlayer()
        {
            Start();
            Vitals.Hunger.SetValue(40);
            Vitals.Health.SetValue(60);
            Get<SaveGameManager>().Save();
            Restart();
            Assert.Equal(40, Vitals.Hunger.Value);
            Assert.Equal(60, Vitals.Health.Value);
            Assert.Equal(Player.Position, Object.FindObjectOfType<Survival.Views.Movement>().transform.position);
            // One Restart after the first Start makes two launches.
            Assert.Equal(2, Get<StatisticsManager>().Get("player.gameLaunch"));
        }

        [Fact]
        public void SaveWithoutRecipesGetsStartingRecipes()
        {
            Start();
            var recipes = Player.RecipeUids.Count;
            Player.RecipeUids.Clear();
            Get<PlayerManager>().SaveData();
            Restart();
            // Cleared recipes are restored on load. The NotEqual check shows the starting set is
            // not empty.
            Assert.Equal(recipes, Player.RecipeUids.Count);
            Assert.NotEqual(0, recipes);
        }

        [Theory]
        [InlineData(RespawnType.Free)]
        [InlineData(RespawnType.Video)]
        [InlineData(RespawnType.Dublon)]
        public void DeadPlayerRespawns(RespawnType type)
        {
            RestartDead(type);
            var respawn = Get<StatusesSettings>().GetRespawn(type);
            Assert.False(Player.IsDie);
            // Health is the respawn fraction of the maximum, truncated: 0.5 of 100 gives 50.
            Assert.Equal((int) (respawn.Health * Vitals.Health.Maximum), Vitals.Health.Value);
            Assert.Equal(respawn.Hunger, Vitals.Hunger.Value);
            Assert.Equal(respawn.Thirst, Vitals.Thirst.Value);
            Assert.Equal(3, Backpack.Count("Coconut"));
            Assert.Equal(0, Backpack.Count("Candle"));
            // Stone sat past the first five cells: Free and Video clear it, Dublon keeps it; only
            // Free empties the chests.
            Assert.Equal(type == RespawnType.Dublon, Backpack.Count("Stone") > 0);
            Assert.Equal(type != RespawnType.Free, Cells("Chest", 4)[0].Thing != null);
        }

        [Fact]
        public void DeathWithNewGameKeepsLevelNameDublonsAndItems()
        {
            RestartDead(RespawnType.NewGame);
            Assert.False(Player.IsDie);
            Assert.Equal(2, Player.Level);
            Assert.Equal("Kept", Player.Name);
            Assert.Equal(77, Player.Dublon);
            Assert.Equal(3, Backpack.Count("Coconut"));
            Assert.Equal(Get<PlayerLevels>().Levels[2].HitPoints, Vitals.Health.Value);
            // Empty containers, then the kit once and the 3x3 raft with its lottery box.
            Assert.Equal(0, Backpack.Count("Stone"));
            Assert.Null(Cells("Chest", 4)[0].Thing);
            // Each kit item is added exactly once on top of the emptied backpack.
            foreach (var item in Get<StartIngridients>().Backpack) Assert.Equal(item.Amount, Backpack.Count(item.Thing));
            Assert.Equal(1, Get<StackContainer>("Belt").Count("Hook"));
            // Exactly 9 foundations and 1 lottery box: the raft is built once, not again.
            Assert.True(Get<Builder>().IsBuild("ThatchFoundation", 9) && !Get<Builder>().IsBuild("ThatchFoundation", 10));
            Assert.True(Get<Builder>().IsBuild("LotteryBox", 1) && !Get<Builder>().IsBuild("LotteryBox", 2));
        }

        [Fact]
        public void QuitAndUnloadSave()
        {
            Start();
            Vitals.Hunger.SetValue(12);
            // Quitting saves.
            FrameDriver.Quit();
            Assert.Equal(12, Get<PlayerManager>().LoadData().Hunger.Value);
            Vitals.Hunger.SetValue(13);
            // Unloading the level saves as well.
            Get<UnloadLevel>().Fire();
            Assert.Equal(13, Get<PlayerManager>().LoadData().Hunger.Value);
        }
    }
}
