using System.Collections.Generic;
using UnityEngine;

namespace DORLABEX.Cache
{
    /// <summary>
    /// Loads a resource through Resources once per path and keeps it; a destroyed entry is loaded
    /// again.
    /// </summary>
    public static class ResourcesCache
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static T GetOrLoad<T>(string path) where T : Object
        {
            if (_cache.TryGetValue(path, out var cached) && cached != null && cached is T hit)
            {
                return hit;
            }
            var loaded = Resources.Load<T>(path);
            _cache[path] = loaded;
            return loaded;
        }
    }
}
