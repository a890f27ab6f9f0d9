// The engine stand-in's player loop (engine stand-in; see README): the start and the tests call
// RunFrames / RunUntilQuit to run frames and Reset between runs. A frame: Time and Input advance,
// BeforeUpdate, pending Start, OnMouseDown/OnMouseUp, FixedUpdate steps (with WaitForFixedUpdate
// coroutines), Update, Invoke calls, coroutines, LateUpdate, rendering (Graphics.Render), OnGUI,
// WaitForEndOfFrame coroutines, due Destroy calls, OnApplicationQuit after Application.Quit (then
// the scene is destroyed: OnDisable and OnDestroy on every object, as Unity ends a quit).
// Messages are found by reflection (private and inherited methods too), cached per type; an
// exception in one is logged, as Unity does. When Application.targetFrameRate > 0 a frame lasts
// at least 1/targetFrameRate seconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        sealed class Message
        {
            internal MethodInfo method;
            internal bool hasArg;
        }

        sealed class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal float due;
            internal float rate;
        }

        static readonly Dictionary<Type, Dictionary<string, Message>> messages = new Dictionary<Type, Dictionary<string, Message>>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static GameObject mouseTarget;
        static bool inFrame;
        static bool quitting;
        static bool quitSent;

        public static event Action BeforeUpdate;

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        // Runs frames until Application.Quit was called or maxFrames ran; returns the frames run.
        public static int RunUntilQuit(int maxFrames)
        {
            int n = 0;
            while (!quitting && n < maxFrames)
            {
                Frame();
                n++;
            }
            return n;
        }

        // Destroys every object and clears the engine's static state.
        public static void Reset()
        {
            foreach (Transform root in Transform.roots.ToArray())
            {
                root.gameObject.DestroyNow();
            }
            behaviours.Clear();
            pendingStart.Clear();
            invokes.Clear();
            destroys.Clear();
            Coroutine.Clear();
            quitting = quitSent = inFrame = false;
            mouseTarget = null;
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Screen.Reset();
            CrashReport.Reset();
            Graphics.ResetState();
            AI.NavMesh.Reset();
            AndroidDevice.Reset();
        }

        // The URLs passed to Application.OpenURL since the last Reset.
        public static string[] OpenedUrls
        {
            get
            {
                lock (Application.openedUrls)
                {
                    return Application.openedUrls.ToArray();
                }
            }
        }

        // Sends OnApplicationPause(paused) to the active behaviours, as a device pause does.
        public static void ApplicationPause(bool paused)
        {
            SendToAll("OnApplicationPause", paused);
        }

        // Sends OnApplicationFocus(focused) to the active behaviours, as a focus change does.
        public static void ApplicationFocus(bool focused)
        {
            SendToAll("OnApplicationFocus", focused);
        }

        internal static void Quit()
        {
            quitting = true;
            if (!inFrame)
            {
                SendQuit();
            }
        }

        static void SendQuit()
        {
            if (!quitSent)
            {
                quitSent = true;
                SendToAll("OnApplicationQuit", null);
                foreach (Transform root in Transform.roots.ToArray())
                {
                    root.gameObject.DestroyNow();
                }
            }
        }

        static void Frame()
        {
            inFrame = true;
            float start = Time.realtimeSinceStartup;
            Time.BeginFrame();
            Input.BeginFrame();
            Application.DeliverLogs();
            try
            {
                BeforeUpdate?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            RunStarts();
            MouseMessages();
            while (Time.BeginFixedStep())
            {
                Broadcast("FixedUpdate");
                Coroutine.Run(Coroutine.Phase.Fixed);
                Time.EndFixedStep();
            }
            Broadcast("Update");
            RunInvokes();
            Coroutine.Run(Coroutine.Phase.Next);
            Broadcast("LateUpdate");
            Graphics.Render();
            // OnGUI gets one call per frame here. Unity calls it at least twice a frame, once per
            // GUI event such as layout and repaint, plus once for each input event.
            Broadcast("OnGUI");
            Coroutine.Run(Coroutine.Phase.EndOfFrame);
            // Due Destroy calls are carried out here, after rendering and OnGUI. Unity finishes a
            // delayed Destroy after the Update loop but before rendering, so a destroyed object
            // can still be drawn one more time here.
            RunDestroys();
            if (quitting)
            {
                SendQuit();
            }
            behaviours.RemoveAll(b => b.destroyed);
            inFrame = false;
            if (Application.targetFrameRate > 0)
            {
                int wait = (int)((start + 1f / Application.targetFrameRate - Time.realtimeSinceStartup) * 1000f);
                if (wait > 0)
                {
                    Thread.Sleep(wait);
                }
            }
        }

        // OnMouseDown to the behaviours on the collider under the mouse (ray from Camera.main) when
        // the left button goes down; OnMouseUp to the same object when it goes up.
        static void MouseMessages()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Camera cam = Camera.main;
                RaycastHit hit;
                mouseTarget = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider.gameObject : null;
                SendToObject(mouseTarget, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0))
            {
                SendToObject(mouseTarget, "OnMouseUp");
                mouseTarget = null;
            }
        }

        static void SendToObject(GameObject go, string message)
        {
            if (go != null && go.activeInHierarchy)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour b && b.isActiveAndEnabled)
                    {
                        Send(b, message, null);
                    }
                }
            }
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] now = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour b in now)
                {
                    if (!b.started && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        Send(b, "Start", null);
                    }
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Message m = Lookup(b.GetType(), message);
                    if (m != null)
                    {
                        Call(b, m, null);
                    }
                }
            }
        }

        static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.isActiveAndEnabled)
                {
                    Send(b, message, arg);
                }
            }
        }

        // Calls the message on the behaviour if its type has it; returns whether it has.
        internal static bool Send(MonoBehaviour b, string message, object arg)
        {
            Message m = Lookup(b.GetType(), message);
            if (m != null)
            {
                Call(b, m, arg);
            }
            return m != null;
        }

        static void Call(MonoBehaviour b, Message m, object arg)
        {
            try
            {
                object r = m.method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.hasArg ? new[] { arg } : null, null);
                if (r is IEnumerator routine && !b.destroyed)
                {
                    b.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e, b);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            return Lookup(type, name)?.method;
        }

        static Message Lookup(Type type, string name)
        {
            Dictionary<string, Message> byName;
            if (!messages.TryGetValue(type, out byName))
            {
                messages[type] = byName = new Dictionary<string, Message>();
            }
            Message found;
            if (byName.TryGetValue(name, out found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(flags))
                {
                    int argc = mi.GetParameters().Length;
                    if (mi.Name == name && argc <= 1 && !mi.IsGenericMethodDefinition)
                    {
                        found = new Message { method = mi, hasArg = argc == 1 };
                        break;
                    }
                }
            }
            byName[name] = found;
            return found;
        }

        // Awake (once), then OnEnable when enabled and active; Start follows before its first Update.
        internal static void Activate(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake", null);
            }
            if (b.enabled && !b.enableSent && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enableSent = true;
                Send(b, "OnEnable", null);
                if (!b.started)
                {
                    pendingStart.Add(b);
                }
            }
        }

        internal static void Deactivate(MonoBehaviour b)
        {
            if (b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable", null);
            }
        }

        // The behaviour is being destroyed: OnDestroy (if it woke), its coroutines and invokes end.
        internal static void Forget(MonoBehaviour b)
        {
            if (b.awoken && !b.destroyed)
            {
                Send(b, "OnDestroy", null);
            }
            Coroutine.Stop(b, c => true);
            CancelInvoke(b, null);
        }

        // The object's active-in-hierarchy state changed: messages for it and its active children.
        internal static void Propagate(GameObject go, bool activating)
        {
            var tree = new List<GameObject>();
            Collect(go, tree, true);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour b && !b.destroyed)
                    {
                        if (!activating)
                        {
                            Deactivate(b);
                            Coroutine.Stop(b, x => true);
                        }
                        else if (g.activeInHierarchy)
                        {
                            Activate(b);
                        }
                    }
                }
            }
        }

        internal static void Collect(GameObject go, List<GameObject> tree, bool activeSelfOnly)
        {
            tree.Add(go);
            foreach (Transform child in go.tr.children)
            {
                if (!activeSelfOnly || child.gameObject.activeSelf)
                {
                    Collect(child.gameObject, tree, activeSelfOnly);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
        {
            invokes.Add(new Invocation { target = b, method = method, due = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour b, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.target, b) && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour b, string method)
        {
            return invokes.Exists(i => ReferenceEquals(i.target, b) && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.target == null)
                {
                    invokes.Remove(i);
                }
                else if (Time.time >= i.due)
                {
                    if (i.rate > 0f)
                    {
                        i.due += i.rate;
                    }
                    else
                    {
                        invokes.Remove(i);
                    }
                    if (!Send(i.target, i.method, null))
                    {
                        Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (Time.time >= d.Value)
                {
                    destroys.Remove(d);
                    if (d.Key != null)
                    {
                        d.Key.DestroyNow();
                    }
                }
            }
        }
    }
}
