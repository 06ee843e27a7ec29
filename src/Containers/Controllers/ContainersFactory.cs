using System.Collections.Generic;
using System.Linq;
using Containers.Models;
using Save.Models;
using Things.Models;

namespace Containers.Controllers
{
    /// <summary>
    /// Creates the named containers once ("Backpack", "Belt", "Equipment", chests...) and hands out
    /// the same storage under every view of it; saves them into the player record and loads them
    /// back.
    /// </summary>
    public class ContainersFactory
    {
        public const string Backpack = "Backpack";

        private readonly Items _items;
        private readonly SelectionManager _selection;
        /// <summary>
        /// There is one Storage per uid. The cell and stack views below wrap that same storage, so
        /// every view of a uid shares its cells.
        /// </summary>
        private readonly Dictionary<string, Storage> _storages = new Dictionary<string, Storage>();
        private readonly Dictionary<string, CellContainer> _cells = new Dictionary<string, CellContainer>();
        private readonly Dictionary<string, StackContainer> _stacks = new Dictionary<string, StackContainer>();

        public ContainersFactory(Items items, SelectionManager selection)
        {
            _items = items;
            _selection = selection;
        }

        public IEnumerable<Storage> Storages
        {
            get { return _storages.Values; }
        }

        /// <summary>
        /// The storage named by settings.Uid, created with settings.Size cells the first time.
        /// </summary>
        public Storage Container(Settings settings)
        {
            Storage storage;
            // Size counts only on creation. A later call with the same uid and another size
            // returns the storage unchanged.
            if (!_storages.TryGetValue(settings.Uid, out storage))
            {
                storage = new Storage(settings.Uid, settings.Size);
                _storages[settings.Uid] = storage;
            }
            return storage;
        }

        public CellContainer Cell(Settings settings)
        {
            CellContainer container;
            if (!_cells.TryGetValue(settings.Uid, out container))
            {
                container = new CellContainer(Container(settings), _items, _selection);
                _cells[settings.Uid] = container;
            }
            return container;
        }

        public StackContainer Stack(Settings settings)
        {
            StackContainer container;
            if (!_stacks.TryGetValue(settings.Uid, out container))
            {
                container = new StackContainer(Container(settings), _items);
                _stacks[settings.Uid] = container;
            }
            return container;
        }

        public void ResizeBackpack(int newSize)
        {
            // Resize is needed because Container keeps an existing backpack's size.
            Container(new Settings {Uid = Backpack, Size = newSize}).Resize(newSize);
        }

        /// <summary>
        /// Empties every container; the containers themselves stay, as views hold them.
        /// </summary>
        public void RemoveAllContainers()
        {
            foreach (var cell in _storages.Values.SelectMany(s => s.Cells))
            {
                cell.Clear();
            }
        }

        public void Save(PlayerJson player)
        {
            // These are three parallel arrays with one entry per cell. Load reads them by the
            // length of Things.
            player.Containers = _storages.Values.Select(s => new StorageJson
            {
                Uid = s.Uid,
                Things = s.Cells.Select(c => c.Thing != null ? c.Thing.Uid.Uid : string.Empty).ToArray(),
                Quantities = s.Cells.Select(c => c.Quantity).ToArray(),
                Used = s.Cells.Select(c => c.Used).ToArray()
            }).ToList();
        }

        /// <summary>
        /// Each saved container takes the saved size and content.
        /// </summary>
        public void Load(PlayerJson player)
        {
            // A save without a container list leaves every container untouched.
            if (player.Containers == null) return;
            foreach (var json in player.Containers)
            {
                var storage = Container(new Settings {Uid = json.Uid, Size = json.Things.Length});
                // The saved length wins over the size the storage already had. Containers absent
                // from the save keep their contents.
                storage.Resize(json.Things.Length);
                for (var i = 0; i < json.Things.Length; i++)
                {
                    if (string.IsNullOrEmpty(json.Things[i]))
                    {
                        storage.Cells[i].Clear();
                        continue;
                    }
                    // Quantities and Used must be at least as long as Things, or this indexing
                    // throws.
                    storage.Cells[i].Set(_items.Get(json.Things[i]), json.Quantities[i], json.Used[i]);
                }
            }
        }
    }
}
