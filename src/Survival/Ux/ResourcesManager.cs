/*
 * Tracks depletion and regrowth of harvestable scene objects. Each ResourcesId registers itself.
 * Take finds, or on the first hit creates, a ResourceInstance keyed by the object's id. It counts
 * hits down when the use type matches, and at zero it empties the visual, puts the item yield into
 * the container and schedules a refresh. Step runs as an IStepable and, on every tenth call,
 * restores the visuals and health of instances whose refresh time has passed.
 */
using System.Collections.Generic;
using System.Linq;
using Containers.Controllers;
using Survival.Spreadsheets.Stepables;
using Things.Enums;
using Things.Models;
using UnityEngine;

namespace Survival.Ux
{
    public class ResourcesManager : IStepable
    {
        private readonly ResourcesDataBase _db;
        private readonly StackContainer _container;
        private readonly List<ResourcesId> _resourcesIds = new List<ResourcesId>();
        private readonly List<ResourceInstance> _instances = new List<ResourceInstance>();

        private int _step;

        public ResourcesManager(ResourcesDataBase db, StackContainer container)
        {
            _db = db;
            _container = container;
        }

        public void Register(ResourcesId resourcesId)
        {
            if (!_resourcesIds.Contains(resourcesId))
            {
                _resourcesIds.Add(resourcesId);
            }
        }

        public void Take(ResourcesId resourcesId, ThingUse use)
        {
            var instance = _instances.SingleOrDefault(x => x.Instance == resourcesId.Uid);
            var resource = _db.Find(resourcesId.Resource);

            if (instance == null)
            {
                instance = new ResourceInstance
                {
                    Instance = resourcesId.Uid,
                    Resource = resourcesId.Resource,
                    Health = Mathf.Max(resource.Health, 1)
                };
                _instances.Add(instance);
            }

            // Time below zero means available, so a depleted object ignores hits until Step sets
            // Time back to -1.
            if (instance.Time < 0 && resource.Types == use)
            {
                instance.Health--;
                if (instance.Health == 0)
                {
                    resourcesId.Empty();
                    instance.Time = Time.time + resource.Refresh;
                    // Random.Range with ints excludes the upper bound, hence Max + 1; with the
                    // defaults Min 1 and Max 4, the yield is 1 to 4 items.
                    _container.Put(new ThingType(resource.Item), Random.Range(resource.Min, resource.Max + 1));
                }
            }
        }


        public bool IsPaused { get { return false; } }

        public void Step()
        {
            // Increments first, then takes the modulo, so the scan runs on the 10th, 20th, 30th
            // call and so on.
            if ((_step += 1) % 10 == 0)
            {
                var time = Time.time;
                for (int i = 0, k = _instances.Count; i < k; i++)
                {
                    if (_instances[i].Time > -1 && _instances[i].Time < time)
                    {
                        _instances[i].Time = -1;
                        var resource = _db.Find(_instances[i].Resource);
                        // Single throws if no registered ResourcesId carries this id.
                        _resourcesIds.Single(x => x.Uid == _instances[i].Instance).Full();
                        _instances[i].Health = resource.Health;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mutable state for one object: Time is the Time.time at which it refills, or -1 while it is
    /// available.
    /// </summary>
    public class ResourceInstance
    {
        public string Instance;
        public string Resource;
        public int Health;
        public float Time = -1;
    }
}
