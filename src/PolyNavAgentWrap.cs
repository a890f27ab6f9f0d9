/*
 * Exposes the PolyNavAgent component to Lua scripts through LuaInterface. Register hands
 * LuaScriptMgr two tables: named method callbacks, and property getter/setter pairs. Each callback
 * reads its arguments from the Lua stack, calls the matching PolyNavAgent member and pushes any
 * result back. Instance members take the agent from stack slot 1 and setters read the new value
 * from slot 3, while static members ignore any receiver. Overloads are chosen at run time, by how
 * many values are on the stack or, for GetVector3_300, by whether the table argument has a z key.
 * Each callback returns the number of values it left for Lua.
 */
using System;
using LuaInterface;

public class PolyNavAgentWrap
{
    /// <summary>
    /// Must run against a live Lua state before any script touches PolyNavAgent. The strings in
    /// both tables are the keys scripts see, so renaming an entry changes the script API even
    /// though the C# callback stays the same.
    /// </summary>
    public static void Register(IntPtr L)
    {
        // Method entries. "New" is bound to a callback that only raises an error, because a Unity
        // component is added to a GameObject rather than built with a constructor. "__eq" supplies
        // the equality metamethod used when scripts compare two agents with ==.
        LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("AddOnNavigationStarted", AddOnNavigationStarted),
            new LuaMethod("RomenNavigationStarted", RomenNavigationStarted),
            new LuaMethod("AddOnDestinationInvalid", AddOnDestinationInvalid),
            new LuaMethod("RomoveOnDestinationInvalid", RomoveOnDestinationInvalid),
            new LuaMethod("GetActivePath", GetActivePath),
            new LuaMethod("PointIsValid", PointIsValid),
            new LuaMethod("SetDestination", SetDestination),
            new LuaMethod("S_GetCloserEdgePoint", S_GetCloserEdgePoint),
            new LuaMethod("GetVector3_300", GetVector3_300),
            new LuaMethod("GetVector2", GetVector2),
            new LuaMethod("GetVector3_45", GetVector3_45),
            new LuaMethod("Stop", Stop),
            new LuaMethod("TryNextFindPath", TryNextFindPath),
            new LuaMethod("setTestAngle", setTestAngle),
            new LuaMethod("SetPlayerAngle", SetPlayerAngle),
            new LuaMethod("GetVector3", GetVector3),
            new LuaMethod("New", _CreatePolyNavAgent),
            new LuaMethod("GetClassType", GetClassType),
            new LuaMethod("__eq", Lua_Eq),
        };

        // Property entries. A null setter makes the property read-only from Lua: this applies to
        // pathPending, hasPath, nextPoint, remainingDistance, movingDirection, currentSpeed,
        // m_navMeshMapHigth and m_navMeshMapRoot. The accessors for instance, m_navMeshMapHigth,
        // cameraProjRot and m_navMeshMapRoot use static members and never read a receiver.
        LuaField[] fields = new LuaField[]
        {
            new LuaField("maxSpeed", get_maxSpeed, set_maxSpeed),
            new LuaField("mass", get_mass, set_mass),
            new LuaField("stoppingDistance", get_stoppingDistance, set_stoppingDistance),
            new LuaField("slowingDistance", get_slowingDistance, set_slowingDistance),
            new LuaField("accelerationRate", get_accelerationRate, set_accelerationRate),
            new LuaField("decelerationRate", get_decelerationRate, set_decelerationRate),
            new LuaField("lookAheadDistance", get_lookAheadDistance, set_lookAheadDistance),
            new LuaField("avoidRadius", get_avoidRadius, set_avoidRadius),
            new LuaField("centerOffset", get_centerOffset, set_centerOffset),
            new LuaField("rotateTransform", get_rotateTransform, set_rotateTransform),
            new LuaField("rotateSpeed", get_rotateSpeed, set_rotateSpeed),
            new LuaField("repath", get_repath, set_repath),
            new LuaField("restrict", get_restrict, set_restrict),
            new LuaField("closerPointOnInvalid", get_closerPointOnInvalid, set_closerPointOnInvalid),
            new LuaField("debugPath", get_debugPath, set_debugPath),
            new LuaField("instance", get_instance, set_instance),
            new LuaField("m_navMeshMapHigth", get_m_navMeshMapHigth, null),
            new LuaField("navMeshAgent", get_navMeshAgent, set_navMeshAgent),
            new LuaField("path", get_path, set_path),
            new LuaField("cameraProjRot", get_cameraProjRot, set_cameraProjRot),
            new LuaField("slowRate", get_slowRate, set_slowRate),
            new LuaField("position", get_position, set_position),
            new LuaField("activePath", get_activePath, set_activePath),
            new LuaField("primeGoal", get_primeGoal, set_primeGoal),
            new LuaField("pathPending", get_pathPending, null),
            new LuaField("map", get_map, set_map),
            new LuaField("hasPath", get_hasPath, null),
            new LuaField("nextPoint", get_nextPoint, null),
            new LuaField("remainingDistance", get_remainingDistance, null),
            new LuaField("movingDirection", get_movingDirection, null),
            new LuaField("currentSpeed", get_currentSpeed, null),
            new LuaField("m_navMeshMapRoot", get_m_navMeshMapRoot, null),
        };

        // Registers both tables under the Lua name "PolyNavAgent", with PolyNavAgent as the C#
        // type and MonoBehaviour passed as its parent type.
        LuaScriptMgr.RegisterLib(L, "PolyNavAgent", typeof(PolyNavAgent), regs, fields, typeof(UnityEngine.MonoBehaviour));
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreatePolyNavAgent(IntPtr L)
    {
        // luaL_error raises a Lua error and does not return, so the return below exists only to
        // satisfy the C# signature; the constructor call always fails.
        LuaDLL.luaL_error(L, "PolyNavAgent class does not have a constructor function");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L)
    {
        // Pushes the Type object held in the static classType field, which is initialised once to
        // typeof(PolyNavAgent).
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_maxSpeed(IntPtr L)
    {
        // Slot 1 is the receiver of the property access. A null result means no PolyNavAgent could
        // be taken from it, and the check below then picks the error message.
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            // A table receiver means the script indexed a key this class does not resolve, so it
            // is reported as an unknown member; any other receiver type gets the nil-index
            // message. Either way luaL_error does not return, so the dereference after the block
            // only runs with a non-null obj. Every instance accessor below repeats this guard.
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name maxSpeed");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index maxSpeed on a nil value");
            }
        }

        // maxSpeed reaches Lua as a number; set_maxSpeed narrows the incoming double back to
        // float.
        LuaScriptMgr.Push(L, obj.maxSpeed);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_mass(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name mass");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index mass on a nil value");
            }
        }

        // mass is pushed the same way as maxSpeed and written back through the float cast in
        // set_mass.
        LuaScriptMgr.Push(L, obj.mass);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_stoppingDistance(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name stoppingDistance");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index stoppingDistance on a nil value");
            }
        }

        // stoppingDistance and slowingDistance are floats. A script that writes 0.1 reads back
        // about 0.100000001, because the setter stores the double as a float before this getter
        // widens it again.
        LuaScriptMgr.Push(L, obj.stoppingDistance);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_slowingDistance(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name slowingDistance");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index slowingDistance on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.slowingDistance);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_accelerationRate(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name accelerationRate");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index accelerationRate on a nil value");
            }
        }

        // accelerationRate and decelerationRate share the float round trip of the other numeric
        // properties.
        LuaScriptMgr.Push(L, obj.accelerationRate);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_decelerationRate(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name decelerationRate");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index decelerationRate on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.decelerationRate);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_lookAheadDistance(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name lookAheadDistance");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index lookAheadDistance on a nil value");
            }
        }

        // lookAheadDistance and avoidRadius are plain floats with matching setters that take slot
        // 3.
        LuaScriptMgr.Push(L, obj.lookAheadDistance);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_avoidRadius(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name avoidRadius");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index avoidRadius on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.avoidRadius);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_centerOffset(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name centerOffset");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index centerOffset on a nil value");
            }
        }

        // centerOffset is a Vector2. set_centerOffset reads it with GetVector2, so only x and y
        // survive a write.
        LuaScriptMgr.Push(L, obj.centerOffset);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_rotateTransform(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name rotateTransform");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index rotateTransform on a nil value");
            }
        }

        // rotateTransform is a bool and reaches Lua as a boolean; set_rotateTransform converts the
        // incoming value with GetBoolean.
        LuaScriptMgr.Push(L, obj.rotateTransform);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_rotateSpeed(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name rotateSpeed");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index rotateSpeed on a nil value");
            }
        }

        // rotateSpeed is a float, narrowed from the script's double by set_rotateSpeed.
        LuaScriptMgr.Push(L, obj.rotateSpeed);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_repath(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name repath");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index repath on a nil value");
            }
        }

        // repath, restrict, closerPointOnInvalid and debugPath are bools pushed as Lua booleans;
        // each setter reads its value with GetBoolean.
        LuaScriptMgr.Push(L, obj.repath);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_restrict(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name restrict");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index restrict on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.restrict);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_closerPointOnInvalid(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name closerPointOnInvalid");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index closerPointOnInvalid on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.closerPointOnInvalid);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_debugPath(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name debugPath");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index debugPath on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.debugPath);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_instance(IntPtr L)
    {
        // Static accessor: it has no receiver check and reads nothing from the stack, so it works
        // whatever the script uses as the receiver. The cast selects the UnityEngine.Object
        // overload of Push.
        LuaScriptMgr.Push(L, (UnityEngine.Object)PolyNavAgent.instance);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_m_navMeshMapHigth(IntPtr L)
    {
        // Static and read-only: the fields table gives it no setter, so scripts can read this
        // value but not assign it.
        LuaScriptMgr.Push(L, PolyNavAgent.m_navMeshMapHigth);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_navMeshAgent(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name navMeshAgent");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index navMeshAgent on a nil value");
            }
        }

        // The cast to UnityEngine.Object selects that Push overload for the NavMeshAgent;
        // set_navMeshAgent reads it back with GetUnityObject typed as NavMeshAgent.
        LuaScriptMgr.Push(L, (UnityEngine.Object)obj.navMeshAgent);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_path(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name path");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index path on a nil value");
            }
        }

        // NavMeshPath is not a UnityEngine.Object, so it goes through PushObject as a general .NET
        // object; set_path reads it back with GetNetObject.
        LuaScriptMgr.PushObject(L, obj.path);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_cameraProjRot(IntPtr L)
    {
        // Static Quaternion shared by every agent; set_cameraProjRot replaces it with
        // GetQuaternion from slot 3.
        LuaScriptMgr.Push(L, PolyNavAgent.cameraProjRot);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_slowRate(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name slowRate");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index slowRate on a nil value");
            }
        }

        // slowRate is a float, with the same double-to-float narrowing on write as the other
        // numeric properties.
        LuaScriptMgr.Push(L, obj.slowRate);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_position(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name position");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index position on a nil value");
            }
        }

        // position is pushed as a Vector2; set_position accepts a Vector2 from slot 3.
        LuaScriptMgr.Push(L, obj.position);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_activePath(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name activePath");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index activePath on a nil value");
            }
        }

        // activePath is a List<Vector2> pushed with PushObject. GetActivePath returns the path as
        // a Vector2 array pushed with PushArray, so the two reach scripts in different forms.
        LuaScriptMgr.PushObject(L, obj.activePath);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_primeGoal(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name primeGoal");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index primeGoal on a nil value");
            }
        }

        // primeGoal is a Vector2 with a matching setter.
        LuaScriptMgr.Push(L, obj.primeGoal);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_pathPending(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name pathPending");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index pathPending on a nil value");
            }
        }

        // Read-only from Lua; the value comes straight from the agent's pathPending member.
        LuaScriptMgr.Push(L, obj.pathPending);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_map(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name map");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index map on a nil value");
            }
        }

        // map is a PolyNav2D component, pushed through the UnityEngine.Object overload; set_map
        // reads it with GetUnityObject typed as PolyNav2D.
        LuaScriptMgr.Push(L, (UnityEngine.Object)obj.map);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_hasPath(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name hasPath");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index hasPath on a nil value");
            }
        }

        // Read-only: the result of the agent's hasPath member is pushed unchanged.
        LuaScriptMgr.Push(L, obj.hasPath);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_nextPoint(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name nextPoint");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index nextPoint on a nil value");
            }
        }

        // Read-only: the agent's nextPoint member is pushed as it stands.
        LuaScriptMgr.Push(L, obj.nextPoint);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_remainingDistance(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name remainingDistance");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index remainingDistance on a nil value");
            }
        }

        // Read-only: remainingDistance is taken from the agent whenever a script reads it.
        LuaScriptMgr.Push(L, obj.remainingDistance);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_movingDirection(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name movingDirection");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index movingDirection on a nil value");
            }
        }

        // Read-only: movingDirection is pushed as the agent returns it.
        LuaScriptMgr.Push(L, obj.movingDirection);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_currentSpeed(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name currentSpeed");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index currentSpeed on a nil value");
            }
        }

        // Read-only: currentSpeed is taken from the agent on each read.
        LuaScriptMgr.Push(L, obj.currentSpeed);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_m_navMeshMapRoot(IntPtr L)
    {
        // Static and read-only: pushed through the UnityEngine.Object overload with no receiver
        // check.
        LuaScriptMgr.Push(L, (UnityEngine.Object)PolyNavAgent.m_navMeshMapRoot);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_maxSpeed(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name maxSpeed");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index maxSpeed on a nil value");
            }
        }

        // Setters take the receiver from slot 1 and the new value from slot 3; slot 2 is never
        // read. GetNumber yields a double and the cast narrows it, so 2.5 is stored exactly while
        // 0.1 is rounded to the nearest float.
        obj.maxSpeed = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_mass(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name mass");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index mass on a nil value");
            }
        }

        // Same layout as set_maxSpeed: receiver in slot 1, new float value in slot 3.
        obj.mass = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_stoppingDistance(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name stoppingDistance");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index stoppingDistance on a nil value");
            }
        }

        // stoppingDistance takes the narrowed number from slot 3.
        obj.stoppingDistance = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_slowingDistance(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name slowingDistance");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index slowingDistance on a nil value");
            }
        }

        // slowingDistance takes the narrowed number from slot 3.
        obj.slowingDistance = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_accelerationRate(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name accelerationRate");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index accelerationRate on a nil value");
            }
        }

        // accelerationRate takes the narrowed number from slot 3.
        obj.accelerationRate = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_decelerationRate(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name decelerationRate");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index decelerationRate on a nil value");
            }
        }

        // decelerationRate takes the narrowed number from slot 3.
        obj.decelerationRate = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_lookAheadDistance(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name lookAheadDistance");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index lookAheadDistance on a nil value");
            }
        }

        // lookAheadDistance takes the narrowed number from slot 3.
        obj.lookAheadDistance = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_avoidRadius(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name avoidRadius");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index avoidRadius on a nil value");
            }
        }

        // avoidRadius takes the narrowed number from slot 3.
        obj.avoidRadius = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_centerOffset(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name centerOffset");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index centerOffset on a nil value");
            }
        }

        // GetVector2 builds the Vector2 from the Lua value in slot 3.
        obj.centerOffset = LuaScriptMgr.GetVector2(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_rotateTransform(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name rotateTransform");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index rotateTransform on a nil value");
            }
        }

        // GetBoolean converts slot 3 to a C# bool for rotateTransform.
        obj.rotateTransform = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_rotateSpeed(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name rotateSpeed");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index rotateSpeed on a nil value");
            }
        }

        // rotateSpeed takes the narrowed number from slot 3.
        obj.rotateSpeed = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_repath(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name repath");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index repath on a nil value");
            }
        }

        // repath is set from the boolean in slot 3.
        obj.repath = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_restrict(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name restrict");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index restrict on a nil value");
            }
        }

        // restrict is set from the boolean in slot 3.
        obj.restrict = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_closerPointOnInvalid(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name closerPointOnInvalid");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index closerPointOnInvalid on a nil value");
            }
        }

        // closerPointOnInvalid is set from the boolean in slot 3.
        obj.closerPointOnInvalid = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_debugPath(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name debugPath");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index debugPath on a nil value");
            }
        }

        // debugPath is set from the boolean in slot 3.
        obj.debugPath = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_instance(IntPtr L)
    {
        // Static setter: it runs no receiver check and reads only slot 3. It replaces
        // PolyNavAgent.instance, which every caller of get_instance then sees.
        PolyNavAgent.instance = (PolyNavAgent)LuaScriptMgr.GetUnityObject(L, 3, typeof(PolyNavAgent));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_navMeshAgent(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name navMeshAgent");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index navMeshAgent on a nil value");
            }
        }

        // The value must resolve to a NavMeshAgent through GetUnityObject.
        obj.navMeshAgent = (UnityEngine.AI.NavMeshAgent)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.AI.NavMeshAgent));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_path(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name path");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index path on a nil value");
            }
        }

        // GetNetObject is used because NavMeshPath is a plain .NET object, not a Unity object.
        obj.path = (UnityEngine.AI.NavMeshPath)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.AI.NavMeshPath));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_cameraProjRot(IntPtr L)
    {
        // Static Quaternion setter: the receiver is ignored and the value comes from slot 3.
        PolyNavAgent.cameraProjRot = LuaScriptMgr.GetQuaternion(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_slowRate(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name slowRate");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index slowRate on a nil value");
            }
        }

        // slowRate takes the narrowed number from slot 3.
        obj.slowRate = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_position(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name position");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index position on a nil value");
            }
        }

        // position takes a Vector2 from slot 3.
        obj.position = LuaScriptMgr.GetVector2(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_activePath(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name activePath");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index activePath on a nil value");
            }
        }

        // The script must pass something that resolves, through GetNetObject, to a C#
        // List<Vector2>; a Lua table of vectors is not built into a list here.
        obj.activePath = (System.Collections.Generic.List<UnityEngine.Vector2>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.List<UnityEngine.Vector2>));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_primeGoal(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name primeGoal");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index primeGoal on a nil value");
            }
        }

        // primeGoal takes a Vector2 from slot 3.
        obj.primeGoal = LuaScriptMgr.GetVector2(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_map(IntPtr L)
    {
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name map");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index map on a nil value");
            }
        }

        // map must resolve to a PolyNav2D component through GetUnityObject.
        obj.map = (PolyNav2D)LuaScriptMgr.GetUnityObject(L, 3, typeof(PolyNav2D));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AddOnNavigationStarted(IntPtr L)
    {
        // The count of 2 includes the agent itself, so scripts call this with colon syntax. Slot 1
        // is the agent, taken with GetUnityObjectSelf, and slot 2 is the System.Action handler.
        LuaScriptMgr.CheckArgsCount(L, 2);
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PolyNavAgent");
        System.Action arg0 = (System.Action)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Action));
        obj.AddOnNavigationStarted(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int RomenNavigationStarted(IntPtr L)
    {
        // Same argument layout as AddOnNavigationStarted, forwarded to the agent's
        // RomenNavigationStarted.
        LuaScriptMgr.CheckArgsCount(L, 2);
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PolyNavAgent");
        System.Action arg0 = (System.Action)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Action));
        obj.RomenNavigationStarted(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AddOnDestinationInvalid(IntPtr L)
    {
        // The agent in slot 1 and a System.Action handler in slot 2 are forwarded to
        // AddOnDestinationInvalid.
        LuaScriptMgr.CheckArgsCount(L, 2);
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PolyNavAgent");
        System.Action arg0 = (System.Action)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Action));
        obj.AddOnDestinationInvalid(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int RomoveOnDestinationInvalid(IntPtr L)
    {
        // Same layout as AddOnDestinationInvalid, forwarded to RomoveOnDestinationInvalid.
        LuaScriptMgr.CheckArgsCount(L, 2);
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PolyNavAgent");
        System.Action arg0 = (System.Action)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Action));
        obj.RomoveOnDestinationInvalid(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetActivePath(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PolyNavAgent");
        // The agent returns a Vector2 array, and PushArray hands it to Lua as a single value, so
        // the callback returns 1.
        UnityEngine.Vector2[] o = obj.GetActivePath();
        LuaScriptMgr.PushArray(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PointIsValid(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PolyNavAgent");
        // The point comes from slot 2 as a Vector2, and the agent's bool answer is pushed back.
        UnityEngine.Vector2 arg0 = LuaScriptMgr.GetVector2(L, 2);
        bool o = obj.PointIsValid(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetDestination(IntPtr L)
    {
        // Picks the C# overload from the stack size, and the count includes the agent.
        // agent:SetDestination(p) gives 2, agent:SetDestination(p, cb, n) gives 4, and adding a
        // boolean gives 5.
        int count = LuaDLL.lua_gettop(L);

        if (count == 2)
        {
            PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PolyNavAgent");
            UnityEngine.Vector2 arg0 = LuaScriptMgr.GetVector2(L, 2);
            bool o = obj.SetDestination(arg0);
            LuaScriptMgr.Push(L, o);
            return 1;
        }
        else if (count == 4)
        {
            PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PolyNavAgent");
            UnityEngine.Vector2 arg0 = LuaScriptMgr.GetVector2(L, 2);
            // The callback must resolve to a System.Action<bool> through GetNetObject.
            System.Action<bool> arg1 = (System.Action<bool>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action<bool>));
            // The cast truncates toward zero, so 2.9 becomes 2 and -1.5 becomes -1.
            int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
            bool o = obj.SetDestination(arg0, arg1, arg2);
            LuaScriptMgr.Push(L, o);
            return 1;
        }
        else if (count == 5)
        {
            PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PolyNavAgent");
            UnityEngine.Vector2 arg0 = LuaScriptMgr.GetVector2(L, 2);
            System.Action<bool> arg1 = (System.Action<bool>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action<bool>));
            int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
            // The fifth value is converted with GetBoolean and passed as the last argument of the
            // four-argument overload.
            bool arg3 = LuaScriptMgr.GetBoolean(L, 5);
            bool o = obj.SetDestination(arg0, arg1, arg2, arg3);
            LuaScriptMgr.Push(L, o);
            return 1;
        }

        // Any other count, for example 3 (agent, point and callback without the number), lands
        // here and raises a Lua error.
        LuaDLL.luaL_error(L, "invalid arguments to method: PolyNavAgent.SetDestination");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int S_GetCloserEdgePoint(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PolyNavAgent");
        UnityEngine.Vector2 arg0 = LuaScriptMgr.GetVector2(L, 2);
        // The agent maps the Vector2 from slot 2 to another Vector2, and the result is pushed back
        // as one value.
        UnityEngine.Vector2 o = obj.S_GetCloserEdgePoint(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetVector3_300(IntPtr L)
    {
        // Static method: there is no receiver, so scripts call it with a dot and a count of 1
        // means just the vector table.
        int count = LuaDLL.lua_gettop(L);

        // A table without a z key selects the Vector2 overload. For example, {x=1, y=2} goes here,
        // while {x=1, y=2, z=0} fails the HasZField test and falls to the next branch.
        if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(LuaTable)) && !HasZField(L, 1))
        {
            UnityEngine.Vector2 arg0 = LuaScriptMgr.GetVector2(L, 1);
            UnityEngine.Vector3 o = PolyNavAgent.GetVector3_300(arg0);
            LuaScriptMgr.Push(L, o);
            return 1;
        }
        else if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(LuaTable)))
        {
            UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
            UnityEngine.Vector3 o = PolyNavAgent.GetVector3_300(arg0);
            LuaScriptMgr.Push(L, o);
            return 1;
        }

        // A non-table argument, or any count other than 1, raises a Lua error.
        LuaDLL.luaL_error(L, "invalid arguments to method: PolyNavAgent.GetVector3_300");
        return 0;
    }

    /// <summary>
    /// lua_getfield pushes t.z onto the stack, and the pop afterwards restores the stack so the
    /// fixed slot reads that follow stay correct. Any non-nil value counts as present, including 0
    /// or false. Since lua_getfield honours __index, a z supplied through a metatable counts too.
    /// </summary>
    static bool HasZField(IntPtr L, int pos)
    {
        LuaDLL.lua_getfield(L, pos, "z");
        bool has = LuaDLL.lua_type(L, -1) != LuaTypes.LUA_TNIL;
        LuaDLL.lua_pop(L, 1);
        return has;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetVector2(IntPtr L)
    {
        // Static: the Vector3 must sit alone in slot 1. A colon call would add a receiver and make
        // the count 2.
        LuaScriptMgr.CheckArgsCount(L, 1);
        UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
        UnityEngine.Vector2 o = PolyNavAgent.GetVector2(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetVector3_45(IntPtr L)
    {
        // Static, taking one Vector3 from slot 1 and pushing the Vector3 the agent returns.
        LuaScriptMgr.CheckArgsCount(L, 1);
        UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
        UnityEngine.Vector3 o = PolyNavAgent.GetVector3_45(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Stop(IntPtr L)
    {
        // Takes only the agent, which must be in slot 1, and pushes nothing.
        LuaScriptMgr.CheckArgsCount(L, 1);
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PolyNavAgent");
        obj.Stop();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int TryNextFindPath(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // Takes only the agent and pushes the bool the agent returns.
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PolyNavAgent");
        bool o = obj.TryNextFindPath();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int setTestAngle(IntPtr L)
    {
        // Static, with the number in slot 1 narrowed to float; nothing is pushed back.
        LuaScriptMgr.CheckArgsCount(L, 1);
        float arg0 = (float)LuaScriptMgr.GetNumber(L, 1);
        PolyNavAgent.setTestAngle(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetPlayerAngle(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // Instance call: agent in slot 1, Vector3 in slot 2, and the float result is pushed back
        // as a number.
        PolyNavAgent obj = (PolyNavAgent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PolyNavAgent");
        UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
        float o = obj.SetPlayerAngle(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetVector3(IntPtr L)
    {
        // Static: converts the Vector2 in slot 1 to the Vector3 the agent returns.
        LuaScriptMgr.CheckArgsCount(L, 1);
        UnityEngine.Vector2 arg0 = LuaScriptMgr.GetVector2(L, 1);
        UnityEngine.Vector3 o = PolyNavAgent.GetVector3(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(IntPtr L)
    {
        // The as casts turn any operand that is not a UnityEngine.Object into null. The == below
        // uses Unity's overloaded operator, so an agent whose object has been destroyed compares
        // equal to null. Two non-Unity operands both become null and compare as equal.
        LuaScriptMgr.CheckArgsCount(L, 2);
        UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        bool o = obj == arg0;
        LuaScriptMgr.Push(L, o);
        return 1;
    }
    
    /// <summary>
    /// Static field read by GetClassType; it is initialised once, before the class is first used.
    /// </summary>
    static System.Type classType = typeof(PolyNavAgent);
}
