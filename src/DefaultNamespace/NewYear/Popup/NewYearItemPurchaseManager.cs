using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Views.UIView;
using Things.Models;

namespace DefaultNamespace.NewYear.Popup
{
    /// <summary>
    /// Offers of the seasonal item: one button per entry of Data.Costs; pressing button i closes
    /// the popup and calls Data.OnButtons(i).
    /// </summary>
    public class NewYearItemPurchaseManager : AbstractWindowManager, IOpen<NewYearItemPurchaseManager.Data>, IPopUp
    {
        public class Data
        {
            /// <summary>
            /// Costs in the Android store's terms (dublons; "0" is paid by video).
            /// </summary>
            public bool Android;
            public string[] Costs;
            public List<Ingredient> Items;
            public Action<int> OnButtons;
        }

        private readonly UINewYearItemPurchaseView _view;
        private readonly OnBack _onBack;
        private Data _data;

        public NewYearItemPurchaseManager(UINewYearItemPurchaseView view, OnBack onBack) : base(view)
        {
            _view = view;
            _onBack = onBack;
        }

        public void Open(Data data)
        {
            _data = data;
            _view.Set(data.Costs, data.Items);
        }

        public override void Listen()
        {
            _view.Listen(OnButton, OnClose);
        }

        private void OnButton(int index)
        {
            var onButtons = _data.OnButtons;
            _onBack.Fire();
            onButtons(index);
        }

        private void OnClose()
        {
            _onBack.Fire();
        }
    }
}
