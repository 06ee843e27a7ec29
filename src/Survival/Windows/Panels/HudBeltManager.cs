/*
 * Manages the quick-access belt HUD: which belt cell is selected, and when the panel listens and
 * is shown. Selection goes through OnBelt, which stores the index in _itemSelected and hands it to
 * the belt container through Select. Picking a building item also fires the construction-placement
 * signal. An item can be queued with OnBelt(Item), and it is selected the next time Listen runs.
 * Swimming, hide-bar, reset-building and unload signals are subscribed in the constructor, and the
 * unload handler drops all four.
 */
using Acme.Gui.Interfaces;
using Construct.Model;
using Containers.Controllers;
using LoadLevelManager.Signals;
using Survival.Signals;
using Survival.Views.Panels;
using Survival.Weapon.Models;
using Things.Enums;
using Things.Models;
using UnityEngine;

namespace Survival.Windows.Panels
{
    public class HudBeltManager : IHud
    {
        public string Uid => "Belt";

        private readonly UIHudBeltPanel _view;
        private readonly CellContainer _belt;

        private readonly HideBeltBar _onHideBeltBar;
        private readonly Swimming _onSwimming;
        private readonly ResetBuilding _onResetBuilding;
        private readonly FindConstructionPlace _findConstructionPlace;
        private readonly UnloadLevel _unloadLevel;

        private bool _isSwim;
        /// <summary>
        /// Index of the selected cell, or -1 for none; it starts at 0.
        /// </summary>
        private int _itemSelected;
        private bool _initialized;
        /// <summary>
        /// Item waiting to be selected on the next Listen; set by OnBelt(Item) and cleared once
        /// used.
        /// </summary>
        private Item _needSelect;
        /// <summary>
        /// Guards Listen and Unlisten, so repeated calls neither subscribe twice nor unsubscribe
        /// twice.
        /// </summary>
        private bool _listen;

        public HudBeltManager(UIHudBeltPanel view, CellContainer belt,
            HideBeltBar onHideBeltBar,
            Swimming onSwimming, ResetBuilding onResetBuilding,
            FindConstructionPlace findConstructionPlace,
            UnloadLevel unloadLevel)
        {
            _view = view;
            _belt = belt;
            _onHideBeltBar = onHideBeltBar;
            _onSwimming = onSwimming;
            _onResetBuilding = onResetBuilding;
            _findConstructionPlace = findConstructionPlace;
            _unloadLevel = unloadLevel;

            _view.Initialize(_belt.Storage);
            
            _onSwimming.Listen(OnSwim);
            _onResetBuilding.Listen(Refresh);
            _onHideBeltBar.Listen(OnHideBeltBar);
            _unloadLevel.Listen(OnUnloadLevel);
        }

        private void OnUnloadLevel()
        {
            _onHideBeltBar.Unlisten(OnHideBeltBar);
            _unloadLevel.Unlisten(OnUnloadLevel);
            _onResetBuilding.Unlisten(Refresh);
            _onSwimming.Unlisten(OnSwim);
        }

        private void OnSwim(bool isSwimming)
        {
            _isSwim = isSwimming;
        }

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            if (_listen) return;
            _listen = true;
            _belt.Storage.Listen(Refresh);

            _view.Listen(OnBelt);
            
            // While swimming, subscriptions are made, but the bar is not unhidden and no cell is
            // selected.
            if (_isSwim) return;
            
            _view.OnHideBeltBar(false);
            
            if (_needSelect == null)
                OnBelt(_itemSelected);
            else
            {
                // ItemIndexOf compares references, so an item no longer on the belt gives -1,
                // which clears the selection through OnBelt.
                OnBelt(ItemIndexOf(_needSelect));
                _needSelect = null;
            }

            Refresh();
        }

        public void Unlisten()
        {
            if (!_listen) return;
            _listen = false;
            _belt.Storage.Unlisten(Refresh);
            _view.Unlisten();
        }

        private void OnHideBeltBar(bool hide)
        {
            if (hide)
                Unlisten();
            else Listen();
            // Runs after Listen, which itself unhides the bar, so the final state follows hide.
            _view.OnHideBeltBar(hide);
        }

        private void Refresh()
        {
            _view.Refresh();
        }

        /// <summary>
        /// Clicking a filled cell, or passing -1, makes that index the selection. Clicking an empty
        /// cell keeps a non-building selection in place. When the current selection is a building
        /// item or there is none, it selects the empty cell without updating _itemSelected. If the
        /// current selection points at an empty cell, the first filled cell is selected instead, or
        /// nothing happens when every cell is empty.
        /// </summary>
        private void OnBelt(int index)
        {
            if (index != -1 && _belt.Storage.Cells[index].Thing == null)
            {
                if (_itemSelected != -1)
                {
                    var cell = _belt.Storage.Cells[_itemSelected];

                    if (cell.Thing != null)
                    {
                        if (cell.Thing.Kind != ThingClass.Build)
                        {
                            Debug.Log("[HudBeltManager] OnBelt");
                            return;
                        }

                        Select(index);
                        return;
                    }
                }
                else
                {
                    Select(index);
                    return;
                }

                // Take cells [empty, empty, sword], with _itemSelected at 1 and cell 0 clicked:
                // the scan skips cells 0 and 1 and sets _itemSelected to 2.
                var i = 0;
                foreach (var cell in _belt.Storage.Cells)
                {
                    if (cell.Thing != null)
                    {
                        _itemSelected = i;
                        Select(i);
                        return;
                    }

                    i++;
                }
            }
            else
            {
                _itemSelected = index;
                Select(index);
            }
        }
        
        private void Select(int index)
        {
            // The previous selection is cleared first; an index of -1 stops after the container
            // calls, before Cells is indexed.
            _belt.Deselect();
            _belt.Select(index);
            if (index == -1) return;
            var item = _belt.Storage.Cells[index].Thing;

            if (item != null && item.Kind == ThingClass.Build)
            {
                // Building items start the search for a placement spot, keyed by the item's Uid
                // string.
                _findConstructionPlace.Fire(item.Uid.Uid);
            }
        }

        public string GetSelectedItem()
        {
            // An empty string stands for no selection, an index past the cells, or an empty
            // selected cell.
            if (_itemSelected == -1 || _itemSelected >= _belt.Storage.Cells.Length) return string.Empty;
            var item = _belt.Storage.Cells[_itemSelected].Thing;
            if (item == null) return string.Empty;
            return item.Uid.Uid;
        }

        public void PressSelected()
        {
            if (_itemSelected == -1) return;
            _view.PressCellButton(_itemSelected);
        }

        public bool PressOnItem(string item)
        {
            return _view.PressCellButton(item);
        }

        public WeaponModel PressCellWeapon()
        {
            return _view.PressCellWeapon();
        }

        public void OnBelt(Item item)
        {
            if (item == null) return;

            // An item not yet on the belt is queued only when the belt has room; nothing is
            // selected until the next Listen.
            if (!_belt.Contains(item.Uid) && _belt.Full()) return;
            _needSelect = item;
        }

        private int ItemIndexOf(Item item)
        {
            for (int i = 0; i < _belt.Storage.Cells.Length; i++)
            {
                if (_belt.Storage.Cells[i].Thing != item) continue;
                return i;
            }

            return -1;
        }
    }
}
