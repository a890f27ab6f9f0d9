// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (engine stand-in; see README).
// A scripted source that the start and the tests feed: SetMouse (position, left button),
// SetTouches, SetKey and SetAxis. Host takes a snapshot at the start of each frame: mouse button
// down/up are derived frame to frame; a scripted touch that Began or Moved is Stationary on the
// following frames, and one that Ended or was Canceled is gone after its frame. The axes
// "Mouse X"/"Mouse Y" follow the mouse movement unless set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public enum KeyCode
    {
        None = 0,
        A = 97,
        D = 100,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] scripted = new Touch[0];
        static Touch[] frameTouches = new Touch[0];
        static Vector3 mouse, frameMouse, lastMouse;
        static bool button, frameButton, buttonDown, buttonUp;

        public static void SetMouse(Vector3 position, bool button0Down)
        {
            mouse = position;
            button = button0Down;
        }

        public static void SetTouches(params Touch[] touches)
        {
            scripted = touches ?? new Touch[0];
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void BeginFrame()
        {
            lastMouse = frameMouse;
            frameMouse = mouse;
            buttonDown = button && !frameButton;
            buttonUp = !button && frameButton;
            frameButton = button;
            frameTouches = scripted;
            var next = new List<Touch>();
            foreach (Touch t in scripted)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    continue;
                }
                Touch held = t;
                held.phase = TouchPhase.Stationary;
                held.deltaPosition = Vector2.zero;
                next.Add(held);
            }
            scripted = next.ToArray();
        }

        internal static void Reset()
        {
            keys.Clear();
            axes.Clear();
            scripted = frameTouches = new Touch[0];
            mouse = frameMouse = lastMouse = Vector3.zero;
            button = frameButton = buttonDown = buttonUp = false;
        }

        public static Vector3 mousePosition
        {
            get { return frameMouse; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && frameButton;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && buttonDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && buttonUp;
        }

        public static int touchCount
        {
            get { return frameTouches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])frameTouches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return frameTouches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            float v;
            if (axes.TryGetValue(axisName, out v))
            {
                return v;
            }
            if (axisName == "Mouse X" || axisName == "Mouse Y")
            {
                return (axisName == "Mouse X" ? frameMouse.x - lastMouse.x : frameMouse.y - lastMouse.y) * 0.1f;
            }
            return 0f;
        }
    }
}
