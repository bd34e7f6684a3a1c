using UnityEngine;

/// <summary>
/// 单例基类
/// The instance is found or created on first use, since subclasses declare their own Awake. It is
/// kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // Pre-placed objects are found even while hidden (Loading.Reset runs while Loading is inactive).
                T[] found = Resources.FindObjectsOfTypeAll<T>();
                if (found.Length > 0)
                {
                    instance = found[0];
                }
                else
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}
