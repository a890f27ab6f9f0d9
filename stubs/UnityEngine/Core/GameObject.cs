// Stand-in for UnityEngine.GameObject and SendMessageOptions (engine stand-in; see README):
// components, active state with OnEnable/OnDisable propagation, tags, layers, Find, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed class GameObject : Object
    {
        static readonly List<GameObject> live = new List<GameObject>();
        internal static GameObject constructing;

        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool dontDestroy;
        bool selfActive = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            tr = (Transform)NewComponent(rect ? typeof(RectTransform) : typeof(Transform));
            Transform.roots.Add(tr);
            live.Add(this);
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal static List<GameObject> Live()
        {
            return new List<GameObject>(live);
        }

        // Root objects of the scene, i.e. not marked DontDestroyOnLoad.
        internal static List<GameObject> SceneRoots()
        {
            var roots = new List<GameObject>();
            foreach (Transform t in Transform.roots)
            {
                if (!t.gameObject.dontDestroy && !t.gameObject.destroyed)
                {
                    roots.Add(t.gameObject);
                }
            }
            return roots;
        }

        public Transform transform
        {
            get { return tr; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// This stub accepts any string as a tag; Unity throws when the tag is not defined in the
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// This stub accepts any int as a layer; Unity logs an error for layers outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get { return selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (selfActive == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            selfActive = value;
            if (was != activeInHierarchy)
            {
                Host.Propagate(this, !was);
            }
        }

        internal void SetActiveRaw(bool value)
        {
            selfActive = value;
        }

        // Creates a component without any message (Instantiate and AddComponent use it).
        internal Component NewComponent(Type type)
        {
            constructing = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                constructing = null;
            }
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Host.behaviours.Add(b);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform) && tr is RectTransform)
            {
                return tr;
            }
            if (componentType == typeof(RectTransform))
            {
                tr = tr.ReplaceWithRect();
                components[0] = tr;
                return tr;
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogWarning("The component " + componentType.Name + " can't be added because " + name + " already contains the same component.");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
                }
            }
            Component c = NewComponent(componentType);
            if (c is MonoBehaviour b && activeInHierarchy)
            {
                Host.Activate(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if ((c.GetType().Name == type || c.GetType().FullName == type) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(GetComponents(typeof(T)));
        }

        public Component[] GetComponents(Type type)
        {
            var found = new List<Component>();
            Collect(type, found, false);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                Component c = GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            foreach (Transform child in tr.children)
            {
                Component c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            CollectInChildren(type, found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren(Type type, List<Component> found, bool includeInactive)
        {
            Collect(type, found, !includeInactive);
            foreach (Transform child in tr.children)
            {
                child.gameObject.CollectInChildren(type, found, includeInactive);
            }
        }

        void Collect(Type type, List<Component> found, bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    found.Add(c);
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                Component c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent(type) : null;
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var found = new List<Component>();
            for (Transform t = tr; t != null; t = t.parent)
            {
                t.gameObject.Collect(typeof(T), found, !includeInactive);
            }
            return Cast<T>(found.ToArray());
        }

        static T[] Cast<T>(Component[] found)
        {
            return Array.ConvertAll(found, c => (T)(object)c);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in live)
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.tr;
                int i = path.Length - 1;
                while (i >= 0 && t != null && t.name == path[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0 && (!name.StartsWith("/") || t == null))
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag just yields an empty array in this stub; Unity throws for a tag
            // that is not defined.
            return live.FindAll(go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().sharedMesh = Mesh.Primitive(type);
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            if (type == PrimitiveType.Cube)
            {
                go.AddComponent<BoxCollider>();
            }
            else if (type == PrimitiveType.Sphere)
            {
                go.AddComponent<SphereCollider>();
            }
            else
            {
                // In this stub, every type other than Cube and Sphere gets a MeshCollider; Unity
                // gives Capsule and Cylinder a CapsuleCollider, and only Plane and Quad get a
                // MeshCollider.
                go.AddComponent<MeshCollider>();
            }
            return go;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour b && !b.destroyed)
                    {
                        received |= Host.Send(b, methodName, value);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            // The options argument is ignored and every level is sent with DontRequireReceiver, so
            // this stub never reports a missing receiver; Unity, with RequireReceiver, logs an
            // error when nothing in the hierarchy handles the message.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in tr.children.ToArray())
            {
                child.gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Destroys the object, its components and its children: OnDisable, then OnDestroy.
        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            var tree = new List<GameObject>();
            Host.Collect(this, tree, false);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour b)
                    {
                        Host.Deactivate(b);
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour b)
                    {
                        Host.Forget(b);
                    }
                    c.destroyed = true;
                }
            }
            tr.DetachFromParent();
            Transform.roots.Remove(tr);
            foreach (GameObject go in tree)
            {
                go.destroyed = true;
                live.Remove(go);
            }
        }
    }
}
