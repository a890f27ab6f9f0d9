// Stand-in for the JsonFx fork's JsonReader (Pathfinding.Serialization.JsonFx; plug-in stand-in; see README).
// Parsing hands on to System.Text.Json; this layer shapes the result the way JsonFx does:
// objects as Dictionary<string, object>, numbers as int, long or double, and arrays typed
// by their items (int[], string[], Dictionary<string, object>[] ...) or object[] when mixed.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonReader
    {
        private readonly string text;

        public JsonReader(string input)
        {
            text = input;
        }

        /// <summary>
        /// Only the untyped form exists in this stub. JsonFx's reader also has typed Deserialize
        /// overloads that fill a given class. Malformed input throws System.Text.Json's
        /// JsonException here, not JsonFx's JsonDeserializationException.
        /// </summary>
        public object Deserialize()
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (var doc = JsonDocument.Parse(EscapeControlChars(text), options))
            {
                return Convert(doc.RootElement);
            }
        }

        // JsonFx accepts raw control characters (e.g. newlines) inside strings and reads an unknown
        // escape as the character itself; System.Text.Json does neither.
        private static string EscapeControlChars(string s)
        {
            var sb = new StringBuilder(s.Length);
            bool inString = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (inString && c == '\\' && i + 1 < s.Length)
                {
                    if ("\"\\/bfnrtu".IndexOf(s[i + 1]) >= 0)
                    {
                        sb.Append(c).Append(s[++i]);
                        continue;
                    }
                    c = s[++i];
                }
                if (c == '"')
                {
                    inString = !inString;
                }
                if (inString && c < ' ')
                {
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject())
                    {
                        dict[p.Name] = Convert(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    return ConvertArray(e);
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0)
                    {
                        if (e.TryGetInt32(out int i)) return i;
                        if (e.TryGetInt64(out long l)) return l;
                    }
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        private static Array ConvertArray(JsonElement e)
        {
            var items = new List<object>();
            Type common = null;
            bool mixed = false, hasNull = false;
            foreach (var item in e.EnumerateArray())
            {
                object v = Convert(item);
                items.Add(v);
                if (v == null)
                {
                    hasNull = true;
                }
                else if (common == null)
                {
                    common = v.GetType();
                }
                else if (common != v.GetType())
                {
                    mixed = true;
                }
            }
            if (mixed || common == null || (hasNull && common.IsValueType))
            {
                common = typeof(object);
            }
            Array result = Array.CreateInstance(common, items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                result.SetValue(items[i], i);
            }
            return result;
        }
    }
}
