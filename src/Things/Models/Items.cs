/*
 * ScriptableObject database of item and recipe definitions, with lookup helpers. After
 * deserialization, All is rebuilt as a string-keyed index of items, and the Item references of
 * each recipe's result and ingredients are resolved through Get. The lookups scan the lists rather
 * than the dictionary, and they fail differently: Get by ThingType logs and returns null, Get by
 * string falls back to the entry called Nothing, and the recipe lookups return null. Small
 * serializable data types for build, consume and player-level settings sit alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Survival.Models;
using UnityEngine;
using Object = UnityEngine.Object;


namespace Things.Models
{
    /// <summary>
    /// Each thing & item description
    /// </summary>
    [CreateAssetMenu(menuName = "Survival/Items", fileName = "Items")]
    public class Items : DownloadableScriptableObject, ISerializationCallbackReceiver
    {
        public List<Item> List = null;
        public List<Recipe> Recipes = null;

        [NonSerialized]
        public Dictionary<string,Item> All;

        /// <summary>
        /// Hands this database to every item; List must be non-null here.
        /// </summary>
        public void Inject()
        {
            foreach (var item in List)
            {
                item.Inject(this);
            }
        }

        public Item Get(ThingType uid)
        {
            try
            {
                // Single also throws on duplicate Uids, so a duplicated entry is logged as not
                // found and also yields null.
                return uid == Item.None 
                    ? null 
                    : List.Single(x => x.Uid.Equals(uid));
            }
            catch (Exception exception)
            {
                Debug.LogError("[ItemDB] Can't find: " + uid);
                Debug.LogError(exception.Message);
                return null;
            }
        }

        public override void Clear()
        {
            List.Clear();
            Recipes.Clear();
        }


        public Item Get(string uid)
        {
            // SingleOrDefault returns null when nothing matches but still throws when two items
            // share the Uid.
            var item = List.SingleOrDefault(x => x.Uid.Is(uid));
            if (item != null)
            {
                return item;    
            }
            
            Debug.Log("[ItemDB] Can't find: " + uid);
            // This fallback can itself be null when no item has the Uid Nothing.
            item = List.SingleOrDefault(f => f.Uid.Is("Nothing"));
            return item;
        }


        public Recipe GetRecipe(string uid)
        {
            try
            {
                return Recipes.Single(f => f.Uid == uid);
            }
            catch (Exception)
            {
                return null;    
            }
        }

        public Recipe GetRecipeWithIngredient(string ingredient)
        {
            // Returns the first recipe, in list order, that uses the ingredient in any slot; later
            // matches are ignored.
            for (int i = 0; i < Recipes.Count; i++)
            {
                for (int j = 0; j < Recipes[i].Ingredients.Length; j++)
                {
                    if (Recipes[i].Ingredients[j].Thing.Uid == ingredient)
                    {
                        return Recipes[i];
                    }
                }
            }
            return null;
        }

        public Recipe GetRecipeWithResultItem(string resultItem)
        {
            for (int i = 0; i < Recipes.Count; i++)
            {
                if (Recipes[i].Result.Thing.Uid == resultItem)
                {
                    return Recipes[i];
                }
            }
            return null;
        }
        
        public void SortItems()
        {
            List = List.OrderBy(x => x.Uid.Uid).ToList();
        }

        public void SortRecipes()
        {
            Recipes = Recipes.OrderBy(x => x.Uid).ToList();
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            // Indexer assignment means a duplicated Uid keeps the last item instead of throwing.
            All = new Dictionary<string, Item>();
            foreach (var item in List)
            {
                All[item.Uid.Uid] = item;
            }

            foreach (var recipe in Recipes)
            {
                recipe.Result.Item = Get(recipe.Result.Thing);
                foreach (var recipeIngredient in recipe.Ingredients)
                {
                    // Ingredients with a null or empty Uid are left without an Item.
                    if(!String.IsNullOrEmpty(recipeIngredient.Thing.Uid))
                        recipeIngredient.Item = Get(recipeIngredient.Thing);
                }
            }
        }
    }


    [Serializable] 
    public class OnBuild
    {
        public string Element;
    }


    [Serializable]
    public class OnConsume
    {
        public int Health;
        public int Thirst;
        public int Hunger;

        public bool Remove = true;
        public string Replacement = string.Empty;
    }


    [CreateAssetMenu(menuName = "Survival/PlayerLevels", fileName = "PlayerLevels")]
    public class PlayerLevels : ScriptableObject
    {
        [SerializeField]
        private Level[] _levels;

        public Level[] Levels { get { return _levels; } }
    }
    
    [Serializable]
    public class Level
    {
        public int Expirience;
        public int HitPoints;
    }
}
