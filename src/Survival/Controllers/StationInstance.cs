using System;
using System.Collections.Generic;
using Survival.Models;
using Things.Models;

namespace Survival.Controllers
{
    /// <summary>
    /// A built station: its name (an item uid), saved values (Level, ProcessCount, the running
    /// recipe index "Recipie", and per recipe a Duration and a Timestamp in ticks), its recipes
    /// and its upgrades by level.
    /// </summary>
    [Serializable]
    public class StationInstance
    {
        public string Name;
        public List<LongEntry> Data = new List<LongEntry>();
        public List<Recipe> Recipes = new List<Recipe>();
        public Upgrade[] Upgrades = new Upgrade[0];

        [Serializable]
        public class Recipe
        {
            /// <summary>
            /// Uid of the item the recipe makes.
            /// </summary>
            public string Uid;
            public int Level;

            /// <summary>
            /// Craft time in seconds.
            /// </summary>
            public int Duration;
            public Ingredient[] Result;
        }

        [Serializable]
        public class Upgrade
        {
            public Ingredient[] Ingredients;
            public int TimeCoef;
        }
    }
}
