using System;
using System.Collections.Generic;
using UnityEngine;

namespace DORLABEX.Config
{
    /// <summary>
    /// Key/value settings shipped as the asset Resources/Config/LayeredConfig. Layers are read in
    /// order and a later layer's value overrides an earlier one's for the same key. Values are
    /// returned as stored; decoding is the caller's business.
    /// </summary>
    public class LayeredConfig : ScriptableObject
    {
        public const string ResourcePath = "Config/LayeredConfig";

        [Serializable]
        public class Entry
        {
            public string key;
            public string value;
        }

        [Serializable]
        public class Layer
        {
            public string name;
            public List<Entry> entries = new List<Entry>();
        }

        public List<Layer> layers = new List<Layer>();

        private static LayeredConfig _instance;
        private Dictionary<string, string> _values;

        public static LayeredConfig Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Resources.Load<LayeredConfig>(ResourcePath);
                }
                return _instance;
            }
        }

        /// <summary>
        /// The value under key, or null when no layer has it.
        /// </summary>
        public string Get(string key)
        {
            if (_values == null)
            {
                _values = new Dictionary<string, string>();
                foreach (var layer in layers)
                {
                    foreach (var entry in layer.entries)
                    {
                        _values[entry.key] = entry.value;
                    }
                }
            }
            return _values.TryGetValue(key, out var value) ? value : null;
        }
    }
}
