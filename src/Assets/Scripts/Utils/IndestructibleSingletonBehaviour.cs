using UnityEngine;

/// <summary>
/// A singleton that survives level loads: the game object of the instance kept is not destroyed when a level loads,
/// and a copy that a later level brings destroys its game object.
/// </summary>
public class IndestructibleSingletonBehaviour<T> : SingletonBehaviour<T> where T : SingletonBehaviour<T>
{
    protected override void Awake()
    {
        if (Exists && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        base.Awake();
    }
}
