using System;
using Acme.Gui.Abstractions;
using Containers;
using Containers.Controllers;
using Survival.Weapon.Models;
using Survival.Widgets.UI.Button;
using Things.Enums;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Views.Panels
{
    /// <summary>
    /// HUD item belt: one pressable cell per belt cell, each showing its item and amount.
    /// </summary>
    public class UIHudBeltPanel : AbstractPanel
    {
        [Inject] private WeaponModels _weaponModels;
        [Inject] private CellContainer _belt;

        private Storage _storage;
        private GameObject _cellsRoot;
        private UISimpleButton[] _cellButtons = new UISimpleButton[0];
        private UIUpgradableResultSlot[] _cellSlots = new UIUpgradableResultSlot[0];
        private Action<int> _onBelt;

        /// <summary>
        /// Builds one cell (a button with a slot) per storage cell under a common root.
        /// </summary>
        public void Initialize(Storage storage)
        {
            _storage = storage;
            _cellsRoot = new GameObject("Cells");
            _cellsRoot.transform.SetParent(transform, false);
            var count = storage.Cells.Length;
            _cellButtons = new UISimpleButton[count];
            _cellSlots = new UIUpgradableResultSlot[count];
            for (var i = 0; i < count; i++)
            {
                var cell = new GameObject("Cell" + i);
                cell.transform.SetParent(_cellsRoot.transform, false);
                _cellButtons[i] = cell.AddComponent<UISimpleButton>();
                _cellSlots[i] = cell.AddComponent<UIUpgradableResultSlot>();
            }

            Refresh();
        }

        public void Listen(Action<int> onBelt)
        {
            _onBelt = onBelt;
            for (var i = 0; i < _cellButtons.Length; i++)
                _cellButtons[i].Listen(OnCell, i);
        }

        public override void Unlisten()
        {
            _onBelt = null;
            foreach (var button in _cellButtons) button.Unlisten();
        }

        public void Refresh()
        {
            for (var i = 0; i < _cellSlots.Length; i++)
            {
                var cell = _storage.Cells[i];
                _cellSlots[i].Set(cell.Thing, cell.Quantity);
            }
        }

        public void OnHideBeltBar(bool hide)
        {
            _cellsRoot.SetActive(!hide);
        }

        /// <summary>
        /// Presses the cell at the index, as a tap on it would.
        /// </summary>
        public void PressCellButton(int index)
        {
            _cellButtons[index].Click();
        }

        /// <summary>
        /// Presses the first cell holding the item; false when the belt does not hold it.
        /// </summary>
        public bool PressCellButton(string uid)
        {
            for (var i = 0; i < _storage.Cells.Length; i++)
            {
                var thing = _storage.Cells[i].Thing;
                if (thing == null || !thing.Uid.Is(uid)) continue;
                PressCellButton(i);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Keeps a weapon in hand: presses the first weapon cell unless the selected cell already
        /// holds one, and returns that weapon's model; null when the belt holds no weapon.
        /// </summary>
        public WeaponModel PressCellWeapon()
        {
            if (!SelectedIsWeapon())
            {
                var index = Array.FindIndex(_storage.Cells, cell => IsWeapon(cell.Thing));
                if (index == -1) return null;
                PressCellButton(index);
                if (!SelectedIsWeapon()) return null;
            }

            return _weaponModels.Get(_storage.Cells[_belt.Selected].Thing.Uid.Uid);
        }

        /// <summary>
        /// Reads the belt's selection, which HudBeltManager also sets by itself (a queued item).
        /// </summary>
        private bool SelectedIsWeapon()
        {
            return _belt.Selected >= 0 && IsWeapon(_storage.Cells[_belt.Selected].Thing);
        }

        private static bool IsWeapon(Item thing)
        {
            return thing != null && thing.Kind == ThingClass.Weapon;
        }

        private void OnCell(int index)
        {
            _onBelt?.Invoke(index);
        }
    }
}
