/*
 * Owns the in-memory PlayerJson and stores it through the data service under SAVE_KEY. The
 * constructor loads any stored player, has the containers factory load from it, and grants start
 * recipes if none are recorded. Save first writes container state into the player, then stores it.
 * Create replaces the player with a fresh one. LoadData reads the stored copy without changing the
 * in-memory player, so callers can still see the last saved state after Create.
 */
using Acme.Cloud.DataService.Interfaces;
using System.Collections.Generic;
using System.Linq;
using Containers.Controllers;
using Containers.Models;
using Save.Models;
using Things.Models;

namespace Survival.Controllers
{
    public class PlayerManager
    {
        private readonly IDataService _dataService;
        private readonly ContainersFactory _container;
        private readonly Items _items;
        private PlayerJson _player;
        private string _isGameUpdate;
        /// <summary>
        /// Static and reassigned by every constructor call, so the last instance built sets the key
        /// used by all.
        /// </summary>
        public static string SAVE_KEY;
        public string OldVersion;

        public PlayerManager(IDataService dataService, Items items, ContainersFactory container)
        {
            _dataService = dataService;
            _container = container;
            _items = items;
            SAVE_KEY = Models.SettingsPrefs.GetKey("Player");
            Initialize();
        }

        public string IsGameUpdate
        {
            get => _isGameUpdate;
            set => _isGameUpdate = value;
        }

        /// <summary>
        /// True when no player is stored, or when the player died and chose a new game; other
        /// deaths count as existing players who respawn.
        /// </summary>
        public bool IsNewPlayer => _player == null || (_player.IsDie && _player.RespawnType == RespawnType.NewGame);

        private void Initialize()
        {
            _player = _dataService.GetObject<PlayerJson>(SAVE_KEY);
            if (_player != null)
            {
                _container.Load(_player);
                if (_player.RecipeUids == null || _player.RecipeUids.Count == 0)
                {
                    SetStartRecipes();
                }
            }
        }

        public void Load()
        {
            _player = LoadData();
        }

        public PlayerJson LoadData()
        {
            return _dataService.GetObject<PlayerJson>(SAVE_KEY);
        }

        public void Save()
        {
            _container.Save(_player);
            SaveData();
        }

        /// <summary>
        /// With an argument, that object replaces the current player before storing; without one,
        /// the current player is stored as is.
        /// </summary>
        public void SaveData(PlayerJson playerJson = null)
        {
            if (playerJson != null)
            {
                _player = playerJson;
            }
            _dataService.SetObject(SAVE_KEY, _player);
        }

        public void RemoveAllContainers()
        {
            _player.Containers = new List<StorageJson>();
            _player.Entries = null;
            _container.RemoveAllContainers();
        }

        public PlayerJson GetPlayerJson()
        {
            return _player;
        }

        public PlayerJson Create()
        {
            _player = new PlayerJson();
            SetStartRecipes();
            return _player;
        }

        /// <summary>
        /// Replaces the recipe lists rather than adding to them; called when a player is created or
        /// loaded without recipes.
        /// </summary>
        private void SetStartRecipes()
        {
            ClearRecipes();
            // Grants recipes with zero time whose level is at most one above the player's: at
            // Level 2, recipes up to level 3 qualify.
            var recipeUids = _items.Recipes.Where(r => r.Time == 0 && !(_player.Level + 1 < r.Level)).Select(r => r.Uid).ToArray();
            AddRecipes(recipeUids);
        }

        private void ClearRecipes()
        {
            _player.RecipeUids = new List<string>();
            _player.RecipeTimers = new List<long>();
        }

        private void AddRecipes(params string[] uids)
        {
            foreach (var uid in uids)
            {
                _player.RecipeUids.Add(uid);
                // Each uid is stamped with the current local time in ticks.
                _player.RecipeTimers.Add(System.DateTime.Now.Ticks);
            }
        }
    }
}
