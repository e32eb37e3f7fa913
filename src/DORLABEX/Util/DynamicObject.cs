using System.Collections.Generic;

namespace DORLABEX.Util
{
    /// <summary>
    /// A bag of named values passed as view open and close arguments.
    /// </summary>
    public class DynamicObject : IViewOpenArgs
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// Sets or replaces the value under key.
        /// </summary>
        public void Set(string key, object value)
        {
            _values[key] = value;
        }
    }
}
