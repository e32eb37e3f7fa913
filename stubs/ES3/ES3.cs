// Stand-in for Easy Save 3's ES3, ES3Settings and ES3File; not the real plug-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json.Nodes;

public static class ES3
{
    public enum EncryptionType { None, AES }

    /// <summary>Registers the ES3UserType_* classes of the loaded assemblies (their constructors set Instance).</summary>
    public static void Init()
    {
        ES3Serializer.Init();
    }

    public static void DeleteFile(ES3Settings settings)
    {
        if (File.Exists(settings.FullPath))
        {
            File.Delete(settings.FullPath);
        }
    }
}

public class ES3Settings
{
    public string path;
    public ES3.EncryptionType encryptionType;
    public string encryptionPassword;
    public bool prettyPrint = true;

    public ES3Settings(string path, ES3.EncryptionType encryptionType, string password)
    {
        this.path = path;
        this.encryptionType = encryptionType;
        encryptionPassword = password;
    }

    /// <summary>A relative path is under Application.persistentDataPath.</summary>
    internal string FullPath => Path.IsPathRooted(path) ? path : Path.Combine(UnityEngine.Application.persistentDataPath, path);
}

/// <summary>
/// In-memory key -> (type, value) cache of one save file. Values are serialized when saved and
/// rebuilt on each load; Sync writes the whole cache (AES-encrypted when the settings say so).
/// </summary>
public class ES3File
{
    public ES3Settings settings;
    readonly Dictionary<string, (string type, JsonNode value)> _cache = new Dictionary<string, (string, JsonNode)>();

    public ES3File(ES3Settings settings, bool syncWithFile)
    {
        this.settings = settings;
        if (!syncWithFile || !File.Exists(settings.FullPath))
        {
            return;
        }
        byte[] data = File.ReadAllBytes(settings.FullPath);
        if (settings.encryptionType == ES3.EncryptionType.AES)
        {
            data = ES3Serializer.Decrypt(data, settings.encryptionPassword);
        }
        var root = JsonNode.Parse(Encoding.UTF8.GetString(data)).AsObject();
        foreach (var kv in root)
        {
            var entry = kv.Value.AsObject();
            _cache[kv.Key] = (entry["type"].GetValue<string>(), entry["value"]?.DeepClone());
        }
    }

    public void Save<T>(string key, T value)
    {
        Type t = value == null ? typeof(T) : value.GetType();
        _cache[key] = (t.FullName, ES3Serializer.Write(value));
    }

    public T Load<T>(string key)
    {
        if (!_cache.TryGetValue(key, out var entry))
        {
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in " + settings.path);
        }
        Type stored = ES3Serializer.FindType(entry.type);
        if (!typeof(T).IsAssignableFrom(stored))
        {
            throw new InvalidCastException("Key \"" + key + "\" holds a " + stored + ", not a " + typeof(T));
        }
        return (T)ES3Serializer.Read(entry.value, stored);
    }

    public T Load<T>(string key, T defaultValue)
    {
        return _cache.ContainsKey(key) ? Load<T>(key) : defaultValue;
    }

    public bool KeyExists(string key) => _cache.ContainsKey(key);

    public void DeleteKey(string key) => _cache.Remove(key);

    public void Clear() => _cache.Clear();

    public void Sync()
    {
        var root = new JsonObject();
        foreach (var kv in _cache)
        {
            root[kv.Key] = new JsonObject { ["type"] = kv.Value.type, ["value"] = kv.Value.value?.DeepClone() };
        }
        byte[] data = ES3Serializer.Utf8(ES3Serializer.ToText(root, settings.prettyPrint));
        if (settings.encryptionType == ES3.EncryptionType.AES)
        {
            data = ES3Serializer.Encrypt(data, settings.encryptionPassword);
        }
        string dir = Path.GetDirectoryName(settings.FullPath);
        if (!string.IsNullOrEmpty(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllBytes(settings.FullPath, data);
    }
}
