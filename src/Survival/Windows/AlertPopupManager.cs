using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Survival.Views.UIView;

namespace Survival.Windows
{
    /// <summary>
    /// Popup with a message opened by its localization key; either button goes back.
    /// </summary>
    public class AlertPopupManager : AbstractWindowManager, IOpen<string>, IPopUp
    {
        private readonly UIPopupWindow1Button _view;
        private readonly OnBack _onBack;
        private readonly LocalizationManager _localization;

        /// <summary>
        /// The public constructor takes the alert view. The protected one lets a subclass pass any
        /// one-button popup view.
        /// </summary>
        public AlertPopupManager(UIAlertPopupView view, OnBack onBack, LocalizationManager localization)
            : this((UIPopupWindow1Button) view, onBack, localization)
        {
        }

        protected AlertPopupManager(UIPopupWindow1Button view, OnBack onBack, LocalizationManager localization)
            : base(view)
        {
            _view = view;
            _onBack = onBack;
            _localization = localization;
        }

        /// <summary>
        /// Shows the key's text.
        /// </summary>
        public void Open(string key)
        {
            // The text is looked up when the popup opens, in the language current at that moment.
            _view.SetText(_localization.Get(key));
        }

        public override void Listen()
        {
            // Both buttons only go back.
            _view.Listen(OnClose, OnClose);
        }

        private void OnClose()
        {
            _onBack.Fire();
        }
    }
}
