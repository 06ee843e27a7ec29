using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Updated privacy terms: accept, or read more.
    /// </summary>
    public class UIPrivacyUpdateView : AbstractWindow
    {
        [SerializeField] private UISimpleButton _acceptButton;
        [SerializeField] private UISimpleButton _moreButton;

        public void Listen(Action onAccept, Action onMore)
        {
            // Unbinds earlier handlers first, so calling Listen again does not double them.
            Unlisten();
            _acceptButton.Listen(onAccept);
            _moreButton.Listen(onMore);
        }

        public override void Unlisten()
        {
            _acceptButton.Unlisten();
            _moreButton.Unlisten();
        }
    }
}
