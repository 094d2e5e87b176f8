/*
 * Lazily finds the scene's T, or else makes a GameObject named after T that carries a new T, and
 * caches it in a static field per T.
 */
using UnityEngine;

public class SingletonForScripts<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // A destroyed object compares equal to null, so after a scene change the lookup runs
            // again.
            if (instance == null)
            {
                instance = Object.FindObjectOfType<T>();
            }
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
