// Stand-in for UnityEngine.Application, RuntimePlatform, SystemLanguage and NetworkReachability
// (engine stand-in; see README). Settings (environment variables): UNITY_DATA_PATH (default
// <current dir>/Assets), UNITY_PERSISTENT_DATA_PATH (default <dataPath>/../Persistent),
// UNITY_STREAMING_ASSETS_PATH (default <dataPath>/StreamingAssets; on Android, where dataPath is
// the APK, jar:file://<dataPath>!/assets), UNITY_TEMPORARY_CACHE_PATH
// (default <dataPath>/../TemporaryCache), UNITY_PLATFORM (a RuntimePlatform name, default
// WindowsPlayer), UNITY_ABSOLUTE_URL (default empty).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static readonly ConcurrentQueue<Tuple<string, string, LogType>> fromThreads = new ConcurrentQueue<Tuple<string, string, LogType>>();
        internal static readonly List<string> openedUrls = new List<string>();
        internal static int mainThread = Environment.CurrentManagedThreadId;

        public static event LogCallback logMessageReceived;

        public static event LogCallback logMessageReceivedThreaded;

        static string Setting(string name)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? null : v;
        }

        static string Folder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        public static string dataPath
        {
            get { return Setting("UNITY_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets"); }
        }

        public static string persistentDataPath
        {
            get { return Folder(Setting("UNITY_PERSISTENT_DATA_PATH") ?? Path.GetFullPath(Path.Combine(dataPath, "..", "Persistent"))); }
        }

        public static string streamingAssetsPath
        {
            get { return Setting("UNITY_STREAMING_ASSETS_PATH") ?? (platform == RuntimePlatform.Android ? "jar:file://" + dataPath + "!/assets" : Path.Combine(dataPath, "StreamingAssets")); }
        }

        public static string temporaryCachePath
        {
            get { return Folder(Setting("UNITY_TEMPORARY_CACHE_PATH") ?? Path.GetFullPath(Path.Combine(dataPath, "..", "TemporaryCache"))); }
        }

        public static string absoluteURL
        {
            get { return Setting("UNITY_ABSOLUTE_URL") ?? ""; }
        }

        /// <summary>
        /// Unity reports the platform the player really runs on; this stub reports WindowsPlayer
        /// unless UNITY_PLATFORM names another member, whatever the host system.
        /// </summary>
        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform p;
                return Enum.TryParse(Setting("UNITY_PLATFORM"), out p) ? p : RuntimePlatform.WindowsPlayer;
            }
        }

        public static bool isEditor
        {
            get
            {
                RuntimePlatform p = platform;
                return p == RuntimePlatform.WindowsEditor || p == RuntimePlatform.OSXEditor || p == RuntimePlatform.LinuxEditor;
            }
        }

        /// <summary>
        /// Unity gives false in the Editor outside Play mode; this stub always gives true.
        /// </summary>
        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>
        /// Unity takes version, identifier and productName from the project's Player Settings; this
        /// stub returns fixed strings for all three.
        /// </summary>
        public static string version
        {
            get { return "1.0.0"; }
        }

        public static string identifier
        {
            get { return "com.DefaultCompany.Game"; }
        }

        public static string productName
        {
            get { return "Game"; }
        }

        /// <summary>
        /// Unity can report ReachableViaCarrierDataNetwork on mobile networks; this stub only ever
        /// gives ReachableViaLocalAreaNetwork or NotReachable.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                string two = c.TwoLetterISOLanguageName;
                if (two == "zh")
                {
                    return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                if (c.Name.Length == 0)
                {
                    return SystemLanguage.English;
                }
                SystemLanguage lang;
                return Enum.TryParse(CultureInfo.GetCultureInfo(two).EnglishName.Split(' ')[0], out lang) ? lang : SystemLanguage.Unknown;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        public static void Quit()
        {
            Host.Quit();
        }

        // There is no browser: the URL is recorded (Host.OpenedUrls) and logged.
        public static void OpenURL(string url)
        {
            lock (openedUrls)
            {
                openedUrls.Add(url);
            }
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            try
            {
                logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
                if (Environment.CurrentManagedThreadId == mainThread)
                {
                    logMessageReceived?.Invoke(condition, stackTrace, type);
                }
                else
                {
                    fromThreads.Enqueue(Tuple.Create(condition, stackTrace, type));
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Exception in a log handler: " + e);
            }
        }

        // Main thread, start of a frame: hands on the messages logged by other threads.
        internal static void DeliverLogs()
        {
            mainThread = Environment.CurrentManagedThreadId;
            Tuple<string, string, LogType> m;
            while (fromThreads.TryDequeue(out m))
            {
                try
                {
                    logMessageReceived?.Invoke(m.Item1, m.Item2, m.Item3);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Exception in a log handler: " + e);
                }
            }
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
            fromThreads.Clear();
            lock (openedUrls)
            {
                openedUrls.Clear();
            }
            targetFrameRate = -1;
            runInBackground = false;
            mainThread = Environment.CurrentManagedThreadId;
        }
    }
}
