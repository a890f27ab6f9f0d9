// Stand-in for UnityEngine.SystemInfo (engine stand-in; see README): plain values read from this
// machine (there is no graphics device: its name says so and its memory is 0).
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        static string Read(string file)
        {
            try
            {
                return File.Exists(file) ? File.ReadAllText(file).Trim() : "";
            }
            catch (IOException)
            {
                return "";
            }
            catch (UnauthorizedAccessException)
            {
                return "";
            }
        }

        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Read("/etc/machine-id");
                return id.Length > 0 ? id : Environment.MachineName;
            }
        }

        public static string deviceModel
        {
            get
            {
                string model = Read("/sys/class/dmi/id/product_name");
                return model.Length > 0 ? model : RuntimeInformation.OSArchitecture + " PC";
            }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }

        public static int systemMemorySize
        {
            // This is the memory the .NET GC may use, which a container or heap limit can make
            // smaller than the physical RAM that Unity reports.
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        public static string processorType
        {
            get
            {
                string line = Read("/proc/cpuinfo").Split('\n').FirstOrDefault(l => l.StartsWith("model name"));
                return line != null ? line.Substring(line.IndexOf(':') + 1).Trim() : RuntimeInformation.ProcessArchitecture.ToString();
            }
        }

        public static int processorCount
        {
            get { return Environment.ProcessorCount; }
        }

        public static string graphicsDeviceName
        {
            get { return "Null Device"; }
        }

        public static int graphicsMemorySize
        {
            get { return 0; }
        }

        public static bool supportsImageEffects
        {
            get { return true; }
        }
    }
}
