// Stand-in for UnityEngine.CrashReport (engine stand-in; see README): no report unless the
// setting UNITY_CRASH_REPORT names a file; then there is one report with that file's text and
// RemoveAll deletes the file, as the device's report store would.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class CrashReport
    {
        static CrashReport[] all;
        readonly string file;

        CrashReport(string file, string text)
        {
            this.file = file;
            this.text = text;
            time = File.GetLastWriteTime(file);
        }

        public readonly string text;

        public readonly DateTime time;

        public static CrashReport[] reports
        {
            get
            {
                if (all == null)
                {
                    string path = Environment.GetEnvironmentVariable("UNITY_CRASH_REPORT");
                    all = !string.IsNullOrEmpty(path) && File.Exists(path)
                        ? new[] { new CrashReport(path, File.ReadAllText(path)) } : new CrashReport[0];
                }
                return all;
            }
        }

        public static CrashReport lastReport
        {
            get
            {
                CrashReport[] r = reports;
                return r.Length > 0 ? r[r.Length - 1] : null;
            }
        }

        public static void RemoveAll()
        {
            foreach (CrashReport r in reports)
            {
                r.Remove();
            }
        }

        public void Remove()
        {
            File.Delete(file);
            all = Array.FindAll(all, r => r != this);
        }

        internal static void Reset()
        {
            all = null;
        }
    }
}
