using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Views.UIView;

namespace Survival.Windows
{
    /// <summary>
    /// Crafting window of an upgradable station, opened for the station in Data.
    /// </summary>
    public class CraftUpgradableManager : AbstractWindowManager, IOpen<CraftUpgradableManager.Data>
    {
        public class Data
        {
            public string StationUid;
        }

        private readonly UICraftUpgradableView _view;
        private readonly OnBack _onBack;
        private Data _data;

        public CraftUpgradableManager(UICraftUpgradableView view, OnBack onBack) : base(view)
        {
            _view = view;
            _onBack = onBack;
        }

        public void Open(Data data)
        {
            // Open only stores the station; the view is filled on Show, so Open must come first.
            _data = data;
        }

        public override void Show()
        {
            base.Show();
            // Without a prior Open, the view keeps whatever it showed last.
            if (_data != null) {
                _view.Set(_data.StationUid);
            }
        }

        public override void Listen()
        {
            _view.Listen(OnClose);
        }

        private void OnClose()
        {
            _onBack.Fire();
        }
    }
}
