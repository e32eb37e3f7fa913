/*
 * Pools scene objects per prefab name in static stacks. Allocate pops a pushed instance when one
 * is waiting. Otherwise it instantiates a copy and names it after the prefab, so Push can later
 * find its stack by that name. Push parks objects far below the origin instead of deactivating
 * them, and Clear destroys everything pooled. All state is static and shared by every caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class MonoPool
{
    private static Dictionary<string, Stack<GameObject>> dict = new Dictionary<string, Stack<GameObject>>();
    private static Dictionary<GameObject, string> keyNameDic = new Dictionary<GameObject, string>();
    private static GameObject _tempHit;
    public static GameObject _pool;

    /// <summary>
    /// Parking spot for pushed objects. They stay active and are only moved far below the origin.
    /// </summary>
    private static Vector3 pushPos = new Vector3(0, -1000, 0);

    private static string prefabName;
    private static string currentKey;
    private static GameObject temp;
    private static GameObject newInstance;
    private static GameObject t;

    /// <summary>
    /// 分配一个池内物体出来
    /// </summary>
    /// <param name="prefab">预设</param>
    /// <param name="father">父物体,可以不传</param>
    public static GameObject Allocate(GameObject prefab, Transform father = null)
    {
        // The root object and the tempHit holder are created lazily on the first allocation.
        if (_pool == null)
        {
            _pool = new GameObject("pool");
            _pool.AddComponent<ShowChildCount>();
        }
        if (_tempHit == null)
        {
            _tempHit = new GameObject("tempHit");
            _tempHit.transform.SetParent(_pool.transform);
        }

        // Prefab-to-name cache, so each prefab object's name is read once.
        if (!keyNameDic.ContainsKey(prefab))
        {
            keyNameDic.Add(prefab, prefab.name);
            currentKey = keyNameDic[prefab];
        }
        else
        {
            currentKey = keyNameDic[prefab];
        }

        father = father == null ? _pool.transform : father;
        // This overload leaves a reused instance's parent and position unchanged. Father is used
        // only for new copies.
        if (dict.ContainsKey(currentKey))
        {
            if (dict[currentKey].Count > 0)
            {
                temp = dict[currentKey].Pop();
                return temp;
            }
            else
            {
                newInstance = UnityEngine.Object.Instantiate(prefab, father);
                newInstance.name = currentKey;
            }
            return newInstance;
        }
        else
        {
            // Creating the empty stack here is what lets Push accept instances of this prefab
            // later.
            dict.Add(currentKey, new Stack<GameObject>());
            newInstance = UnityEngine.Object.Instantiate(prefab, father);
            newInstance.name = currentKey;
        }
        return newInstance;
    }

    public static T Allocate<T>(GameObject prefab, Transform father = null)
    {
        t = Allocate(prefab, father);
        // Returns default when the object lacks T, and the object itself stays allocated.
        if (t.TryGetComponent<T>(out var r))
        {
            return r;
        }
        else
        {
            return default;
        }
    }

    public static GameObject Allocate(GameObject prefab, Vector3 position, Quaternion quaternion, Transform father)
    {
        t = Allocate(prefab, father);
        t.transform.position = position;
        t.transform.rotation = quaternion;
        return t;
    }

    public static T Allocate<T>(GameObject prefab, Vector3 position, Quaternion quaternion, Transform father = null)
    {
        t = Allocate(prefab, position, quaternion, father);
        if (t.TryGetComponent<T>(out var r))
        {
            return r;
        }
        else
        {
            return default;
        }
    }


    /// <summary>
    /// push到池内
    /// </summary>
    public static void Push(GameObject instance)
    {
        if(instance == null)
        {
            return;
        }
        // The lookup relies on the name set at allocation, so a renamed or never-allocated object
        // is destroyed instead of pooled.
        string key = instance.gameObject.name;
        instance.transform.position = pushPos;
        if (dict.ContainsKey(key))
        {
            dict[key].Push(instance);
        }
        else
        {
            UnityEngine.Object.Destroy(instance);
        }
    }

    public static void Clear()
    {
        foreach (var item in dict)
        {
            while (item.Value != null && item.Value.Count > 0)
            {
                UnityEngine.Object.Destroy(item.Value.Pop());
            }
        }
        // keyNameDic is kept, so prefab names stay cached after clearing.
        dict.Clear();
    }

}
