using UnityEngine;

namespace Things.Models
{
    /// <summary>
    /// One item slot of a panel or shop cell: keeps the item and the amount it shows, and shows
    /// itself when set.
    /// </summary>
    public class UIUpgradableResultSlot : MonoBehaviour
    {
        public Item Item { get; private set; }
        public int Amount { get; private set; }
        public bool ShowAmountProgress { get; private set; }

        public void Set(Item item, int amount, bool showAmountProgress = false)
        {
            Item = item;
            Amount = amount;
            ShowAmountProgress = showAmountProgress;
            gameObject.SetActive(true);
        }
    }
}
