// Stand-in for the JsonFx fork's JsonWriter (Pathfinding.Serialization.JsonFx; plug-in stand-in; see README).
// Writing hands on to System.Text.Json's Utf8JsonWriter; this layer walks the object graph the
// way JsonFx does: dictionaries as objects, other collections as arrays, enums by name, and any
// other object by its public fields and its public read-write properties.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonWriter
    {
        private readonly StringBuilder output;

        public JsonWriter(StringBuilder output)
        {
            this.output = output;
        }

        public void Write(object value)
        {
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    WriteValue(w, value);
                }
                output.Append(Encoding.UTF8.GetString(stream.ToArray()));
            }
        }

        private static void WriteValue(Utf8JsonWriter w, object value)
        {
            switch (value)
            {
                case null:
                    w.WriteNullValue();
                    return;
                case string s:
                    w.WriteStringValue(s);
                    return;
                case char c:
                    w.WriteStringValue(c.ToString());
                    return;
                case bool b:
                    w.WriteBooleanValue(b);
                    return;
                case Enum e:
                    w.WriteStringValue(e.ToString());
                    return;
                case float f:
                    w.WriteNumberValue(f);
                    return;
                case double d:
                    w.WriteNumberValue(d);
                    return;
                case decimal m:
                    w.WriteNumberValue(m);
                    return;
                case ulong ul:
                    w.WriteNumberValue(ul);
                    return;
                case sbyte _:
                case byte _:
                case short _:
                case ushort _:
                case int _:
                case uint _:
                case long _:
                    w.WriteNumberValue(System.Convert.ToInt64(value));
                    return;
                case DateTime dt:
                    w.WriteStringValue(dt);
                    return;
                case Guid g:
                    w.WriteStringValue(g);
                    return;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry entry in dict)
                    {
                        w.WritePropertyName(System.Convert.ToString(entry.Key, System.Globalization.CultureInfo.InvariantCulture));
                        WriteValue(w, entry.Value);
                    }
                    w.WriteEndObject();
                    return;
                case IEnumerable list:
                    w.WriteStartArray();
                    foreach (object item in list)
                    {
                        WriteValue(w, item);
                    }
                    w.WriteEndArray();
                    return;
            }
            // Members are chosen here only by being public instance fields, or public instance
            // properties with a getter, a setter and no index parameters, and no attribute is
            // read. The JsonFx fork's writer also reads its member attributes: a type marked
            // [JsonOptIn] writes just its [JsonMember] members.
            Type type = value.GetType();
            w.WriteStartObject();
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.GetGetMethod() != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                {
                    w.WritePropertyName(p.Name);
                    WriteValue(w, p.GetValue(value));
                }
            }
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(value));
            }
            w.WriteEndObject();
        }
    }
}
