// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (engine stand-in; see README).
// A scripted source that the start and the tests feed: SetMouse (position, left button),
// SetMouseButton (buttons 0-2), SetTouches, SetKey and SetAxis. Host takes a snapshot at the
// start of each frame: mouse button down/up are derived frame to frame; a scripted touch that
// Began or Moved is Stationary on the following frames, and one that Ended or was Canceled is
// gone after its frame. The axes "Mouse X"/"Mouse Y" follow the mouse movement unless set.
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
        static readonly bool[] button = new bool[3], frameButton = new bool[3], buttonDown = new bool[3], buttonUp = new bool[3];

        public static void SetMouse(Vector3 position, bool button0Down)
        {
            mouse = position;
            button[0] = button0Down;
        }

        public static void SetMouseButton(int index, bool down)
        {
            button[index] = down;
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
            for (int i = 0; i < 3; i++)
            {
                buttonDown[i] = button[i] && !frameButton[i];
                buttonUp[i] = !button[i] && frameButton[i];
                frameButton[i] = button[i];
            }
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
            Array.Clear(button);
            Array.Clear(frameButton);
            Array.Clear(buttonDown);
            Array.Clear(buttonUp);
        }

        public static Vector3 mousePosition
        {
            get { return frameMouse; }
        }

        public static bool GetMouseButton(int button)
        {
            return frameButton[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return buttonUp[button];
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

        /// <summary>
        /// A name that was never set and is not one of the two mouse axes gives 0 here, whether or
        /// not Unity would know it. Unity throws an ArgumentException for an axis missing from its
        /// input settings.
        /// </summary>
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
