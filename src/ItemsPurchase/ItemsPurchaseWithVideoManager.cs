using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Views.UIView;
using Things.Models;

namespace ItemsPurchase
{
    /// <summary>
    /// Offers the missing items for Cost coins or for a video. A button closes the popup first and
    /// then runs its action.
    /// </summary>
    public class ItemsPurchaseWithVideoManager : AbstractWindowManager, IOpen<ItemsPurchaseWithVideoManager.Data>, IPopUp
    {
        /// <summary>
        /// Every field is needed: Open reads Items, and a null action throws when its button is
        /// pressed.
        /// </summary>
        public class Data
        {
            public int Cost;
            public List<Ingredient> Items;
            public Action OnCoins;
            public Action OnVideo;
        }

        private readonly UIItemsPurchaseWithVideoView _view;
        private readonly OnBack _onBack;
        private Data _data;

        public ItemsPurchaseWithVideoManager(UIItemsPurchaseWithVideoView view, OnBack onBack) : base(view)
        {
            _view = view;
            _onBack = onBack;
        }

        public void Open(Data data)
        {
            _data = data;
            // Lists uids with their amounts, e.g. two ingredients as "a x3, b x2".
            var items = string.Join(", ", data.Items.Select(i => i.Item.Uid.Uid + " x" + i.Amount));
            _view.Set(items, data.Cost);
        }

        public override void Listen()
        {
            _view.Listen(OnCoins, OnVideo, OnClose);
        }

        private void OnCoins()
        {
            // Read before the popup closes, since a later Open replaces _data. The action itself
            // runs after closing.
            var onCoins = _data.OnCoins;
            _onBack.Fire();
            onCoins();
        }

        private void OnVideo()
        {
            var onVideo = _data.OnVideo;
            _onBack.Fire();
            onVideo();
        }

        private void OnClose()
        {
            _onBack.Fire();
        }
    }
}
