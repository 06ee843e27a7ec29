/*
 * Popup that shows one of several New Year info pages. Open stores a 1-based page number, Show
 * passes it to the view, and both of the view's callbacks close the popup through the back signal.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;

namespace DefaultNamespace.NewYear.InfoPop
{
    public class NewYearInfoWindowManager : AbstractWindowManager, IPopUp, IOpen<int>
    {
        private readonly NewYearInfoWindowView _view;
        private readonly OnBack _onBack;

        private int _index;

        public NewYearInfoWindowManager(NewYearInfoWindowView view,
            OnBack onBack) : base(view)
        {
            _view = view;
            _onBack = onBack;
        }

        public override void Show()
        {
            base.Show();
            // If Open has not run yet, the index is 0 and the view shows no page.
            _view.SetInfo(_index);
        }

        public override void Listen()
        {
            // The same close handler goes to both view callbacks, so either control just fires
            // back.
            _view.Listen(OnClose, OnClose);
        }

        private void OnClose()
        {
            _onBack.Fire();
        }

        public void Open(int value)
        {
            _index = value;
        }
    }
}
