/*
 * Exposes a set of C# helpers to Lua under a global table named cs. The public registerFunc must
 * run once with the Lua state and translator. It queues each callback with its Lua name in two
 * parallel lists, builds the table from them, then empties the lists. Every callback follows the
 * Lua C-function contract: it reads arguments from stack slots starting at 1, pushes its results
 * and returns how many it pushed, on the state passed in. The file loaders hand
 * out pinned byte buffers together with a handle that scripts release through FreeGCHandle.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;
using LuaInterface;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// All members are static, so every callback shares one translator.
/// </summary>
public class SysCall {

    /// <summary>
    /// Source of the object map read by CS_IsNull and of the LuaTable wrapper used by
    /// CS_TableToHashTable; it stays null until registerFunc runs.
    /// </summary>
    static LuaInterface.ObjectTranslator translator = null;
    /// <summary>
    /// Lua state captured at registration, where the cs table is built.
    /// </summary>
    static IntPtr L = IntPtr.Zero;
    /// <summary>
    /// Parallel to luaFuncNameList: entry i is registered under name i. Both lists are filled only
    /// during registerFunc and emptied at its end.
    /// </summary>
    static List<LuaInterface.LuaCSFunction> luaFuncList = new List<LuaInterface.LuaCSFunction>();
    static List<string> luaFuncNameList = new List<string>();

    private static int tableIndex = 0;

    /// <summary>
    /// Must run before any script touches cs. A second call builds a fresh table and reassigns the
    /// global, because the lists were emptied by the first call.
    /// </summary>
    public static void registerFunc(IntPtr _L, LuaInterface.ObjectTranslator _translator)
    {
        translator = _translator;
        L = _L;       
        registerFunc(CS_IsNull, "IsNull");
        registerFunc(CS_ArrayToTable, "ArrayToTable");
        registerFunc(CS_GetLuaComponentArgs, "GetLuaComponentArgs");   
        registerFunc(CS_PackTable, "PackTable");      
        registerFunc(CS_TableToArray, "TableToArray");
        registerFunc(CS_TransformTableToArray, "TransformTableToArray");    
        registerFunc(CS_Raycast, "Raycast");
        registerFunc(CS_Raycast2, "Raycast2");
        registerFunc(CS_GetAppPath, "GetAppPath");
        registerFunc(CS_GetCachePath, "GetCachePath");
        registerFunc(CS_GetCurrentPlatform, "GetCurrentPlatform");
        registerFunc(CS_EnumValue, "EnumValue");
        registerFunc(CS_GetGameObjectSize, "GetGameObjectSize");

        registerFunc(CS_TableToHashTable, "TableToHashTable");
        registerFunc(CS_LoadFileToString, "LoadFileToString");
        registerFunc(CS_SaveStringToFile, "SaveStringToFile");
        registerFunc(CS_GetGlobalString, "GetGlobalString");
        registerFunc(CS_SetGlobalString, "SetGlobalString");
        registerFunc(CS_AddLuaComponent, "AddLuaComponent");
        registerFunc(CS_GetLuaComponentInChildren, "GetLuaComponentInChildren");
        registerFunc(CS_GetLuaComponentsInChildren, "GetLuaComponentsInChildren");
        registerFunc(CS_GetLuaComponent, "GetLuaComponent");
        registerFunc(CS_GetLuaComponents, "GetLuaComponents");
        registerFunc(CS_GetCsComponent, "GetCsComponent");
        registerFunc(GetTimeOfDay, "GetTimeOfDay");
        registerFunc(NewGUID, "NewGUID");

        registerFunc(CS_PackageFileFindFile, "PackageFileFindFile");        
        registerFunc(CS_FreeGCHandle, "FreeGCHandle");
        registerFunc(CS_LoadFile, "LoadFile");

        registerFunc(CS_GetScreenMapPos, "GetScreenMapPos");
            
        // After the next four calls the new table is still on the stack, and a copy of it is
        // stored in the globals under "cs".
        int funcCount = luaFuncList.Count;
        LuaDLL.lua_createtable(L, funcCount, 0);                     // “cs” table
        LuaDLL.lua_pushstring(L, "cs");
        // Duplicates the table so that rawset consumes the copy and leaves the original on the
        // stack for the loop below.
        LuaDLL.lua_pushvalue(L, -2);
        LuaDLL.lua_rawset(L, (int)LuaIndexes.LUA_GLOBALSINDEX);      // 注册到全局变量
        for (int i = 0; i < funcCount; i++)
        {
            LuaDLL.lua_pushstring(L, luaFuncNameList[i]);
            LuaDLL.lua_pushstdcallcfunction(L, luaFuncList[i], 0);
            // The stack here holds table, name, function, so -3 is the table. rawset pops the name
            // and the function, which restores the same layout for the next pass.
            LuaDLL.lua_rawset(L, -3);                                  // “cs” table
        }
        // Emptying the lists keeps a later registration from adding every function twice.
        luaFuncNameList.Clear();
        luaFuncList.Clear();
        // The global already references the table, so dropping it from the stack does not lose it.
        LuaDLL.lua_settop(L, 0);                                       // 重置堆栈             
    }

    /// <summary>
    /// Only queues the pair; nothing reaches Lua until the loop in the public overload runs.
    /// </summary>
    private static void registerFunc(LuaCSFunction csFunc, string luaFuncName)
    {
        luaFuncList.Add(csFunc);
        luaFuncNameList.Add(luaFuncName);
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int NewGUID(IntPtr luaState)
    {
        // Uses the default format: 32 lowercase hex digits in hyphenated groups, 36 characters in
        // all.
        string guidStr = System.Guid.NewGuid().ToString();
        LuaScriptMgr.Push(luaState, guidStr);
        return 1;
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetTimeOfDay(IntPtr luaState)
    {
        // Uses the local clock. TimeSpan's default form is hh:mm:ss with seven fractional digits,
        // for example 14:05:09.1234567; the fraction is left out when it is zero.
        string result = System.DateTime.Now.TimeOfDay.ToString(); ;
        LuaScriptMgr.Push(luaState, result);
        return 1;
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_GetAppPath(IntPtr luaState)
    {
        string result = GameConfig.dataPath;
        LuaScriptMgr.Push(luaState, result);
        return 1;
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_GetCachePath(IntPtr luaState)
    {
        string result = GameConfig.cachePath;
        LuaScriptMgr.Push(luaState, result);
        return 1;
    }

    /// <summary>
    /// Returns true for a non-userdata argument, for an object id the translator does not hold, or
    /// for an object whose ToString returns "null"; otherwise it returns false.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int CS_IsNull(IntPtr luaState)
    {
        object objInstance = null;
        if (LuaDLL.lua_type(luaState, 1) == LuaTypes.LUA_TUSERDATA)
        {
            // A result of -1 means the userdata carries no object id, so objInstance stays null.
            int udata = LuaDLL.luanet_rawnetobj(luaState, 1);
            if (udata != -1)
            {
                translator.objects.TryGetValue(udata, out objInstance);
            }
        }

        if (objInstance == null)
        {
            LuaDLL.lua_pushboolean(luaState, true);
        }
        else
        {
            if (objInstance.ToString() == "null")
            {
                LuaDLL.lua_pushboolean(luaState, true);
            }
            else
            {
                LuaDLL.lua_pushboolean(luaState, false);
            }
        }
        return 1;
    }

    /// <summary>
    /// Returns 2 + 2n values: first the total itself, then n, then n name/value pairs. With three
    /// args the call returns 8 values: 8, 3, name1, value1, name2, value2, name3, value3.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_GetLuaComponentArgs(IntPtr luaState)
    {
        CSLuaComponent component = LuaScriptMgr.GetNetObject<CSLuaComponent>(luaState, 1);
        List<LuaObjArgs> list = component.argObjs;
        int resultCount = 2 + list.Count * 2;

        LuaScriptMgr.Push(luaState, resultCount);

        int count = list.Count;
        LuaScriptMgr.Push(luaState, count);
        for (int i = 0; i < count; i++)
        {
            LuaScriptMgr.Push(luaState, list[i].name);
            // A value that tests false is replaced by nil, so each name keeps a partner and the
            // count stays at 2 + 2n.
            if (list[i].value)
            {
                LuaScriptMgr.Push(luaState, list[i].value);
            }
            else
            {
                LuaScriptMgr.Push(luaState, null);
            }
        }
        return resultCount;
    }

    /// <summary>
    /// Builds no table despite the name. Each element becomes a separate return value, and the
    /// element count is returned. Exact array types are matched in turn, and an empty array returns
    /// zero values.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_ArrayToTable(IntPtr luaState)
    {
        object srcTable = LuaScriptMgr.GetLuaObject(luaState, 1);
        Type tableType = srcTable.GetType();
        int pushCount = 0;
        if (tableType == typeof(int[]))
        {
            int[] iArray = (int[])srcTable;
            pushCount = iArray.Length;
            for (int i = 0; i < pushCount; i++)
            {
                LuaScriptMgr.Push(luaState, iArray[i]);
            }
        }
        else if (tableType == typeof(string[]))
        {
            string[] sArray=(string[])srcTable;
            pushCount = sArray.Length;
            for (int i = 0; i < pushCount; i++)
            {
                LuaScriptMgr.Push(luaState, sArray[i]);
            }
        }
        else if (tableType == typeof(Vector2[]))
        {
            Vector2[] srcVector2 = (Vector2[])srcTable;
            pushCount = srcVector2.Length;
            for (int i = 0; i < pushCount; i++)
            {
                Vector2 newVector2 = new Vector2(srcVector2[i].x, srcVector2[i].y);
                LuaScriptMgr.Push(luaState, newVector2);
            }
        }
        else if (tableType == typeof(Vector3[]))
        {
            Vector3[] srcVector3 = (Vector3[])srcTable;
            pushCount = srcVector3.Length;
            for (int i = 0; i < pushCount; i++)
            {
                Vector3 newVector3 = new Vector3(srcVector3[i].x, srcVector3[i].y, srcVector3[i].z);
                LuaScriptMgr.Push(luaState, newVector3);
            }
        }
        else if (tableType == typeof(float[]))
        {
            float[] fArray = (float[])srcTable;
            pushCount = fArray.Length;
            for (int i = 0; i < pushCount; i++)
            {
                LuaScriptMgr.Push(luaState, fArray[i]);
            }
        }
        else if (tableType == typeof(AnimatorClipInfo[]))
        {
            AnimatorClipInfo[] infoArray = (AnimatorClipInfo[])srcTable;
            pushCount = infoArray.Length;
            for (int i = 0; i < pushCount; i++)
            {
                LuaScriptMgr.PushObject(luaState, infoArray[i]);
            }
        }
        else if (tableType == typeof(AnimatorControllerParameter[]))
        {
            AnimatorControllerParameter[] infoArray = (AnimatorControllerParameter[])srcTable;
            pushCount = infoArray.Length;
            for (int i = 0; i < pushCount; i++)
            {
                LuaScriptMgr.PushObject(luaState, infoArray[i]);
            }
        }
        else if (tableType == typeof(Component[]))
        {
            Component[] srcComponentArray = (Component[])srcTable;
            pushCount = srcComponentArray.Length;
            for (int i = 0; i < pushCount; i++)
            {
                LuaScriptMgr.Push(luaState, srcComponentArray[i]);
            }
        }
        else if (tableType == typeof(UnityEngine.Object[]))
        {
            UnityEngine.Object[] srcObjArray = (UnityEngine.Object[])srcTable;
            pushCount = srcObjArray.Length;
            for (int i = 0; i < pushCount; i++)
            {
                LuaScriptMgr.Push(luaState, srcObjArray[i]);
            }
        }
        else
        {
            // Any other type is tried as a UnityEngine.Object array. Array covariance lets arrays
            // such as GameObject[] pass this cast. A failed cast is logged, and zero values are
            // returned.
            UnityEngine.Object[] srcObjArray = null;
            try
            {
                srcObjArray = (UnityEngine.Object[])srcTable;
            }
            catch (Exception ex)
            {
                Debug.LogError(srcTable + "\n" + ex);
            }
            if (srcObjArray != null)
            {
                pushCount = srcObjArray.Length;
                for (int i = 0; i < pushCount; i++)
                {
                    LuaScriptMgr.Push(luaState, srcObjArray[i]);
                }
            }
        }
        return pushCount;
    }

    /// <summary>
    /// Returns the x, y and z of the world-space bounds of the first SkinnedMeshRenderer on the
    /// object or its children. When none is found it returns -1000 three times.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int CS_GetGameObjectSize(IntPtr luaState)
    {
        GameObject tmpGameObj = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        SkinnedMeshRenderer render = tmpGameObj.GetComponentInChildren<SkinnedMeshRenderer>();
        if (render != null)
        {
            Vector3 result = render.bounds.size;
            LuaScriptMgr.Push(luaState, result.x);
            LuaScriptMgr.Push(luaState, result.y);
            LuaScriptMgr.Push(luaState, result.z);
            return 3;
        }
        else
        {
            LuaScriptMgr.Push(luaState, -1000);
            LuaScriptMgr.Push(luaState, -1000);
            LuaScriptMgr.Push(luaState, -1000);
            return 3;
        }
    }

    /// <summary>
    /// Casts a ray from the first touch's screen position through the given camera. It returns
    /// whether the ray hit, plus the RaycastHit, which is the default struct when nothing was hit.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int CS_Raycast(IntPtr luaState)
    {
        string layerName = LuaScriptMgr.GetString(luaState, 1);
        Camera m_NavCam = LuaScriptMgr.GetNetObject<Camera>(luaState, 2);
        float distance = (float)LuaScriptMgr.GetNumber(luaState, 3);
        RaycastHit hit;
        bool hitResult = false;
        // Turns the layer name into a one-bit mask; for example, layer 8 gives 256. An unknown
        // name yields -1, and because C# masks shift counts to five bits, 1 << -1 becomes 1 << 31.
        LayerMask layerMask = (LayerMask)(1 << LayerMask.NameToLayer(layerName));
        Vector2 pos = Input.GetTouch(0).position;
        if (Physics.Raycast(m_NavCam.ScreenPointToRay(new Vector3(pos.x, pos.y, 0f)), out hit, distance, layerMask.value))
        {
            hitResult = true;
        }
        LuaScriptMgr.Push(luaState, hitResult);
        LuaScriptMgr.PushObject(luaState, hit);
        return 2;
    }

    /// <summary>
    /// Returns the same result shape as Raycast, but the screen position comes from argument 3.
    /// Argument 1 goes straight to Physics.Raycast as the layer mask, so to hit only layer 8 a
    /// script passes 256, not 8.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int CS_Raycast2(IntPtr luaState)
    {
        int layerIndex = (int)LuaScriptMgr.GetNumber(luaState, 1);
        Camera m_NavCam = LuaScriptMgr.GetNetObject<Camera>(luaState, 2);
        Vector2 pos = LuaScriptMgr.GetVector2(luaState, 3);
        float distance = (float)LuaScriptMgr.GetNumber(luaState, 4);
        RaycastHit hit;
        bool hitResult = false;
        if (Physics.Raycast(m_NavCam.ScreenPointToRay(pos), out hit, distance, layerIndex))
        {
            hitResult = true;
        }
        LuaScriptMgr.Push(luaState, hitResult);
        LuaScriptMgr.PushObject(luaState, hit);
        return 2;
    }

    /// <summary>
    /// Collects the string arguments, in order, into a new array-style table and returns only that
    /// table; arguments of other types are dropped. For ("a", 5, "b") the result is {"a", "b"}.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int CS_PackTable(IntPtr luaState)
    {
        int paramCount = LuaDLL.lua_gettop(luaState);
        LuaDLL.lua_createtable(luaState, paramCount, 0);
        int index = 1;
        for (int i = 0; i < paramCount; i++)
        {
            // Slot 1 always holds the next unread argument, because each pass removes it. The new
            // table sits above the arguments and slides down as they are removed.
            if (LuaDLL.lua_type(luaState, 1) == LuaTypes.LUA_TSTRING)
            {
                LuaDLL.lua_pushnumber(luaState, index);
                LuaDLL.lua_pushvalue(luaState, 1);
                // With the index and value pushed, -3 is the table no matter how much has been
                // removed below it.
                LuaDLL.lua_rawset(luaState, -3);
                index++;
            }
            LuaDLL.lua_remove(luaState, 1);
        }
        return 1;
    }

    /// <summary>
    /// Reads t[1], t[2], and so on until the first entry that is neither a string nor userdata, so
    /// a nil, number or table ends the scan. For example, {"a", obj, 3, "b"} gives a two-element
    /// object array, and an empty result is returned as nil.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int CS_TableToArray(IntPtr luaState)
    {
        if (LuaDLL.lua_type(luaState, 1) == LuaTypes.LUA_TTABLE)
        {
            List<object> objectList = new List<object>();
            bool breakOn = false;
            int index = 1;
            while (breakOn == false)
            {
                LuaDLL.lua_rawgeti(luaState, 1, index);
                // Reads slot 2, so the table must be the only argument; an extra argument would
                // sit where the result of rawgeti is expected.
                LuaTypes fieldType = LuaDLL.lua_type(luaState, 2);
                if (fieldType == LuaTypes.LUA_TSTRING)
                {
                    objectList.Add(LuaDLL.lua_tostring(luaState, 2));
                }
                else if (fieldType == LuaTypes.LUA_TUSERDATA)
                {
                    object userDataObject = LuaScriptMgr.GetNetObject<object>(luaState, 2);
                    objectList.Add(userDataObject);
                }
                else
                {
                    breakOn = true;
                }
                LuaDLL.lua_pop(luaState, 1);
                index++;
            }
            // Clears the table and anything left on the stack before pushing the single result.
            LuaDLL.lua_settop(luaState, 0);
            if (objectList.Count > 0)
            {
                object[] result = objectList.ToArray();
                LuaScriptMgr.PushVarObject(luaState, result);
            }
            else
            {
                LuaDLL.lua_pushnil(luaState);
            }
        }
        return 1;
    }

    /// <summary>
    /// Scans exactly like TableToArray, then converts each element with as Transform. Strings and
    /// non-Transform objects become null slots, and the length stays the same.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int CS_TransformTableToArray(IntPtr luaState)
    {
        if (LuaDLL.lua_type(luaState, 1) == LuaTypes.LUA_TTABLE)
        {
            List<object> objectList = new List<object>();
            bool breakOn = false;
            int index = 1;
            while (breakOn == false)
            {
                LuaDLL.lua_rawgeti(luaState, 1, index);
                LuaTypes fieldType = LuaDLL.lua_type(luaState, 2);
                if (fieldType == LuaTypes.LUA_TSTRING)
                {
                    objectList.Add(LuaDLL.lua_tostring(luaState, 2));
                }
                else if (fieldType == LuaTypes.LUA_TUSERDATA)
                {
                    object userDataObject = LuaScriptMgr.GetNetObject<object>(luaState, 2);
                    objectList.Add(userDataObject);
                }
                else
                {
                    breakOn = true;
                }
                LuaDLL.lua_pop(luaState, 1);
                index++;
            }
            LuaDLL.lua_settop(luaState, 0);
            if (objectList.Count > 0)
            {
                object[] result = objectList.ToArray();

                Transform[] ts = new Transform[result.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    ts[i] = result[i] as Transform;
                }

                LuaScriptMgr.PushVarObject(luaState, ts);
            }
            else
            {
                LuaDLL.lua_pushnil(luaState);
            }
        }
        return 1;
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_GetCurrentPlatform(IntPtr luaState)
    {
        // Returns Unity's RuntimePlatform value as its integer code.
        int index = (int)Application.platform;
        LuaScriptMgr.Push(luaState, index);
        return 1;
    }

    /// <summary>
    /// Returns the integer value of an enum argument, and -1 for any other argument.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_EnumValue(IntPtr luaState)
    {
        object enumObj = LuaScriptMgr.GetLuaObject(luaState, 1);
        if (enumObj.GetType().BaseType == typeof(System.Enum))
        {
            // Unboxing to int succeeds only when the enum's underlying type is int; any other
            // underlying type throws InvalidCastException here.
            int resultIndex = (int)enumObj;
            LuaScriptMgr.Push(luaState, resultIndex);
        }
        else
        {
            LuaScriptMgr.Push(luaState, -1);
        }
        return 1;
    }

    /// <summary>
    /// Copies a Lua table into a Hashtable and pushes it as a userdata. Keys and values are
    /// gathered by two separate enumerations and paired by position, so the result depends on both
    /// enumerating in the same order.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_TableToHashTable(IntPtr luaState)
    {
        if (LuaDLL.lua_type(luaState, 1) == LuaTypes.LUA_TTABLE)
        {
            LuaTable srcTable = translator.getTable(luaState, 1);
            List<object> keyList = new List<object>();
            List<object> valueList = new List<object>();

            foreach (object obj in srcTable.Keys)
            {
                keyList.Add(obj);
            }
            foreach (object obj in srcTable.Values)
            {
                valueList.Add(obj);
            }
            // Releases the wrapper once both lists hold the data.
            srcTable.Dispose();

            // On a mismatch nothing is pushed and zero values are returned, so the script receives
            // nil.
            if (keyList.Count != valueList.Count)
            {
                SLog.error("LuaTable don't match hashTable formater");
                return 0;
            }

            Hashtable result = new Hashtable();
            for (int i = 0; i < keyList.Count; i++)
            {
                // Every key must be a string; a numeric key, such as the 1 of an array-style
                // entry, fails this cast.
                result.Add((string)keyList[i], valueList[i]);
            }
            LuaScriptMgr.PushObject(luaState, result);
        }
        return 1;
    }

    /// <summary>
    /// Returns nil when the path does not exist; otherwise it returns the file's bytes decoded as
    /// UTF-8. A leading byte-order mark is kept as U+FEFF at the start of the string.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_LoadFileToString(IntPtr luaState)
    {
        string result = null;
        string filePath = LuaScriptMgr.GetString(luaState, 1);
        if (File.Exists(filePath))
        {
            byte[] buffer = File.ReadAllBytes(filePath);
            if (buffer != null)
            {
                result = Encoding.UTF8.GetString(buffer);
                LuaScriptMgr.Push(luaState, result);
            }
            else
            {
                LuaDLL.lua_pushnil(luaState);
            }
        }
        else
        {
            LuaDLL.lua_pushnil(luaState);
        }
        return 1;
    }

    /// <summary>
    /// Creates or overwrites the file with the UTF-8 bytes of the text, without a byte-order mark,
    /// and returns no values. The folder must already exist, or File.WriteAllBytes throws.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_SaveStringToFile(IntPtr luaState)
    {
        string filePath = LuaScriptMgr.GetString(luaState, 1);
        string text = LuaScriptMgr.GetString(luaState, 2);
        byte[] buffer = Encoding.UTF8.GetBytes(text);
        File.WriteAllBytes(filePath, buffer);
        return 0;
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_GetGlobalString(IntPtr luaState)
    {
        string key = LuaScriptMgr.GetString(luaState, 1);
        string result = HCGlobal.getGlobalValue(key);
        LuaScriptMgr.Push(luaState, result);
        return 1;
    }

    /// <summary>
    /// Stores the pair through HCGlobal and returns nothing; GetGlobalString reads such a value
    /// back by the same key.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_SetGlobalString(IntPtr luaState)
    {
        string key = LuaScriptMgr.GetString(luaState, 1);
        string value = LuaScriptMgr.GetString(luaState, 2);
        HCGlobal.setGlobalValue(key, value);
        return 0;
    }

    /// <summary>
    /// Replaces any CSLuaComponent on the object that runs the same script, adds a fresh one and
    /// returns its luaComponentObject. Dots in the name become slashes, so "ui.Login" is matched
    /// and stored as "ui/Login".
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_AddLuaComponent(IntPtr luaState)
    {
        GameObject obj = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        string CompName = LuaScriptMgr.GetString(luaState, 2);
        CompName = CompName.Replace(".", "/");
        CSLuaComponent[] components = obj.GetComponents<CSLuaComponent>();        
        for (int i = 0; i < components.Length; i++)
        {
            if (components[i].luaScript == CompName)
            {
                // Only the first match is destroyed. Destroy is deferred to the end of the frame,
                // so the old component still exists while the new one is added.
                UnityEngine.Object.Destroy(components[i]);
                break;
            }
        }      
        // PreLuaScript is static and shared by every CSLuaComponent. It is set immediately before
        // AddComponent, so keep these two steps together.
        CSLuaComponent.PreLuaScript = CompName;
        CSLuaComponent mComponent = obj.AddComponent<CSLuaComponent>();
        // Unity calls Awake during AddComponent when the object is active, so this explicit call
        // can be a second one.
        mComponent.Awake();
        LuaScriptMgr.Push(luaState, mComponent.luaComponentObject);
        return 1;
    }

    /// <summary>
    /// Checks only the first CSLuaComponent found on the object or its active children. If that
    /// component's type name does not start with the prefix, nothing is returned, even when a later
    /// child would match, and the script receives nil.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_GetLuaComponentInChildren(IntPtr luaState)
    {
        GameObject obj = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        CSLuaComponent component = obj.GetComponentInChildren<CSLuaComponent>();
        string type = LuaScriptMgr.GetString(luaState, 2);
        if (component != null && component.luaFullTypeName != null && component.luaFullTypeName.StartsWith(type))
        {
            component.Awake();
            LuaScriptMgr.Push(luaState, component.luaComponentObject);
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Searches the object and all its descendants, inactive ones included. It returns, as separate
    /// values, the luaComponentObject numbers of every component whose type name starts with the
    /// prefix.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_GetLuaComponentsInChildren(IntPtr luaState)
    {        
        GameObject obj = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        CSLuaComponent[] comps = obj.GetComponentsInChildren<CSLuaComponent>(true);
        CSLuaComponent componentParent = obj.GetComponent<CSLuaComponent>();
        string type = LuaScriptMgr.GetString(luaState, 2);
        List<double> finals = new List<double>();
        for (int i = 0; i < comps.Length; i++)
        {
            CSLuaComponent component = comps[i];

            // A component with no type name yet gets an Awake call first, before the prefix test
            // reads the name.
            if (string.IsNullOrEmpty(component.luaFullTypeName))
            {
                component.Awake();
            }

            if (component.luaFullTypeName.StartsWith(type))
            {
                component.Awake();
                finals.Add(component.luaComponentObject);
            }
        }

        int length = finals.Count;
        for (int i = 0; i < length; i++)
        {
            LuaScriptMgr.Push(luaState, finals[i]);
        }
        return length;
    }

    /// <summary>
    /// Works like the children variant but looks only at the object itself. Components whose type
    /// name is still null are skipped without an Awake call.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_GetLuaComponents(IntPtr luaState)
    {
        GameObject obj = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        CSLuaComponent[] comps = obj.GetComponents<CSLuaComponent>();
        string type = LuaScriptMgr.GetString(luaState, 2);

        List<double> finals = new List<double>();
        for (int i = 0; i < comps.Length; i++)
        {
            CSLuaComponent component = comps[i];

            if (component.luaFullTypeName != null && component.luaFullTypeName.StartsWith(type))
            {
                component.Awake();
                finals.Add(component.luaComponentObject);
            }
        }

        int length = finals.Count;
        for (int i = 0; i < length; i++)
        {
            LuaScriptMgr.Push(luaState, finals[i]);
        }
        return length;
    }

    /// <summary>
    /// With a non-empty prefix, returns the first component on the object whose type name starts
    /// with it. With an empty string, returns the first CSLuaComponent and falls back to CSUIBase,
    /// which the assignment shows to be a CSLuaComponent type. Zero values mean no match.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_GetLuaComponent(IntPtr luaState)
    {
        GameObject obj = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        string type = LuaScriptMgr.GetString(luaState, 2);
        CSLuaComponent component = null;
        if (type.Length > 0)
        {
            CSLuaComponent[] components = obj.GetComponents<CSLuaComponent>();
            for (int i = 0; i < components.Length; ++i)
            {
                CSLuaComponent comp = components[i];
                // Components that are not yet awake are initialised before their type name is
                // compared.
                if (comp.awakeDone == false)
                {
                    comp.Awake();
                }
                if (comp.luaFullTypeName != null && comp.luaFullTypeName.StartsWith(type))
                {
                    component = comp;
                    break;
                }
            }
        }
        else
        {
            component = obj.GetComponent<CSLuaComponent>();
            if (component == null)
            {
                component = obj.GetComponent<CSUIBase>();
            }
        }

        if (component != null)
        {
            component.Awake();
            LuaScriptMgr.Push(luaState, component.luaComponentObject);
            return 1;
        }
        else
        {
            return 0;
        }        
    }

    /// <summary>
    /// Uses the same lookup rules as GetLuaComponent but pushes the C# component itself instead of
    /// its luaComponentObject. Components are not woken before the compare, so one with a null type
    /// name cannot match.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_GetCsComponent(IntPtr luaState)
    {
        GameObject obj = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        string type = LuaScriptMgr.GetString(luaState, 2);
        CSLuaComponent component = null;
        if (type.Length > 0)
        {
            CSLuaComponent[] components = obj.GetComponents<CSLuaComponent>();
            for (int i = 0; i < components.Length; ++i)
            {
                if (components[i].luaFullTypeName != null && components[i].luaFullTypeName.StartsWith(type))
                {
                    components[i].Awake();
                    component = components[i];
                    break;
                }
            }
        }
        else
        {
            component = obj.GetComponent<CSLuaComponent>();
            if (component == null)
                component = obj.GetComponent<CSUIBase>();
        }
        if (component != null)
        {
            component.Awake();
            LuaScriptMgr.Push(luaState, component);
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Finds a named entry in the PackageFile and returns its address, its byte length and the
    /// GCHandle that pins it. The pin stops the garbage collector from moving or collecting the
    /// buffer, so the address is valid only until FreeGCHandle releases this handle. A missing
    /// entry returns zero values.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_PackageFileFindFile(IntPtr luaState)
    {
        PackageFile pBase = LuaScriptMgr.GetNetObject<PackageFile>(luaState, 1);
        string fileName = LuaScriptMgr.GetString(luaState, 2);      
        byte[] buffer = pBase.FindFile(fileName);

        if (buffer != null)
        {
            GCHandle addrHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            IntPtr addrPtr = addrHandle.AddrOfPinnedObject();
            LuaScriptMgr.Push(luaState, addrPtr);
            LuaScriptMgr.Push(luaState, buffer.Length);
            // The handle is pushed as an object so the script can later pass it back to
            // FreeGCHandle.
            LuaScriptMgr.PushObject(luaState, addrHandle);
            return 3;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Releases a pin made by PackageFileFindFile or LoadFile; a handle that is not allocated is
    /// ignored.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_FreeGCHandle(IntPtr luaState)
    {
        GCHandle addrHandle = LuaScriptMgr.GetNetObject<GCHandle>(luaState, 1);        
        if (addrHandle.IsAllocated)
        {
            addrHandle.Free();
        }
        return 0;
    }

    /// <summary>
    /// Loads a file from the cache folder if it exists there, otherwise from the data folder. It
    /// returns the same triple of pinned address, length and handle as PackageFileFindFile, or zero
    /// values when no bytes were read.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_LoadFile(IntPtr luaState)
    {
        string fileName = LuaScriptMgr.GetString(luaState, 1);
        string lastPath = GameConfig.cachePath + fileName;
        byte[] buffer = null;

        if (System.IO.File.Exists(lastPath))
        {
            buffer = File.ReadAllBytes(lastPath);
        }
        else
        {
            string path = GameConfig.dataPathWWW + fileName;
            // A path without a scheme is treated as an entry inside the APK, so the jar:file
            // branch below also handles plain paths.
            if (!path.Contains("://"))
                path = "jar:file://" + path;
            if (path.StartsWith("jar:file://"))
            {
                SLog.info("innerFile=" + path);
                // The path must contain "!". Everything between the prefix and "!" is the archive
                // path, and Substring(index + 2) skips both "!" and the following "/" to give the
                // entry path.
                int index = path.IndexOf("!");
                string apkPath = path.Substring("jar:file://".Length, index - "jar:file://".Length);
                string inApkPath = path.Substring(index + 2);
                SLog.info("apkPath= " + apkPath + "...inApkPath= " + inApkPath);
                buffer = LZMA.LoadFileFromAPK(apkPath, inApkPath);
            }
            else
                buffer = File.ReadAllBytes(path);
        }
        if (buffer != null)
        {
            GCHandle addrHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            IntPtr addrPtr = addrHandle.AddrOfPinnedObject();
            LuaScriptMgr.Push(luaState, addrPtr);
            LuaScriptMgr.Push(luaState, buffer.Length);
            LuaScriptMgr.PushObject(luaState, addrHandle);
            return 3;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Passes three screen points to Util.GetScreenPointWithRayAndPlane with the height y from
    /// argument 1: bottom-left, top-left and top-right, in that order. It returns the three Vector3
    /// results.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CS_GetScreenMapPos(IntPtr luaState)
    {
        float y = (float)LuaScriptMgr.GetNumber(luaState, 1);

        Vector3 w0 = Util.GetScreenPointWithRayAndPlane(Vector3.zero, y);
        Vector3 w1 = Util.GetScreenPointWithRayAndPlane(tp1, y);
        Vector3 w2 = Util.GetScreenPointWithRayAndPlane(tp2, y);

        LuaScriptMgr.Push(luaState, w0);
        LuaScriptMgr.Push(luaState, w1);
        LuaScriptMgr.Push(luaState, w2);
        return 3;
    }

    /// <summary>
    /// These static initializers run once, when the class is initialised. The corners therefore
    /// keep the screen size read at that moment and do not follow a later resize.
    /// </summary>
    static Vector3 tp1 = new Vector3(0, Screen.height);
    static Vector3 tp2 = new Vector3(Screen.width, Screen.height);

}
