// Stand-in for UnityEngine.Screen, ScreenOrientation and SleepTimeout (engine stand-in; see
// README). Size from the settings UNITY_SCREEN_WIDTH / UNITY_SCREEN_HEIGHT (default 1280x720)
// until SetResolution; the safe area is the whole screen.
using System;

namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        static int setWidth, setHeight;
        static ScreenOrientation? setOrientation;

        static int Setting(string name, int fallback)
        {
            int v;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out v) && v > 0 ? v : fallback;
        }

        public static int width
        {
            get { return setWidth > 0 ? setWidth : Setting("UNITY_SCREEN_WIDTH", 1280); }
        }

        public static int height
        {
            get { return setHeight > 0 ? setHeight : Setting("UNITY_SCREEN_HEIGHT", 720); }
        }

        public static float dpi
        {
            // Fixed at 96 in this stub, while Unity reports the display's DPI, or 0 when it cannot
            // determine it.
            get { return 96f; }
        }

        public static Rect safeArea
        {
            get { return new Rect(0f, 0f, width, height); }
        }

        public static ScreenOrientation orientation
        {
            get { return setOrientation ?? (width >= height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait); }
            set { setOrientation = value; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The fullscreen argument is ignored here, while Unity also switches the window
            // between fullscreen and windowed.
            setWidth = width;
            setHeight = height;
        }

        internal static void Reset()
        {
            setWidth = setHeight = 0;
            setOrientation = null;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }
}
