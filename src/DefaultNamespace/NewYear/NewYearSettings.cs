/*
 * Asset holding the New Year sale settings. Each entry in PurchaseNewYearCurrency pairs an amount
 * of the event item with a separate price for each platform.
 */
using UnityEngine;

namespace DefaultNamespace.NewYear
{
    [CreateAssetMenu(menuName = "Settings/NewYear", fileName = "NewYear")]
    public class NewYearSettings : ScriptableObject
    {
        [System.Serializable]
        public class NewYearPurchaseValue
        {
            public int AmountItem;
            public int AndroidCost; 
            public int IOSCost; 
        }
        
        /// <summary>
        /// Uid of the event item that both New Year purchases are paid in.
        /// </summary>
        public string UidItem = "NewYearBall";
        /// <summary>
        /// Prices in event items for the second and third window buttons: the skin and the hook.
        /// </summary>
        public int CostButton2;
        public int CostButton3;

        public NewYearPurchaseValue[] PurchaseNewYearCurrency;
    }
}
