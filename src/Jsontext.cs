/*
 * Keeps one static dictionary shared by every caller, fills it through SaveDictionary and
 * RemoveDictionary, and writes it, or any other object, out as JSON text with the JsonFx
 * JsonWriter. ReadeData goes the other way, turning JSON text into an object graph. It gives null
 * for blank or unparsable input.
 */
using System.Collections.Generic;
using System.Text;
using System;
using Pathfinding.Serialization.JsonFx;
using UnityEngine.Rendering;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Jsontext
{
    public static Dictionary<string, object> data = new Dictionary<string, object>();
    public static void SaveDictionary(string i, object j)
    {
        // Indexer assignment adds or overwrites, so saving an existing key replaces its value
        // instead of throwing.
        data[i] = j;
    }
    
    public static StringBuilder WriteData()
    {
        StringBuilder stringBuilder = new StringBuilder();
        JsonWriter Registration = new JsonWriter(stringBuilder);
        Registration.Write(data);
        return stringBuilder;
    }

    public static void RemoveDictionary(string i, object j)
    {
        data.Remove(i);
    }

    public static bool IsData()
    {
        if (data != null)
            return true;
        return false;
    }
    public static bool FindData(string i)
    {
        return data.ContainsKey(i);
    }

    public static void ClearData()
    {
        data.Clear();
    }

    public static StringBuilder WriteData<T>(T data)
    {
        StringBuilder stringBuilder = new StringBuilder();
        JsonWriter Registration = new JsonWriter(stringBuilder);
        Registration.Write(data);
        return stringBuilder;
    }
    public static object ReadeData(string text)
    {
        if (text == null || text == "" || text == "\n" || text == "\r\n" || text == "\r")
        {

            return null;
        }
        // Turns each two-character backslash-n sequence into a real newline before parsing.
        text = text.Replace("\\n", "\n");
        JsonReader json = new JsonReader(text);
        if (json != null)
        {
            try
            {
                // Any exception from malformed JSON is caught and reported as null, the same
                // result as blank input.
                return json.Deserialize();
            }
            catch (Exception)
            {

                return null;
            }
        }
        else
        {
            return null;
        }
    }
}
