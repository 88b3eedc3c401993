/*
 * Gives each MonoBehaviour type T one shared instance: it is found in the scene or, failing that,
 * added to a new GameObject that is kept across scene loads. The static fields are separate for
 * each T, so every type keeps its own instance and flag.
 */
using UnityEngine;

namespace Analytics
{
    public class MonoSingleton<T> : MonoBehaviour where T: MonoBehaviour
    {
        private static T s_Instance;
        private static bool s_IsDestroyed;

        public static T Instance
        {
            get
            {
                // Once the shared instance is destroyed, this flag stays set, so later access
                // returns null instead of building a new object.
                if (s_IsDestroyed)
                {
                    return null;
                }

                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType(typeof(T)) as T;

                    if (s_Instance == null)
                    {
                        GameObject obj = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(obj);
                        s_Instance = obj.AddComponent(typeof(T)) as T;
                    }
                }

                return s_Instance;
            }
        }

        protected virtual void OnDestroy()
        {
            if (s_Instance != this)
            {
                // A duplicate being destroyed leaves the shared instance alone.
                return;
            }

            s_Instance = null;
            s_IsDestroyed = true;
        }
    }
}
