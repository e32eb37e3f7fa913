using System;

namespace DORLABEX.Util
{
    /// <summary>
    /// Display name (and optional colour, e.g. "#00ff00") shown for a field or enum member in the
    /// editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class AkaAttribute : Attribute
    {
        public string name { get; private set; }
        public string color { get; private set; }

        public AkaAttribute(string name, string color = null)
        {
            this.name = name;
            this.color = color;
        }
    }
}
