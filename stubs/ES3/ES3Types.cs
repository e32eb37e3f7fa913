// Stand-in for Easy Save 3's type system (ES3Types / ES3Internal); not the real plug-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace ES3Internal
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ES3PropertiesAttribute : Attribute
    {
        public readonly string[] members;

        public ES3PropertiesAttribute(params string[] members)
        {
            this.members = members;
        }
    }
}

namespace ES3Types
{
    /// <summary>Serializes one type to a JSON node and back.</summary>
    public abstract class ES3Type
    {
        public Type type;
        public int priority = 0;

        protected ES3Type(Type type)
        {
            this.type = type;
        }

        internal abstract JsonNode Write(object obj);
        internal abstract object Read(JsonNode node);
    }

    public abstract class ES3ObjectType : ES3Type
    {
        protected ES3ObjectType(Type type) : base(type) { }

        protected abstract void WriteObject(object obj, ES3Writer writer);
        protected abstract void ReadObject<T>(ES3Reader reader, object obj);
        protected abstract object ReadObject<T>(ES3Reader reader);

        internal override JsonNode Write(object obj)
        {
            var writer = new ES3Writer();
            WriteObject(obj, writer);
            return writer.node;
        }

        internal override object Read(JsonNode node)
        {
            return ReadObject<object>(new ES3Reader(node as JsonObject ?? throw new FormatException("Expected an object for " + type)));
        }
    }

    public class ES3ArrayType : ES3Type
    {
        readonly ES3Type _element;

        public ES3ArrayType(Type type, ES3Type elementType) : base(type)
        {
            _element = elementType;
        }

        internal override JsonNode Write(object obj)
        {
            var arr = new JsonArray();
            foreach (object item in (Array)obj)
            {
                arr.Add(item == null ? null : _element.Write(item));
            }
            return arr;
        }

        internal override object Read(JsonNode node)
        {
            var src = node.AsArray();
            var result = Array.CreateInstance(type.GetElementType(), src.Count);
            for (int i = 0; i < src.Count; i++)
            {
                result.SetValue(src[i] == null ? null : _element.Read(src[i]), i);
            }
            return result;
        }
    }

    public class ES3Type_int : ES3Type
    {
        public static ES3Type Instance = new ES3Type_int();

        public ES3Type_int() : base(typeof(int)) { }

        internal override JsonNode Write(object obj) => ES3Serializer.Write(obj);
        internal override object Read(JsonNode node) => ES3Serializer.Read(node, typeof(int));
    }
}

/// <summary>Collects the properties a user type writes for one object.</summary>
public class ES3Writer
{
    internal readonly JsonObject node = new JsonObject();

    public void WriteProperty(string name, object value, ES3Types.ES3Type type)
    {
        node[name] = value == null ? null : type.Write(value);
    }
}

/// <summary>Walks the properties of one stored object for a user type.</summary>
public class ES3Reader
{
    readonly JsonObject _node;
    JsonNode _current;

    internal ES3Reader(JsonObject node)
    {
        _node = node;
    }

    public IEnumerable<string> Properties
    {
        get
        {
            foreach (var kv in _node.ToList())
            {
                _current = kv.Value;
                yield return kv.Key;
            }
            _current = null;
        }
    }

    public T Read<T>(ES3Types.ES3Type type)
    {
        return _current == null ? default : (T)type.Read(_current);
    }

    /// <summary>
    /// Does nothing here because Properties already moves to the next stored value on each step;
    /// Easy Save 3's reader instead reads past the current value.
    /// </summary>
    public void Skip() { }
}
