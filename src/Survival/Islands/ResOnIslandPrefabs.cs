using System.Collections.Generic;
using Containers.Controllers;
using Installers;
using Survival.Islands.ResOnIsland.Model;
using Survival.Views;
using UnityEngine;

namespace Survival.Islands
{
    /// <summary>
    /// The prefabs of island resources, one per kind, named after the kind. Each is built the first
    /// time it is asked for (a box collider on the "ResOnIsland" layer, its depleted look and its hit
    /// spark, under an inactive holder) and counted per spawn; Dispose releases one spawn and drops
    /// the prefab when none is left.
    /// </summary>
    public class ResOnIslandPrefabs
    {
        private readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private readonly Dictionary<string, int> _uses = new Dictionary<string, int>();
        private GameObject _holder;

        public GameObject GetPrefab(ResType type)
        {
            string name = type.ToString();
            if (!_prefabs.TryGetValue(name, out GameObject prefab) || prefab == null)
            {
                prefab = Build(name);
                _prefabs[name] = prefab;
                _uses[name] = 0;
            }

            _uses[name]++;
            return prefab;
        }

        public void Dispose(string name)
        {
            if (!_uses.TryGetValue(name, out int uses))
            {
                return;
            }

            if (--uses > 0)
            {
                _uses[name] = uses;
                return;
            }

            _uses.Remove(name);
            if (_prefabs.TryGetValue(name, out GameObject prefab))
            {
                _prefabs.Remove(name);
                Object.Destroy(prefab);
            }
        }

        private GameObject Build(string name)
        {
            if (_holder == null)
            {
                // The holder stays inactive, so prefabs take no part in the scene; their clones are
                // active under their places.
                _holder = new GameObject("ResOnIslandPrefabs");
                _holder.SetActive(false);
            }

            var prefab = Prefabs.View<ResChangerView>(name, true).gameObject;
            prefab.transform.SetParent(_holder.transform, false);
            prefab.layer = LayerMask.NameToLayer("ResOnIsland");
            prefab.AddComponent<BoxCollider>();
            Prefabs.View<Spark>("Spark", true).transform.SetParent(prefab.transform, false);
            return prefab;
        }
    }
}
