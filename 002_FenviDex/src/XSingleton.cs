/*
 * Generic lazy singleton for components. Singleton returns the cached instance, else one found in
 * the scene, else a new GameObject named after T with T added.
 */
using UnityEngine;
public class XSingleton<T> : MonoBehaviour where T : MonoBehaviour,new()
{
    static T _instance;
    public static T Singleton
    {
        get
        {
            // Unity's object truth test treats a destroyed component as missing, so a destroyed
            // instance is looked up or created again.
            if (!_instance)
            {
                _instance = GameObject.FindObjectOfType<T>();
            }
            if (!_instance)
            {
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Short alias for Singleton.
    /// </summary>
    public static T S
    {
        get
        {
            return Singleton;
        }
    }
}
