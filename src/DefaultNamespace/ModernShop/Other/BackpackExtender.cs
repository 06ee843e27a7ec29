/*
 * Grows the backpack storage to the next configured size. The current cell count goes to the
 * settings lookup under the "Backpack" key, and the resize is done by the containers factory.
 */
using Containers;
using Containers.Controllers;
using Zenject;

namespace DefaultNamespace.ModernShop.Other
{
    public class BackpackExtender
    {
        private readonly IStorage _inventory;
        private readonly ContainersFactory _containersFactory;
        private readonly ExtendableBackpackSettings _settings;

        public BackpackExtender([Inject(Id = "backpack")] IStorage inventory,
            ContainersFactory containersFactory,
            ExtendableBackpackSettings settings)
        {
            _inventory = inventory;
            _containersFactory = containersFactory;
            _settings = settings;
        }

        public void Extend()
        {
            // A result of 0 means no larger size is configured, so the backpack is left unchanged.
            var newSize = _settings.NextSize("Backpack", _inventory.Cells.Length);
            if (newSize == 0)
            {
                return;
            }
            
            _containersFactory.ResizeBackpack(newSize);
        }
    }
}
