using System;
using Acme.Gui.Abstractions;
using Acme.Localization.Controllers;
using Containers.Controllers;
using Survival.Widgets.UI.Button;
using Things.Models;
using UnityEngine;

namespace Survival.Views
{
    /// <summary>
    /// Views of the station panels.
    /// </summary>
    public class UIPanels
    {
        /// <summary>
        /// "have/need" per ingredient, counted in the container.
        /// </summary>
        private static string[] AmountsOf(Ingredient[] ingredients, StackContainer container)
        {
            // One entry per ingredient, in the same order; no ingredients give an empty array.
            // Holding 3 of a thing that needs 5 gives "3/5".
            var amounts = new string[ingredients.Length];
            for (var i = 0; i < ingredients.Length; i++)
                amounts[i] = string.Format("{0}/{1}", container.Count(ingredients[i].Thing), ingredients[i].Amount);
            return amounts;
        }

        /// <summary>
        /// Storage or canopy station: its status, the next power-up and the upgrade ingredients.
        /// </summary>
        public class UIStatusStoragePanel : AbstractPanel
        {
            [SerializeField] private UISimpleButton _upgrade;
            [SerializeField] private UISimpleButton _videoHealth;

            /// <summary>
            /// Each setter method writes only its own group of these properties and leaves the rest
            /// as they were.
            /// </summary>
            public string StationName { get; private set; }
            public string Level { get; private set; }
            public string Description { get; private set; }
            public string Icon { get; private set; }

            public string StatusValue { get; private set; }
            public string StatusIcon { get; private set; }
            public string StatusName { get; private set; }

            public bool PowerUpsShown { get; private set; }
            public int PowerUpLevel { get; private set; }
            public string StatusAmount { get; private set; }
            public string StatusValueNext { get; private set; }
            public string PowerUpIcon { get; private set; }
            public string TimeForText { get; private set; }
            public bool IsRegeneration { get; private set; }

            /// <summary>
            /// Show does not touch these; only ShowPanel and HidePanel set them.
            /// </summary>
            public bool PanelShown { get; private set; }
            public Ingredient[] Ingredients { get; private set; }
            public string[] IngredientAmounts { get; private set; }

            public void Listen(Action onUpgrade, Action onVideoHealth)
            {
                // Unlike the popups, Listen here does not unbind first, so pair each call with
                // Unlisten.
                _upgrade.Listen(onUpgrade);
                _videoHealth.Listen(onVideoHealth);
            }

            public override void Unlisten()
            {
                _upgrade.Unlisten();
                _videoHealth.Unlisten();
            }

            public void Show(string stationName, string level, string desc, string icon)
            {
                StationName = stationName;
                Level = level;
                Description = desc;
                Icon = icon;
            }

            /// <summary>
            /// withVideo shows the button that restores health for a video.
            /// </summary>
            public void SetStatusInfo(string statusValue, string icon, string statusName, bool withVideo)
            {
                StatusValue = statusValue;
                StatusIcon = icon;
                StatusName = statusName;
                // The video button follows withVideo on every call, so the flag must be passed
                // each time.
                if (withVideo) _videoHealth.Activate();
                else _videoHealth.Deactivate();
            }

            public void ShowPowerUps(int level, string statusAmount, string statusValueNext, string icon,
                string timeForText, bool isRegeneration)
            {
                // HidePowerUps resets only this flag; the values below stay from the last call.
                PowerUpsShown = true;
                PowerUpLevel = level;
                StatusAmount = statusAmount;
                StatusValueNext = statusValueNext;
                PowerUpIcon = icon;
                TimeForText = timeForText;
                IsRegeneration = isRegeneration;
            }

            public void HidePowerUps()
            {
                PowerUpsShown = false;
            }

            /// <summary>
            /// The upgrade row: ingredients with their counts, and the upgrade button.
            /// </summary>
            public void ShowPanel(Ingredient[] ingredients, StackContainer container)
            {
                // The upgrade button is shown and hidden with the row. HidePanel keeps the last
                // ingredients and counts.
                PanelShown = true;
                Ingredients = ingredients;
                IngredientAmounts = AmountsOf(ingredients, container);
                _upgrade.Activate();
            }

            public void HidePanel()
            {
                PanelShown = false;
                _upgrade.Deactivate();
            }
        }

        /// <summary>
        /// Crafting station upgrade: the station, ingredients for the next level and its bonuses.
        /// </summary>
        public class UIUpgradeStationPanel : AbstractPanel
        {
            [SerializeField] private UISimpleButton _back;
            [SerializeField] private UISimpleButton _upgrade;

            public string StationName { get; private set; }
            public string Level { get; private set; }
            public string Description { get; private set; }
            public string Icon { get; private set; }
            public Ingredient[] Ingredients { get; private set; }
            public string[] IngredientAmounts { get; private set; }

            public string BonusLevel { get; private set; }
            public string BonusNextLevel { get; private set; }
            public Bonus[] Bonuses { get; private set; }

            public void Listen(Action onBack, Action onUpgrade)
            {
                _back.Listen(onBack);
                _upgrade.Listen(onUpgrade);
            }

            public override void Unlisten()
            {
                _back.Unlisten();
                _upgrade.Unlisten();
            }

            public void Show(string stationName, string level, string desc, string icon, Ingredient[] ingredients,
                StackContainer container)
            {
                StationName = stationName;
                Level = level;
                Description = desc;
                Icon = icon;
                Ingredients = ingredients;
                // Counts are taken at Show, as in ShowPanel, and do not follow the container
                // afterwards.
                IngredientAmounts = AmountsOf(ingredients, container);
            }

            public void ShowBonuses(string level, string nextLevel, Bonus[] bonuses)
            {
                BonusLevel = level;
                BonusNextLevel = nextLevel;
                Bonuses = bonuses;
            }

            /// <summary>
            /// The upgrade button, shown while a next level remains.
            /// </summary>
            public void ShowUpgrade(bool show)
            {
                // Only the button changes; the ingredients and bonuses stay as shown.
                if (show) _upgrade.Activate();
                else _upgrade.Deactivate();
            }
        }
    }
}
