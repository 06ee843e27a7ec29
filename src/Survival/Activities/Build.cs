using Construct.Controllers;
using Construct.Model;
using Containers.Controllers;
using Containers.Models.Storage;
using LoadLevelManager.Signals;
using Survival.Interfaces;
using Survival.Windows.Panels;
using Things.Enums;
using Things.Models;
using Zenject;

namespace Survival.Activities
{
    /// <summary>
    /// Builds the station chosen on the belt (FindConstructionPlace) on the raft's free spot and
    /// takes it from the belt, while the belt still holds it selected.
    /// </summary>
    public class Build : IActivityNonThing
    {
        private readonly Builder _builder;
        private readonly Constructions _constructions;
        private readonly HudBeltManager _beltManager;
        private readonly StackContainer _belt;
        private Construction _construction;

        public Build(Builder builder, Constructions constructions, HudBeltManager beltManager,
            [Inject(Id = "Belt")] StackContainer belt, FindConstructionPlace findPlace)
        {
            _builder = builder;
            _constructions = constructions;
            _beltManager = beltManager;
            _belt = belt;
            findPlace.Listen(OnFindPlace);
        }

        public ThingUse Type { get { return ThingUse.NonThing; } }
        public string Icon { get { return "function_icon_build"; } }
        public int Priority { get { return 600; } }

        private void OnFindPlace(string uid)
        {
            // Only a name found among Stations sets a pending station. Any other uid clears it, so
            // a place found for something else turns the action off.
            _construction = _constructions.Stations.Exists(s => s.Name == uid) ? _constructions.Find(uid) : null;
        }

        public bool Check()
        {
            // Switching the belt to another item turns the action off but keeps the pending
            // station.
            return _construction != null && _beltManager.GetSelectedItem() == _construction.Uid;
        }

        public void Act(Item item = null)
        {
            _builder.Build(_construction);
            _belt.Remove(new ThingType(_construction.Uid), 1);
            // Cleared so Check stays false until the next FindConstructionPlace.
            _construction = null;
        }

        public bool IsUse()
        {
            return false;
        }

        public void Disable()
        {
            // do nothing
        }

        public void Step()
        {
            // do nothing
        }
    }
}
