/*
 * Caches assets loaded through Unity's Resources.Load in a static dictionary keyed by the path
 * string's hash code. Get returns the cached asset, or loads and caches it. Failed loads are
 * logged, return null and are not cached. Unload only drops the cache entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ResourceManager
{
    public static class ResourceLoader
    {
        private static readonly Dictionary<int, Object> _resources = new Dictionary<int, Object>();
        
        public static void Unload(string path)
        {
            if (_resources.Count == 0)
                return;

            // Uses the same hash key as Get, so a path is removed only if Get cached it.
            var key = path.GetHashCode();
            var resource = _resources.ContainsKey(key) ? _resources[key] : null;
            if (resource == null) return;
            _resources.Remove(key);
        }


        public static T Get<T>(string path) where T : Object
        {
            var key = path.GetHashCode();
            // The cached object is cast directly to T, so a path must be read with the type it was
            // first cached under.
            if (_resources.ContainsKey(key)) return (T) _resources[key];
            var resource = Load<T>(path);
            // A null result is not cached, so a later Get for the same path tries Resources.Load
            // again.
            if (resource != null) _resources.Add(key, resource);
            return resource;
        }


        private static T Load<T>(string path) where T : Object
        {
            var resource = Resources.Load<T>(path);
            if (resource != null) return resource;
            Debug.LogErrorFormat("[{0}] Get| Can't load from `{1}`", "ResourceLoader", path);
            return null;
        }
    }
}
