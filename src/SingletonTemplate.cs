/*
 * Generic base whose static Instance is set in Awake, null before that.
 */
using UnityEngine;

public class SingletonTemplate<T>:MonoBehaviour where T:MonoBehaviour
{
    private static T _instance;

    public static T Instance { get { return _instance; } }

    private void Awake()
    {
        _instance = this as T;
    }
}
