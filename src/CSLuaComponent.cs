/*
 * A component whose behaviour is a Lua object. Awake requires the module named by luaScript
 * ("ui/Login"; or PreLuaScript when it was set just before AddComponent), makes an object of it
 * whose fields csComponent, gameObject and transform name this component, and keeps it in the Lua
 * table LuaComponents under the number luaComponentObject. The messages Awake, OnEnable, Start,
 * OnDisable, OnDestroy and DragReveive, and callLuaFunction, call the object's function of that
 * name when it has one. luaFullTypeName is luaScript with '.' for '/'; argObjs are also kept in
 * dic by name.
 */
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class CSLuaComponent : MonoBehaviour
{
    public static string PreLuaScript;

    public string luaScriptName;
    public string path;
    public string luaScript;
    public string luaTag;
    public List<LuaObjArgs> argObjs = new List<LuaObjArgs>();
    public Dictionary<string, Object> dic = new Dictionary<string, Object>();

    [HideInInspector]
    public double luaComponentObject;
    [HideInInspector]
    public string luaFullTypeName;
    [HideInInspector]
    public bool awakeDone;

    private const string luaSide = @"
local comps, nextId = {}, 0
LuaComponents = comps
function __CSLuaComponent_New(script, cs, go, trans)
    local cls = require(script)
    nextId = nextId + 1
    comps[nextId] = setmetatable({ csComponent = cs, gameObject = go, transform = trans, luaComponentObject = nextId }, { __index = cls })
    return nextId
end
function __CSLuaComponent_Call(id, name, ...)
    local obj = comps[id]
    local f = obj and obj[name]
    if f then return f(obj, ...) end
end
function __CSLuaComponent_Remove(id)
    comps[id] = nil
end";

    private static LuaState luaSideState;
    private static LuaFunction newFunc;
    private static LuaFunction callFunc;
    private static LuaFunction removeFunc;

    public void Awake()
    {
        if (awakeDone)
            return;
        if (PreLuaScript != null)
        {
            luaScript = PreLuaScript;
            PreLuaScript = null;
        }
        if (string.IsNullOrEmpty(luaScript) || LuaScriptMgr.lua == null)
            return;
        if (luaSideState != LuaScriptMgr.lua)
        {
            luaSideState = LuaScriptMgr.lua;
            luaSideState.DoString(luaSide, "=CSLuaComponent");
            newFunc = luaSideState.GetFunction("__CSLuaComponent_New");
            callFunc = luaSideState.GetFunction("__CSLuaComponent_Call");
            removeFunc = luaSideState.GetFunction("__CSLuaComponent_Remove");
        }
        awakeDone = true;
        luaFullTypeName = luaScript.Replace('/', '.');
        for (int i = 0; i < argObjs.Count; i++)
        {
            dic[argObjs[i].name] = argObjs[i].value;
        }
        luaComponentObject = (double)newFunc.Call(luaScript, this, gameObject, transform)[0];
        CallLua("Awake");
    }

    void OnEnable()
    {
        CallLua("OnEnable");
    }

    void Start()
    {
        CallLua("Start");
    }

    public void OnDisable()
    {
        CallLua("OnDisable");
    }

    public void OnDestroy()
    {
        if (!awakeDone || luaSideState != LuaScriptMgr.lua)
            return;
        CallLua("OnDestroy");
        removeFunc.Call(luaComponentObject);
        awakeDone = false;
    }

    public void DragReveive(DragItem dragItem)
    {
        CallLua("DragReveive", dragItem);
    }

    public void callLuaFunction(string funcName, string arg)
    {
        CallLua(funcName, arg);
    }

    private void CallLua(string name, params object[] args)
    {
        if (!awakeDone || luaSideState != LuaScriptMgr.lua)
            return;
        object[] callArgs = new object[args.Length + 2];
        callArgs[0] = luaComponentObject;
        callArgs[1] = name;
        args.CopyTo(callArgs, 2);
        callFunc.Call(callArgs);
    }
}
