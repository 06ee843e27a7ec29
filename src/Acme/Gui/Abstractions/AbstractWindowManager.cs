using System;
using Acme.Gui.Interfaces;

namespace Acme.Gui.Abstractions
{
    /// <summary>
    /// Presenter of one window. WindowsController shows and listens it on open, and unlistens and
    /// hides it when it is closed or covered.
    /// </summary>
    public abstract class AbstractWindowManager
    {
        private readonly IWindow _view;

        protected AbstractWindowManager(IWindow view)
        {
            _view = view;
        }

        public virtual void Show()
        {
            _view.Show();
        }

        /// <summary>
        /// Hides the view, then runs onComplete.
        /// </summary>
        public virtual void Hide(Action onComplete)
        {
            _view.Hide();
            onComplete?.Invoke();
        }

        public virtual void Listen()
        {
        }

        /// <summary>
        /// Drops the view's button callbacks.
        /// </summary>
        public virtual void Unlisten()
        {
            var window = _view as AbstractWindow;
            if (window != null) {
                window.Unlisten();
            }
        }
    }
}
