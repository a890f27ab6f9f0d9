/*
 * Extension helpers for Unity transforms, strings, int arrays and delegates. Render order and
 * child search both walk the transform hierarchy recursively: render order climbs upward through
 * parents, and child search goes downward, depth-first, through children. The other helpers stand
 * alone.
 */
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;
using System.Linq;
public static class Extensions
{
    public static int getRenderOrder(this Transform trans)
    {
        return _getRenderOrder(trans);
    }

    /// <summary>
    /// Climbs the parents until one has a Canvas and returns that Canvas's sortingOrder. Going past
    /// the root gives 0.
    /// </summary>
    private static int _getRenderOrder(Transform trans)
    {
        if (!trans) return 0;
        Canvas comp = trans.GetComponent<Canvas>();
        if (comp) return comp.sortingOrder;
        return _getRenderOrder(trans.parent);
    }


    /// <summary>
    /// Appends each non-null parameter to the end of the string with no separator, so
    /// "a".FormatMore(1, null, "b") gives "a1b". No placeholders are replaced.
    /// </summary>
    public static string FormatMore(this string str, params object[] parameters)
    {
        StringBuilder strBuilder = new StringBuilder(str);
        if (parameters != null)
        {
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i] != null)
                    strBuilder.Append(parameters[i]);
            }
        }

        return strBuilder.ToString();
    }

    /// <summary>
    /// 将Int数组转换成LIst
    /// </summary>
    public static List<int> ToList(this int[] key)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < key.Length; i++)
        {
            list.Add(key[i]);
        }

        return list;
    }
    /// <summary>
    /// 退出当前方法
    /// </summary>
    public static void Exit(this Action action)
    {
        if (action != null)
        {
            action();
            action = null;
        }
    }

    /// <summary>
    /// 查找子孙节点
    /// </summary>
    public static Transform SearchChild(this Transform obj, string childName, int depth = -1)
    {
        if (string.IsNullOrEmpty(childName)) return null;
        return doSearchChild(obj, childName, depth);
    }
    /// <summary>
    /// Looks for a direct child by name first, then recurses into each child in order. A depth of
    /// -1 means no limit. A depth of 0 stops after the direct lookup, and 1 also searches the
    /// grandchildren, because each child is searched with depth 0.
    /// </summary>
    private static Transform doSearchChild(Transform obj, string childName, int depth)
    {
        Transform child = obj.Find(childName);
        if (child != null) return child;
        if (0 != depth)
        {
            if (depth > 0) depth--;
            for (int i = 0; i < obj.childCount; i++)
            {
                child = doSearchChild(obj.GetChild(i), childName, depth);
                if (child != null) return child;
            }
        }
        return null;
    }
}
