/*
 * Repair panel view that shows the item icon, one result slot per ingredient, and three buttons.
 * Listen supplies the click handlers for the buttons and Unlisten clears them. Set hides every
 * slot first, then fills only the slots for non-null ingredients. It hides the ingredients button
 * when no ingredient is present.
 */
using System.Linq;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using UnityEngine.EventSystems;
using Other.UISupport;
using Survival.Signals;
using Survival.Controllers;
using Survival.Widgets.UI.Button;

namespace Repair
{
    public class RepairPanelView : AbstractPanel
    {
        #region Fields

        [SerializeField]
        private Image _icon;

        [SerializeField]
        private UIUpgradableResultSlot[] _slots;
        
        [SerializeField]
        private UISimpleButton _forVideo;
        [SerializeField]
        private UISimpleButton _forIngridients;
        [SerializeField]
        private UISimpleButton _back;

        #endregion
        
        public void Listen(System.Action onRepairForVideo, System.Action onRepairForIngridients, System.Action onBack)
        {
            _forIngridients.Listen(onRepairForIngridients);
            _forVideo.Listen(onRepairForVideo);
            _back.Listen(onBack);
        }

        public override void Unlisten()
        {
            _forIngridients.Unlisten();
            _forVideo.Unlisten();
            _back.Unlisten();
        }

        public void Set(string icon, Ingredient[] ingredients)
        {
            UISupport.SetSprite(_icon, icon);
            // Hiding all slots first keeps slots from a previous item from staying visible when
            // the new item needs fewer ingredients.
            foreach (var slot in _slots) GameObjectHelpers.Deactivate(slot);
            // An empty array, or one holding only nulls, counts as no cost, so the ingredients
            // button is hidden.
            if (ingredients.Any(x => x != null))
            {
                GameObjectHelpers.Activate(_forIngridients);
                for (var i = 0; i < ingredients.Length; i++)
                {
                    if (ingredients[i] == null) continue;
                    // Slot index follows ingredient index, so there must be at least as many slots
                    // as ingredients; a null entry leaves its slot hidden.
                    _slots[i].Set(ingredients[i].Item, ingredients[i].Amount, showAmountProgress: false);
                }
            }
            else
            {
                GameObjectHelpers.Deactivate(_forIngridients);
            }
        }
    }
}
