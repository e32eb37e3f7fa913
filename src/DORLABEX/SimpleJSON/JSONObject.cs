using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace DORLABEX.SimpleJSON
{
    /// <summary>
    /// A flat JSON object of string values, written in the order the keys were first set.
    /// </summary>
    public class JSONObject
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public string this[string key]
        {
            set { _values[key] = value; }
        }

        public override string ToString()
        {
            return JsonSerializer.Serialize(_values, Options);
        }
    }
}
