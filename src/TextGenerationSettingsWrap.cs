/*
 * Lets Lua scripts create, read, change and compare Unity's TextGenerationSettings struct.
 * Register gives LuaScriptMgr three callable functions and eighteen get/set field pairs under the
 * name TextGenerationSettings. Every callback receives the raw Lua state, reads its arguments from
 * fixed stack slots and returns how many values it left on the stack. Getters take the instance
 * from slot 1 and push one field. Setters read the new value from slot 3 and change an unboxed
 * copy of the struct, then write that copy back into slot 1, because the struct is a value type
 * and a change to the copy alone would be lost.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Holds only static callbacks and one cached Type, with no per-instance state; all instance data
/// lives in the Lua-side value at slot 1.
/// </summary>
public class TextGenerationSettingsWrap
{
    /// <summary>
    /// Must run against a live Lua state before scripts touch TextGenerationSettings. The strings
    /// in both tables are the keys Lua code uses, so renaming one changes the script-facing API
    /// while the C# callbacks stay the same.
    /// </summary>
    public static void Register(IntPtr L)
    {
        // Functions reached through the type: New constructs a default value, Equals compares two
        // values and GetClassType returns the System.Type.
        LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("Equals", Equals),
            new LuaMethod("New", _CreateTextGenerationSettings),
            new LuaMethod("GetClassType", GetClassType)
        };

        // Each entry pairs a script-visible property name with its getter and setter. The same
        // literal is repeated inside each callback's error messages, so keep them in step when
        // adding or renaming a field.
        LuaField[] fields = new LuaField[]
        {
            new LuaField("font", get_font, set_font),
            new LuaField("color", get_color, set_color),
            new LuaField("fontSize", get_fontSize, set_fontSize),
            new LuaField("lineSpacing", get_lineSpacing, set_lineSpacing),
            new LuaField("richText", get_richText, set_richText),
            new LuaField("scaleFactor", get_scaleFactor, set_scaleFactor),
            new LuaField("fontStyle", get_fontStyle, set_fontStyle),
            new LuaField("textAnchor", get_textAnchor, set_textAnchor),
            new LuaField("alignByGeometry", get_alignByGeometry, set_alignByGeometry),
            new LuaField("resizeTextForBestFit", get_resizeTextForBestFit, set_resizeTextForBestFit),
            new LuaField("resizeTextMinSize", get_resizeTextMinSize, set_resizeTextMinSize),
            new LuaField("resizeTextMaxSize", get_resizeTextMaxSize, set_resizeTextMaxSize),
            new LuaField("updateBounds", get_updateBounds, set_updateBounds),
            new LuaField("verticalOverflow", get_verticalOverflow, set_verticalOverflow),
            new LuaField("horizontalOverflow", get_horizontalOverflow, set_horizontalOverflow),
            new LuaField("generationExtents", get_generationExtents, set_generationExtents),
            new LuaField("pivot", get_pivot, set_pivot),
            new LuaField("generateOutOfBounds", get_generateOutOfBounds, set_generateOutOfBounds),
        };

        // Binds both tables to the Lua name and to typeof(TextGenerationSettings), with null
        // passed for the final parameter.
        LuaScriptMgr.RegisterLib(L, "TextGenerationSettings", typeof(TextGenerationSettings), regs, fields, null);
    }

    /// <summary>
    /// MonoPInvokeCallback marks a static method that native code calls back into. Ahead-of-time
    /// compiled platforms need it for callbacks handed to the Lua runtime, and every callback in
    /// this class carries it.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreateTextGenerationSettings(IntPtr L)
    {
        // New takes no arguments, so TextGenerationSettings.New() passes and a call with any
        // argument fails this count check.
        LuaScriptMgr.CheckArgsCount(L, 0);
        // A parameterless struct construction gives every field its default: null font, zero
        // sizes, spacing and scale, false flags, zero vectors and enums at numeric 0.
        LuaScriptMgr.PushValue(L, new TextGenerationSettings());
        // The new value is the single result left on the Lua stack.
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L)
    {
        // Pushes the Type stored in classType, giving scripts the CLR type object rather than an
        // instance.
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_font(IntPtr L)
    {
        // Slot 1 holds the value being indexed and slot 2 the key. Only slot 1 is read, because
        // each getter serves one fixed key.
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        // A null here splits into two messages. If slot 1 is a Lua table that maps to no C#
        // object, the error reports an unknown member; anything else gets an error worded like
        // Lua's own nil-index error.
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "font");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "font" + " on a nil value");
        }

        // Unboxing copies the struct into val. The font pushed next is a Unity object reference,
        // so it is shared rather than copied.
        TextGenerationSettings val = (TextGenerationSettings)o;
        LuaScriptMgr.Push(L, val.font);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_color(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "color");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "color" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Color is itself a struct, so the value Lua receives is detached: changing its components
        // in Lua leaves these settings alone until the script assigns it back through color.
        LuaScriptMgr.Push(L, val.color);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_fontSize(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "fontSize");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "fontSize" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // fontSize is an int, so Lua always receives a whole number here.
        LuaScriptMgr.Push(L, val.fontSize);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_lineSpacing(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "lineSpacing");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "lineSpacing" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // lineSpacing is stored as a float, so a value set as 1.1 reads back as the nearest float,
        // about 1.10000002384.
        LuaScriptMgr.Push(L, val.lineSpacing);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_richText(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "richText");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "richText" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Arrives in Lua as a boolean, so scripts test it directly rather than against 0 or 1.
        LuaScriptMgr.Push(L, val.richText);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_scaleFactor(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "scaleFactor");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "scaleFactor" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Same float behaviour as lineSpacing, and the stored value comes back without any
        // clamping.
        LuaScriptMgr.Push(L, val.scaleFactor);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_fontStyle(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "fontStyle");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "fontStyle" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Enums cross as their integer value, not as names, so Lua compares fontStyle against
        // numbers, and set_fontStyle accepts the same integers back.
        LuaScriptMgr.Push(L, (int)val.fontStyle);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_textAnchor(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "textAnchor");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "textAnchor" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Same integer convention as fontStyle; the number is TextAnchor's underlying value.
        LuaScriptMgr.Push(L, (int)val.textAnchor);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_alignByGeometry(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "alignByGeometry");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "alignByGeometry" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Plain bool read; the copy in val is discarded once the push is done.
        LuaScriptMgr.Push(L, val.alignByGeometry);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_resizeTextForBestFit(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "resizeTextForBestFit");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "resizeTextForBestFit" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Reports the flag as stored; this getter does not consult the min or max sizes.
        LuaScriptMgr.Push(L, val.resizeTextForBestFit);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_resizeTextMinSize(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "resizeTextMinSize");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "resizeTextMinSize" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Returned as stored, with no comparison against resizeTextMaxSize or
        // resizeTextForBestFit.
        LuaScriptMgr.Push(L, val.resizeTextMinSize);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_resizeTextMaxSize(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "resizeTextMaxSize");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "resizeTextMaxSize" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Mirror of resizeTextMinSize, with the same integer result and no cross-check.
        LuaScriptMgr.Push(L, val.resizeTextMaxSize);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_updateBounds(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "updateBounds");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "updateBounds" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Boolean pushed straight from the copied struct.
        LuaScriptMgr.Push(L, val.updateBounds);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_verticalOverflow(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "verticalOverflow");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "verticalOverflow" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // The (int) cast turns the VerticalWrapMode value into a Lua number.
        LuaScriptMgr.Push(L, (int)val.verticalOverflow);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_horizontalOverflow(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "horizontalOverflow");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "horizontalOverflow" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // HorizontalWrapMode crosses as its integer value, like verticalOverflow.
        LuaScriptMgr.Push(L, (int)val.horizontalOverflow);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_generationExtents(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "generationExtents");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "generationExtents" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Vector2 is a struct, so this push hands out a copy. To change the extents, a script must
        // assign a whole new vector through set_generationExtents.
        LuaScriptMgr.Push(L, val.generationExtents);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_pivot(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "pivot");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "pivot" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Same copy semantics as generationExtents: editing the returned pivot in Lua changes
        // nothing until it is assigned back.
        LuaScriptMgr.Push(L, val.pivot);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_generateOutOfBounds(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "generateOutOfBounds");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "generateOutOfBounds" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Last getter; like the others it leaves one value on the stack.
        LuaScriptMgr.Push(L, val.generateOutOfBounds);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_font(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "font");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "font" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Slot 3 holds the assigned value, because a Lua field assignment supplies the target, the
        // key and the value in that order. GetUnityObject reads that slot expecting a Font.
        val.font = (Font)LuaScriptMgr.GetUnityObject(L, 3, typeof(Font));
        // Writes the changed copy back into slot 1. Without this the assignment would change only
        // the local struct and be lost when the method returns.
        LuaScriptMgr.SetValueObject(L, 1, val);
        // An assignment gives nothing back to Lua, so zero results.
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_color(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "color");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "color" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // GetColor converts the Lua value in slot 3 into a UnityEngine.Color before it is stored
        // in the copy.
        val.color = LuaScriptMgr.GetColor(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_fontSize(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "fontSize");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "fontSize" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // The cast truncates toward zero, so assigning 12.9 stores 12 and -3.5 stores -3. No range
        // check is made here.
        val.fontSize = (int)LuaScriptMgr.GetNumber(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_lineSpacing(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "lineSpacing");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "lineSpacing" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // The Lua number is narrowed to float, so 1.1 is stored as the nearest float and reads
        // back slightly off through get_lineSpacing.
        val.lineSpacing = (float)LuaScriptMgr.GetNumber(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_richText(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "richText");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "richText" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // GetBoolean reads slot 3 as a Lua boolean.
        val.richText = LuaScriptMgr.GetBoolean(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_scaleFactor(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "scaleFactor");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "scaleFactor" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Narrowed to float like lineSpacing; zero or negative factors pass through without a
        // check in this code.
        val.scaleFactor = (float)LuaScriptMgr.GetNumber(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_fontStyle(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "fontStyle");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "fontStyle" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // The number is truncated to int and then cast to the enum. C# enum casts do not validate,
        // so any integer, including one with no named FontStyle member, is stored as given.
        val.fontStyle = (FontStyle)(int)LuaScriptMgr.GetNumber(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_textAnchor(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "textAnchor");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "textAnchor" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Same truncate-then-cast path as fontStyle: 4.6 stores TextAnchor value 4, and nothing
        // confirms that the value is a defined member.
        val.textAnchor = (TextAnchor)(int)LuaScriptMgr.GetNumber(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_alignByGeometry(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "alignByGeometry");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "alignByGeometry" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // As in every setter, slot 3 is read only after the instance check, so a bad target raises
        // the member error before the new value is examined.
        val.alignByGeometry = LuaScriptMgr.GetBoolean(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_resizeTextForBestFit(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "resizeTextForBestFit");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "resizeTextForBestFit" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Only the flag changes; the min and max sizes in the copy are written back unchanged.
        val.resizeTextForBestFit = LuaScriptMgr.GetBoolean(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_resizeTextMinSize(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "resizeTextMinSize");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "resizeTextMinSize" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Truncated to int. Nothing here compares it with resizeTextMaxSize, so a minimum above
        // the maximum is stored as given.
        val.resizeTextMinSize = (int)LuaScriptMgr.GetNumber(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_resizeTextMaxSize(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "resizeTextMaxSize");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "resizeTextMaxSize" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Same truncation as resizeTextMinSize, with no ordering check between the two sizes.
        val.resizeTextMaxSize = (int)LuaScriptMgr.GetNumber(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_updateBounds(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "updateBounds");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "updateBounds" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // The whole struct, with this one flag changed, replaces the Lua-side value in slot 1.
        val.updateBounds = LuaScriptMgr.GetBoolean(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_verticalOverflow(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "verticalOverflow");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "verticalOverflow" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Converts the number to VerticalWrapMode by the same truncate-then-cast rule, with no
        // validation.
        val.verticalOverflow = (VerticalWrapMode)(int)LuaScriptMgr.GetNumber(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_horizontalOverflow(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "horizontalOverflow");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "horizontalOverflow" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Same conversion as verticalOverflow, here into HorizontalWrapMode.
        val.horizontalOverflow = (HorizontalWrapMode)(int)LuaScriptMgr.GetNumber(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_generationExtents(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "generationExtents");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "generationExtents" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // GetVector2 converts slot 3 into a Vector2. The whole vector is replaced, never merged
        // component by component.
        val.generationExtents = LuaScriptMgr.GetVector2(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_pivot(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "pivot");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "pivot" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Replaces the pivot in the copy; the write-back below makes the change visible to Lua.
        val.pivot = LuaScriptMgr.GetVector2(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_generateOutOfBounds(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        if (o == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name " + "generateOutOfBounds");
            else
                LuaDLL.luaL_error(L, "attempt to index " + "generateOutOfBounds" + " on a nil value");
        }

        TextGenerationSettings val = (TextGenerationSettings)o;
        // Last setter; it follows the same read, change and write-back order as the rest.
        val.generateOutOfBounds = LuaScriptMgr.GetBoolean(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, val);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Equals(IntPtr L)
    {
        // Takes exactly two arguments: the instance, as in obj:Equals(other), and the value to
        // compare against.
        LuaScriptMgr.CheckArgsCount(L, 2);
        // Slot 1 is fetched with GetVarObject without naming a type, while slot 2 is fetched with
        // GetNetObject against TextGenerationSettings.
        TextGenerationSettings obj = (TextGenerationSettings)LuaScriptMgr.GetVarObject(L, 1);
        TextGenerationSettings arg0 = (TextGenerationSettings)LuaScriptMgr.GetNetObject(L, 2, typeof(TextGenerationSettings));
        // Both operands are unboxed copies, so this compares field values through the struct's
        // Equals, not identity.
        bool o = obj.Equals(arg0);
        // The comparison result goes back to Lua as a boolean.
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    /// <summary>
    /// Cached Type that GetClassType pushes, assigned once when this class is initialised.
    /// </summary>
    static Type classType = typeof(TextGenerationSettings);
}
