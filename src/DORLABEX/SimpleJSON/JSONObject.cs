using System.Collections.Generic;
using System.Text;

namespace DORLABEX.SimpleJSON
{
    /// <summary>
    /// A flat JSON object of string values, written in the order the keys were first set.
    /// </summary>
    public class JSONObject
    {
        private readonly List<string> _keys = new List<string>();
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public string this[string key]
        {
            get { return _values.TryGetValue(key, out var value) ? value : null; }
            set
            {
                if (!_values.ContainsKey(key))
                {
                    _keys.Add(key);
                }
                _values[key] = value;
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder("{");
            for (var i = 0; i < _keys.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                Quote(sb, _keys[i]);
                sb.Append(':');
                var value = _values[_keys[i]];
                if (value == null)
                {
                    sb.Append("null");
                }
                else
                {
                    Quote(sb, value);
                }
            }
            return sb.Append('}').ToString();
        }

        private static void Quote(StringBuilder sb, string text)
        {
            sb.Append('"');
            foreach (var c in text)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
