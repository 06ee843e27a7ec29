using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using DefaultNamespace.ModernShop.ShopInCraft;
using Survival.Views.UIView;

namespace Survival.Windows
{
    /// <summary>
    /// Crafting window of the studied recipes with the shop inside crafting; opens on the tab it is
    /// given.
    /// </summary>
    public class CraftingStudiedManager : AbstractWindowManager, IOpen<CraftingStudiedManager.CraftOpenValue>
    {
        /// <summary>
        /// The tab to open and, if not empty, the recipe to select in it.
        /// </summary>
        public class CraftOpenValue
        {
            public readonly string Tab;
            public readonly string Recipe;

            public CraftOpenValue(string tab, string recipe)
            {
                Tab = tab;
                Recipe = recipe;
            }
        }

        private readonly UICraftingView _view;
        private readonly OnBack _onBack;
        private readonly ShopInCraftManager _shopInCraft;
        private CraftOpenValue _value;

        public CraftingStudiedManager(UICraftingView view, OnBack onBack, ShopInCraftManager shopInCraft) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _shopInCraft = shopInCraft;
        }

        public void Open(CraftOpenValue value)
        {
            _value = value;
        }

        public override void Show()
        {
            base.Show();
            _shopInCraft.CreateShop(_view.Shop);
            if (_value != null) {
                _view.Set(_value.Tab);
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
