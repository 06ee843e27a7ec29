using System;
using UnityEngine;

namespace Things.Models
{
    /// <summary>
    /// Manually crafted workbench recipe
    /// </summary>
    [Serializable]
    public class Recipe
    {
        /// <summary>
        /// Key used by GetRecipe; it should be unique, since duplicates make that lookup return
        /// null.
        /// </summary>
        public string Uid;
       
        public string Icon;

        /// <summary>
        /// General kind of the Recipe
        /// </summary>
        public Enums.RecipeClass Kind;

        /// <summary>
        /// Required level to unlock the Recipe
        /// </summary>
        public int Level;

        /// <summary>
        /// What comes out in the end
        /// </summary>
        public Ingredient Result;

        /// <summary>
        /// What tool or equipment is required to craft it
        /// </summary>
        public ThingType[] Tools;

        /// <summary>
        /// What items are need to craft the recipe
        /// </summary>
        public Ingredient[] Ingredients;

        public int Order;

        /// <summary>
        /// What additional requirement on the Station is needed
        /// </summary>
        public string Requirement;

        /// <summary>
        /// How much time is required to craft in seconds
        /// </summary>
        public int Time;

        /// <summary>
        /// How much gems is require to reduce the time
        /// </summary>
        public int SpeedUpTime;

        /// <summary>
        /// If locked what gems cost it's required to unlock the Recipe
        /// </summary>
        public int UnlockCost;

        public int Exp;

        public int Rating;
        /// <summary>
        /// Defaults to 50 in new entries.
        /// </summary>
        public int Rate = 50;
        public bool IsVisible = true;

        public string Type;
    }
}
