// Stand-in for UnityEngine.Resources and UnityEngine.ResourceRequest (engine stand-in; see README):
// assets are read from <Application.dataPath>/Resources/ by AssetReader; where dataPath is an APK
// (Android), from its entries under assets/bin/Data/Resources/, unpacked once into the temporary
// cache. A path has no extension; folder and file names match without regard to case. The same
// asset loads as the same object (until its file changes).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly AssetReader reader = new AssetReader(Load);
        const string ApkFolder = "assets/bin/Data/Resources/";
        static string unpacked;

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = path.Replace('\\', '/').Trim('/');
            int slash = path.LastIndexOf('/');
            string folder = FindFolder(slash < 0 ? "" : path.Substring(0, slash));
            string name = path.Substring(slash + 1);
            if (folder == null)
            {
                return null;
            }
            foreach (string file in Files(folder, SearchOption.TopDirectoryOnly))
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
                {
                    Object obj = Read(file, systemTypeInstance);
                    if (obj != null)
                    {
                        return obj;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike Unity, which loads in the background and finishes on a later frame, this stub
        /// loads the asset during the call, so the request already holds its asset when returned.
        /// </summary>
        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest(Load(path));
        }

        // A folder gives every asset of type T in it and its subfolders; a file path gives that asset.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string folder = FindFolder(path.Replace('\\', '/').Trim('/'));
            if (folder == null)
            {
                T one = Load<T>(path);
                if (one != null)
                {
                    list.Add(one);
                }
                return list.ToArray();
            }
            foreach (string file in Files(folder, SearchOption.AllDirectories))
            {
                T obj = (T)Read(file, typeof(T));
                if (obj != null)
                {
                    list.Add(obj);
                }
            }
            return list.ToArray();
        }

        static Object Read(string file, Type type)
        {
            string key = file + "|" + File.GetLastWriteTimeUtc(file).Ticks;
            return reader.Read(key, file, () => File.ReadAllBytes(file), type);
        }

        static List<string> Files(string folder, SearchOption option)
        {
            List<string> files = new List<string>();
            foreach (string f in Directory.GetFiles(folder, "*", option))
            {
                if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    files.Add(f);
                }
            }
            files.Sort(StringComparer.Ordinal);
            return files;
        }

        static string Root()
        {
            string apk = Application.dataPath;
            if (!File.Exists(apk))
            {
                return Path.Combine(apk, "Resources");
            }
            string dir = Path.Combine(Application.temporaryCachePath, "apk", "Resources");
            string stamp = apk + "|" + File.GetLastWriteTimeUtc(apk).Ticks;
            if (unpacked != stamp)
            {
                if (Directory.Exists(dir))
                {
                    Directory.Delete(dir, true);
                }
                using (ZipArchive zip = ZipFile.OpenRead(apk))
                {
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.StartsWith(ApkFolder, StringComparison.Ordinal) && e.Name != "")
                        {
                            string to = Path.Combine(dir, e.FullName.Substring(ApkFolder.Length));
                            Directory.CreateDirectory(Path.GetDirectoryName(to));
                            e.ExtractToFile(to);
                        }
                    }
                }
                unpacked = stamp;
            }
            return dir;
        }

        static string FindFolder(string relative)
        {
            string dir = Root();
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string part in relative.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string next = Path.Combine(dir, part);
                if (!Directory.Exists(next))
                {
                    next = null;
                    foreach (string d in Directory.GetDirectories(dir))
                    {
                        if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase))
                        {
                            next = d;
                            break;
                        }
                    }
                    if (next == null)
                    {
                        return null;
                    }
                }
                dir = next;
            }
            return dir;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        readonly Object loaded;

        internal ResourceRequest(Object asset)
        {
            loaded = asset;
        }

        public Object asset
        {
            get { return loaded; }
        }
    }
}
