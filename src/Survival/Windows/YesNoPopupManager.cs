using System;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Survival.Views.UIView;

namespace Survival.Windows
{
    /// <summary>
    /// Asks the question named by Data.Uid; yes goes back and then runs Data.OnYes, no goes back.
    /// </summary>
    public class YesNoPopupManager : AbstractWindowManager, IOpen<YesNoPopupManager.Data>, IPopUp
    {
        public class Data
        {
            /// <summary>
            /// Localization key of the question.
            /// </summary>
            public string Uid;
            public Action OnYes;
        }

        private readonly UIYesNoPopupView _view;
        private readonly OnBack _onBack;
        private readonly LocalizationManager _localization;
        private Data _data;

        public YesNoPopupManager(UIYesNoPopupView view, OnBack onBack, LocalizationManager localization)
            : base(view)
        {
            _view = view;
            _onBack = onBack;
            _localization = localization;
        }

        public void Open(Data data)
        {
            _data = data;
            _view.SetText(_localization.Get(data.Uid));
        }

        public override void Listen()
        {
            _view.Listen(OnYes, OnNo);
        }

        /// <summary>
        /// The popup closes first, so a window that OnYes opens is not the one closed.
        /// </summary>
        private void OnYes()
        {
            var onYes = _data.OnYes;
            _onBack.Fire();
            onYes?.Invoke();
        }

        private void OnNo()
        {
            _onBack.Fire();
        }
    }
}
