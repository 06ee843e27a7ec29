/*
 * Settles requests that need ingredients, or hunger and thirst levels, that the player lacks. It
 * listens to the TryRemoveItems and TryRemoveStatus signals and runs the request's OnEnough
 * callback at once when nothing is missing. Otherwise it prices the shortfall and opens a purchase
 * window offering coins or a rewarded video. The pending request lives in instance fields, so the
 * window callbacks read whatever the latest request left there. A missing ingredient matching
 * NewYearSettings.UidItem switches to a separate window that sells bundles of balls. Bought items
 * go through AddItemGroup with a continuation, while bought status is added straight to
 * PlayerStatus.
 */
using System;
using System.Collections.Generic;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Acme.Market;
using Adrvertise;
using Advertising.Enums;
using Containers.Controllers;
using Containers.Models;
using Distribution;
using Dublons.Signals;
using DefaultNamespace;
using DefaultNamespace.NewYear;
using DefaultNamespace.NewYear.Popup;
using ItemsPurchase.IosItemsPurchase;
using LoadLevelManager;
using LoadLevelManager.Signals;
using NaughtyAttributes;
using Other;
using Push.Local;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using Zenject;
using AddItem = Survival.Signals.AddItem;

namespace ItemsPurchase
{
    public class ItemsPurchaseManager
    {
        /// <summary>
        /// Holds the opening signals for the three windows this manager shows; firing one opens
        /// that window with the given data.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<ItemsPurchaseWithVideoManager, ItemsPurchaseWithVideoManager.Data> ItemPurchase;
            public readonly OpenSignal<NewYearItemPurchaseManager, NewYearItemPurchaseManager.Data> NewYearPurchase;

            public readonly OpenSignal<AlertPopupManager, string> Popup;

            public Transitions(WindowsController windows)
            {
                ItemPurchase = windows.Window<ItemsPurchaseWithVideoManager, ItemsPurchaseWithVideoManager.Data>();
                NewYearPurchase = windows.Window<NewYearItemPurchaseManager, NewYearItemPurchaseManager.Data>();

                Popup = windows.Window<AlertPopupManager, string>();
            }
        }

        /// <summary>
        /// Ingredient request: Ingredients lists required amounts, OnEnough runs once they are
        /// present or bought, and Placement tags the video, dublon charge and inventory add made
        /// for it.
        /// </summary>
        public class IngredientData
        {
            public Ingredient[] Ingredients;
            public Action OnEnough;
            public string Placement;
        }
        
        /// <summary>
        /// Status request: HValue is compared with PlayerStatus.Hunger and TValue with
        /// PlayerStatus.Thirst.
        /// </summary>
        public class StatusData
        {
            public int HValue;
            public int TValue;
            public Action OnEnough;
            public string Placement;
        }

        private readonly Signals.TryRemoveItems _tryRemove;
        private readonly Signals.TryRemoveStatus _tryRemoveStatus;
        private readonly UnloadLevel _unloadLevel;
        private readonly AdvertiseShow _advertiseShow;
        private readonly NewYearSettings _newYearSettings;
        private readonly MarketController _marketController;
        private readonly Loading _loading;
        private readonly AnalyticsRaft _analyticsRaft;
        private readonly StackContainer _container;
        private readonly DublonSignals _dublonSignals;
        private readonly Transitions _transitions;
        private readonly AddItemAndEvent _addItemAndEvent;
        private readonly AddItemGroup _addItemGroup;
        private readonly AddItem _addItem;
        private readonly PlayerStatus _playerStatus;
        private readonly Items _itemsDb;

        public ItemsPurchaseManager(Signals.TryRemoveItems tryRemove, Signals.TryRemoveStatus tryRemoveStatus,
            StackContainer container, DublonSignals dublonSignals, Transitions transitions,
            AddItemAndEvent addItemAndEvent, AddItemGroup addItemGroup, AddItem addItem, PlayerStatus playerStatus,
            Items itemsDb, UnloadLevel unloadLevel, AdvertiseShow advertiseShow, NewYearSettings newYearSettings, MarketController marketController, Loading loading, AnalyticsRaft analyticsRaft)
        {
            _tryRemove = tryRemove;
            _tryRemoveStatus = tryRemoveStatus;
            _unloadLevel = unloadLevel;
            _advertiseShow = advertiseShow;
            _newYearSettings = newYearSettings;
            _marketController = marketController;
            _loading = loading;
            _analyticsRaft = analyticsRaft;
            _container = container;
            _dublonSignals = dublonSignals;
            _transitions = transitions;
            _addItemAndEvent = addItemAndEvent;
            _addItemGroup = addItemGroup;
            _addItem = addItem;
            _playerStatus = playerStatus;
            _itemsDb = itemsDb;

            // Subscriptions made here are removed only in OnUnloadLevel, so an instance serves
            // requests until a level unloads.
            _tryRemove.Listen(OnTryRemove);
            _tryRemoveStatus.Listen(OnTryRemoveStatus);
            _unloadLevel.Listen(OnUnloadLevel);
        }

        /// <summary>
        /// Also unsubscribes itself, so a later unload signal no longer reaches this instance.
        /// </summary>
        private void OnUnloadLevel()
        {
            _tryRemove.Unlisten(OnTryRemove);
            _tryRemoveStatus.Unlisten(OnTryRemoveStatus);
            _unloadLevel.Unlisten(OnUnloadLevel);
        }

        /// <summary>
        /// State of the request in progress; each new request overwrites it, and the purchase
        /// callbacks read it when they fire, not when the window opened.
        /// </summary>
        private string _placement;
        private int[] _deltas;
        private IngredientData _iData;

        private int _cost;
        private int _deltaH;
        private int _deltaT;

        /// <summary>
        /// Ball count of the bundle chosen in the new-year window, stored for CheckSpace to use
        /// later.
        /// </summary>
        private int _amountBalls;

        /// <summary>
        /// Prices only the shortfall: for each ingredient, delta is the required amount minus the
        /// stock in the container. Example: needing 5 with 2 in stock at Item.Cost 3 gives delta 3
        /// and adds 9 to _cost.
        /// </summary>
        private void OnTryRemove(IngredientData iData)
        {
            _iData = iData;
            var ingredients = iData.Ingredients;
            var onEnough = iData.OnEnough; 
            _placement = iData.Placement;
            _cost = 0;
            _deltas = new int[ingredients.Length];
            
            for (var i = 0; i < ingredients.Length; i++)
            {
                var count = _container.Count(ingredients[i].Thing.Uid);
                var delta = ingredients[i].Amount - count;

                if (delta > 0)
                {
                    // A missing ingredient with zero price cannot be bought, so the whole request
                    // stops with the NotEnoughProducts alert and OnEnough is not called.
                    if (ingredients[i].Item.Cost == 0)
                    {
                        _transitions.Popup.Fire("NotEnoughProducts");
                        return;
                    }

                    _cost += delta * ingredients[i].Item.Cost;
                    _deltas[i] = delta;
                }
                else
                {
                    _deltas[i] = 0;
                }
            }

            // With every stock sufficient, _cost is still 0 and the request completes with no
            // window.
            if (_cost == 0)
                onEnough();
            else
            {
                OpenWindowItemPurchase(false);
            }
        }

        /// <summary>
        /// Builds the missing ingredients with Amount set to the shortfall. If any of them is the
        /// new-year item, the new-year window opens for that item instead and this list is not
        /// shown.
        /// </summary>
        private void OpenWindowItemPurchase(bool forStatus)
        {
            var itemList = new List<Ingredient>();
            bool isNewYear = false;
            Item itemNewYear = null;
            for (var i = 0; i < _iData.Ingredients.Length; i++)
            {
                if (_deltas[i] > 0)
                {
                    var ingredient = new Ingredient
                    {
                        Amount = _deltas[i],
                        Item = _iData.Ingredients[i].Item,
                        Thing = _iData.Ingredients[i].Thing
                    };

                    if (_iData.Ingredients[i].Item.Uid.Uid == _newYearSettings.UidItem)
                    {
                        isNewYear = true;
                        itemNewYear = _iData.Ingredients[i].Item;
                    }
                    itemList.Add(ingredient);
                }
            }

            if (isNewYear)
            {
                StartNewYearWindow(itemNewYear);
            }
            else
            {
                StartItemPurchaseWindow(itemList, forStatus);
            }
        }
        
        private void StartNewYearWindow(Item item)
        {
            // Offers one bundle per PurchaseNewYearCurrency entry; the button index the window
            // reports maps back to the same entry in OnNewYearButton.
            var data = new NewYearItemPurchaseManager.Data();
            
            data.Android = true;
            
            var values = _newYearSettings.PurchaseNewYearCurrency;
            data.Items = new List<Ingredient>();
            data.Costs = new string[values.Length];

            for (var i = 0; i < values.Length; i++)
            {
                data.Items.Add(new Ingredient
                {
                    Amount = values[i].AmountItem,
                    Item = item,
                });
                data.OnButtons = OnNewYearButton;
                // The shown prices are the AndroidCost dublon amounts that OnNewYearButton
                // charges.
                data.Costs[i] = values[i].AndroidCost.ToString();
            }
                
            _transitions.NewYearPurchase.Fire(data);
        }

        private string GetRealMoneyCost(string iapUid)
        {
            return _marketController.Price(iapUid);
        }

        /// <summary>
        /// A zero AndroidCost marks a bundle paid for with a rewarded video; any other value is
        /// charged in dublons. The ball count is stored before either path so CheckSpace can read
        /// it.
        /// </summary>
        private void OnNewYearButton(int buttonIndex)
        {
            Debug.Log($"click {buttonIndex}");
            var costDublons = _newYearSettings.PurchaseNewYearCurrency[buttonIndex].AndroidCost;
            _amountBalls = _newYearSettings.PurchaseNewYearCurrency[buttonIndex].AmountItem;
            if (costDublons == 0)
            {
                _advertiseShow.ShowVideo("newyear_balls", OnNewYearEnough, null);
            }
            else
            {
                // CheckSpace is the charge's callback and receives the continuation it passes on
                // as OnSpaceEnough; the empty action fills the third argument.
                _dublonSignals.DublonDelayedSubtract.Fire(costDublons, CheckSpace, 
                    () => { }, 
                    "newyear_balls");
            }
        }

        /// <summary>
        /// Adds _amountBalls NewYearBall items as one cell through AddItemGroup, handing onYes on
        /// as the space-enough continuation. Analytics then records the bundle type by matching the
        /// count against the first three PurchaseNewYearCurrency entries, so those three must
        /// exist; equal amounts in two entries log both types.
        /// </summary>
        private void CheckSpace(Action onYes)
        {
            var cell = new Cell();
            var ballItem = _itemsDb.Get("NewYearBall");
            cell.Put(ballItem, _amountBalls);

            var cells = new[] {cell};

            var data = new InventoryObserver.Data
            {
                Cells = cells,
                OnSpaceEnough = onYes,
                Placement = "NewYearBalls"
            };
            
            _addItemGroup.Fire(data);

            if (_amountBalls == _newYearSettings.PurchaseNewYearCurrency[0].AmountItem)
            {
                _analyticsRaft.NewYearBallsPurchases(AnalyticsRaft.TypeNewYearPurchases.Video);
            }
            
            if (_amountBalls == _newYearSettings.PurchaseNewYearCurrency[1].AmountItem)
            {
                _analyticsRaft.NewYearBallsPurchases(AnalyticsRaft.TypeNewYearPurchases.Small);
            }
            if (_amountBalls == _newYearSettings.PurchaseNewYearCurrency[2].AmountItem)
            {
                _analyticsRaft.NewYearBallsPurchases(AnalyticsRaft.TypeNewYearPurchases.Big);
            }
        }

        /// <summary>
        /// Stops the loading indicator first, then grants balls only when the first reward's
        /// product is the new-year item.
        /// </summary>
        private void OnCompleteBuyNewYear(Goods goods)
        {
            if (_loading != null)
            {
                _loading.Stop();
            }
            if (goods.Reward[0].Product.Uid != _newYearSettings.UidItem)
            {
                return;
            }

            OnNewYearEnough(Result.Success);
        }
        
        private void OnFail()
        {
            if (_loading != null)
            {
                _loading.Stop();
            }
        }
        
        /// <summary>
        /// Failed or skipped videos end here; success adds the balls with no follow-up action.
        /// </summary>
        private void OnNewYearEnough(Result res)
        {
            if (res != Result.Success)
            {
                return;
            }

            CheckSpace(()=>{});
        }

        /// <summary>
        /// Both button callbacks capture forStatus, so one window type serves item and status
        /// purchases; Cost shows the current _cost.
        /// </summary>
        private void StartItemPurchaseWindow(List<Ingredient> items, bool forStatus)
        {
            var data = new ItemsPurchaseWithVideoManager.Data
            {
                Cost = _cost,
                Items = items,
                OnCoins = () => OnBuyForCoins(forStatus),
                OnVideo = () => OnBuyForVideo(forStatus)
            };
            _transitions.ItemPurchase.Fire(data);
        }

        /// <summary>
        /// On a successful video, the status path raises hunger and thirst by the stored deltas and
        /// the item path adds the missing items.
        /// </summary>
        private void OnBuyForVideo(bool forStatus)
        {
            _advertiseShow.ShowVideo(_placement, (Result result) =>
            {
                if (result != Result.Success) return;
                if (forStatus)
                {
                    OnEnoughDublonsForStatus(_deltaH, _deltaT, _iData.OnEnough);
                }
                else
                {
                    OnEnough(_iData.OnEnough, _deltas, _iData.Ingredients);
                }
            }, null);
        }

        private void OnBuyForCoins(bool forStatus)
        {
            if (forStatus)
            {
                // The status path charges the status price OnTryRemoveStatus left in _cost.
                _dublonSignals.DublonDelayedSubtract.Fire(_cost, (x) =>
                {
                    OnEnoughDublonsForStatus(_deltaH, _deltaT, x);
                }, _iData.OnEnough, _placement);            
            }
            else
            {
                _dublonSignals.DublonDelayedSubtract.Fire(_cost, (x) =>
                {
                    OnEnough(x, _deltas, _iData.Ingredients);
                }, _iData.OnEnough, _placement);
            }            
        }
        
        /// <summary>
        /// Turns each nonzero delta into a cell holding that many of the ingredient's item.
        /// Example: deltas {0, 3} yield one cell of 3 of the second item. AddItemGroup receives
        /// onEnoughYes to run when the inventory has room.
        /// </summary>
        private void OnEnough(Action onEnoughYes, int[] deltas, Ingredient[] ingredients)
        {
            var cells = new List<Cell>();

            for (var i = 0; i < deltas.Length; i++)
            {
                if (deltas[i] == 0) continue;
                var cell = new Cell();
                cell.Put(ingredients[i].Item, deltas[i]);
                cells.Add(cell);
            }

            var data = new InventoryObserver.Data
            {
                Cells = cells.ToArray(),
                OnSpaceEnough = onEnoughYes,
                Placement = _placement
            };

            _addItemGroup.Fire(data);
        }


        /// <summary>
        /// Prices missing hunger and thirst in units of the QuestCanned and QuestBottle items.
        /// Example: HValue 50 with Hunger 30 gives _deltaH 20, and at a QuestCanned cost of 2 that
        /// adds 40. A delta that is not positive is stored as 0, so OnEnoughDublonsForStatus adds
        /// nothing to that stat.
        /// </summary>
        private void OnTryRemoveStatus(StatusData sData)
        {
            var hValue = sData.HValue;
            var tValue = sData.TValue;
            var onEnough =  sData.OnEnough;
            _placement = sData.Placement;
            
            if (_playerStatus.Hunger.Value >= hValue && _playerStatus.Thirst.Value >= tValue)
            {
                onEnough();
            }
            else
            {
                var cost = 0;
                
                _deltaH = hValue - _playerStatus.Hunger.Value;
                if (_deltaH > 0)
                {
                    cost += _deltaH * _itemsDb.Get("QuestCanned").Cost;
                }
                else
                {
                    _deltaH = 0;
                }
                
                _deltaT = tValue - _playerStatus.Thirst.Value;
                if (_deltaT > 0)
                {
                    cost += _deltaT * _itemsDb.Get("QuestBottle").Cost;
                }
                else
                {
                    _deltaT = 0;
                }
                
                // Cost can still be 0 here when both item prices are 0, and then OnEnough runs
                // without raising either level.
                if (cost == 0)
                    onEnough();
                else
                {
                    // The status request becomes the one in progress, priced by the deltas above.
                    _cost = cost;
                    // _iData carries only OnEnough, since the status callbacks need nothing else
                    // from it.
                    _iData = new IngredientData {OnEnough = onEnough};
                    StartItemPurchaseWindow(new List<Ingredient>(), true);
                }
            }
        }

        /// <summary>
        /// Adds the bought deltas to the current levels, so a level short by 20 reaches exactly the
        /// requested value, then runs onEnough.
        /// </summary>
        private void OnEnoughDublonsForStatus(int deltaH, int deltaT, Action onEnough)
        {
            _playerStatus.Hunger.SetValue(_playerStatus.Hunger.Value + deltaH);
            _playerStatus.Thirst.SetValue(_playerStatus.Thirst.Value + deltaT);
            onEnough();
        }
    }
}
