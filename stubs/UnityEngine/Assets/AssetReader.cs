// Stand-in for Unity's asset import (engine stand-in; see README): reads one asset file, from
// Assets/Resources or an AssetBundle entry, into the object Unity would hand out for it.
//   text (.txt .bytes .json .xml .csv .lua)  -> TextAsset
//   image (.png .jpg .jpeg)                  -> blank Texture2D of the size in the file header,
//                                               or a Sprite covering it when a Sprite is asked
//   audio (.wav .mp3 .ogg)                   -> blank AudioClip (length from a WAV header)
//   view (.prefab)                           -> GameObject tree, see ReadView
//   .spriteatlas                             -> SpriteAtlas: one sprite a line, "name [width height]"
//   .unity (a scene, see SceneManager)       -> nothing
//   any other file                           -> object file: "TypeName{field=value;...}" (type may
//                                               be left out when the caller asks for a type)
// View format: one object a line, two spaces of indent per depth, "Name : Comp1 Comp2{f=v;g=w}".
// Components are found by type name in all loaded assemblies; Transform is implicit, RectTransform
// is used when listed. Values: strings (\n for a line break), numbers, bool, enums, Vector2/3/4,
// Color and Color32 as "x,y[,z[,w]]", assets by path (Resources path, or entry name inside a
// bundle), a shader by path or by name (Shader.Find), arrays as comma-separated items, and in a
// view "@path" for an object of the same view (path from its root; "@" alone is the root).
// A script's serialized fields that are left null are filled as Unity's serializer does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.U2D;

namespace UnityEngine
{
    internal sealed class AssetReader
    {
        static readonly string[] textExt = { ".txt", ".bytes", ".json", ".xml", ".csv", ".lua" };
        static readonly string[] imageExt = { ".png", ".jpg", ".jpeg" };
        static readonly string[] audioExt = { ".wav", ".mp3", ".ogg" };
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static GameObject holder;

        readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        readonly Func<string, Type, Object> resolve;
        // While a view is read: the "@path" references to set once it is built, and its root.
        List<Action> links;
        Transform linkRoot;

        // resolve: finds an asset named in a field value (path, wanted type).
        internal AssetReader(Func<string, Type, Object> resolve)
        {
            this.resolve = resolve;
        }

        internal IEnumerable<Object> Loaded
        {
            get { return cache.Values; }
        }

        internal void Clear()
        {
            cache.Clear();
        }

        // key: identifies the file for the cache; file: its name (extension, asset name);
        // read: gives its bytes; want: the asked type (Object for the file's own type).
        internal Object Read(string key, string file, Func<byte[]> read, Type want)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            // Any image gives a Sprite when one is asked for, covering the whole image with the
            // pivot at its center; Unity gives one only for a texture imported as a sprite, with
            // that import's rect and pivot.
            bool sprite = want == typeof(Sprite) && Array.IndexOf(imageExt, ext) >= 0;
            Type natural = NaturalType(ext);
            if (ext == ".unity" || !sprite && natural != null && !want.IsAssignableFrom(natural))
            {
                return null;
            }
            string cacheKey = sprite ? key + "|sprite" : key;
            Object obj;
            if (!cache.TryGetValue(cacheKey, out obj) || obj == null)
            {
                if (sprite)
                {
                    Texture2D tex = (Texture2D)Read(key, file, read, typeof(Texture2D));
                    obj = tex == null ? null : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                }
                else
                {
                    obj = Build(ext, name, read(), want);
                }
                if (obj == null)
                {
                    return null;
                }
                // A prefab keeps the name on the first line of its view rather than taking the
                // file name, unlike Unity, whose loaded prefab root carries the asset's file name.
                if (ext != ".prefab")
                {
                    obj.name = name;
                }
                cache[cacheKey] = obj;
            }
            return want.IsInstanceOfType(obj) ? obj : null;
        }

        static Type NaturalType(string ext)
        {
            if (Array.IndexOf(textExt, ext) >= 0)
            {
                return typeof(TextAsset);
            }
            if (Array.IndexOf(imageExt, ext) >= 0)
            {
                return typeof(Texture2D);
            }
            if (Array.IndexOf(audioExt, ext) >= 0)
            {
                return typeof(AudioClip);
            }
            if (ext == ".prefab")
            {
                return typeof(GameObject);
            }
            return ext == ".spriteatlas" ? typeof(SpriteAtlas) : null;
        }

        Object Build(string ext, string name, byte[] data, Type want)
        {
            Type natural = NaturalType(ext);
            if (natural == typeof(TextAsset))
            {
                return new TextAsset(data);
            }
            if (natural == typeof(Texture2D))
            {
                int w, h;
                return ImageSize(data, out w, out h) ? new Texture2D(w, h) : null;
            }
            if (natural == typeof(AudioClip))
            {
                return ReadAudio(name, data);
            }
            if (natural == typeof(GameObject))
            {
                List<GameObject> roots = ReadView(Text(data));
                return roots.Count > 0 ? roots[0] : null;
            }
            if (natural == typeof(SpriteAtlas))
            {
                return ReadAtlas(name, Text(data));
            }
            return ReadObject(Text(data), want);
        }

        internal static string Text(byte[] data)
        {
            using (StreamReader r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
            {
                return r.ReadToEnd();
            }
        }

        static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF || d[i + 1] == 0xFF)
                {
                    i++;
                    continue;
                }
                int m = d[i + 1];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return true;
                }
                i += (m == 0x01 || (m >= 0xD0 && m <= 0xD8)) ? 2 : 2 + ((d[i + 2] << 8) | d[i + 3]);
            }
            return false;
        }

        static AudioClip ReadAudio(string name, byte[] d)
        {
            int channels = 1, freq = 44100, samples = 1, block = 2;
            if (d.Length >= 12 && Encoding.ASCII.GetString(d, 0, 4) == "RIFF" && Encoding.ASCII.GetString(d, 8, 4) == "WAVE")
            {
                for (int i = 12; i + 8 <= d.Length;)
                {
                    string id = Encoding.ASCII.GetString(d, i, 4);
                    int size = BitConverter.ToInt32(d, i + 4);
                    if (id == "fmt " && i + 24 <= d.Length)
                    {
                        channels = Math.Max((int)BitConverter.ToInt16(d, i + 10), 1);
                        freq = BitConverter.ToInt32(d, i + 12);
                        block = Math.Max((int)BitConverter.ToInt16(d, i + 20), 1);
                    }
                    else if (id == "data")
                    {
                        samples = Math.Max(Math.Min(size, d.Length - i - 8) / block, 1);
                    }
                    i += 8 + size + (size & 1);
                }
            }
            // MP3 and OGG files, and WAV files without a data chunk, keep the defaults of one
            // sample at 44100 Hz on one channel, so their length is about 1/44100 s, unlike Unity,
            // which gives the real length.
            return AudioClip.Create(name, samples, channels, freq, false);
        }

        static SpriteAtlas ReadAtlas(string name, string text)
        {
            List<Sprite> sprites = new List<Sprite>();
            foreach (string line in text.Split('\n'))
            {
                string[] parts = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0 || parts[0][0] == '#')
                {
                    continue;
                }
                int w = parts.Length > 2 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : 1;
                int h = parts.Length > 2 ? int.Parse(parts[2], CultureInfo.InvariantCulture) : 1;
                Texture2D tex = new Texture2D(w, h);
                tex.name = parts[0];
                Sprite sp = Sprite.Create(tex, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
                sp.name = parts[0];
                sprites.Add(sp);
            }
            return new SpriteAtlas(name, sprites.ToArray());
        }

        Object ReadObject(string text, Type want)
        {
            text = text.Trim();
            int brace = text.IndexOf('{');
            string typeName = (brace < 0 ? text : text.Substring(0, brace)).Trim();
            Type type = typeName.Length == 0 ? want : FindType(typeName, typeof(Object));
            if (type == null || type.IsAbstract || !want.IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                return null;
            }
            // A type without a parameterless constructor (Material, Shader) gets its first
            // constructor with default arguments; the fields listed then set its values.
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?? type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault();
            if (ctor == null)
            {
                return null;
            }
            Object obj = (Object)ctor.Invoke(Array.ConvertAll(ctor.GetParameters(), p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null));
            if (brace >= 0)
            {
                SetValues(obj, text.Substring(brace + 1).TrimEnd('}'));
            }
            return obj;
        }

        static GameObject Holder
        {
            get
            {
                if (holder == null)
                {
                    holder = new GameObject("[Assets]");
                    holder.SetActive(false);
                    Object.DontDestroyOnLoad(holder);
                }
                return holder;
            }
        }

        // Builds the view's object trees under an inactive holder (templates get no messages
        // until they are instantiated or moved out); returns the root objects.
        internal List<GameObject> ReadView(string text)
        {
            List<GameObject> roots = new List<GameObject>();
            List<Transform> stack = new List<Transform>();
            List<Action> outer = links;
            links = new List<Action>();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.TrimEnd('\r', ' ', '\t');
                string body = line.TrimStart(' ');
                if (body.Length == 0 || body[0] == '#')
                {
                    continue;
                }
                int depth = Math.Min((line.Length - body.Length) / 2, stack.Count);
                int colon = body.IndexOf(':');
                string name = (colon < 0 ? body : body.Substring(0, colon)).Trim();
                List<string> comps = Tokens(colon < 0 ? "" : body.Substring(colon + 1));
                List<Type> types = new List<Type>();
                foreach (string c in comps)
                {
                    string tn = c.IndexOf('{') < 0 ? c : c.Substring(0, c.IndexOf('{'));
                    Type t = FindType(tn, typeof(Component));
                    if (t == null)
                    {
                        Debug.LogError("View object " + name + ": unknown component " + tn);
                    }
                    types.Add(t);
                }
                GameObject go = types.Contains(typeof(RectTransform)) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
                go.transform.SetParent(depth == 0 ? Holder.transform : stack[depth - 1], false);
                if (depth == 0)
                {
                    roots.Add(go);
                }
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go.transform);
                linkRoot = stack[0];
                List<Component> added = new List<Component>();
                for (int i = 0; i < comps.Count; i++)
                {
                    if (types[i] == null)
                    {
                        continue;
                    }
                    Component comp = go.GetComponent(types[i]);
                    if (comp == null || added.Contains(comp))
                    {
                        comp = go.AddComponent(types[i]);
                    }
                    added.Add(comp);
                    if (comp is MonoBehaviour)
                    {
                        Cloner.Fill(comp, 0);
                    }
                    int brace = comps[i].IndexOf('{');
                    if (brace >= 0)
                    {
                        SetValues(comp, comps[i].Substring(brace + 1).TrimEnd('}'));
                    }
                }
            }
            List<Action> built = links;
            links = outer;
            foreach (Action link in built)
            {
                link();
            }
            return roots;
        }

        static List<string> Tokens(string s)
        {
            List<string> list = new List<string>();
            StringBuilder sb = new StringBuilder();
            int depth = 0;
            foreach (char c in s)
            {
                if (char.IsWhiteSpace(c) && depth == 0)
                {
                    if (sb.Length > 0)
                    {
                        list.Add(sb.ToString());
                        sb.Length = 0;
                    }
                    continue;
                }
                depth += c == '{' ? 1 : c == '}' ? -1 : 0;
                sb.Append(c);
            }
            if (sb.Length > 0)
            {
                list.Add(sb.ToString());
            }
            return list;
        }

        void SetValues(object target, string list)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (string pair in list.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }
                string key = pair.Substring(0, eq).Trim();
                string value = pair.Substring(eq + 1).Replace("\\n", "\n");
                bool done = false;
                for (Type t = target.GetType(); t != null && !done; t = t.BaseType)
                {
                    FieldInfo f = t.GetField(key, flags);
                    PropertyInfo p = f == null ? t.GetProperty(key, flags) : null;
                    if (f != null)
                    {
                        Assign(value, f.FieldType, v => f.SetValue(target, v));
                        done = true;
                    }
                    else if (p != null && p.CanWrite)
                    {
                        Assign(value, p.PropertyType, v => p.SetValue(target, v));
                        done = true;
                    }
                }
                if (!done)
                {
                    Debug.LogError(target.GetType().Name + " has no field " + key);
                }
            }
        }

        // "@path" in a view: the component of the member's type (or the GameObject) at that path,
        // set once the whole view is built.
        void Assign(string value, Type type, Action<object> set)
        {
            if (links != null && value.StartsWith("@") && typeof(Object).IsAssignableFrom(type))
            {
                Transform root = linkRoot;
                string path = value.Substring(1).Trim();
                links.Add(() =>
                {
                    Transform found = path.Length == 0 ? root : root.Find(path);
                    set(found == null ? null : type == typeof(GameObject) ? found.gameObject : found.GetComponent(type));
                });
                return;
            }
            set(Convert(value, type));
        }

        object Convert(string s, Type t)
        {
            if (t == typeof(string))
            {
                return s;
            }
            s = s.Trim();
            if (t.IsEnum)
            {
                return Enum.Parse(t, s, true);
            }
            if (t == typeof(bool))
            {
                return bool.Parse(s);
            }
            if (t.IsArray)
            {
                string[] items = s.Length == 0 ? new string[0] : s.Split(',');
                Array arr = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    arr.SetValue(Convert(items[i], t.GetElementType()), i);
                }
                return arr;
            }
            if (t == typeof(Shader))
            {
                return s.Length == 0 ? null : resolve(s, t) ?? Shader.Find(s);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return s.Length == 0 ? null : resolve(s, t);
            }
            if (t == typeof(Color32))
            {
                return (Color32)(Color)Convert(s, typeof(Color));
            }
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color))
            {
                float[] v = new float[4];
                string[] parts = s.Split(',');
                for (int i = 0; i < parts.Length && i < 4; i++)
                {
                    v[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
                }
                if (t == typeof(Vector2))
                {
                    return new Vector2(v[0], v[1]);
                }
                if (t == typeof(Vector3))
                {
                    return new Vector3(v[0], v[1], v[2]);
                }
                return t == typeof(Vector4) ? new Vector4(v[0], v[1], v[2], v[3]) : new Color(v[0], v[1], v[2], parts.Length > 3 ? v[3] : 1f);
            }
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        // A type by full name, else by short name, among the types of all loaded assemblies.
        internal static Type FindType(string name, Type baseType)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found) && baseType.IsAssignableFrom(found))
            {
                return found;
            }
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (Type t in types)
                    {
                        if (t != null && (pass == 0 ? t.FullName : t.Name) == name && baseType.IsAssignableFrom(t) && !t.ContainsGenericParameters)
                        {
                            typeCache[name] = t;
                            return t;
                        }
                    }
                }
            }
            return null;
        }
    }
}
