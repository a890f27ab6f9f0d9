// Part of the stand-in for UnityEngine.Object.Instantiate, and for the serializer filling a loaded
// script (engine stand-in; see README).
// A GameObject (or a component's GameObject) is copied with its children and components; the
// copy gets its messages (Awake, OnEnable) only once the whole tree is built. Fields copied:
// - scripts (MonoBehaviours, the UI ones too): Unity's serialization rule, i.e. public or
//   [SerializeField] fields that are not [NonSerialized], readonly or static, of a serializable
//   type (primitives, strings, enums, structs, engine objects, arrays and List<> of these,
//   [Serializable] classes and engine classes, copied by value);
// - the engine's own components (not MonoBehaviours): all their fields, as the engine copies
//   its native state (event and delegate fields are left out).
// References to objects inside the copied tree point to the copies. Any other object (Material,
// Texture, ScriptableObject...) is copied field by field with its arrays and lists duplicated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                return CopyAsset(original);
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CreateTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map);
                }
            }
            copy.name = src.name + "(Clone)";
            Transform t = copy.tr;
            Transform from = src.tr;
            if (parent != null)
            {
                t.SetParent(parent, false);
            }
            if (pos.HasValue)
            {
                t.position = pos.Value;
                t.rotation = rot.Value;
            }
            else if (parent == null || worldStays)
            {
                t.rotation = from.rotation;
                t.position = from.position;
            }
            if (copy.activeInHierarchy)
            {
                Host.Propagate(copy, true);
            }
            return map[original];
        }

        // The copied tree, without any message: each object a root until linked to its parent.
        static GameObject CreateTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.SetActiveRaw(src.activeSelf);
            go.tag = src.tag;
            go.layer = src.layer;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            foreach (Component c in src.components)
            {
                if (c.destroyed)
                {
                    continue;
                }
                Component d;
                if (c is Transform)
                {
                    d = c is RectTransform ? go.AddComponent(typeof(RectTransform)) : go.tr;
                    go.tr.CopyFrom((Transform)c);
                }
                else
                {
                    d = go.NewComponent(c.GetType());
                    if (c is Behaviour b)
                    {
                        ((Behaviour)d).SetEnabledRaw(b.enabled);
                    }
                }
                map[c] = d;
            }
            foreach (Transform child in src.tr.children)
            {
                GameObject cc = CreateTree(child.gameObject, map);
                cc.tr.AttachRaw(go.tr);
            }
            return go;
        }

        static bool CoreBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); !CoreBase(t); t = t.BaseType)
            {
                bool native = t.Assembly == typeof(Object).Assembly && !typeof(MonoBehaviour).IsAssignableFrom(t) && src is Component;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (native ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : Serialized(f))
                    {
                        f.SetValue(dst, Copy(f.GetValue(src), map, 0));
                    }
                }
            }
        }

        // What Unity's serializer does to a script it loads: a serialized field of a class type
        // that is null gets an instance (filled the same way, 10 levels deep), of an array or list
        // an empty one.
        internal static void Fill(object obj, int depth)
        {
            for (Type t = obj.GetType(); !CoreBase(t) && depth <= 10; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    Type ft = f.FieldType;
                    if (!Serialized(f) || ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft))
                    {
                        continue;
                    }
                    object v = f.GetValue(obj);
                    if (v == null)
                    {
                        v = ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0)
                            : ft.GetConstructor(Fields, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(ft, true) : RuntimeHelpers.GetUninitializedObject(ft);
                        f.SetValue(obj, v);
                    }
                    if (ValueClass(ft))
                    {
                        Fill(v, depth + 1);
                    }
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsLiteral
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                && SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return SerializableType(t.GetGenericArguments()[0]);
            }
            return ValueClass(t);
        }

        // A class that Unity serializes by value: an engine class or a user [Serializable] class.
        static bool ValueClass(Type t)
        {
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t))
            {
                return false;
            }
            return t.Assembly == typeof(Object).Assembly
                || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null)
            {
                return null;
            }
            if (v is Object o)
            {
                Object r;
                return map.TryGetValue(o, out r) ? r : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || depth > 10)
            {
                return v;
            }
            if (v is Array a)
            {
                if (a.Rank != 1)
                {
                    return a.Clone();
                }
                Array c = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    c.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                }
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    list.Add(Copy(item, map, depth + 1));
                }
                return list;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                return Activator.CreateInstance(t, v);
            }
            if (!ValueClass(t))
            {
                return v;
            }
            object copy = t.GetConstructor(Fields, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            for (Type bt = t; bt != typeof(object); bt = bt.BaseType)
            {
                foreach (FieldInfo f in bt.GetFields(Fields))
                {
                    if (Serialized(f))
                    {
                        f.SetValue(copy, Copy(f.GetValue(v), map, depth + 1));
                    }
                }
            }
            return copy;
        }

        static Object CopyAsset(Object original)
        {
            Object copy = original.NewCopy();
            var map = new Dictionary<Object, Object>();
            for (Type t = original.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    object v = f.GetValue(copy);
                    if (v is Array || v is IList || v is IDictionary)
                    {
                        f.SetValue(copy, Copy(v, map, 0));
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
