/*
 * Serializable save models for the player. PlayerJson holds position, level, experience, currency,
 * and death and respawn state. It also holds three survival statuses, container data, saved items
 * and recipe lists. Status holds one stat's value, timers and alert step.
 */
using System.Collections.Generic;
using UnityEngine;
using Containers.Models;
using Survival.Controllers;
using Survival.Models;
using Things.Models;

namespace Save.Models
{
    [System.Serializable] public class PlayerJson
    {
        public string Name = "Player";
        public Vector3 Position;
        public int Level;
        public float CurrentExpirience;
        public int Dublon;
        public bool IsDie;
        public RespawnType RespawnType;
        public string Death;
        public Status Hunger;
        public Status Thirst;
        public Status Health;
        public List<StorageJson> Containers;
        public string[] UidEntries;
        public LongEntry[] Entries;
        /// <summary>
        /// Null by default; SaveGameManager resets it to an empty list and reads the stored copy's
        /// list to refill the backpack after a respawn or new game.
        /// </summary>
        public List<Ingredient> SavedItems = null;
        /// <summary>
        /// Parallel to RecipeTimers: PlayerManager appends one tick timestamp for each uid it adds,
        /// so both lists keep the same length.
        /// </summary>
        public List<string> RecipeUids;
        public List<long> RecipeTimers;
        public float TotalPlayerTime;
        public float CurrentWorldTime;
    }
    
    [System.Serializable] public class Status
    {
        public int Value;
        public float AdvTimer;
        public float Timer;
        public int Step;
    }

    [System.Serializable] public class RecipeJson
    {
        
    }

    [System.Serializable] public class TutorialJson
    {
        public bool IsTutorialDone = false;
    }
}
