using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Offer to buy missing items for coins or for a video.
    /// </summary>
    public class UIItemsPurchaseWithVideoView : AbstractWindow
    {
        [SerializeField] private Text _items;
        [SerializeField] private Text _cost;
        [SerializeField] private UISimpleButton _coinsButton;
        [SerializeField] private UISimpleButton _videoButton;
        [SerializeField] private UISimpleButton _closeButton;

        public void Set(string items, int cost)
        {
            // The item list arrives already formatted; only the cost is turned into text here.
            _items.text = items;
            _cost.text = cost.ToString();
        }

        public void Listen(Action onCoins, Action onVideo, Action onClose)
        {
            // Unbinds any earlier handlers before binding, so each button fires one callback.
            Unlisten();
            _coinsButton.Listen(onCoins);
            _videoButton.Listen(onVideo);
            _closeButton.Listen(onClose);
        }

        public override void Unlisten()
        {
            _coinsButton.Unlisten();
            _videoButton.Unlisten();
            _closeButton.Unlisten();
        }
    }
}
