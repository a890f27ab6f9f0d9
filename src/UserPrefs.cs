/*
 * Keeps string settings in an in-memory dictionary and persists them to a file under
 * GameConfig.cachePath. Numbers are stored as text and parsed on read. Arrays are flattened into a
 * count under the key plus one entry per element. Nothing reaches disk until Save, which writes a
 * 4-byte count followed by key/value string pairs through MyBinaryWriter; Load reads that same
 * layout back with MyBinaryReader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public sealed class UserPrefs
{
    /// <summary>
    /// Holds the full path when built with the string constructor; the parameterless constructor
    /// leaves it null.
    /// </summary>
    public string file;
    Dictionary<string, string> data = new Dictionary<string, string>();

    public UserPrefs()
    {
    }

    public UserPrefs(string file)
    {
        this.file = GameConfig.cachePath + "/" + file;
    }

    public bool Exist()
    {
        return File.Exists(file);
    }

    /// <summary>
    /// Checks the given path as it is, without the cachePath prefix.
    /// </summary>
    public bool Exist(string file)
    {
        return File.Exists(file);
    }

    /// <summary>
    /// Clears memory only; the file keeps its old contents until Save.
    /// </summary>
    public void DeleteAll()
    {
        data.Clear();
    }

    public void DeleteKey(string key)
    {
        if (data.ContainsKey(key))
        {
            data.Remove(key);
        }
    }

    /// <summary>
    /// A missing key gives 0. A stored value that is not a number makes float.Parse throw.
    /// </summary>
    public float GetFloat(string key)
    {
        float value = 0f;
        var v = getVal(key);
        if (v != null)
        {
            value = float.Parse(v);
        }
        return value;
    }

    public float GetFloat(string key, float defaultValue)
    {
        var value = getVal(key);
        if (value != null)
        {
            return float.Parse(value);
        }
        return defaultValue;
    }

    public int GetInt(string key)
    {
        int value = 0;
        var v = getVal(key);
        if (v != null)
        {
            value = int.Parse(v);
        }
        return value;
    }

    public int GetInt(string key, int defaultValue)
    {
        var value = getVal(key);
        if (value != null)
        {
            return int.Parse(value);
        }
        return defaultValue;
    }

    public string GetString(string key)
    {
        return getVal(key);
    }

    public string GetString(string key, string defaultValue)
    {
        var val = getVal(key);
        if (val != null)
        {
            return val;
        }
        return defaultValue;
    }

    /// <summary>
    /// For key "a", {5, 7} is stored as a = 2, a_0 = 5, a_1 = 7. A count that is not an integer
    /// returns defaultValue, and a missing element reads as 0.
    /// </summary>
    public int[] GetIntArr(string key, int[] defaultValue = null)
    {
        var arr = defaultValue;
        if (data.ContainsKey(key))
        {
            var countTxt = getVal(key);
            int arrLen;
            if (countTxt != null && int.TryParse(countTxt, out arrLen))
            {
                var value = new int[arrLen];
                for (int i = 0, imax = arrLen; i < imax; i++)
                {
                    value[i] = GetInt(key + "_" + i);
                }

                return value;
            }
        }
        return arr;
    }

    public bool HasKey(string key)
    {
        return data.ContainsKey(key);
    }

    /// <summary>
    /// The whole file is built in memory and written in one call. Errors are logged, not thrown.
    /// </summary>
    public void Save()
    {
        MemoryStream ms = new MemoryStream();
        MyBinaryWriter stream = new MyBinaryWriter(ms);
        try
        {
            stream.WriteInt(data.Count);
            foreach (var pair in data)
            {
                string key = pair.Key;
                string value = pair.Value;
                stream.WriteUTF(key);
                stream.WriteUTF(value);
            }
            stream.Flush();
            File.WriteAllBytes(file, ms.ToArray());
        }
        catch (Exception e)
        {
            SLog.error(e);
        }
        finally
        {
            stream.Close();
            ms.Close();
        }
    }

    /// <summary>
    /// A missing file leaves the current data untouched. If reading fails partway, the entries read
    /// before the failure stay. A duplicate key in the file also stops the loop at that point.
    /// </summary>
    public void Load()
    {
        if (File.Exists(file))
        {
            byte[] bytes = File.ReadAllBytes(file);
            MyBinaryReader reader = new MyBinaryReader(new MemoryStream(bytes));
            try
            {
                data.Clear();
                int count = reader.readInt();
                for (int i = 0; i < count; i++)
                {
                    string key = reader.readUTF();
                    string value = reader.readUTF();
                    data.Add(key, value);
                }
            }
            catch (Exception e)
            {
                SLog.error(e);
            }
            finally
            {
                reader.Close();
            }
        }
        else
        {
            Debug.Log("UserPrefs not find " + file);
        }
    }


    /// <summary>
    /// Adds the value as decimal text, or overwrites an existing one.
    /// </summary>
    public void SetInt(string key, int value)
    {
        if (data.ContainsKey(key))
        {
            data[key] = value.ToString();
            return;
        }
        data.Add(key, value.ToString());
    }
    /// <summary>
    /// 注意必须用getIntArr读取
    /// </summary>
    /// <param name="key"></param>
    /// <param name="valueArray"></param>
    public void SetIntArray(string key, int[] valueArray)
    {
        // A shorter array leaves higher-index entries from an earlier, longer one in place.
        // GetIntArr stops at the new count, so those entries are never read.
        if (null == valueArray)
            return;
        var arrLen = valueArray.Length;

        SetInt(key, arrLen);
        for (var i = 0; i < arrLen; i++)
        {
            SetInt(key + "_" + i, valueArray[i]);
        }
    }



    /// <summary>
    /// Uses the same layout as SetIntArray, with each element stored through SetFloat.
    /// </summary>
    public void SetFloatArray(string key, float[] valueArray)
    {
        if (null == valueArray)
            return;
        if (data.ContainsKey(key))
        {
            data.Remove(key);
        }
        var arrLen = valueArray.Length;
        data.Add(key, arrLen.ToString());
        for (var i = 0; i < arrLen; i++)
        {
            SetFloat(key + "_" + i, valueArray[i]);
        }
    }

    public void SetFloat(string key, float value)
    {
        if (data.ContainsKey(key))
        {
            data[key] = value.ToString();
            return;
        }
        data.Add(key, value.ToString());
    }

    public void SetString(string key, string value)
    {
        if (data.ContainsKey(key))
        {
            data[key] = value;
            return;
        }
        data.Add(key, value);
    }

    /// <summary>
    /// A null key returns null, since Dictionary lookups throw on null keys.
    /// </summary>
    string getVal(string key)
    {
        if (key == null)
        {
            return null;
        }
        string value;
        if (data.TryGetValue(key, out value))
        {
            return value;
        }
        return null;
    }
}
