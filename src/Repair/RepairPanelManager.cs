/*
 * Runs the repair panel for the cell held in RepairManager.RepairData. Listen binds the view's
 * three buttons, registers a selection filter that returns false for every cell, and computes the
 * ingredient cost from the cell's durability. The player pays either by a rewarded video or with
 * ingredients. The ingredient path fires TryRemoveItems with a callback that removes each
 * ingredient and then repairs. Both paths repair the cell and then close through
 * RepairData.OnBack. Listen and Unlisten must be paired so the filter is unregistered.
 */
using Acme.Gui.Interfaces;
using Construct.Controllers;
using Containers.Controllers;
using Containers.Models;
using DefaultNamespace;
using ItemsPurchase;
using static ItemsPurchase.Signals;
using Other;
using Survival;
using Survival.Controllers;
using Things.Models;
using static Things.Signals;
using UnityEngine;
using Zenject;
using SignalManager = LoadLevelManager.SignalManager;

namespace Repair
{
    public class RepairPanelManager : IBackpack, IPanel
    {
        private readonly RepairPanelView _view;
        private readonly AdvertiseShow _advertise;
        private readonly TryRemoveItems _tryRemove;
        private readonly Survival.Signals.RemoveItem _removeItem;
        private readonly SelectionManager _selection;
        /// <summary>
        /// Costs computed by SetView and reused when paying, so the amounts removed are the amounts
        /// shown.
        /// </summary>
        private Ingredient[] _ingredients;

        public RepairPanelManager(RepairPanelView view, TryRemoveItems tryRemove, AdvertiseShow advertise,
            SelectionManager selection, Survival.Signals.RemoveItem removeItem)
        {
            _view = view;
            _advertise = advertise;
            _tryRemove = tryRemove;
            _removeItem = removeItem;
            _selection = selection;
        }
        public string Uid => "Repair";
        public void Attach(Transform parent) => _view.Attach(parent);
        public void Detach() => _view.Detach();

        public void Listen()
        {
            _view.Listen(RepairForVideo, RepairForIngridients, Back);
            _selection.Filter(Filter);
            SetView();
        }

        public void Unlisten()
        {
            _view.Unlisten();
            _selection.Unfilter(Filter);
        }

        /// <summary>
        /// Returns false for every cell; it is registered with the selection manager only between
        /// Listen and Unlisten.
        /// </summary>
        private bool Filter(Cell cell, int index, CellContainer container)
        {
            return false;
        }
        
        private void SetView()
        {
            var cell = RepairManager.RepairData.Cell;
            _ingredients = new Ingredient[cell.Thing.IngredientsForRepair.Length];
            for (var i = 0; i < _ingredients.Length; i++)
            {
                var durabilityPercent = cell.DurabilityPercent;
                // Cost scales with missing durability and truncates: an amount of 10 at durability
                // 0.35 gives (int)(10 * 0.65) = 6. A fully durable cell gives 0, which is raised
                // to the minimum of 1 below.
                var value = (int)(cell.Thing.IngredientsForRepair[i].Amount * (1 - durabilityPercent));
                if (value < 1) value = 1;
                _ingredients[i] = new Ingredient()
                    {Item = cell.Thing.IngredientsForRepair[i].Item, Thing = cell.Thing.IngredientsForRepair[i].Thing, Amount = value};
            }

            _view.Set(cell.Thing.Icon, _ingredients);
        }

        private void RepairForVideo()
        {
            _advertise.ShowVideo("repair", OnCompleteVideo);
        }

        /// <summary>
        /// Only a Success result repairs; any other result leaves the cell unrepaired and the panel
        /// open.
        /// </summary>
        private void OnCompleteVideo(Advertising.Enums.Result result)
        {
            if (result == Advertising.Enums.Result.Success) Repair();
        }

        private void RepairForIngridients()
        {
            var data = new ItemsPurchaseManager.IngredientData()
            {
                Ingredients = _ingredients, 
                OnEnough = OnEnoughIngridients,
                Placement = "Repair"
            };
            _tryRemove.Fire(data);
        }

        /// <summary>
        /// Runs only once TryRemoveItems reports enough items; each ingredient is removed by its
        /// Thing uid and computed amount before the cell is repaired.
        /// </summary>
        private void OnEnoughIngridients()
        {
            foreach (var ingredient in _ingredients)
            {
                _removeItem.Fire(ingredient.Thing.Uid, ingredient.Amount);
            }
            Repair();
        }

        private void Back()
        {
            RepairManager.RepairData.OnBack();
        }

        /// <summary>
        /// Repairs the cell, then closes the panel through the same OnBack path as the back button.
        /// </summary>
        private void Repair()
        {
            RepairManager.RepairData.Cell.Repair();
            Back();
        }
    }
}
