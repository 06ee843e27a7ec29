/*
 * Fills a wide shop cell. The width argument becomes the RectTransform width and the height is
 * kept. Name, price, icon, description and ribbon are set, then the items go into the slots in
 * order.
 */
using System.Collections.Generic;
using Other.UISupport;
using Survival.Views.HintStatus;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DefaultNamespace.ModernShop
{
    public class ModernShopBigCellView : ModernShopBaseCellView
    {
        [SerializeField] private Image _icon;
        [SerializeField] private UIUpgradableResultSlot[] _slots;

        [Inject] private DiContainer _di;

        public void Set(string name, string description, List<Item> items, List<int> quantity, string price,
            string icon, TypeRibbon typeRibbon, bool isCraft, float width = 0)
        {
            var rectTransform = GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
            _name.text = name;
            _price.text = price;
            UISupport.SetSprite(_icon, icon);
            _description.text = description;
            SetRibbon(typeRibbon);
            // Slots past items.Count are hidden, so quantity needs at least as many entries as
            // items. For example, 2 items and 4 slots fill slots 0 and 1 and hide slots 2 and 3.
            for (var i = 0; i < _slots.Length; i++)
            {
                if (i < items.Count)
                {
                    _slots[i].Set(items[i], quantity[i]);
                    _slots[i].gameObject.SetActive(true);
                    if (isCraft) continue;
                    // Outside craft mode, each filled slot gets a hint for the item's uid, placed
                    // to its left. The hint is injected through the container by hand because it
                    // is added at runtime.
                    var hint = _slots[i].gameObject.AddComponent<HintStatusComponent>();
                    hint.Set(items[i].Uid.Uid, _slots[i].transform, new Vector3(-45, 0, 0),
                        HintStatusManager.HintDirection.Left);
                    _di.Inject(hint);
                }
                else
                {
                    _slots[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
