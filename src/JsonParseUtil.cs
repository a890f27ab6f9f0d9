/*
 * Extension methods that pull typed values out of the Dictionary<string, object> rows made by JSON
 * parsing, plus string parsers and array-to-Vector3 helpers. Each getter starts from a default and
 * replaces it only when the key exists and the value converts; otherwise it mostly logs through
 * Debug.LogError. A value that is an empty string counts as a blank cell, so the default comes
 * back with no log. Most array getters return a new outer array, so callers can replace entries
 * without touching the parsed table.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using Pathfinding.Serialization.JsonFx;
using UnityEngine.Rendering;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static class JsonParseUtil
{
    /// <summary>
    /// Null, empty or non-numeric text gives defaultValue. int.TryParse writes 0 into result when
    /// it fails, so the default has to be restored afterwards. Example: "12" gives 12, and "abc"
    /// with default 5 gives 5.
    /// </summary>
    public static int TryGetInt(this string str, int defaultValue = 0)
    {
        int result = defaultValue;
        if (!string.IsNullOrEmpty(str))
        {
            if (!int.TryParse(str, out result))
            {
                result = defaultValue;
            }
        }
        return result;
    }
  
    /// <summary>
    /// Reads the value's text with bool.TryParse, which accepts only true or false in any letter
    /// case. A boxed true works, but 1 or "yes" yields false plus a logged error. A missing key
    /// gives false with no log.
    /// </summary>
    public static bool TryGetBool(this Dictionary<string, object> dict, string key)
    {
        bool result = false;
        if (dict != null && dict.ContainsKey(key))
        {
            if (!bool.TryParse(Convert.ToString(dict[key]), out result))
            {
                UnityEngine.Debug.LogError("bool type parse error!" + key + ",value=" + result);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the stored string[] itself rather than a copy, so edits to the result change the
    /// parsed table. A missing key gives null.
    /// </summary>
    public static string[] TryGetStringArray(this Dictionary<string, object> dict, string key)
    {
        string[] result = null;
        if (dict != null && dict.ContainsKey(key))
        {
            if (!(dict[key] is string[]))
            {
                UnityEngine.Debug.LogError("string[] type parse error!" + key + ",value=" + result);
            }
            result = dict[key] as string[];
        }
        return result;
    }

    /// <summary>
    /// Converts through the value's text, so a boxed int, a long or a numeric string all work as
    /// long as the number fits in an int. A fractional value such as 2.5 fails. Example: "7" gives
    /// 7, "" gives the default with no log, and "x" gives the default plus a logged error.
    /// </summary>
    public static int TryGetInt(this Dictionary<string, object> dict, string key,int defaultValue=0)
    {
        int result = defaultValue;
        if (dict != null && dict.ContainsKey(key))
        {
            object obj = dict[key];
            if (!int.TryParse(Convert.ToString(obj), out result))
            {
                result = defaultValue;
                if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                {
                    return result;
                }
                UnityEngine.Debug.LogError("Int type parse error!" + key + ",value=" + result);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the value only when its runtime type passes the is-test for T, with no numeric
    /// conversion. A boxed int asked for as long fails, is logged, and gives default(T). A null
    /// value also fails the test and is logged.
    /// </summary>
    public static T TryGet<T>(this Dictionary<string, object> dict, string key)
    {
        if (dict != null && dict.ContainsKey(key))
        {
            object value = dict[key];
            if (value is T)
            {
                return (T)dict[key];
            }
            else
            {
                UnityEngine.Debug.LogError(typeof(T).Name + " type parse error! key=" + key);
            }
        }
        return default(T);
    }

    /// <summary>
    /// Same pattern as the int reader, but over the uint range 0 to 4294967295. A negative value
    /// such as -1 fails to parse, is logged, and the default comes back.
    /// </summary>
    public static uint TryGetUint(this Dictionary<string, object> dict, string key, uint defaultValue = 0)
    {
        uint result = defaultValue;
        if (dict != null && dict.ContainsKey(key))
        {
            object obj = dict[key];
            if (!uint.TryParse(Convert.ToString(obj), out result))
            {
                result = defaultValue;
                if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                {
                    return result;
                }
                UnityEngine.Debug.LogError("uint type parse error!");
            }
        }
        return result;
    }

    /// <summary>
    /// The byte range is 0 to 255, so a table value of 300 or -1 fails, is logged, and falls back
    /// to the default.
    /// </summary>
    public static byte TryGetByte(this Dictionary<string, object> dict, string key, byte defaultValue = 0)
    {
        byte result = defaultValue;
        if (dict != null && dict.ContainsKey(key))
        {
            object obj = dict[key];
            if (!byte.TryParse(Convert.ToString(obj), out result))
            {
                result = defaultValue;
                if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                {
                    return result;
                }
                UnityEngine.Debug.LogError("Byte type parse error!");
            }
        }
        return result;
    }

    /// <summary>
    /// The short range is -32768 to 32767. A value of 40000 fails the parse and gives the default
    /// along with a log.
    /// </summary>
    public static short TryGetShort(this Dictionary<string, object> dict, string key, short defaultValue = 0)
    {
        short result = defaultValue;
        if (dict != null && dict.ContainsKey(key))
        {
            object obj = dict[key];
            if (!short.TryParse(Convert.ToString(obj), out result))
            {
                result = defaultValue;
                if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                {
                    return result;
                }
                UnityEngine.Debug.LogError("Short type parse error!");
            }
        }
        return result;
    }
    /// <summary>
    /// A null value is logged here and the default kept. Otherwise parsing goes through the value's
    /// text, so an int 3 becomes 3f and "1.25" becomes 1.25f.
    /// </summary>
    public static float TryGetFloat(this Dictionary<string, object> dict, string key, float defaultValue = 0.0f)
    {
        float result = defaultValue;
        if (dict != null && dict.ContainsKey(key))
        {
            object obj = dict[key];
            if (obj != null)
            {
                if (!float.TryParse(Convert.ToString(obj, CultureInfo.InvariantCulture), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
                {
                    result = defaultValue;
                    if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                    {
                        return result;
                    }
                    UnityEngine.Debug.LogError("Float type parse error!");
                }
            }
            else
            {
                UnityEngine.Debug.LogError("the value is null");
            }
        }
        return result;
    }
    /// <summary>
    /// Same flow with double: an int 2 gives 2.0 and "0.1" gives 0.1. An empty string gives the
    /// default without a log.
    /// </summary>
    public static double TryGetDouble(this Dictionary<string, object> dict, string key, double defaultValue = 0.0)
    {
        double result = defaultValue;
        if (dict != null && dict.ContainsKey(key))
        {
            object obj = dict[key];
            if (!double.TryParse(Convert.ToString(obj, CultureInfo.InvariantCulture), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
            {
                result = defaultValue;
                if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                {
                    return result;
                }
                UnityEngine.Debug.LogError("Float type parse error!");
            }
        }
        return result;
    }

    /// <summary>
    /// Accepts whole numbers up to 64 bits, so an id too large for int still parses. A fractional
    /// value such as 1.5 fails and is logged.
    /// </summary>
    public static long TryGetLong(this Dictionary<string, object> dict, string key, long defaultValue = 0)
    {
        long result = defaultValue;
        if (dict != null && dict.ContainsKey(key))
        {
            object obj = dict[key];
            if (!long.TryParse(Convert.ToString(obj), out result))
            {
                result = defaultValue;
                if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                {
                    return result;
                }
                UnityEngine.Debug.LogError("Long type parse error!");
            }
        }
        return result;
    }

    /// <summary>
    /// Any non-null value is turned into text with ToString, so a number 5 comes back as "5". A
    /// missing key returns the default silently, and a null value returns it with a log.
    /// </summary>
    public static string TryGetString(this Dictionary<string, object> dict, string key,string defaultValue = "")
    {
        string result = defaultValue;
        object obj = null;
        if (dict != null && dict.TryGetValue(key, out obj))
        {
            if (obj != null)
            {
                result = obj.ToString();
            }
            else
            {
                UnityEngine.Debug.LogError("Value值为NULL");
            }
        }
        return result;
    }

    /// <summary>
    /// Returns null both when the key is absent and when it maps to null; only the second case is
    /// logged.
    /// </summary>
    public static object TryGetObject(this Dictionary<string, object> dict, string key)
    {
        object obj = null;
        if (dict != null && dict.TryGetValue(key, out obj))
        {
            if (obj == null)
            {
                UnityEngine.Debug.LogError("obj值为NULL");
            }
        }
        return obj;
    }

    /// <summary>
    /// The value must be an object[]. Its elements are copied into a new array, so replacing
    /// entries in the result does not alter the table, though the element objects themselves are
    /// shared. An empty dictionary, a missing key or an empty-string value returns the default
    /// without a log.
    /// </summary>
    public static object[] TryGetObjectArr(this Dictionary<string, object> dict, string key, object[] defaultValue = null)
    {
        object[] result = defaultValue;
        object obj = null;
        if (dict != null && dict.Count > 0 && dict.TryGetValue(key, out obj))
        {
            if (obj != null)
            {
                object[] arr = obj as object[];
                if (arr != null)
                {
                    result = new object[arr.Length];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        result[i] = arr[i];
                    }
                }
                else
                {
                    if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                    {
                        return result;
                    }
                    UnityEngine.Debug.LogError("Value值为NULL或表结构不正确1" + obj.ToString());
                }
            }
            else
            {
                UnityEngine.Debug.LogError("Value值为NULL 1");
            }
        }
        return result;
    }

    /// <summary>
    /// Same copy rule for string[]. A value of another array type, such as object[], is not
    /// converted; it is logged with its text and the default is returned.
    /// </summary>
    public static string[] TryGetStringArr(this Dictionary<string, object> dict, string key, string[] defaultValue = null)
    {
        string[] result = defaultValue;
        object obj = null;
        if (dict != null && dict.Count > 0 && dict.TryGetValue(key, out obj))
        {
            if (obj != null)
            {
                string[] arr = obj as string[];
                if (arr != null)
                {
                    result = new string[arr.Length];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        result[i] = arr[i];
                    }
                }
                else
                {
                    if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                    {
                        return result;
                    }
                    UnityEngine.Debug.LogError("Value值为NULL或表结构不正确1" + obj.ToString());
                }
            }
            else
            {
                UnityEngine.Debug.LogError("Value值为NULL 1");
            }
        }
        return result;
    }

    /// <summary>
    /// Accepts only a value whose runtime type is int[]; for example, {1, 2} returns a new {1, 2}.
    /// Any other value type is logged with its text and the default returned, while a null value
    /// logs the key.
    /// </summary>
    public static int[] TryGetIntArr(this Dictionary<string, object> dict, string key, int[] defaultValue = null)
    {
        int[] result = defaultValue;
        object obj = null;
        if (dict != null && dict.Count > 0 &&dict.TryGetValue(key, out obj))
        {
            if (obj != null)
            {
                int[] arr = obj as int[];
                if (arr != null)
                {
                    result = new int[arr.Length];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        result[i] = arr[i];
                    }
                }
                else
                {
                    if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                    {
                        return result;
                    }
                    UnityEngine.Debug.LogError("Value值为NULL或表结构不正确1" + obj.ToString());
                }
            }
            else
            {
                UnityEngine.Debug.LogError("Value值为NULL  key=="+key);
            }
        }
        return result;
    }

    /// <summary>
    /// Reads an int[] and widens each element into a new long[], so {3, 4} becomes {3L, 4L}. A
    /// value of any other type is logged, and the default is returned.
    /// </summary>
    public static long[] TryGetLongArr(this Dictionary<string, object> dict, string key, long[] defaultValue = null)
    {
        long[] result = defaultValue;
        object obj = null;
        if (dict != null && dict.TryGetValue(key, out obj))
        {
            if (obj != null)
            {
                int[] arr = obj as int[];
                if (arr != null)
                {
                    result = new long[arr.Length];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        result[i] = arr[i];
                    }
                }
                else
                {
                    if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                    {
                        return result;
                    }
                    UnityEngine.Debug.LogError("Value值为NULL或表结构不正确1" + obj.ToString());
                }
            }
            else
            {
                UnityEngine.Debug.LogError("TryGetLongArr Value值为NULL ");
            }
        }
        return result;
    }

    /// <summary>
    /// Takes either an int[] or a double[] and converts it element by element into a new float[].
    /// Example: int {1, 2} gives {1f, 2f}, and double {0.5, 1.5} gives {0.5f, 1.5f}. Doubles are
    /// narrowed by a cast, so precision beyond float is lost.
    /// </summary>
    public static float[] TryGetFloatArr(this Dictionary<string, object> dict, string key, float[] defaultValue = null)
    {
        float[] result = defaultValue;
        object obj = null;
        if (dict != null && dict.TryGetValue(key, out obj))
        {
            if (obj != null)
            {
                int[] arrInt = obj as int[];
                double[] arrDouble = obj as double[];
                if (arrInt != null)
                {
                    result = new float[arrInt.Length];
                    for (int i = 0; i < arrInt.Length; i++)
                    {
                        result[i] = arrInt[i];
                    }
                }
                else if (arrDouble != null)
                {
                    result = new float[arrDouble.Length];
                    for (int i = 0; i < arrDouble.Length; i++)
                    {
                        result[i] = (float)arrDouble[i];
                    }
                }
                else
                {
                    if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                    {
                        return result;
                    }
                    // For an object[] value, each element is passed to FormatMore with a comma to
                    // build the logged text, so the bad cell can be found. For other value types
                    // only the opening bracket is logged.
                    string arrErrStr = "[";
                    object[] arrObj = obj as object[];
                    if (arrObj != null)
                    {
                        if (arrObj.Length > 0)
                        {
                            for (int i = 0; i < arrObj.Length; i++)
                            {
                                arrErrStr = Extensions.FormatMore(arrErrStr, arrObj[i], ",");
                            }
                            arrErrStr = Extensions.FormatMore(arrErrStr, "]");
                        }
                    }
                    UnityEngine.Debug.LogError("Value值为NULL或表结构不正确==>" + arrErrStr);
                }
            }
            else
            {
                UnityEngine.Debug.LogError("TryGetFloatArr Value值为NULL ");
            }
        }
        return result;
    }

    /// <summary>
    /// Only a double[] is accepted and copied. An int[] value is not converted here and is logged
    /// as a table error.
    /// </summary>
    public static double[] TryGetDoubleArr(this Dictionary<string, object> dict, string key, double[] defaultValue = null)
    {
        double[] result = defaultValue;
        object obj = null;
        if (dict != null && dict.Count > 0 && dict.TryGetValue(key, out obj))
        {
            if (obj != null)
            {
                double[] arr = obj as double[];
                if (arr != null)
                {
                    result = new double[arr.Length];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        result[i] = arr[i];
                    }
                }
                else
                {
                    if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                    {
                        return result;
                    }
                    UnityEngine.Debug.LogError("Value值为NULL或表结构不正确1" + obj.ToString());
                }
            }
            else
            {
                UnityEngine.Debug.LogError("Value值为NULL 4");
            }
        }
        return result;
    }

    /// <summary>
    /// Copies only the outer array: each row in the result is the same int[] object stored in the
    /// table, so writing into a row changes the parsed data too.
    /// </summary>
    public static int[][] TryGetIntDyadicArr(this Dictionary<string, object> dict, string key, int[][] defaultValue = null)
    {
        int[][] result = defaultValue;
        object obj = null;
        if (dict != null && dict.Count > 0 && dict.TryGetValue(key, out obj))
        {
            if (obj != null)
            {
                int[][] arr = obj as int[][];
                if (arr != null)
                {
                    result = new int[arr.Length][];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        result[i] = arr[i];
                    }
                }
                else
                {
                    if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                    {
                        return result;
                    }
                    UnityEngine.Debug.LogError("Value值为NULL或表结构不正确1" + obj.ToString());
                }
            }
            else
            {
                UnityEngine.Debug.LogError("Value值为NULL 1");
            }
        }
        return result;
    }
    /// <summary>
    /// Same shallow copy for string[][]. Rows are shared with the table, and a value of any other
    /// type is logged with its text.
    /// </summary>
    public static string[][] TryGetStringDyadicArr(this Dictionary<string, object> dict, string key, string[][] defaultValue = null)
    {
        string[][] result = defaultValue;
        object obj = null;
        if (dict != null && dict.Count>0&&dict.TryGetValue(key, out obj))
        {
            if (obj != null)
            {
                string[][] arr = obj as string[][];
                if (arr != null)
                {
                    result = new string[arr.Length][];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        result[i] = arr[i];
                    }
                }
                else
                {
                    if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                    {
                        return result;
                    }
                    UnityEngine.Debug.LogError("Value值为NULL或表结构不正确1" + obj.ToString());
                }
            }
            else
            {
                UnityEngine.Debug.LogError("Value值为NULL 1");
            }
        }
        return result;
    }

    /// <summary>
    /// Expects an outer object[] whose rows are int[] or double[], and builds every row as a new
    /// float[], so no row is shared with the table. Example: [[1, 2], [0.5]] yields {{1f, 2f},
    /// {0.5f}}.
    /// </summary>
    public static float[][] TryGetFloatDyadicArr(this Dictionary<string, object> dict, string key, float[][] defaultValue = null)
    {
        float[][] result = defaultValue;
        object obj = null;
        if (dict != null && dict.Count > 0 && dict.TryGetValue(key, out obj))
        {
            if (obj != null)
            {
                object[] arr = obj as object[];
                if (arr != null)
                {
                    result = new float[arr.Length][];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        int[] arrInt = arr[i] as int[];
                        double[] arrDouble = arr[i] as double[];
                        if (arrInt != null)
                        {
                            result[i] = new float[arrInt.Length];
                            for (int j = 0; j < arrInt.Length; j++)
                            {
                                result[i][j] = arrInt[j];
                            }
                        }
                        else if (arrDouble != null)
                        {
                            result[i] = new float[arrDouble.Length];
                            for (int j = 0; j < arrDouble.Length; j++)
                            {
                                result[i][j] = (float)arrDouble[j];
                            }
                        }
                        else
                        {
                            if (arr[i] is string && string.IsNullOrEmpty(arr[i].ToString()))
                            {
                                continue;
                            }
                            // A row of any other type stays null in the result, and the whole
                            // outer array is written to the log.
                            string arrErrStr = "[";
                            object[] arrObj = obj as object[];
                            if (arrObj != null)
                            {
                                if (arrObj.Length > 0)
                                {
                                    for (int j = 0; j < arrObj.Length; j++)
                                    {
                                        arrErrStr = Extensions.FormatMore(arrErrStr, arrObj[j], ",");
                                    }
                                    arrErrStr = Extensions.FormatMore(arrErrStr, "]");
                                }
                            }
                            UnityEngine.Debug.LogError("Value值为NULL或表结构不正确==>" + arrErrStr);
                        }
                    }
                }
                else
                {
                    // When the outer value is not an object[], it is logged only if its text is
                    // non-empty, and the default is returned.
                    if (!string.IsNullOrEmpty(obj.ToString()))
                    {
                        UnityEngine.Debug.LogError("Value值为NULL或表结构不正确==>key" + key + "==" + obj.ToString());
                    }
                }
            }
            else
            {
                UnityEngine.Debug.LogError("Value值为NULL 1");
            }
        }
        return result;
    }

    /// <summary>
    /// Shallow copy as in the int version: the rows are the same double[] objects held in the
    /// table.
    /// </summary>
    public static double[][] TryGetDoubleDyadicArr(this Dictionary<string, object> dict, string key, double[][] defaultValue = null)
    {
        double[][] result = defaultValue;
        object obj = null;
        if (dict != null && dict.Count > 0 && dict.TryGetValue(key, out obj))
        {
            if (obj != null)
            {
                double[][] arr = obj as double[][];
                if (arr != null)
                {
                    result = new double[arr.Length][];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        result[i] = arr[i];
                    }
                }
                else
                {
                    if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                    {
                        return result;
                    }
                    UnityEngine.Debug.LogError("Value值为NULL或表结构不正确1" + obj.ToString());
                }
            }
            else
            {
                UnityEngine.Debug.LogError(" TryGetDoubleDyadicArr Value值为NULL 1");
            }
        }
        return result;
    }

    /// <summary>
    /// The stored value must be a long[][]. Rows are shared with the table, and other types are
    /// logged with their text.
    /// </summary>
    public static long[][] TryGetLongDyadicArr(this Dictionary<string, object> dict, string key, long[][] defaultValue = null)
    {
        long[][] result = defaultValue;
        object obj = null;
        if (dict != null && dict.Count>0 && dict.TryGetValue(key, out obj))
        {
            if (obj != null)
            {
                long[][] arr = obj as long[][];
                if (arr != null)
                {
                    result = new long[arr.Length][];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        result[i] = arr[i];
                    }
                }
                else
                {
                    if (obj is string && string.IsNullOrEmpty(obj.ToString()))
                    {
                        return result;
                    }
                    UnityEngine.Debug.LogError("Value值为NULL或表结构不正确1" + obj.ToString());
                }
            }
            else
            {
                UnityEngine.Debug.LogError(" TryGetDoubleDyadicArr Value值为NULL 1");
            }
        }
        return result;
    }

    private static int[] intArray0 = new int[0];

    /// <summary>
    /// Uses the first three ints as x, y and z and ignores any more. With exactly two, it fills x
    /// and y and sets z to 0, so {4, 7} gives (4, 7, 0). Null or fewer than two elements is logged
    /// and returns the default.
    /// </summary>
    public static Vector3 TryGetVector3(this int[] arr, Vector3 defaultValue = default(Vector3))
    {
        Vector3 result = defaultValue;
        if (arr != null && arr.Length > 2)
        {
            result = new Vector3(arr[0], arr[1], arr[2]);
        }
        else if (arr != null && arr.Length > 1)
        {
            result = new Vector3(arr[0], arr[1], 0);
        }
        else
        {
            UnityEngine.Debug.LogError("arr数据错误");
        }
        return result;
    }

    /// <summary>
    /// The float version puts a two-element array on the ground plane instead: {4, 7} gives (4, 0,
    /// 7), with the second value in z. Three or more elements fill x, y and z in order.
    /// </summary>
    public static Vector3 TryGetVector3(this float[] arr, Vector3 defaultValue = default(Vector3))
    {
        Vector3 result = defaultValue;
        if (arr != null && arr.Length > 2)
        {
            result = new Vector3(arr[0], arr[1], arr[2]);
        }
        else if (arr != null && arr.Length > 1)
        {
            result = new Vector3(arr[0], 0, arr[1]);
        }
        else
        {
            UnityEngine.Debug.LogError("arr数据错误");
        }
        return result;
    }

    public static bool IsNullOrEmpty(this string str)
    {
        return string.IsNullOrEmpty(str) || str.Length == 0;
    }
    public static int IntTryParse(this string str, int defaultValue = 0)
    {
        int result = 0;
        if (!int.TryParse(str, out result)) result = defaultValue;
        return result;
    }

    public static long LongTryParse(this string str, long defaultValue = 0)
    {
        long result = 0;
        if (!long.TryParse(str, out result)) result = defaultValue;
        return result;
    }

    public static short ShortTryParse(this string str, short defaultValue = 0)
    {
        short result = 0;
        if (!short.TryParse(str, out result)) result = defaultValue;
        return result;
    }

    public static float FloatTryParse(this string str, float defaultValue = 0.0f)
    {
        float result = 0;
        if (!float.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result)) result = defaultValue;
        return result;
    }
}
