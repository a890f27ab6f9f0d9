using System;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public static class ObjectUtil
{
    /// <summary>
    /// Helper function that returns an existing component off of the game object, or adds one if it's missing.
    /// </summary>
    static public T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    /// <summary>
    /// Register the specified undo object.
    /// </summary>
    static public void RegisterUndo(UnityEngine.Object obj, string name)
    {
#if UNITY_EDITOR
        if (obj != null)
        {
            UnityEditor.Undo.RecordObject(obj, name);
            EditorUtility.SetDirty(obj);
        }
#endif
    }

    public static void SetDirty(UnityEngine.Object obj) {

#if UNITY_EDITOR

        EditorUtility.SetDirty(obj);
#endif
    }

    /// <summary>
    /// Destroy all children, immediately if not in play mode.
    /// </summary>
    public static void DestroyChildren(this Transform t)
    {
        bool isPlaying = Application.isPlaying;

        while (t.childCount != 0)
        {
            Transform c = t.GetChild(0);

            if (isPlaying)
            {
                c.SetParent(null);
                UnityEngine.GameObject.Destroy(c.gameObject);
            }
            else
            {
                UnityEngine.Object.DestroyImmediate(c.gameObject);
            }
        }
    }

    public static void DestroyChildrenNow(this Transform t) {
        while (t.childCount != 0)
        {
            UnityEngine.Object.DestroyImmediate(t.GetChild(0).gameObject);
        }
    }
}
