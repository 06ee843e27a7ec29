/*
 * Declares the two signals carrying ItemsPurchaseManager's ingredient and status requests, which
 * that manager listens to until a level unloads.
 */
using ItemsPurchase.IosItemsPurchase;
using Survival.Models;
using Zenject;


namespace ItemsPurchase
{
    public class Signals
    {
        public class TryRemoveItems : Signal<ItemsPurchaseManager.IngredientData, TryRemoveItems> { }
        public class TryRemoveStatus : Signal<ItemsPurchaseManager.StatusData, TryRemoveStatus> { }
    }
}
