/*
 * Gives a MonoBehaviour subclass one shared scene instance. The first read looks for an existing
 * component; if there is none, it adds one to a GameObject named after the type, reusing an
 * existing object with that name. Finding more than one logs an error and returns one of them.
 * OnDestroy clears the cache so the next read searches again, and an override has to call the base
 * method for that to happen.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    protected static T mInstance = null;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = GameObject.FindObjectOfType<T>();
                T[] tInstans = GameObject.FindObjectsOfType<T>();
                if (tInstans.Length > 1)
                {
                    Debug.LogError("More than 1!");
                    return mInstance;
                }

                if (mInstance == null)
                {
                    string instanceName = typeof(T).Name;
                    GameObject instanceGo = GameObject.Find(instanceName);

                    if (instanceGo == null)
                        instanceGo = new GameObject(instanceName);

                    mInstance = instanceGo.AddComponent<T>();
                }
            }

            return mInstance;
        }
    }

    protected virtual void OnDestroy()
    {
        mInstance = null;
    }

    protected MonoSingleton() { }
}
