/*
 * Builds and drives the modern shop panel: rubric buttons along one side, rows of cells for the
 * chosen rubric, and mail cells. Rubric buttons are kept in a list in creation order, and the
 * index-based setters and SelectRubric use that order. Listen must run before any CreateCell
 * because it works out the cell widths that CreateCell passes on. CreateLines must run before
 * CreateCell, since each cell is placed under the line with the given index. CreateCell maps each
 * cell type to a prefab and calls the matching Set overload. A RandomSmall cell's random pick
 * stays in _thing, where GetDefinedRandomThing returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Gui;
using Acme.Gui.Abstractions;
using Acme.Localization.Controllers;
using ModernShop.Cells;
using DefaultNamespace.ModernShop.Mail;
using Quests;
using Survival.Controllers;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DefaultNamespace.ModernShop
{
    public class ModernShopView : AbstractPanel
    {
        [Header("Рубрики")]
        [SerializeField] private Transform _placeForRubricButtons;
        [SerializeField] private RubricButton _prefabRubricButton;
        
        [Header("Линии")]
        [SerializeField] private Transform _placeForLines;
        [SerializeField] private GameObject _prefabLine;

        /// <summary>
        /// Inspector table that maps a cell type to the prefab instantiated for it. Lookups take
        /// the first entry whose Type matches, so with duplicates only the earlier entry is used,
        /// and a type with no entry makes First throw.
        /// </summary>
        [Serializable]
        private class TypeAndCell
        {
            public TypeModernShopCell Type;
            public ModernShopBaseCellView Cell;
        }
        
        [SerializeField, Header("Ячейки")] private TypeAndCell[] _typeAndCells;
        [SerializeField] private ScrollRect _scrollRect;
        
        /// <summary>
        /// Creation order matters here: the index parameters of the SetRubric methods,
        /// SetMailCounter and SelectRubric are positions in this list.
        /// </summary>
        private List<RubricButton> _rubricButtons = new List<RubricButton>();
        private List<GameObject> _lines = new List<GameObject>();
        /// <summary>
        /// Holds shop cells and mail cells alike, so DestroyCells clears both kinds together.
        /// </summary>
        private List<ModernShopBaseCellView> _cells = new List<ModernShopBaseCellView>();

        /// <summary>
        /// Both widths stay 0 until Listen has run.
        /// </summary>
        private float _smallCellWidth;
        private float _bigCellWidth;

        [Inject] private DiContainer _di;
        [Inject] private LocalizationManager _localization;
        [Inject] private PlayerManager _player;

        /// <summary>
        /// Most recent RandomSmall pick, replaced by each GetRandomThing call.
        /// </summary>
        private Thing _thing;

        /// <summary>
        /// Adds the button at the end of the list, so its index equals the number of buttons
        /// created before it; Set runs before injection because it needs no injected data.
        /// </summary>
        public void CreateRubricButton(string name, string icon)
        {
            var button = Instantiate(_prefabRubricButton, _placeForRubricButtons, false);
            button.Set(icon, name);
            _di.Inject(button);
            _rubricButtons.Add(button);
        }

        public void SetRubricLines(int index, bool lineUp, bool lineBottom)
        {
            _rubricButtons[index].SetLines(lineUp, lineBottom);
        }

        public void SetRubricSoon(int index, string soonText)
        {
            _rubricButtons[index].SetSoon(soonText);
        }

        public void SetRubricRibbon(int index, TypeRibbon type)
        {
            _rubricButtons[index].SetRibbon(type);
        }

        /// <summary>
        /// An index outside the list is ignored, so a caller can pass -1 when no mail rubric
        /// exists.
        /// </summary>
        public void SetMailCounter(int indexMailButton, int countMessages)
        {
            if (indexMailButton < 0 || indexMailButton >= _rubricButtons.Count)
            {
                return;
            }

            _rubricButtons[indexMailButton].SetMailCounter(countMessages);
        }

        public void CreateLines(int amount)
        {
            DestroyLines();
            
            for (int i = 0; i < amount; i++)
            { 
                var line = Instantiate(_prefabLine, _placeForLines, false);
                _lines.Add(line);
            }
        }

        public void DestroyLines()
        {
            // Unity's Destroy takes effect at the end of the frame, but the list is cleared at
            // once, so later calls never touch these lines.
            for (int i = 0; i < _lines.Count; i++)
            {
                Destroy(_lines[i]);
            }
            
            _lines.Clear();
        }
        /// <summary>
        /// Example: a HUD width of 1288 gives a big width of (1288 - 250 - 38) / 2 = 500 and a
        /// small width of (500 - 14) / 2 = 243, so two small cells plus a 14-unit gap fill one big
        /// slot.
        /// </summary>
        public void Listen(Action<string> onRubric, List<string> rubricUids)
        {
            _bigCellWidth = ((float) UIHudInterface.Width - 250f - 38f) / 2f;
            _smallCellWidth = (_bigCellWidth - 14f) / 2f;
            if (_rubricButtons == null)
            {
                return;
            }

            // rubricUids is indexed by button position, so it needs at least as many entries as
            // there are buttons.
            for (int i = 0; i < _rubricButtons.Count; i++)
            {
                // After the rubric callback has refilled the content, the scroll view jumps back
                // to its top, because a vertical normalized position of 1 is the top.
                _rubricButtons[i].Listen(x =>
                {
                    onRubric(x);
                    _scrollRect.verticalNormalizedPosition = 1f;
                }, rubricUids[i]);
            }
        }

        public override void Unlisten()
        {
            base.Unlisten();
            
            if (_rubricButtons == null)
            {
                return;
            }

            for (int i = 0; i < _rubricButtons.Count; i++)
            {
                _rubricButtons[i].Unlisten();
            }
        }

        public void DestroyRubricButtons()
        {
            if (_rubricButtons == null)
            {
                return;
            }
            
            for (int i = 0; i < _rubricButtons.Count; i++)
            {
                // The Unity null check skips buttons whose objects were already destroyed
                // elsewhere.
                if (_rubricButtons[i] != null 
                    && _rubricButtons[i].gameObject != null)
                { 
                    Destroy(_rubricButtons[i].gameObject);
                }
            }

            _rubricButtons.Clear();
        }

        
        /// <summary>
        /// Exactly one button is highlighted; an index outside the list clears every highlight.
        /// </summary>
        public void SelectRubric(int indexRubric)
        {
            if (_rubricButtons == null)
            {
                return;
            }
            
            for (int i = 0; i < _rubricButtons.Count; i++)
            {
                _rubricButtons[i].Select(i == indexRubric);
            }
        }

        public void DestroyCells()
        {
            // Callbacks are removed before Destroy because the objects live on until the end of
            // the frame.
            for (int i = 0; i < _cells.Count; i++)
            {
                _cells[i].Unlisten();
                Destroy(_cells[i].gameObject);
            }
            
            _cells.Clear();
        }

        /// <summary>
        /// Removing shifts every later cell down by one index, so callers that delete several cells
        /// by index must account for this.
        /// </summary>
        public void DestroyCell(int index)
        {
            if (index < _cells.Count && _cells[index] != null)
            {
                _cells[index].Unlisten();
                Destroy(_cells[index].gameObject);
                _cells.RemoveAt(index);
            }
        }

        /// <summary>
        /// items and quantity are parallel lists, where quantity[k] belongs to items[k]; Small and
        /// Timer cells read only the first pair.
        /// </summary>
        public void CreateCell(int line, TypeModernShopCell type, string icon, string name, string description, List<Item> items, List<int> quantity, string price, Action<string> onClick, string marketUid, TypeRibbon typeRibbon, bool forVideo)
        {
            // Once the tutorial is done, no Timer cell is created at all, and nothing is added to
            // the list.
            if (type == TypeModernShopCell.Timer && EventQuestStarter.TutorialDone)
            {
                return;
            }
            
            // The new cell becomes a child of the chosen line, so line must be below the count
            // passed to CreateLines.
            var cell = Instantiate(_typeAndCells.First(x => x.Type == type).Cell, _lines[line].transform, false);

            // Injection comes before Set so the cell's injected fields are ready when Set runs.
            _di.Inject(cell);

            switch (type)
            {
                case TypeModernShopCell.Small:
                    var smallCell = (ModernShopSmallCellView)cell;
                    smallCell.Set(name, description, items[0], quantity[0], price, typeRibbon, forVideo, _smallCellWidth);
                    break;
                case TypeModernShopCell.RandomSmall:
                    var randomSmallCell = (ModernShopSmallCellView) cell;
                    // A random item and amount are rolled each time the cell is built, and the
                    // forVideo argument is replaced by true.
                    Thing thing = GetRandomThing(items, quantity);
                    randomSmallCell.Set(name, description, thing.Item, thing.Quantity, price, typeRibbon, true, _smallCellWidth);
                    break;
                case TypeModernShopCell.Big:
                    var bigCell = (ModernShopBigCellView)cell;
                    bigCell.Set(name, description, items, quantity, price, icon, typeRibbon, false, _bigCellWidth);
                    break;
                case TypeModernShopCell.OneItem:
                    var oneItemCell = (ModernShopOneItemCellView) cell;
                    oneItemCell.Set(name, description, price, icon, typeRibbon, _bigCellWidth);
                    break;
                case TypeModernShopCell.Timer:
                    var timerCell = (ModernShopTimerCellView)cell;
                    timerCell.Set(name, description, items[0], quantity[0], typeRibbon,  _smallCellWidth);
                    _cells.Last().gameObject.SetActive(false);
                    break;
                case TypeModernShopCell.Appwall:
                    var appwallCell = (ModernShopAppwallCellView) cell;
                    // Below level 4 the cell shows a level-lock description and a plain button
                    // label, and it gets no click listener further down.
                    if (_player.GetPlayerJson().Level >= 4)
                    {
                        appwallCell.Set(name, description, icon, typeRibbon, _bigCellWidth, _localization.Get("Bank.Iap", "VideoButton"), true);
                    }
                    else
                    {
                        description = _localization.Get("AppWall", "BlockLevel");
                        appwallCell.Set(name, description, icon, typeRibbon, _bigCellWidth, _localization.Get("AppWall", "Button"));
                    }
                    break;
            }

            // Every other cell type is always wired; an Appwall cell is wired only at level 4 or
            // higher, matching the unlocked branch above.
            if (type != TypeModernShopCell.Appwall || _player.GetPlayerJson().Level >=4)
            { 
                cell.Listen(onClick, marketUid);
            }
            
            _cells.Add(cell);
        }

        /// <summary>
        /// Expects a non-empty items list with a matching quantity list; the roll is also kept in
        /// _thing.
        /// </summary>
        private Thing GetRandomThing(List<Item> items, List<int> quantity)
        {
            // Unity's integer Range excludes its upper bound, so index covers every position and
            // the amount runs from 1 to quantity[index]; with a quantity of 5 the amount is 1 to
            // 5.
            int index = UnityEngine.Random.Range(0, items.Count);
            var rndQuantity = UnityEngine.Random.Range(1, quantity[index] + 1);
            _thing = new Thing(items[index], rndQuantity);
            return _thing;
        }

        /// <summary>
        /// Mail cells go straight under the lines container, not into a line, and only active cells
        /// get a click listener, which receives the given index.
        /// </summary>
        public void CreateMailCell(Item item, int quantity, string name, Action<int> onClick, int index, bool isActive)
        {
            var cell = Instantiate(_typeAndCells.First(x => x.Type == TypeModernShopCell.Mail).Cell, _placeForLines, false);
            var mailCell = (MailCell) cell;

            var takeText = _localization.Get("IslandReward.Take");
            mailCell.Set(item, quantity, name, takeText);

            if (isActive)
            {
                mailCell.Listen(onClick, index);
            }

            mailCell.SetActive(isActive);
            _cells.Add(cell);
        }

        /// <summary>
        /// A placeholder cell, likewise placed directly under the lines container and tracked in
        /// the cell list.
        /// </summary>
        public void CreateEmptyMailCell(string text)
        {
            var cell = Instantiate(_typeAndCells.First(x => x.Type == TypeModernShopCell.MailEmpty).Cell, _placeForLines, false);
            cell.Set(text);
            _cells.Add(cell);
        }

        /// <summary>
        /// Returns the last random roll, or null if no RandomSmall cell has been built yet.
        /// </summary>
        public Thing GetDefinedRandomThing()
        {
            return _thing;
        }

        /// <summary>
        /// An item paired with an amount, used for the RandomSmall roll.
        /// </summary>
        public class Thing
        {
            public Item Item;
            public int Quantity;

            public Thing(Item item, int quantity)
            {
                Item = item;
                Quantity = quantity;
            }
        }
    }

}
