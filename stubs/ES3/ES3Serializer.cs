// Stand-in for Easy Save 3's serializer and encryption (ES3Internal); not the real plug-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using ES3Types;

/// <summary>
/// JSON node form of values: user types (ES3UserType_*) first; primitives, enums (by name),
/// DateTime (round-trip text), arrays, lists; any other type field by field (serialized fields
/// and public get/set properties).
/// </summary>
internal static class ES3Serializer
{
    static readonly JsonSerializerOptions s_Opts = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
    static Dictionary<Type, ES3Type> s_Types;

    internal static void Init()
    {
        var types = new Dictionary<Type, ES3Type>();
        // Only classes named ES3UserType_* are registered, so ES3Type_int and any other built-in
        // type class is never looked up; Easy Save 3 also uses its own built-in types, e.g. for
        // Unity vectors and colours, which here go through the other cases in Write and Read.
        var found = AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
            .Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(ES3Type).IsAssignableFrom(t) && t.Name.StartsWith("ES3UserType_") && t.GetConstructor(Type.EmptyTypes) != null)
            .OrderBy(t => typeof(ES3ArrayType).IsAssignableFrom(t) ? 1 : 0).ThenBy(t => t.FullName, StringComparer.Ordinal);
        foreach (var t in found)
        {
            var es3Type = (ES3Type)Activator.CreateInstance(t);
            if (!types.TryGetValue(es3Type.type, out var old) || old.priority < es3Type.priority)
            {
                types[es3Type.type] = es3Type;
            }
        }
        s_Types = types;
    }

    static ES3Type UserType(Type t)
    {
        if (s_Types == null)
        {
            Init();
        }
        return s_Types.TryGetValue(t, out var es3Type) ? es3Type : null;
    }

    static bool IsPrimitive(Type t) => t.IsPrimitive || t == typeof(string) || t == typeof(decimal);

    static IEnumerable<MemberInfo> Members(Type t)
    {
        var list = new List<MemberInfo>();
        for (var cur = t; cur != null && cur != typeof(object) && cur != typeof(ValueType); cur = cur.BaseType)
        {
            foreach (var f in cur.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                bool serialized = f.IsPublic || f.GetCustomAttributes(false).Any(a => a.GetType().Name == "SerializeField");
                if (serialized && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.Name.Contains('<'))
                {
                    list.Add(f);
                }
            }
            foreach (var p in cur.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.SetMethod.IsPublic)
                {
                    list.Add(p);
                }
            }
        }
        return list;
    }

    static Type MemberType(MemberInfo m) => m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;

    internal static JsonNode Write(object value)
    {
        if (value == null)
        {
            return null;
        }
        var t = value.GetType();
        var userType = UserType(t);
        if (userType != null)
        {
            return userType.Write(value);
        }
        if (IsPrimitive(t))
        {
            return JsonSerializer.SerializeToNode(value, t, s_Opts);
        }
        if (t.IsEnum)
        {
            return JsonValue.Create(value.ToString());
        }
        if (t == typeof(DateTime))
        {
            return JsonValue.Create(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
        }
        // HashSet, Queue and Stack are not IList, so they fall through to the field-by-field case
        // below, while Easy Save 3 stores such collections as collections.
        if (value is IList list)
        {
            var arr = new JsonArray();
            foreach (object item in list)
            {
                arr.Add(Write(item));
            }
            return arr;
        }
        // Dictionaries and UnityEngine.Object values throw here, though Easy Save 3 itself can
        // save both.
        if (value is UnityEngine.Object || value is Delegate || value is IDictionary)
        {
            throw new NotSupportedException("ES3 stand-in cannot save " + t);
        }
        var obj = new JsonObject();
        foreach (var m in Members(t))
        {
            obj[m.Name] = Write(m is FieldInfo f ? f.GetValue(value) : ((PropertyInfo)m).GetValue(value));
        }
        return obj;
    }

    internal static object Read(JsonNode node, Type t)
    {
        if (node == null)
        {
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }
        var userType = UserType(t);
        if (userType != null)
        {
            return userType.Read(node);
        }
        if (IsPrimitive(t))
        {
            return node.Deserialize(t, s_Opts);
        }
        if (t.IsEnum)
        {
            return Enum.Parse(t, node.GetValue<string>());
        }
        if (t == typeof(DateTime))
        {
            return DateTime.Parse(node.GetValue<string>(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
        if (t.IsArray)
        {
            var src = node.AsArray();
            var arr = Array.CreateInstance(t.GetElementType(), src.Count);
            for (int i = 0; i < src.Count; i++)
            {
                arr.SetValue(Read(src[i], t.GetElementType()), i);
            }
            return arr;
        }
        if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType)
        {
            var list = (IList)Activator.CreateInstance(t);
            foreach (var item in node.AsArray())
            {
                list.Add(Read(item, t.GetGenericArguments()[0]));
            }
            return list;
        }
        var obj = node as JsonObject ?? throw new FormatException("Expected an object for " + t);
        object result = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        foreach (var m in Members(t))
        {
            if (obj.TryGetPropertyValue(m.Name, out var child))
            {
                object v = Read(child, MemberType(m));
                if (m is FieldInfo f)
                {
                    f.SetValue(result, v);
                }
                else
                {
                    ((PropertyInfo)m).SetValue(result, v);
                }
            }
        }
        return result;
    }

    internal static Type FindType(string name)
    {
        var t = Type.GetType(name);
        if (t != null)
        {
            return t;
        }
        foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
        {
            t = a.GetType(name);
            if (t != null)
            {
                return t;
            }
        }
        throw new TypeLoadException("ES3: unknown saved type " + name);
    }

    // File layout with AES: 16-byte salt, 16-byte IV, then the AES-CBC cipher text of the UTF-8 JSON.
    static byte[] Key(string password, byte[] salt) => Rfc2898DeriveBytes.Pbkdf2(password ?? "", salt, 10000, HashAlgorithmName.SHA256, 32);

    internal static byte[] Encrypt(byte[] plain, string password)
    {
        byte[] salt = RandomNumberGenerator.GetBytes(16);
        using var aes = Aes.Create();
        aes.Key = Key(password, salt);
        aes.GenerateIV();
        byte[] cipher = aes.EncryptCbc(plain, aes.IV);
        return salt.Concat(aes.IV).Concat(cipher).ToArray();
    }

    internal static byte[] Decrypt(byte[] data, string password)
    {
        if (data.Length < 48 || data.Length % 16 != 0)
        {
            throw new CryptographicException("ES3: file is not an encrypted save");
        }
        using var aes = Aes.Create();
        aes.Key = Key(password, data[..16]);
        return aes.DecryptCbc(data[32..], data[16..32]);
    }

    internal static string ToText(JsonNode node, bool pretty) => node.ToJsonString(new JsonSerializerOptions { WriteIndented = pretty });

    internal static byte[] Utf8(string text) => Encoding.UTF8.GetBytes(text);
}
