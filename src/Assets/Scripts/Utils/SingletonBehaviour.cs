using UnityEngine;

/// <summary>
/// A behaviour of which one instance lives at a time. Instance finds it in the scene, or creates it on a new game object;
/// a second one destroys itself. Exists tells whether the instance is there; OnSingletonAwake is the set-up of the one kept,
/// OnSingletonDestroy its tear-down.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType(typeof(T)) as T;
                if (s_instance == null)
                {
                    new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return s_instance;
        }
    }

    public static bool Exists
    {
        get { return s_instance != null; }
    }

    protected virtual void Awake()
    {
        if (s_instance != null && s_instance != this)
        {
            Destroy(this);
            return;
        }
        s_instance = (T)this;
        OnSingletonAwake();
    }

    protected virtual void OnSingletonAwake()
    {
    }

    protected virtual void OnSingletonDestroy()
    {
    }

    protected virtual void OnDestroy()
    {
        if (s_instance == this)
        {
            OnSingletonDestroy();
            s_instance = null;
        }
    }
}
