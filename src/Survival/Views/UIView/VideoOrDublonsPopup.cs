using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Pay with a video or with dublons; shows the dublon cost.
    /// </summary>
    public class VideoOrDublonsPopup : AbstractWindow
    {
        [SerializeField] private Text _cost;
        [SerializeField] private UISimpleButton _videoButton;
        [SerializeField] private UISimpleButton _dublonsButton;
        [SerializeField] private UISimpleButton _closeButton;

        public void Set(int dublonsCost)
        {
            // Only the dublon cost is shown; the video choice has none.
            _cost.text = dublonsCost.ToString();
        }

        public void Listen(Action onVideo, Action onDublons, Action onClose)
        {
            // Unbinding first keeps each button to the callback of the latest Listen.
            Unlisten();
            _videoButton.Listen(onVideo);
            _dublonsButton.Listen(onDublons);
            _closeButton.Listen(onClose);
        }

        public override void Unlisten()
        {
            _videoButton.Unlisten();
            _dublonsButton.Unlisten();
            _closeButton.Unlisten();
        }
    }
}
