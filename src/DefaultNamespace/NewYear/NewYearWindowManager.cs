/*
 * Runs the New Year sale window. It shows time left, prices and owned goods, and handles buying a
 * skin and a hook with the event item. Owned flags are loaded from the data service in the
 * constructor and saved after each purchase. The static NewYearSkin flag is mirrored from the skin
 * slot, and construction changers read it every frame. Buying is a chain: the remove-items signal
 * gets the cost and a success callback. For the hook, an add-to-belt signal with a space callback
 * follows. Items are taken only in the last step.
 */
using System;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Adrvertise;
using Containers.Controllers;
using DefaultNamespace.NewYear.InfoPop;
using ItemsPurchase;
using static ItemsPurchase.Signals;
using Survival.Controllers;
using Survival.Signals;
using Survival.Windows;
using Survival.Windows.Panels;
using Things.Models;
using UnityEngine;

namespace DefaultNamespace.NewYear
{
    public class NewYearWindowManager : AbstractWindowManager
    {
        private const string SAVE_KEY = "purchased.newyear.items";
        
        /// <summary>
        /// Slot k matches view button k: purchases write slot 1 for the skin and slot 2 for the
        /// hook.
        /// </summary>
        [Serializable]
        private class PurchasedNewYearItems
        {
            public bool[] Items;

            public PurchasedNewYearItems()
            {
                Items = new bool[3];
            }
        }
        
        private readonly NewYearWindowView _view;
        private readonly OnBack _onBack;
        private readonly LocalizationManager _localization;
        private readonly Transitions _transitions;
        private readonly NewYearSettings _newYearSettings;
        private readonly TryRemoveItems _tryRemoveItems;
        private readonly AddItemGroup _addItemGroup;
        private readonly Items _itemsDb;
        private readonly IDataService _dataService;
        private readonly HudBeltManager _hudBeltManager;
        private readonly AnalyticsRaft _analyticsRaft;
        private readonly StackContainer _container;

        private PurchasedNewYearItems _purchased;

        /// <summary>
        /// Static so that construction changers can poll it without a reference to this manager.
        /// </summary>
        public static bool NewYearSkin;

        /// <summary>
        /// Signals that open the crafting window on a given tab and the info popup on a given page.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<CraftingStudiedManager, CraftingStudiedManager.CraftOpenValue> Crafting;
            public readonly OpenSignal<NewYearInfoWindowManager, int> InfoWindow;

            public Transitions(WindowsController window)
            {
                Crafting = window.Window<CraftingStudiedManager, CraftingStudiedManager.CraftOpenValue>();
                InfoWindow = window.Window<NewYearInfoWindowManager, int>();
            }
        }

        public NewYearWindowManager(NewYearWindowView view,
            OnBack onBack,
            LocalizationManager localization,
            Transitions transitions,
            NewYearSettings newYearSettings,
            TryRemoveItems tryRemoveItems, 
            AddItemGroup addItemGroup,
            Items itemsDb,
            IDataService dataService,
            StackContainer container,
            HudBeltManager hudBeltManager,
            AnalyticsRaft analyticsRaft): base(view)
        {
            _view = view;
            _onBack = onBack;
            _localization = localization;
            _transitions = transitions;
            _newYearSettings = newYearSettings;
            _tryRemoveItems = tryRemoveItems;
            _addItemGroup = addItemGroup;
            _itemsDb = itemsDb;
            _dataService = dataService;
            _hudBeltManager = hudBeltManager;
            _analyticsRaft = analyticsRaft;
            _container = container;

            // Loaded at construction, so NewYearSkin is set before the window is first shown.
            Load();
        }

        public static DateTime EndDate()
        {
            return new DateTime(2019,1,21);
        }

        public override void Show()
        {
            base.Show();
            
            // The remaining time is shown as days, hours and minutes with localized units; for
            // example, 3 days, 4 hours and 5 minutes give "3 D 4 H 5 M" with each unit translated.
            var difference = EndDate() - DateTime.Now;
            var endTime = new System.Text.StringBuilder();
            endTime.Append(difference.Days).Append(" ").Append(_localization.Get("Time", "D")).Append(" ")
                .Append(difference.Hours).Append(" ").Append(_localization.Get("Time", "H")).Append(" ")
                .Append(difference.Minutes).Append(" ").Append(_localization.Get("Time", "M"));
            _view.SetEndCounter(endTime.ToString());
            
            _view.SetCostButtons(_newYearSettings.CostButton2, _newYearSettings.CostButton3);
            SetPurchasedButtons();

        }

        /// <summary>
        /// Only marks owned buttons; it never turns an owned button back on.
        /// </summary>
        private void SetPurchasedButtons()
        {
            for (int i = 0; i < _purchased.Items.Length; i++)
            {
                if (_purchased.Items[i])
                {
                    _view.SetButtonPurchased(i);
                }
            }
        }

        public override void Listen()
        {
            // Button order: 0 opens the crafting tab, 1 buys the skin and 2 buys the hook; info
            // buttons pass pages 1 and 2.
            _view.Listen(GoOnNewYearTab, BuySkin, BuyHook, Close, OnInfo);
        }

        private void Close()
        {
            _onBack.Fire();
        }

        /// <summary>
        /// Closes this window first, then opens crafting on the "NewYear" tab with no item
        /// selected.
        /// </summary>
        private void GoOnNewYearTab()
        {
            Close();
            _transitions.Crafting.Fire(new CraftingStudiedManager.CraftOpenValue("NewYear", string.Empty));
        }

        private void BuyHook()
        {
            // The cost is CostButton3 of the event item.
            var ingredients = new[]
            {
                new Ingredient
                {
                    Amount = _newYearSettings.CostButton3,
                    Thing = new ThingType(_newYearSettings.UidItem),
                    Item = _itemsDb.Get(_newYearSettings.UidItem)
                }
            };
            
            // The signal receives the cost and a success callback; the items themselves are taken
            // later by RemoveIngredients.
            var data = new ItemsPurchaseManager.IngredientData
            {
                OnEnough = () => {OnSuccessHookPurchased(ingredients);},
                Placement = "buy_newyear_hook",
                Ingredients = ingredients
            };
            
            _tryRemoveItems.Fire(data);
        }

        /// <summary>
        /// Every effect sits inside the belt-space callback. With no room on the belt, nothing is
        /// marked, taken or saved.
        /// </summary>
        private void OnSuccessHookPurchased(Ingredient[] ingredients)
        {
            var item = _itemsDb.Get("ChristmasHook");
            var data = new InventoryObserver.Data
            {
                ContainerId = "Belt",
                OnSpaceEnough = () =>
                {
                    // Order: mark owned, take the cost, save, then refresh buttons, so the saved
                    // state and the inventory change together.
                    _purchased.Items[2] = true;
                    RemoveIngredients(ingredients);
                    this.Save();
                    SetPurchasedButtons();
                    _hudBeltManager.OnBelt(item);
                    _analyticsRaft.NewYearPurchases(AnalyticsRaft.TypeNewYearPurchases.Hook);
                },
                Placement = "newyear_hook",
                Cells = new[] {new Containers.Models.Cell()}
            };
            // The belt receives exactly one hook.
            data.Cells[0].Set(item, 1, 0);
            _addItemGroup.Fire(data);
        }

        private void RemoveIngredients(Ingredient[] ingredients)
        {
            foreach (var ingredient in ingredients)
            {
                // Takes each ingredient's amount of its item type from the stack container.
                _container.Remove(ingredient.Thing, ingredient.Amount);
            }
        }

        private void BuySkin()
        {
            // The cost is CostButton2 of the event item.
            var ingredients = new[]
            {
                new Ingredient
                {
                    Amount = _newYearSettings.CostButton2,
                    Thing = new ThingType(_newYearSettings.UidItem),
                    Item = _itemsDb.Get(_newYearSettings.UidItem)
                }
            };
            
            var data = new ItemsPurchaseManager.IngredientData
            {
                OnEnough = () => { OnSuccessSkinPurchased(ingredients);},
                Placement = "buy_newyear_garland",
                Ingredients = ingredients
            };
            
            _tryRemoveItems.Fire(data);
        }

        /// <summary>
        /// No belt step: the skin is a flag, so success sets it directly, and the changers switch
        /// models on their next frame.
        /// </summary>
        private void OnSuccessSkinPurchased(Ingredient[] ingredients)
        {
            NewYearSkin = true;
            _purchased.Items[1] = true;
            RemoveIngredients(ingredients);
            this.Save();
            SetPurchasedButtons();
            _analyticsRaft.NewYearPurchases(AnalyticsRaft.TypeNewYearPurchases.Skin);

        }

        private void OnInfo(int index)
        {
            _transitions.InfoWindow.Fire(index);
        }

        /// <summary>
        /// With no save, the defaults are used: three slots, none owned, so the skin is off.
        /// </summary>
        private void Load()
        {
            _purchased = new PurchasedNewYearItems();
            
            if (_dataService.Has(SAVE_KEY))
            {
                _purchased = _dataService.GetObject<PurchasedNewYearItems>(SAVE_KEY);
            }
            
            NewYearSkin = _purchased.Items[1];
        }

        private void Save()
        {
            // Writes the flags, then persists them right away so the purchase survives a restart.
            _dataService.SetObject(SAVE_KEY, _purchased);
            _dataService.Save();
        }
    }
}
