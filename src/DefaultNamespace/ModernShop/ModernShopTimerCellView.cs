/*
 * Shop cell for the free-dublons offer with a cooldown. Set resizes the cell to the given width
 * and fills in its name, description, reward slot and ribbon. Update reads the end time that
 * ModernShopManager saves for cost -1. When the time has passed it shows the button with a
 * localized Free price; otherwise it hides the button and shows the time left.
 */
using System;
using Acme;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui;
using Acme.Helpers;
using Acme.Localization.Interfaces;
using Acme.Utils;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DefaultNamespace.ModernShop
{
    public class ModernShopTimerCellView : ModernShopBaseCellView
    {
        [SerializeField] private UIUpgradableResultSlot _slot;
        [SerializeField] private Text _timer;
        [Inject]
        private IDataService _dataService;
        [Inject] private ILocalization _localization;

        private float _updateTime;

        
        public void Set(string name, string description, Item item, int quantity, TypeRibbon typeRibbon, float width)
        {
            RectTransform rt = this.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
            _name.text = name;
            _slot.Set(item, quantity);
            _description.text = description;
            SetRibbon(typeRibbon);
        }

        private void Update()
        {
            // _updateTime starts at 0, so the first frame checks at once, and later checks come
            // every 0.5 seconds rather than every frame.
            if (_updateTime - Time.time < 0)
            {
                long endTimer = _dataService.GetLong("EndTimer.FreeDublons");
                // Both values are DateTime ticks. Example: 36,000,000,000 remaining ticks divided
                // by 10,000,000 ticks per second give 3600 seconds for the timer text.
                long remainingTicks = endTimer - DateTime.Now.Ticks;
                if (remainingTicks < 0)
                {
                    _timer.Deactivate();
                    _button.Activate();
                    _price.text = _localization.Get("Bank.Iap.Free").ToUpper();
                }
                else
                {
                    _timer.Activate();
                    _button.Deactivate();
                    _timer.text = TimeUtil.GetHMSFromSeconds(remainingTicks / TimeSpan.TicksPerSecond);
                }
                _updateTime = Time.time + 0.5f;
            }
        }
    }
}
