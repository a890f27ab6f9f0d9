// Stand-in for UnityEngine.AssetBundle, AssetBundleRequest and AssetBundleCreateRequest (engine
// stand-in; see README): a bundle file is a zip archive whose entries are its assets, named like
// "assets/ui/name.prefab", each read the way Resources reads a file (AssetReader). LoadAsset takes
// the entry name, or the file name with or without its extension (any case). The bundle's name is
// the archive comment, else the file name. LoadFromFile also reads "<apk>/assets/x" from inside the
// APK, as on Android. The async requests are done at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly List<string> entries = new List<string>();
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        readonly AssetReader reader;

        AssetBundle(string fileName, byte[] binary)
        {
            reader = new AssetReader((path, type) => LoadAsset(path, type) ?? Resources.Load(path, type));
            using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
            {
                name = string.IsNullOrEmpty(zip.Comment) ? fileName : zip.Comment;
                foreach (ZipArchiveEntry e in zip.Entries)
                {
                    if (e.Name.Length == 0)
                    {
                        continue;
                    }
                    entries.Add(e.FullName);
                    files[e.FullName] = Bytes(e);
                }
            }
        }

        static AssetBundle Open(string fileName, byte[] binary)
        {
            try
            {
                AssetBundle ab = new AssetBundle(fileName, binary);
                // A second bundle with the same contents is also opened and kept, unlike Unity,
                // which logs an error and returns null while the first is still loaded.
                loaded.Add(ab);
                return ab;
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + fileName + "'.");
                return null;
            }
        }

        public static AssetBundle LoadFromFile(string path)
        {
            byte[] binary = File.Exists(path) ? File.ReadAllBytes(path) : ReadFromApk(path);
            if (binary == null)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return Open(Path.GetFileName(path), binary);
        }

        // As Unity's Android player reads "<apk>/assets/x": the entry assets/x of the zip <apk>.
        static byte[] ReadFromApk(string path)
        {
            for (string apk = Path.GetDirectoryName(path); !string.IsNullOrEmpty(apk); apk = Path.GetDirectoryName(apk))
            {
                if (File.Exists(apk))
                {
                    return ReadEntry(apk, path.Substring(apk.Length + 1));
                }
            }
            return null;
        }

        // The bytes of an entry of a zip file (an APK), or null when it has none of that name.
        internal static byte[] ReadEntry(string zipPath, string entryName)
        {
            using (ZipArchive zip = ZipFile.OpenRead(zipPath))
            {
                ZipArchiveEntry e = zip.GetEntry(entryName);
                return e == null ? null : Bytes(e);
            }
        }

        static byte[] Bytes(ZipArchiveEntry e)
        {
            MemoryStream ms = new MemoryStream();
            using (Stream s = e.Open())
            {
                s.CopyTo(ms);
            }
            return ms.ToArray();
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest(LoadFromFile(path));
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return Open("", binary);
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        public Object LoadAsset(string name, Type type)
        {
            foreach (string entry in entries)
            {
                if (string.Equals(entry, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(entry), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileNameWithoutExtension(entry), name, StringComparison.OrdinalIgnoreCase))
                {
                    Object obj = Read(entry, type);
                    if (obj != null)
                    {
                        return obj;
                    }
                }
            }
            return null;
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return new AssetBundleRequest(LoadAsset(name));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest(LoadAsset(name, type));
        }

        public Object[] LoadAllAssets()
        {
            return LoadAllAssets<Object>();
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (string entry in entries)
            {
                T obj = (T)Read(entry, typeof(T));
                if (obj != null)
                {
                    list.Add(obj);
                }
            }
            return list.ToArray();
        }

        // Frees the bundle; with true also destroys every asset loaded from it.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object obj in new List<Object>(reader.Loaded))
                {
                    if (obj != null)
                    {
                        DestroyImmediate(obj);
                    }
                }
            }
            reader.Clear();
            entries.Clear();
            files.Clear();
            loaded.Remove(this);
            DestroyImmediate(this);
        }

        // The text of a scene entry "<sceneName>.unity" in a loaded bundle, or null.
        internal static string FindScene(string sceneName)
        {
            loaded.RemoveAll(ab => ab == null);
            foreach (AssetBundle ab in loaded)
            {
                foreach (string entry in ab.entries)
                {
                    if (entry.EndsWith(".unity", StringComparison.OrdinalIgnoreCase)
                        && string.Equals(Path.GetFileNameWithoutExtension(entry), sceneName, StringComparison.OrdinalIgnoreCase))
                    {
                        return AssetReader.Text(ab.files[entry]);
                    }
                }
            }
            return null;
        }

        Object Read(string entry, Type type)
        {
            return reader.Read(entry, entry, () => files[entry], type);
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object loaded;

        internal AssetBundleRequest(Object asset)
        {
            loaded = asset;
        }

        public Object asset
        {
            get { return loaded; }
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly AssetBundle bundle;

        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            this.bundle = bundle;
        }

        public AssetBundle assetBundle
        {
            get { return bundle; }
        }
    }
}
