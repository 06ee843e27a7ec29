/*
 * Runs the shop panel: it builds rubric buttons from ModernShopData, opens one rubric at a time,
 * and handles purchases and mail. A rubric either lists the saved mail messages or shows purchase
 * cells built from the IAP database, market prices and localized text. A click on a cell goes to
 * the market when the cost is positive; otherwise the cost value picks a free flow, such as a
 * video, timed free dublons, an app wall, or a random item for a video. Finished purchases send
 * dublons through a signal, and all other rewards go into mail. Listen must run before any click,
 * because CreateRubrics fills _types and _indexMailButton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Localization.Controllers;
using Acme.Market;
using Acme.Merchant;
using Acme.Utils;
using Advertising;
using Advertising.Controllers;
using Advertising.Enums;
using Containers.Models;
using DefaultNamespace.ModernShop.Mail;
using DefaultNamespace.ModernShop.Other;
using DefaultNamespace.Signals;
using Dublons.Signals;
using Other;
using Survival;
using Survival.Controllers;
using Survival.Interfaces;
using Survival.Models;
using Survival.Signals;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace DefaultNamespace.ModernShop
{
    public class ModernShopManager : IBank, IPanel
    {
        /// <summary>
        /// Replaced in the constructor by a copy of all goods; OnCellClick finds Goods here by
        /// market uid.
        /// </summary>
        private readonly List<Goods> _myGoods = new List<Goods>();
        private readonly ModernShopView _view;
        private readonly ModernShopData _data;
        private readonly LocalizationManager _localization;
        private readonly IAPsDataBase _iaPsData;
        private readonly Items _itemsData;
        private readonly MarketController _market;
        private readonly MailManager _mailManager;
        private readonly AdvertiseShow _advertise;
        private readonly Loading _loading;
        private readonly AddPurchasedItems _addPurchasedItems;
        private readonly Transitions _transitions;
        private readonly AddItemGroup _addItemGroup;
        private readonly BackpackExtender _backpackExtender;
        private readonly DublonSignals _dublonSignals;
        private readonly IDataService _dataService;
        private readonly AdvertiseManager _advertiseManager;

        /// <summary>
        /// -1 means no mail rubric exists, and SetMailCounter then does nothing.
        /// </summary>
        private int _indexMailButton = -1;
        /// <summary>
        /// Kept between Listen calls, so opening the panel again shows the rubric last opened.
        /// </summary>
        private int _lastOpenRubric;
        private List<TypeModernShopRubric> _types;
        /// <summary>
        /// Static request set from outside before the panel opens; SetNeedRubric uses it once and
        /// clears it.
        /// </summary>
        public static string NeedOpenRubric;

        public string Uid => "RegularIAPs";
        
        public ModernShopManager(ModernShopView view, ModernShopData data,
            LocalizationManager localization, IAPsDataBase iaPsData, Items itemsData, MarketController market,
            MailManager mailManager, AdvertiseShow advertise, Loading loading,
            AddPurchasedItems addPurchasedItems, Transitions transitions, AddItemGroup addItemGroup,
            GoodsList goods, BackpackExtender backpackExtender, IDataService dataService, AdvertiseManager
                advertiseManager, DublonSignals dublonSignals)
        {
            _view = view;
            _data = data;
            _localization = localization;
            _iaPsData = iaPsData;
            _itemsData = itemsData;
            _market = market;
            _mailManager = mailManager;
            _advertise = advertise;
            _loading = loading;
            _addPurchasedItems = addPurchasedItems;
            _transitions = transitions;
            _addItemGroup = addItemGroup;
            _backpackExtender = backpackExtender;
            _dublonSignals = dublonSignals;
            _dataService = dataService;
            _advertiseManager = advertiseManager;
            _myGoods = goods.All.ToList();
        }
        
        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
            _loading.Stop();
        }

        /// <summary>
        /// CreateRubrics must fill _types before OpenRubric indexes it, and SetNeedRubric must run
        /// before OpenRubric so that a requested rubric replaces the last one.
        /// </summary>
        public void Listen()
        {
            CreateRubrics();
            SetMailCounter();
            _view.Listen(OnRubricClick, _data.GetRubricNames());
            SetNeedRubric();
            OpenRubric(_lastOpenRubric);
        }

        private void Load()
        {
        }
        
        /// <summary>
        /// A uid that is not found leaves the last rubric in place, but the request is still
        /// cleared.
        /// </summary>
        private void SetNeedRubric()
        {
            if (!string.IsNullOrEmpty(NeedOpenRubric))
            {
                var index = _data.GetRubricPosition(NeedOpenRubric);
                if (index != -1)
                {
                    _lastOpenRubric = index;
                }
                NeedOpenRubric = string.Empty;
            }
        }

        private void OnRubricClick(string uid)
        {
            int index = _data.GetRubricPosition(uid);
            OpenRubric(index);
        }

        /// <summary>
        /// A click on a Soon rubric changes nothing, not even the selection. Old cells are
        /// destroyed before the mail list or the purchase cells are built.
        /// </summary>
        private void OpenRubric(int index)
        {
            if (_types[index] == TypeModernShopRubric.Soon)
            {
                return;
            }

            _lastOpenRubric = index;
            _view.SelectRubric(index);
            _view.DestroyCells();
            if (index == _indexMailButton)
            {
                OpenMailRubric();
            }
            else
            {
                OpenRubricWithPurchases(index);
            }
        }

        private void OpenMailRubric()
        {
            Debug.Log("this is SPARTA");
            _view.DestroyLines();
            var messages = _mailManager.GetMessages();
            // With no messages, one localized empty cell is shown instead of the list.
            if (_mailManager.CountMessages() == 0)
            {
                _view.CreateEmptyMailCell(_localization.Get("Mail", "Empty").ToUpper());
            }
            else
            {
                for (int i = 0; i < _mailManager.CountMessages(); i++)
                {
                    var item = _itemsData.Get(messages[i].Item);
                    var itemName = _localization.Get(messages[i].Item, "Name");
                    // The view is told whether the active scene is named "Game".
                    bool isGame = SceneManager.GetActiveScene().name == "Game";
                    _view.CreateMailCell(item, messages[i].Quantity, itemName, OnMailTakeClick, i, isGame);
                }
            }
        }

        /// <summary>
        /// The index is the message's position in the mail list when the cells were built. Both
        /// callbacks remove that message, but only OnSpaceEnough also refreshes the counter and
        /// rebuilds the mail view.
        /// </summary>
        private void OnMailTakeClick(int index)
        {
            Debug.Log($"Get mail {index}");
            var message = _mailManager.GetMessages()[index];
            var cell = new Cell();
            cell.Set(_itemsData.Get(message.Item), message.Quantity, 0);
            var data = new InventoryObserver.Data
            {
                Cells = new []
                {
                    cell
                },
                ContainerId = "Backpack",
                Placement = "from_mail",
                OnSpaceEnough = () =>
                {
                    _mailManager.RemoveMessage(index);
                    _view.DestroyCells();
                    SetMailCounter();
                    OpenMailRubric();
                },
                BufferedAction = () =>
                {
                    _mailManager.RemoveMessage(index);
                }
            };

            _addItemGroup.Fire(data);
        }

        /// <summary>
        /// Each line from 0 up to the highest line number is built, and its cells are placed on it.
        /// A cell whose uid is missing from the IAP database is logged and skipped. Reward items
        /// and amounts are kept as two parallel lists for the view.
        /// </summary>
        private void OpenRubricWithPurchases(int index)
        {
            int amountLinesInRubric = _data.GetAmountLinesInRubric(index);
            _view.CreateLines(amountLinesInRubric);
            for (int i = 0; i < amountLinesInRubric; i++)
            {
                List<ModernShopCell> cells = _data.GetCells(index, i);
                for (int j = 0; j < cells.Count; j++)
                {
                    IAPItem iapItem = _iaPsData.Get(cells[j].Uid);
                    if (iapItem == null)
                    {
                        Debug.LogError($"не найден uid покупки таблицы Iapdatabase {cells[j].Uid}");
                        continue;
                    }

                    List<Item> items = new List<Item>();
                    List<int> quantity = new List<int>();
                    for (int k = 0; k < iapItem.Rewards.Length; k++)
                    {
                        items.Add(_itemsData.Get(iapItem.Rewards[k].Product.Uid));
                        quantity.Add(iapItem.Rewards[k].Amount);
                    }

                    string price = _market.Price(iapItem.Uid);
                    string name = _localization.Get(iapItem.name_lang_key).ToUpper();
                    string description = string.IsNullOrEmpty(iapItem.Text)
                        ? string.Empty
                        : _localization.Get(iapItem.Text);
                    // A cost of exactly 0 marks the cell as free; negative codes do not.
                    var isFree = iapItem.inapp_cost == 0;
                    _view.CreateCell(i, cells[j].Type, iapItem.Icon_id, name, description, items, quantity, price,
                        OnCellClick, iapItem.Uid, cells[j].Ribbon, isFree);
                }
            }
        }

        /// <summary>
        /// A positive cost means a paid market purchase. The loading indicator runs only when the
        /// internet is reachable, and success disables ads. Otherwise the cost, cast to int, picks
        /// the flow: 0 is a dublons video, -1 gives free dublons at once, -2 opens an app wall, and
        /// -3 offers the view's random item for a video.
        /// </summary>
        public void OnCellClick(string marketUid)
        {
            Goods goods = _myGoods.Find((x => x.Uid == marketUid));
            IAPItem iapItem = _iaPsData.Get(marketUid);
            if (iapItem.inapp_cost > 0)
            {
                Debug.Log($"[Raft] now buy {goods.Uid}");
                if (!_advertise.NoInternet())
                {
                    _loading.Run();
                }

                _market.Buy(goods, g => { OnBuyComplete(g, true); }, OnBuyFail);
            }
            else
            {
                switch ((int)iapItem.inapp_cost)
                {
                    case 0:
                    {
                        ForVideo(goods, "DublonsForVideo");
                        break;
                    }
                    case -1:
                    {
                        ForFreeDublons(goods);
                        // The end time is 30 minutes ahead in ticks: 30 × 600,000,000 =
                        // 18,000,000,000 ticks. ModernShopTimerCellView reads the same key to show
                        // the countdown.
                        var end = DateTime.Now.Ticks + TimeSpan.TicksPerMinute * 30;
                        _dataService.SetLong("EndTimer.FreeDublons", end);
                        break;
                    }
                    case -2:
                    {
                        ((AdSDKController)_advertiseManager.Controller).ShowAppwall("Apps!", OnAppWall);
                        break;
                    }
                    case -3:
                    {
                        var definedRandomThing = _view.GetDefinedRandomThing();
                        // Builds Goods with an empty uid whose one reward is the random item and
                        // its quantity, replacing the Goods found by uid.
                        goods = new Goods(string.Empty, 0, true, new Valuable(
                            new Product(definedRandomThing.Item.Uid.Uid), definedRandomThing.Quantity));
                        ForVideo(goods, "ResourcesForVideo");
                    }
                        break;
                }
            }
        }
        
        /// <summary>
        /// The dublon count comes from the app wall callback and is added with the "AppWall"
        /// source.
        /// </summary>
        void OnAppWall(int dublons)
        {
            _dublonSignals.DublonAdd.Fire(dublons, "AppWall");
        }

        /// <summary>
        /// Grants the reward without disabling ads and then shows the purchase-done popup.
        /// </summary>
        private void ForFreeDublons(Goods goods)
        {
            OnBuyComplete(goods, false);
            _transitions.PurchaseDone.Fire(goods);
        }

        /// <summary>
        /// The video plays only after the player confirms the popup named by popupUid.
        /// </summary>
        private void ForVideo(Goods goods, string popupUid)
        {
            // The reward path starts only from OnYes; declining the popup does nothing.
            YesNoPopupManager.Data data = new YesNoPopupManager.Data
            {
                Uid = popupUid,
                OnYes = () => { OnVideoOk(goods); }
            };
            _transitions.YesNo.Fire(data);
        }

        private void OnVideoOk(Goods goods)
        {
            _advertise.ShowVideo("shop", result => { OnVideoComplete(result, goods); });
        }

        /// <summary>
        /// Only a finished video grants the reward; any other result grants nothing.
        /// </summary>
        private void OnVideoComplete(Result result, Goods goods)
        {
            if (result != Result.Finish)
            {
                return;
            }

            OnBuyComplete(goods, false);
            _transitions.PurchaseDone.Fire(goods);
        }

        /// <summary>
        /// Each reward goes into an exchange. Dublon rewards are added through the dublon signal
        /// and then removed from it, and every remaining item goes straight to mail through
        /// OnNotFit rather than to the inventory.
        /// </summary>
        private void OnBuyComplete(Goods goods, bool isAdvertiseDisable)
        {
            Debug.Log($"куплено! {goods.Uid}");
            _loading.Stop();

            var res = new InventoryObserver.ItemsExchange();
            for (int i = 0; i < goods.Reward.Length; i++)
            {
                res.Put(goods.Reward[i].Product.Uid, goods.Reward[i].Amount);
            }

            if (isAdvertiseDisable)
            {
                _advertise.DisableAdvertise();
            }

            AddDublonsOnGameOver(goods);
            res = RemoveDublonsFromData(res);
            OnNotFit(res);
        }

        /// <summary>
        /// Leftovers that AddPurchasedItems reports back through OnNotFit are turned into mail
        /// messages.
        /// </summary>
        public void AddItems(InventoryObserver.ItemsExchange data)
        {
            _addPurchasedItems.Fire(data, OnNotFit);
        }

        private void AddDublonsOnGameOver(Goods goods)
        {
            // Each Dublon reward fires its own add and disables ads, even in the free and video
            // flows.
            foreach (var valuable in goods.Reward)
            {
                if (valuable.Product.Uid.Equals("Dublon"))
                {
                    _dublonSignals.DublonAdd.Fire(valuable.Amount, "gameover.purchase");
                    _advertise.DisableAdvertise();
                }
            }
        }

        /// <summary>
        /// Indexes are collected first and removed from the last one back, so earlier removals
        /// don't shift later ones, and Items and Quantity stay parallel. Example: [Dublon, Wood,
        /// Dublon] gives indexes 0 and 2; removing 2 and then 0 leaves [Wood].
        /// </summary>
        private InventoryObserver.ItemsExchange RemoveDublonsFromData(InventoryObserver.ItemsExchange data)
        {
            var removedIndexes = new List<int>();
            for (int i = 0; i < data.Items.Count; i++)
            {
                if (data.Items[i] == "Dublon")
                {
                    removedIndexes.Add(i);
                }
            }
            for (int i = removedIndexes.Count - 1; i >= 0; i--)
            {
                data.Items.RemoveAt(removedIndexes[i]);
                data.Quantity.RemoveAt(removedIndexes[i]);
            }

            return data;
        }

        /// <summary>
        /// Each item and quantity pair becomes one message, which MailManager may split into
        /// stacks; the counter is refreshed once at the end.
        /// </summary>
        private void OnNotFit(InventoryObserver.ItemsExchange notFit)
        {
            for (int i = 0; i < notFit.Items.Count; i++)
            {
                var message = new MailMessage(notFit.Items[i], notFit.Quantity[i]);
                _mailManager.PutMessage(message);
                Debug.Log($"не влезло {message.Item}.{message.Quantity}");
            }

            SetMailCounter();
        }

        private void OnBuyFail()
        {
            Debug.Log($"облом покупки");
            _loading.Stop();
        }

        public void Unlisten()
        {
            _view.Unlisten();
            DestroyRubrics();
        }

        /// <summary>
        /// ShopInCraft rubrics get no button. _indexMailButton stores the data index of the Mail
        /// rubric, and OpenRubric compares against that index.
        /// </summary>
        private void CreateRubrics()
        {
            var names = _data.GetRubricNames();
            var icons = _data.GetRubricIcons();
            _types = _data.GetRubricTypes();
            for (int i = 0; i < names.Count; i++)
            {
                if (_types[i] == TypeModernShopRubric.ShopInCraft)
                {
                    continue;
                }
                
                var rubricName = _localization.Get("Rubric", names[i]).ToUpper();
                _view.CreateRubricButton(rubricName, icons[i]);
                if (_types[i] == TypeModernShopRubric.Mail)
                {
                    _indexMailButton = i;
                }

                SetRubricImprovements(i, names[i]);

                if (_types[i] == TypeModernShopRubric.Soon)
                {
                    _view.SetRubricSoon(i, _localization.Get("Rubric", "Soon").ToUpper());
                }
            }
        }

        /// <summary>
        /// Only the "Best" and "Mail" names get line settings from the view; other names are left
        /// as they are.
        /// </summary>
        private void SetRubricImprovements(int index, string name)
        {
            switch (name)
            {
                case "Best":
                    _view.SetRubricLines(index, false, true);
                    break;
                case "Mail":
                    _view.SetRubricLines(index, true, false);
                    break;
            }
        }

        private void SetMailCounter()
        {
            if (_indexMailButton == -1)
            {
                return;
            }
            
            _view.SetMailCounter(_indexMailButton, _mailManager.CountMessages());
        }

        private void DestroyRubrics()
        {
            _view.DestroyRubricButtons();
        }

        /// <summary>
        /// Holds the yes/no popup signal and the purchase-done popup signal, both obtained from the
        /// windows controller.
        /// </summary>
        public class Transitions
        {
            public readonly Acme.Gui.Signals.OpenSignal<YesNoPopupManager, YesNoPopupManager.Data> YesNo;
            public readonly Acme.Gui.Signals.OpenSignal<PurchaseDonePopupManager, Goods> PurchaseDone;
            
            public Transitions(WindowsController windows)
            {
                YesNo = windows.Window<YesNoPopupManager, YesNoPopupManager.Data>();
                PurchaseDone = windows.Window<PurchaseDonePopupManager, Goods>();
            }
        }
    }
}
