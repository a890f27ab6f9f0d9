// Stand-in for UnityEngine.GUI (immediate-mode GUI), GUIContent, GUIStyle and GUISkin (engine
// stand-in; see README): nothing is drawn; a test presses a button or toggle by putting its label
// in GUI.pressedButtons, which the next Button/Toggle call with that label consumes. TextEditor
// copies its selection to GUIUtility.systemCopyBuffer (the clipboard).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text { get; set; }

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        public static readonly HashSet<string> pressedButtons = new HashSet<string>();

        public static GUISkin skin { get; set; } = new GUISkin();

        public static bool Button(Rect position, string text)
        {
            return pressedButtons.Remove(text);
        }

        public static bool Toggle(Rect position, bool value, GUIContent content)
        {
            return pressedButtons.Remove(content.text) ? !value : value;
        }

        public static void Box(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text)
        {
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class TextEditor
    {
        int selectStart;
        int selectEnd;

        public string text { get; set; } = "";

        public void OnFocus()
        {
            SelectAll();
        }

        public void SelectAll()
        {
            selectStart = 0;
            selectEnd = text.Length;
        }

        public void Copy()
        {
            if (selectEnd > selectStart)
            {
                GUIUtility.systemCopyBuffer = text.Substring(selectStart, Mathf.Min(selectEnd, text.Length) - selectStart);
            }
        }
    }
}
