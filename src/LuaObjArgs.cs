/*
 * Serializable name-to-object pair, where Object resolves to UnityEngine.Object because only
 * UnityEngine is imported.
 */
using UnityEngine;


[System.Serializable]
public struct LuaObjArgs
{
    public string name;
    public Object value;
}
