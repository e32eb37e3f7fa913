/*
 * Wraps one AES-encrypted ES3File at a given path and password: the constructor opens it, and if
 * that throws, deletes the file and opens a fresh empty one. Set, Remove and Clear act on the
 * ES3File, and Flush writes them to disk through Sync until DeleteFile has been called. The
 * getters differ on errors: a missing key gives a fallback, false or an exception, while other
 * load errors are swallowed only when suppressTypeError was passed. The generic key overloads turn
 * integer or string keys into the string keys ES3 uses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ES3Types;

namespace DORLABEX.Saving
{
    public class SaveAdapter
    {
        /// <summary>
        /// Static, so ES3.Init runs only for the first adapter created, not for each instance.
        /// </summary>
        static bool _typesInited;

        static void InitTypes()
        {
            if (_typesInited)
            {
                return;
            }

            ES3.Init();

            _typesInited = true;
        }

        ES3File _esFile;

        public SaveAdapter(string path, string password, bool suppressTypeError)
        {
            InitTypes();

            _suppressTypeError = suppressTypeError;

            var settings = new ES3Settings(path, ES3.EncryptionType.AES, password)
            {
                prettyPrint = false,
            };

            // Any exception on opening discards the saved data, so the constructor still yields a
            // usable, empty file.
            try
            {
                _esFile = new ES3File(settings, true);
            }
            catch
            {
                Debug.LogWarningFormat("Load sav failed.");

                ES3.DeleteFile(settings);
                _esFile = new ES3File(settings, true);
            }
        }

        /// <summary>
        /// Set only by DeleteFile; Flush checks it.
        /// </summary>
        bool _deleted;
        bool _suppressTypeError;

        /// <summary>
        /// 显示写文件
        /// </summary>
        public void Flush()
        {
            // Without this check, a Flush after DeleteFile would write the cleared cache back to
            // the same path.
            if (!_deleted)
            {
                _esFile.Sync();
            }
        }

        public void Set<T>(string key, T value) => _esFile.Save(key, value);

        /// <summary>
        /// A missing key gives the fallback without throwing; other exceptions also give the
        /// fallback only when _suppressTypeError is set.
        /// </summary>
        public T Get<T>(string key, T fallback)
        {
            try
            {
                return _esFile.Load<T>(key, fallback);
            }
            catch (Exception ex)
            {
                if (_suppressTypeError)
                {
                    return fallback;
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// A missing key returns false whatever the flag is; any other exception returns false with
        /// value default only when suppressed, and is rethrown otherwise.
        /// </summary>
        public bool TryGet<T>(string key, out T value)
        {
            try
            {
                value = _esFile.Load<T>(key);
                return true;
            }
            catch (KeyNotFoundException)
            {

            }
            catch (Exception ex)
            {
                if (!_suppressTypeError)
                {
                    throw ex;
                }
            }

            value = default;
            return false;
        }

        /// <summary>
        /// Unlike TryGet, a missing key is always rethrown; other load errors give default(T) when
        /// suppressed.
        /// </summary>
        public T Get<T>(string key)
        {
            try
            {
                return _esFile.Load<T>(key);
            }
            catch (KeyNotFoundException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                if (_suppressTypeError)
                {
                    return default;
                }
                else
                {
                    throw ex;
                }
            }
        }

        public void Remove(string key) => _esFile.DeleteKey(key);

        /// <summary>
        /// Enums are rejected first because their TypeCode is that of their underlying integer and
        /// would pass the range test. The range Int16..UInt64 admits short, ushort, int, uint, long
        /// and ulong but not byte or sbyte, so an int key 42 becomes "42". Strings pass unchanged,
        /// and other types throw.
        /// </summary>
        string GetInternalKey<T>(T key)
        {
            Type type = typeof(T);

            if (type.IsValueType)
            {
                if (type.IsEnum)
                {
                    throw new Exception($"Enum key not support! [{type}]");
                }
                else
                {
                    TypeCode typeCode = Type.GetTypeCode(type);

                    if (typeCode >= TypeCode.Int16 && typeCode <= TypeCode.UInt64)
                    {
                        return key.ToString();
                    }
                    else
                    {
                        throw new Exception($"Invalid key type! [{type}]");
                    }
                }
            }
            else
            {
                if (type == typeof(string))
                {
                    return key as string;
                }
                else
                {
                    throw new Exception($"Unsupport key type! [{type}]");
                }
            }
        }

        public void Remove<T>(T key) => Remove(GetInternalKey(key));

        public bool HasKey(string key) => _esFile.KeyExists(key);

        public bool HasKey<T>(T key) => HasKey(GetInternalKey(key));

        public void Clear() => _esFile.Clear();

        /// <summary>
        /// _deleted is set before anything else so later Flush calls skip Sync. The cache is
        /// cleared, and then the file is removed with the settings it was opened with.
        /// </summary>
        public void DeleteFile()
        {
            _deleted = true;

            _esFile.Clear();

            ES3.DeleteFile(_esFile.settings);
        }
    }
}
