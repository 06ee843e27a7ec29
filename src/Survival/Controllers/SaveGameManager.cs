/*
 * Saves and restores survival game state by copying between PlayerStatus, the builder, statistics
 * and the PlayerJson held by PlayerManager. Load picks one of three paths. A new player is created
 * with a starting raft and start items, and a living player is restored. A dead player either goes
 * to the GameOver scene or respawns with reduced stats. Tick saves once more than 15 seconds of
 * real time have passed since the last save; quitting and unloading the level also save. Save
 * writes into the PlayerJson that Load or Create fetches, so one of them must run first.
 */
using System;
using System.Collections.Generic;
using Adrvertise;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Signals;
using Advertising;
using Construct.Controllers;
using Construct.Model;
using Construct.Models;
using Containers.Controllers;
using Containers.Models;
using Containers.Models.Storage;
using DG.Tweening;
using DefaultNamespace.Survival.GameOver;
using LoadLevelManager;
using LoadLevelManager.Signals;
using Observer;
using Observer.Interfaces;
using Installers;
using Other;
using Quests;
using Quests.Models;
using Quests.Signals;
using Quests.Views;
using Save.Models;
using Statistics;
using Statistics.Signals;
using Statistics.Views;
using Things.Models;
using Survival.MapEvents;
using Survival.Models;
using static Things.Signals;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Survival.Signals;
using Survival.Views;
using SignalRemoveEffects = Statistics.Signals.SignalRemoveEffects;

namespace Survival.Controllers
{
    public class SaveGameManager : ITickable
    {
        private readonly ContainersFactory _containers;
        private readonly Builder _builder;
        private readonly IDataService _dataService;
        private readonly Constructions _constructions;
        private readonly StartIngridients _startIngredients;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly StatisticsInc _statisticsInc;
        private readonly StatisticsManager _statisticsManager;
        private readonly StatusesSettings _statusesSettings;
        private readonly QuestManager _questManager;
        private readonly RegionQuestLineManager _regionQuestLine;
        private readonly InteractableTutorial.InteractableTutorialManager _interactable;
        private readonly TutorialStepDone _tutorialStepDone;
        private readonly LevelManager _levelManager;
        private readonly ObserverManager _observerManager;
        private readonly WorldTimeManager _worldTimeManager;
        private readonly PlayerManager _playerManager;
        private readonly UnloadLevel _unloadLevel;
        private readonly MapEventsManager _eventsManager;
        private readonly Pause _pause;
        private readonly ProcessesManager _processesManager;
        private readonly AnalyticsRaft _analytics;
        private readonly PlayerLevels _levels;
        private readonly PlayerStatus _playerStatus;
        private readonly ScoreItemsForGameOver _scoreItemsForGameOver;
        private readonly HealthRegenerationSettings _healthRegenerationSettings;
        private readonly Items _items;
        /// <summary>
        /// Real time of the last save, in seconds since startup; Tick measures the 15-second
        /// interval from it.
        /// </summary>
        private double _previous;
        /// <summary>
        /// The same object PlayerManager holds, fetched in Load or returned by Create, so Save's
        /// writes reach what PlayerManager stores.
        /// </summary>
        private PlayerJson _playerJson;
        private Action _stepDone;
        private IObserverLite<float> _worldTime;
        private IObserverLite<float> _totalPlayerTime;

        public SaveGameManager(ContainersFactory containers, Builder builder, IDataService dataService,
            Constructions constructions, StartIngridients startIngredients, StatisticsAdd statisticsAdd,
            StatisticsInc statisticsInc, StatisticsManager statisticsManager, StatusesSettings statusesSettings,
            QuestManager questManager, RegionQuestLineManager regionQuestLine, InteractableTutorial.InteractableTutorialManager interactable, TutorialStepDone tutorialStepDone,
            LevelManager levelManager, ObserverManager observerManager, WorldTimeManager worldTimeManager,
            PlayerManager playerManager, UnloadLevel unloadLevel, MapEventsManager eventsManager, Pause pause, PlayerLevels levels, PlayerStatus playerStatus, ProcessesManager processesManager,
            AnalyticsRaft analytics, ScoreItemsForGameOver scoreItemsForGameOver, Items items, HealthRegenerationSettings healthRegenerationSettings)
        {
            _containers = containers;
            _builder = builder;
            _dataService = dataService;
            _constructions = constructions;
            _startIngredients = startIngredients;
            _previous = Time.realtimeSinceStartup;
            _statisticsAdd = statisticsAdd;
            _statisticsInc = statisticsInc;
            _statisticsManager = statisticsManager;
            _statusesSettings = statusesSettings;
            _questManager = questManager;
            _interactable = interactable;
            _tutorialStepDone = tutorialStepDone;
            _levelManager = levelManager;
            _observerManager = observerManager;
            _worldTimeManager = worldTimeManager;
            _playerManager = playerManager;
            _unloadLevel = unloadLevel;
            _eventsManager = eventsManager;
            _pause = pause;
            _processesManager = processesManager;
            _analytics = analytics;
            _levels = levels;
            _playerStatus = playerStatus;
            _regionQuestLine = regionQuestLine;
            _scoreItemsForGameOver = scoreItemsForGameOver;
            _healthRegenerationSettings = healthRegenerationSettings;
            _items = items;
            // Dispose removes the quit, unload and pause listeners.
            SurvivalInstaller.OnQuit += SurvivalInstallerOnOnQuit;
            // Observers looked up once by name; their current values are copied into the save on
            // every Save.
            _worldTime = _observerManager.GetObserver<float>("WorldTime");
            _totalPlayerTime = _observerManager.GetObserver<float>("TotalPlayerTime");
            // Unloading the level triggers a final save through Dispose.
            _unloadLevel.Listen(Dispose);
            _pause.Listen(OnPause);
        }

        private void OnPause(bool paused)
        {
            // Moves the last-save time 15 seconds back, so the next Tick after pausing or resuming
            // saves at once.
            _previous = Time.realtimeSinceStartup - 15;
        }

        private void Dispose()
        {
            Save();
            _unloadLevel.Unlisten(Dispose);
            _pause.Unlisten(OnPause);
            SurvivalInstaller.OnQuit -= SurvivalInstallerOnOnQuit;
        }

        private void SurvivalInstallerOnOnQuit()
        {
            Save();
        }

        public PlayerJson GetPlayer()
        {
            return _playerJson;
        }

        public void Save()
        {
            // The builder saves on every call, even when the Movement check below returns early.
            _builder.Save();
            if (SceneManager.GetActiveScene().name == "Game")
            {
                var movement = UnityEngine.Object.FindObjectOfType<Views.Movement>();
                // Without a Movement object in the Game scene, nothing below runs, including
                // PlayerManager.Save.
                if (movement == null) return;
                if (EventQuestStarter.TutorialDone) _builder.SaveTutorial();
                // The saved position is a free section from the builder raised one unit, not the
                // player's current transform position.
                _playerJson.Position = _builder.GetFreeSectionAir(Construct.Air.Ground, Construct.Air.Center) + Vector3.up;
            }

            // Copies live values, alert steps and timers into the save model; only hunger and
            // thirst timers are copied, not health timers.
            _playerJson.Health.Value   = _playerStatus.Health.Value;
            _playerJson.Hunger.Value   = _playerStatus.Hunger.Value;
            _playerJson.Thirst.Value   = _playerStatus.Thirst.Value;
            _playerJson.Health.Step   = _playerStatus.Health.CurrentAlertStep;
            _playerJson.Hunger.Step   = _playerStatus.Hunger.CurrentAlertStep;
            _playerJson.Thirst.Step   = _playerStatus.Thirst.CurrentAlertStep;
            _playerJson.Hunger.AdvTimer = _playerStatus.Hunger.TimerAdv;
            _playerJson.Thirst.AdvTimer = _playerStatus.Thirst.TimerAdv;
            _playerJson.Hunger.Timer = _playerStatus.Hunger.Timer;
            _playerJson.Thirst.Timer = _playerStatus.Thirst.Timer;
            _playerJson.CurrentWorldTime = _worldTime.Value;
            _playerJson.TotalPlayerTime = _totalPlayerTime.Value;
            // PlayerManager.Save adds container state and writes the player under its key.
            _playerManager.Save();
            _statisticsManager.SaveLocal();
            _dataService.SetString("Save.Version", Application.version);
            // Any save, not only one from Tick, restarts the 15-second interval.
            _previous = Time.realtimeSinceStartup;
        }

        public void Load()
        {
            // Firing pause with false also runs OnPause, which makes the next Tick save.
            _pause.Fire(false);
            _playerJson = _playerManager.GetPlayerJson();
            if (_playerJson != null)
            {
                // New-game and video respawns drop all running processes before the path is
                // chosen.
                if (_playerJson.RespawnType == RespawnType.NewGame || _playerJson.RespawnType == RespawnType.Video)
                {
                    _processesManager.RemoveAllProcesses();
                }
            }
            
            // A first start or a death where a new game was chosen goes through Create; the
            // tutorial raft is loaded only when the tutorial is already done.
            if (_playerManager.IsNewPlayer)
            {
                Create();
                if (EventQuestStarter.TutorialDone) _builder.LoadTutorial();
                Save();
                return;
            }

            _playerJson = _playerManager.GetPlayerJson();
            if (!_playerJson.IsDie)
            {
                Loading();
                // Reset so the process removal at the top of Load does not run again on the next
                // load of this save.
                _playerJson.RespawnType = RespawnType.None;
            }
            else
            {
                switch (_playerJson.RespawnType)
                {
                    case RespawnType.NewGame:
                        _levelManager.LoadScene("GameOver");
                        return;
                    default:
                        Respawn();
                        break;
                }
            }
            // World time is restored on the alive and respawn paths; Create sets it itself and the
            // GameOver path returns before this.
            _worldTimeManager.SetTime(_playerJson);
        }

        private void Loading()
        {
            _statisticsInc.Fire("player.gameLaunch");
            if (SceneManager.GetActiveScene().name == "Game")
            {
                var movement = UnityEngine.Object.FindObjectOfType<Views.Movement>();
                // Moves the player to the spot Save stored.
                movement.transform.position = _playerJson.Position;
            }
            // Maximum health comes from the level table, indexed by the saved level.
            _playerStatus.Health.Maximum = _levels.Levels[_playerJson.Level].HitPoints;
            _playerStatus.Health.Regenerate = _healthRegenerationSettings.GetAmountRegeneration(-1);
            _builder.Load();
            // A stored health of 0 resets health to maximum, and hunger and thirst to their start
            // values, before they are applied.
            if (_playerJson.Health.Value == 0)
            {
                _playerJson.Health.Value = _playerStatus.Health.Maximum;
                _playerJson.Hunger.Value = _playerStatus.Hunger.Start;
                _playerJson.Thirst.Value = _playerStatus.Thirst.Start;
            }
            
            _playerStatus.Health.SetValue(_playerJson.Health.Value);
            _playerStatus.Hunger.SetValue(_playerJson.Hunger.Value);
            _playerStatus.Thirst.SetValue(_playerJson.Thirst.Value);
            
            _playerStatus.Hunger.Timer = _playerJson.Hunger.Timer;
            _playerStatus.Thirst.Timer = _playerJson.Thirst.Timer;
            
            _playerStatus.Health.CurrentAlertStep = _playerJson.Health.Step;
            _playerStatus.Hunger.CurrentAlertStep = _playerJson.Hunger.Step;
            _playerStatus.Thirst.CurrentAlertStep = _playerJson.Thirst.Step;
            // A stored timer of 0 or less falls back to a full period: AdvTimer 0 with Period 60
            // gives 60.
            _playerStatus.Hunger.TimerAdv = _playerJson.Hunger.AdvTimer > 0 ? _playerJson.Hunger.AdvTimer : _playerStatus.Hunger.Period;
            _playerStatus.Thirst.TimerAdv = _playerJson.Thirst.AdvTimer > 0 ? _playerJson.Thirst.AdvTimer : _playerStatus.Thirst.Period;
            _regionQuestLine.Load();
            _interactable.Load();
            if (_builder.IsBuild("LotteryBox", 1))
            {
                return;
            }
            var constr = _constructions.Find("LotteryBox");
            // Position.z is truncated to a row, so z 2.7 gives row 2, which CreateBuilding places
            // at grid Y 15 + 2 * 2 = 19; this runs only when IsBuild reports no LotteryBox.
            CreateBuilding(constr, 0, (int)_playerJson.Position.z, Construct.Air.Center);
        }

        private void Respawn()
        {
            var respawnType = _playerJson.RespawnType;
            _analytics.SendDeathEvent(_playerJson.Death, respawnType);
            var respawn = _statusesSettings.GetRespawn(respawnType);
            // respawn.Health is a fraction of maximum: 0.5 with a maximum of 100 gives 50 HP,
            // while hunger and thirst are set as absolute values.
            var hp = (int) (respawn.Health * _playerStatus.Health.Maximum);
            _playerStatus.Health.SetValue(hp);
            _playerStatus.Hunger.SetValue(respawn.Hunger);
            _playerStatus.Thirst.SetValue(respawn.Thirst);
            _playerStatus.Hunger.Timer = 0;
            _playerStatus.Thirst.Timer = 0;
            _playerStatus.Thirst.TimerAdv = _playerStatus.Thirst.Period;
            _playerStatus.Hunger.TimerAdv = _playerStatus.Hunger.Period;
            // Cleared here and stored by the Save at the end of Respawn.
            _playerJson.IsDie = false;
            _builder.Load();
            _regionQuestLine.Load();
            _interactable.Load();
            // Items are cleared by respawn type before LoadSavedItems adds the start kit and the
            // stored saved items.
            ClearAfterRespawn(respawnType);
            LoadSavedItems();
            _statisticsInc.Fire("player.gameLaunch");
            Save();
        }
        
        private void ClearAfterRespawn(RespawnType type)
        {
            // Free calls both inventory and chest clearing, Video calls only
            // ClearAfter5CellsInventory, and other types clear no items.
            switch (type)
            {
                case RespawnType.Free:
                    _scoreItemsForGameOver.ClearAllThingsInventory();
                    _scoreItemsForGameOver.ClearAllThingsChest();
                    break;
                case RespawnType.Video:
                    _scoreItemsForGameOver.ClearAfter5CellsInventory();
                    break;
            }
            // These three local statistics are reset for every respawn type.
            _statisticsManager.ClearLocalEntry("player.gameTime");
            _statisticsManager.ClearLocalEntry("player.enemyKills");
            _statisticsManager.ClearLocalEntry("resource.collected.all");
        }

        /// <summary>
        /// Fills the belt, backpack and equipment with the start kit, then copies saved items,
        /// level, name and currency from the stored player.
        /// </summary>
        private void LoadSavedItems()
        {
            var belt = _containers.Cell(new Settings
            {
                Uid = "Belt",
                Size = 5
            });
            var backpack = _containers.Cell(new Settings
            {
                Uid = "Backpack",
                Size = 15
            });

            // The backpack kit starts at the first empty cell: with cells 0 to 2 filled, startPos
            // is 3. With no empty cell, startPos stays 0.
            var startPos = 0;
            for (int i = 0; i < backpack.Storage.Cells.Length; i++)
            {
                var c = backpack.Storage.Cells[i];
                if (c.Thing != null) continue;
                startPos = i;
                break;
            }
            
            foreach (var ingredient in _startIngredients.Backpack)
            {
                // startPos keeps advancing, so the saved items added below follow right after the
                // kit.
                backpack.Put(startPos++, ingredient.Thing, ingredient.Amount);
            }
            
            for (var i = 0; i < _startIngredients.Belt.Length; i++)
            {
                var ingredient = _startIngredients.Belt[i];
                // The belt kit always goes to cells 0 onward, whatever those cells hold.
                belt.Put(i, ingredient.Thing, ingredient.Amount);
            }

            var equipment = _containers.Container(new Settings
            {
                Uid = "Equipment",
                Size = 15
            });
            var pants = _items.Get("ThatchPants");
            // Equipment cell 2 gets the pants and cell 1 gets the shirt.
            equipment.Cells[2].Put(pants);
            var shirt = _items.Get("ThatchShirt");
            equipment.Cells[1].Put(shirt);
            
            // LoadData reads storage, not _playerJson. During Create the stored copy is still the
            // previous player, so level, name, saved items and currency carry over.
            _playerJson.SavedItems = new List<Ingredient>();
            var data = _playerManager.LoadData();
            if(data == null) return;
            if (data.SavedItems != null)
            {
                _playerJson.Level = data.Level;
                _playerJson.Name = data.Name;
                foreach (var item in data.SavedItems)
                {
                    // Things on the fixed list are dropped instead of being restored.
                    if(UnnecessaryThing(item.Thing.Uid))continue;
                    backpack.Put(startPos++, new ThingType(item.Thing.Uid), item.Amount);
                }
            }
            // Currency carries over whenever stored data exists, even without saved items; Create
            // may overwrite it afterwards on a first launch.
            _playerJson.Dublon = data.Dublon;
        }

        /// <summary>
        /// Exact, case-sensitive match against a fixed list of uids.
        /// </summary>
        private bool UnnecessaryThing(string uid)
        {
            var array = new[]
            {
                "PumpkinSeed", "Candle", "Pumpkin", "ChristmasToyStar", "ChristmasToyRed", "ChristmasToyYellow",
                "ChristmasToyBlue", "TreeCone", "Garland"
            };
            foreach (var item in array)
            {
                if (item == uid) return true;
            }
            return false;
        }

        public void Tick()
        {
            // With the last save at 100.0 s, the tick at 115.1 s adds 15 to player.gameTime and
            // saves, which moves _previous to 115.1. A fixed 15 is added even when more time has
            // passed.
            if (Time.realtimeSinceStartup - _previous > 15) // 15 seconds
            {
                _statisticsAdd.Fire("player.gameTime", 15);
                Save();
                SaveUseAtlases();
            }
        }

        private void SaveUseAtlases()
        {
        }

        private void CreateBuilding(Construct.Model.Construction construction, int xPos, int zPos, Construct.Air orientation)
        {
            // Each section gets a new GUID, and grid coordinates are offset: xPos 0 and zPos 2
            // give X 15 and Y 19, while Position keeps the raw (0, 0, 2).
            _builder.Create(new Section
            {
                Uid = Guid.NewGuid().ToString(),
                Element = construction.Uid,
                X = 15 + 2 * xPos,
                Y = 15 + 2 * zPos,
                Z = 0,
                Position = new Vector3(xPos, 0, zPos),
                Orientation = orientation
            }, construction);
        }

        /// <summary>
        /// Builds a 3 by 3 foundation at grid X and Y 15, 17 and 19, then a LotteryBox at column 0,
        /// row 2, after loading the builder.
        /// </summary>
        private void CreateStartingRaft()
        {
            var construction = _constructions.Find("ThatchFoundation");
            _builder.Load();
            for (var i = 0; i < 3; i++)
            for (var j = 0; j < 3; j++)
                CreateBuilding(construction, i, j, Construct.Air.Ground);

            var constr = _constructions.Find("LotteryBox");
            CreateBuilding(constr, 0, 2, Construct.Air.Center);
        }

        private void Create()
        {
            // Clears tutorials, map events and local statistics, and for an existing player also
            // quests, containers and the raft, then creates a fresh player.
            _interactable.Clear();
            _eventsManager.Clear();
            _statisticsManager.ClearLocal();
            if (_playerJson != null)
            {
                _questManager.Clear();
                // A new game after death starts from empty containers and an empty raft, as a
                // first start does.
                _playerManager.RemoveAllContainers();
                _builder.Clear();
            }
            _regionQuestLine.Load();

            var level = 0;
            if (_playerJson != null)
            {
                // The previous level sets maximum health; LoadSavedItems may also copy it into the
                // new player from storage.
                level = _playerManager.GetPlayerJson().Level;
            }

            _playerJson = _playerManager.Create();

            _playerStatus.Health.Maximum = _levels.Levels[level].HitPoints;
            _playerStatus.Health.Regenerate = _healthRegenerationSettings.GetAmountRegeneration(-1);
            _playerStatus.Health.SetValue(_playerStatus.Health.Maximum);
            _playerStatus.Hunger.SetValue(_playerStatus.Hunger.Start);
            _playerStatus.Thirst.SetValue(_playerStatus.Thirst.Start);
            // Saved statuses are reset to step 0; their values are written by the next Save.
            _playerJson.Health = new Status {Step = 0};
            _playerJson.Hunger = new Status {Step = 0};
            _playerJson.Thirst = new Status {Step = 0};
            _playerStatus.Hunger.Timer = 0;
            _playerStatus.Thirst.Timer = 0;
            _playerStatus.Hunger.TimerAdv = _playerStatus.Hunger.Period;
            _playerStatus.Thirst.TimerAdv = _playerStatus.Thirst.Period;
            LoadSavedItems();
            _worldTimeManager.SetTime(_playerJson);
            CreateStartingRaft();
            var launch = _statisticsManager.Get("player.gameLaunch");
            // A first launch has no local and no global launch count. Currency then comes from
            // NewGameManager.Money when it is 0 or more, after which Money is reset to -1.
            // Otherwise it comes from the start amount.
            if (launch == 0 && _statisticsManager.GetGlobalEntry("player.gameLaunch") == null)
            {
                if (Windows.NewGameManager.Money < 0)
                {
                    _playerJson.Dublon = _startIngredients.StartDublons;
                }
                else
                {
                    _playerJson.Dublon = Windows.NewGameManager.Money;
                    Windows.NewGameManager.Money = -1;
                }
                
                var stat = _statisticsManager.GetGlobalEntry("player.gameLaunch");
                // The tutorial's Look step fires half a second later through DOTween.
                if (stat == null || stat.Count == 0)
                    DOVirtual.DelayedCall(0.5f, ()=> _tutorialStepDone.Fire("Look"));
            }
            // Counted after the first-launch check, so that branch sees the count from before this
            // launch.
            _statisticsInc.Fire("player.gameLaunch");
        }
    }
}
