/*
 * Static message hub keyed by DataEventType: each key owns one UnityEvent whose arity and argument
 * types are fixed by whichever AddListener or Broadcast first creates it, and optionally one
 * cached payload holding the last cached broadcast. Broadcast invokes the event and then, if
 * asked, stores the arguments; AddListener with isUpdateData replays that cache to the new
 * listener only. Both dictionaries are static, so every instance shares them, and only
 * RemoveListeners and DeleteDataCache empty them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Mowing.Msg
{
	public class MsgCenter : MonoBehaviour
	{
		/// <summary>
		/// Stored as UnityEventBase so one dictionary holds every arity; readers cast back with as,
		/// which gives null when the stored type differs.
		/// </summary>
		static Dictionary<DataEventType, UnityEventBase> eventCache = new Dictionary<DataEventType, UnityEventBase>();
		static Dictionary<DataEventType, Cache> dataCache = new Dictionary<DataEventType, Cache>();

		/// <summary>
		/// Non-generic base lets dataCache hold payload holders of any arity.
		/// </summary>
		public class Cache { }
		public class Cache<T> : Cache
		{
			public T data1 = default(T);
		}
		public class Cache<T, K> : Cache
		{
			public T data1 = default(T);
			public K data2 = default(K);
		}
		public class Cache<T, K, V> : Cache
		{
			public T data1 = default(T);
			public K data2 = default(K);
			public V data3 = default(V);
		}

		#region 多参数监听事件
		public static void AddListener<T>(DataEventType key, UnityAction<T> onCall, bool isUpdateData = false)
		{
			UnityEvent<T> unityEvent = null;
			if (eventCache.ContainsKey(key))
			{
				// Each key must keep the same type arguments everywhere: a mismatch makes this
				// cast return null and the AddListener below throw NullReferenceException.
				unityEvent = eventCache[key] as UnityEvent<T>;
			}
			else
			{
				unityEvent = new UnityEvent<T>();
				eventCache.Add(key, unityEvent);
			}

			unityEvent.AddListener(onCall);

			// Replay comes after subscribing and reaches only this listener; with no cache for the
			// key nothing is sent.
			if (isUpdateData && dataCache.ContainsKey(key))
			{
				Cache<T> cache = dataCache[key] as Cache<T>;
				// The null check covers only the handler; the cached holder must have the same
				// type arguments or the cast yields null.
				onCall?.Invoke(cache.data1);
			}
		}

		public static void AddListener<T, K>(DataEventType key, UnityAction<T, K> onCall, bool isUpdateData = false)
		{
			UnityEvent<T, K> unityEvent = null;
			if (eventCache.ContainsKey(key))
			{
				unityEvent = eventCache[key] as UnityEvent<T, K>;
			}
			else
			{
				unityEvent = new UnityEvent<T, K>();
				eventCache.Add(key, unityEvent);
			}

			unityEvent.AddListener(onCall);

			if (isUpdateData && dataCache.ContainsKey(key))
			{
				Cache<T, K> cache = dataCache[key] as Cache<T, K>;
				onCall?.Invoke(cache.data1, cache.data2);
			}
		}

		public static void AddListener<T, K, V>(DataEventType key, UnityAction<T, K, V> onCall, bool isUpdateData = false)
		{
			UnityEvent<T, K, V> unityEvent = null;
			if (eventCache.ContainsKey(key))
			{
				unityEvent = eventCache[key] as UnityEvent<T, K, V>;
			}
			else
			{
				unityEvent = new UnityEvent<T, K, V>();
				eventCache.Add(key, unityEvent);
			}

			unityEvent.AddListener(onCall);

			if (isUpdateData && dataCache.ContainsKey(key))
			{
				Cache<T, K, V> cache = dataCache[key] as Cache<T, K, V>;
				onCall?.Invoke(cache.data1, cache.data2, cache.data3);
			}
		}

		#endregion

		#region 多参数移除监听
		public static void RemoveListener<T>(DataEventType key, UnityAction<T> onCall)
		{
			// Removing from a key that was never created does nothing.
			if (eventCache.ContainsKey(key))
			{
				var unityEvent = eventCache[key] as UnityEvent<T>;
				unityEvent.RemoveListener(onCall);
			}
		}

		public static void RemoveListener<T, K>(DataEventType key, UnityAction<T, K> onCall)
		{
			if (eventCache.ContainsKey(key))
			{
				var unityEvent = eventCache[key] as UnityEvent<T, K>;
				unityEvent.RemoveListener(onCall);
			}
		}
		public static void RemoveListener<T, K, V>(DataEventType key, UnityAction<T, K, V> onCall)
		{
			if (eventCache.ContainsKey(key))
			{
				var unityEvent = eventCache[key] as UnityEvent<T, K, V>;
				unityEvent.RemoveListener(onCall);
			}
		}

		public static void RemoveListeners(DataEventType key)
		{
			if (eventCache.ContainsKey(key))
			{
				// Works through the base type, so it clears listeners of any arity but leaves the
				// cached payload in place.
				eventCache[key].RemoveAllListeners();
			}
		}
		#endregion

		#region 多参数广播
		public static void Broadcast<T>(DataEventType key, T data, bool isCache = false)
		{
			UnityEvent<T> unityEvent = null;
			// Broadcasting to a key with no listeners still creates its event, fixing that key's
			// type arguments from this call.
			if (!eventCache.ContainsKey(key))
			{
				unityEvent = new UnityEvent<T>();
				eventCache.Add(key, unityEvent);
			}
			else
			{
				unityEvent = eventCache[key] as UnityEvent<T>;
			}

			// Listeners run before the cache is updated, so one that calls GetDataCache during the
			// call sees the previous value.
			unityEvent.Invoke(data);

			if (isCache)
				SetDataCache<T>(key, data);
		}

		public static void Broadcast<T, K>(DataEventType key, T data1, K data2, bool isCache = false)
		{
			UnityEvent<T, K> unityEvent = null;
			if (!eventCache.ContainsKey(key))
			{
				unityEvent = new UnityEvent<T, K>();
				eventCache.Add(key, unityEvent);
			}
			else
			{
				unityEvent = eventCache[key] as UnityEvent<T, K>;
			}

			unityEvent.Invoke(data1, data2);

			if (isCache)
				SetDataCache<T, K>(key, data1, data2);
		}

		public static void Broadcast<T, K, V>(DataEventType key, T data1, K data2, V data3, bool isCache = false)
		{
			UnityEvent<T, K, V> unityEvent = null;
			if (!eventCache.ContainsKey(key))
			{
				unityEvent = new UnityEvent<T, K, V>();
				eventCache.Add(key, unityEvent);
			}
			else
			{
				unityEvent = eventCache[key] as UnityEvent<T, K, V>;
			}

			unityEvent.Invoke(data1, data2, data3);

			if (isCache)
				SetDataCache<T, K, V>(key, data1, data2, data3);
		}
		#endregion

		#region 数据更新缓存

		public static void GetDataCache<T>(DataEventType key, out T data)
		{
			// Returns defaults when the key has no cache entry, so callers cannot tell a missing
			// value from a stored default.
			if (dataCache.ContainsKey(key))
			{
				var cache = dataCache[key] as Cache<T>;
				data = cache.data1;
			}
			else
			{
				data = default(T);
			}
		}

		public static void GetDataCache<T, K>(DataEventType key, out T data1, out K data2)
		{
			if (dataCache.ContainsKey(key))
			{
				var cache = dataCache[key] as Cache<T, K>;
				data1 = cache.data1;
				data2 = cache.data2;
			}
			else
			{
				data1 = default(T);
				data2 = default(K);
			}
		}

		public static void GetDataCache<T, K, V>(DataEventType key, out T data1, out K data2, out V data3)
		{
			if (dataCache.ContainsKey(key))
			{
				var cache = dataCache[key] as Cache<T, K, V>;
				data1 = cache.data1;
				data2 = cache.data2;
				data3 = cache.data3;
			}
			else
			{
				data1 = default(T);
				data2 = default(K);
				data3 = default(V);
			}
		}


		public static void SetDataCache<T>(DataEventType key, T data)
		{
			Cache<T> cache;
			if (dataCache.ContainsKey(key))
			{
				// Reuses the existing holder in place; a new key gets a fresh one, and the indexer
				// assignment stores it either way.
				cache = dataCache[key] as Cache<T>;
			}
			else
			{
				cache = new Cache<T>();
			}

			cache.data1 = data;
			dataCache[key] = cache;
		}

		public static void SetDataCache<T, K>(DataEventType key, T data1, K data2)
		{
			Cache<T, K> cache;
			if (dataCache.ContainsKey(key))
			{
				cache = dataCache[key] as Cache<T, K>;
			}
			else
			{
				cache = new Cache<T, K>();
			}

			cache.data1 = data1;
			cache.data2 = data2;
			dataCache[key] = cache;
		}

		public static void SetDataCache<T, K, V>(DataEventType key, T data1, K data2, V data3)
		{
			Cache<T, K, V> cache;
			if (dataCache.ContainsKey(key))
			{
				cache = dataCache[key] as Cache<T, K, V>;
			}
			else
			{
				cache = new Cache<T, K, V>();
			}

			cache.data1 = data1;
			cache.data2 = data2;
			cache.data3 = data3;
			dataCache[key] = cache;
		}

		public static void DeleteDataCache(DataEventType key)
		{
			// Drops only the cached payload; the key's event and its listeners remain.
			if (dataCache.ContainsKey(key))
			{
				dataCache.Remove(key);
			}
		}

		#endregion
	}

}
