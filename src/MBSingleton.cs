using UnityEngine;

/// <summary>
/// Set while the application quits, for every singleton type; cleared at each start.
/// </summary>
internal static class MBSingletonState
{
    public static bool applicationIsQuitting;

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    private static void ResetOnStart()
    {
        applicationIsQuitting = false;
    }
}

/// <summary>
/// MonoBehaviour singleton kept across scenes. Instance finds the live instance or creates one on
/// a new GameObject; a second instance removes itself; subclasses initialise in SingletonAwake.
/// </summary>
public abstract class MBSingleton<T> : MonoBehaviour where T : MBSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                // No new object while the game shuts down: it would outlive the quit.
                if (_instance == null && !MBSingletonState.applicationIsQuitting)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        if (_instance != null && _instance != this)
        {
            // Disabled first, so no Start or Update runs before the deferred destroy.
            enabled = false;
            Destroy(this);
            return;
        }
        _instance = (T)this;
        DontDestroyOnLoad(transform.root.gameObject);
        SingletonAwake();
    }

    protected virtual void SingletonAwake()
    {
    }

    protected virtual void OnApplicationQuit()
    {
        MBSingletonState.applicationIsQuitting = true;
    }
}
