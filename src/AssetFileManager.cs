using System;
using System.IO;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

public class AssetFileManager 
{
    /// <summary>
    /// Besides names ending in .dat, this is the only name IsZipFile reports as compressed.
    /// </summary>
    public const string DEPENDS_CONFIG = "depends.xml";
    /// <summary>
    /// Binary list of asset names with MD5 strings, read by LoadVersions; if it is absent, the
    /// versions table stays empty.
    /// </summary>
    public const string VERSION_CONFIG = "versions.xml";

    /// <summary>
    /// Set only when versions.xml exists but cannot be read; nothing here sets it back to false.
    /// </summary>
    public static bool loadError = false;
    
    /// <summary>
    /// These three are null until InitPathInfo runs; the first two end with '/' so that names can
    /// be appended directly.
    /// </summary>
    public static string builtinPath = null;
    public static string downloadPath = null;
    public static string luaPath = null;

    //文件版本表
    public static Hashtable versionsTable;
    //可选包
    public static Hashtable optionalsTable = new Hashtable();

    /// <summary>
    /// Bytes reported to CheckGC since its last forced collection.
    /// </summary>
    private static int totalLoadBytes = 0;
    
    /// <summary>
    /// Reset to an empty string each time LoadVersions starts.
    /// </summary>
    public static string storeUpdateTime = null;

    /// <summary>
    /// Adds thisLen to a running total and forces a collection once the total goes past 3 MB
    /// (3,145,728 bytes), then starts counting again; two 1.5 MB loads reach exactly 3,145,728 and
    /// do not trigger it, but a third one does.
    /// </summary>
    public static void CheckGC(int thisLen)//增加了加载文件的限制，每3M左右GC一下
    {
        totalLoadBytes += thisLen;
        if (totalLoadBytes > 3*1024*1024)
        {
            totalLoadBytes = 0;
            GC.Collect();
        }
    }

    /// <summary>
    /// Carries a name into LoadFileAsync and the bytes back out; data stays null when the file is
    /// missing, extraction fails or decompression fails.
    /// </summary>
    public class LoadFileRequest
    {
        public  string name;
        public byte[] data;

        public LoadFileRequest(string name)
        {
            this.name = name;
            this.data = null;
        }
    }



    /// <summary>
    /// Must run before any lookup. The Lua location is chosen after both base paths are set,
    /// because IsFileExists and FindFile rely on them; a luascripts.unz in the cache or the build
    /// wins over the path GameConfig supplies.
    /// </summary>
    public static void InitPathInfo()
    {
        builtinPath = Application.streamingAssetsPath + "/";
        downloadPath = GameConfig.cachePath + "/";
        Debug.Log("downloadPath=" + downloadPath);
        Debug.Log("builtinPath=" + builtinPath);
        Debug.Log("dataPath=" + Application.dataPath);

        if (IsFileExists("Lua/luascripts.unz"))
            luaPath = FindFile("Lua/luascripts.unz");
        else
            luaPath = GameConfig.GetLuaPath();
        Debug.Log("luaPath=" + luaPath);
    }

    /// <summary>
    /// True for any name ending in .dat and for exactly depends.xml; "a.dat" matches, "a.dat.bak"
    /// does not.
    /// </summary>
    public static bool IsZipFile(string name)
    {
        return name.EndsWith(".dat") || name == DEPENDS_CONFIG;
    }

    public static string FindFile(string name)
    {
        string path = downloadPath + name;
        if (System.IO.File.Exists(path))
            return path;
        path = builtinPath + name;
        if (GameConfig.LocalMode)
        {
            // In local mode, a missing non-Lua file falls back to a per-platform maps folder
            // placed relative to the project's data path.
            if( !path.EndsWith(".lua") && !System.IO.File.Exists(path) )//扎马步的悲剧
            {
                path = Application.dataPath + "/../../TejieClientAB2.1/maps/" + GameConfig.Platform + "/" + name;
            }
        }
        return path;
    }

    /// <summary>
    /// Reads only from the cache: returns null when there is no downloaded copy and never
    /// decompresses.
    /// </summary>
    public static byte[] LoadDownloadFile(string name)
    {
        string path = downloadPath + name;
        if (System.IO.File.Exists(path))
            return System.IO.File.ReadAllBytes(path);
        return null;
    }

    private static string PathToURL(string path)
    {
        if (path.Contains("://"))
            return path;
        return "file://" + path;
    }
    
    /// <summary>
    /// Resolves the name, reads it through the native async loader and unpacks PIPL-tagged data,
    /// with each step running as a nested coroutine on GameMain's runner. A package entry cannot be
    /// read in place, so it is first extracted into the cache and then read from there.
    /// </summary>
    public static System.Collections.IEnumerator LoadFileAsync(LoadFileRequest req)
    {
        string fullPath = FindFile(req.name);
        if (fullPath.StartsWith("jar:file://"))
        {
            int pos = fullPath.IndexOf('!');
            string jarpath = fullPath.Substring("jar:file://".Length, pos - "jar:file://".Length);
            string filepath = fullPath.Substring(pos + 2);
            // Because the extracted copy sits at downloadPath + name, later FindFile calls for
            // this name resolve to the cache instead of the package.
            string tempFile = downloadPath + req.name;
            bool[] cpResult = new bool[1];
            yield return GameMain.instance.StartCoroutine(AsyncUtil.CopyFileFromZipAsync(jarpath, filepath, tempFile, cpResult));
            // When extraction fails, req.data stays null.
            if (!cpResult[0])
            {
                yield break;
            }
            object[] result = new object[1];
            yield return GameMain.instance.StartCoroutine(AsyncUtil.LoadFileAsync(tempFile, result));
            req.data = result[0] as byte[];

            tempFile = null;
            cpResult = null;
            result = null;
        }
        else
        {
            object[] result = new object[1];
            yield return GameMain.instance.StartCoroutine(AsyncUtil.LoadFileAsync(fullPath, result));
            req.data = result[0] as byte[];
        }
        if (req.data != null)
        {
            // If decompression fails or the size limit applies, result[0] stays null, so req.data
            // becomes null rather than keeping the packed bytes.
            if (IsPIPLZ(req.data))
            {
                object[] result = new object[1];
                yield return GameMain.instance.StartCoroutine(AsyncUtil.LZMADecompressAsync(req.data, result));
                req.data = result[0] as byte[];
            }
        }
    }

    /// <summary>
    /// Synchronous counterpart of LoadFileAsync: package entries are read directly, with no
    /// extraction to the cache.
    /// </summary>
    public static byte[] LoadFileSync(string name)
    {
        return LoadAbsoluteFileSync(FindFile(name));
    }

    /// <summary>
    /// Returns null when the file does not exist; otherwise returns the raw bytes, or the
    /// decompressed bytes if they carry the PIPLZ header.
    /// </summary>
    protected static byte[] LoadAbsoluteFileSync(string path)
    {
        byte[] data = null;
        if (path.StartsWith("jar:file://"))
        {
            int pos = path.IndexOf('!');
            string jarpath = path.Substring("jar:file://".Length, pos - "jar:file://".Length);
            string filepath = path.Substring(pos + 2);
            data = LZMA.LoadFileFromAPK(jarpath, filepath);
        }
        else if (System.IO.File.Exists(path))
        {
            data = System.IO.File.ReadAllBytes(path);
        }
        if (data != null && IsPIPLZ(data))
            data = LZMA.Decompress(data);
        return data;
    }

    /// <summary>
    /// Rebuilds versionsTable from versions.xml. A missing file leaves an empty table and no error,
    /// while a file that exists but cannot be read sets loadError.
    /// </summary>
    public static System.Collections.IEnumerator LoadVersions()
    {
     
        versionsTable = new Hashtable();

        storeUpdateTime = "";
        if (!IsVersionExists())
            yield break;

        LoadFileRequest req = new LoadFileRequest(VERSION_CONFIG);
        yield return GameMain.instance.StartCoroutine(LoadFileAsync(req));
        if (req.data == null)
        {
            loadError = true;
            yield break;
        }

        // Layout: an int format number, an int entry count, then that many pairs of UTF strings
        // (name, MD5). A later duplicate name overwrites the earlier one through the indexer.
        MyBinaryReader br = new MyBinaryReader(new System.IO.MemoryStream(req.data));
        
        int iVersion = br.readInt();
        int count = br.readInt();
        for (int i = 0; i < count; i++)
        {
            string name = br.readUTF();
            string md5 = br.readUTF();
            versionsTable[name] = md5;
        }
        br.Close();
    }

    /// <summary>
    /// pkgFile.Load is called only when the bytes were obtained; otherwise pkgFile is left
    /// untouched.
    /// </summary>
    protected static System.Collections.IEnumerator LoadPackageFile(string path, PackageFile pkgFile)
    {
        LoadFileRequest req = new LoadFileRequest(path);
        yield return GameMain.instance.StartCoroutine(LoadFileAsync(req));
        if (req.data!=null)
            pkgFile.Load(req.data);
    }

    /// <summary>
    /// Checks the same location FindFile would choose, so a cached copy counts as existing even if
    /// the build lacks the file.
    /// </summary>
    public static bool IsFileExists(string path)
    {
        string fullPath = FindFile(path);
        if (fullPath.StartsWith("jar:file://"))
        {
            int pos = fullPath.IndexOf('!');
            string jarpath = fullPath.Substring("jar:file://".Length, pos - "jar:file://".Length);
            string filepath = fullPath.Substring(pos + 2);
            return LZMA.FileExistsInAPK(jarpath, filepath);
        }
        return System.IO.File.Exists(fullPath);
    }

    public static bool IsVersionExists()
    {
        return IsFileExists( VERSION_CONFIG );
    }

    /// <summary>
    /// Expects a full path, as returned by FindFile, not a bare asset name.
    /// </summary>
    public static int GetFileLength(string fullPath)
    {
        if (fullPath.StartsWith("jar:file://"))
        {
            int pos = fullPath.IndexOf('!');
            string jarpath = fullPath.Substring("jar:file://".Length, pos - "jar:file://".Length);
            string filepath = fullPath.Substring(pos + 2);
            return LZMA.GetFileLengthInAPK(jarpath, filepath);
        }
        else
            return (int)new System.IO.FileInfo(fullPath).Length;
    }

    /// <summary>
    /// Requires at least 9 bytes: 5 for the tag and 4 that LZMADecompressAsync reads as the
    /// big-endian unpacked size.
    /// </summary>
    public static bool IsPIPLZ(byte[] data)
    {
        return data.Length >= 9 && (data[0] == 'P' && data[1] == 'I' && data[2] == 'P' && data[3] == 'L' && data[4] == 'Z');
    }

    /// <summary>
    /// A name that is listed in neither table but is registered as a patch is downloaded first, and
    /// a failed download ends with ret[0] untouched. Loading is then tried up to three times, and
    /// only success writes ret[0].
    /// </summary>
    public static IEnumerator LoadSingleAssetBundle(string name, object[] ret)
    {
        string fullName = name + ".unz";
        if (!versionsTable.ContainsKey(fullName)   && !optionalsTable.ContainsKey(fullName) && PatchAtlas.patches.Contains(name))
        {
            object[] dret = new object[1];
            yield return GameMain.instance.StartCoroutine(AssetBundleUpdator.DownloadRemoteAssetBundle(fullName , dret));
            if(dret[0] == null)
                yield break;

        }
            
        var path = AssetFileManager.FindFile(fullName);
        if (path.StartsWith("jar:file://"))
        {
            path = path.Substring("jar:file://".Length).Replace("!/", "/");
        }

        for (int i = 0; i < 3; i++)
        {
            AssetBundleCreateRequest ret2 = AssetBundle.LoadFromFileAsync(path);
            yield return ret2;
            if (ret2.assetBundle != null)
            {
                ret[0] = ret2.assetBundle; break;
            }
            ret2 = null;
        }
    }


    /// <summary>
    /// Instead of downloading an unlisted patch, returns null, except in local mode; otherwise it
    /// makes up to three blocking load attempts.
    /// </summary>
    public static AssetBundle LoadSingleAssetBundleSync(string name, ref int retSize)
    {
        string fullName = name + ".unz";
        if (!versionsTable.ContainsKey(fullName) && !optionalsTable.ContainsKey(fullName) && PatchAtlas.patches.Contains(name) && !GameConfig.LocalMode)
            return null;

        string path = AssetFileManager.FindFile(fullName);
        if (path.StartsWith("jar:file://"))
        {
            path = path.Substring("jar:file://".Length).Replace("!/", "/");
        }

        for (int i = 0; i < 3; i++)
        {
            AssetBundle ret = AssetBundle.LoadFromFile(path);
            if (ret != null)  return ret;
        }
        return null;
    }




    
    /// <summary>
    /// Same name/MD5 layout as versions.xml but without the leading format number; a missing file
    /// leaves the table empty.
    /// </summary>
    public static  void loadOptionalConf()
    {
        optionalsTable.Clear();
        
        string optfile = downloadPath + "optionals.txt";
        if (!System.IO.File.Exists(optfile))
            return;
        
        MyBinaryReader br = new MyBinaryReader(new MemoryStream(File.ReadAllBytes(optfile)));
        int count = br.readInt();
        for (int i = 0; i < count; i++)
        {
            string name = br.readUTF();
            string md5 = br.readUTF();
            // Hashtable.Add throws on a duplicate name, which ends the load partway through.
            optionalsTable.Add(name, md5);
        }
    }
    
    /// <summary>
    /// Writes the layout that loadOptionalConf reads, so the cached optionals round-trip.
    /// </summary>
    public static void saveOptionalConf()
    {
        string optfile = downloadPath + "optionals.txt";
        using (var ms = new MemoryStream())
        {
            MyBinaryWriter bw = new MyBinaryWriter(ms);

            bw.WriteInt(optionalsTable.Count);
            foreach (string name in optionalsTable.Keys)
            {
                var md5 = optionalsTable[name] as string;
                bw.WriteUTF(name);
                bw.WriteUTF(md5);
            }
            bw.Flush();
            System.IO.File.WriteAllBytes(optfile, ms.ToArray());
            
        }
    }
}

public class AsyncUtil
{
    private const string LIBNAME = "ulua";

    /// <summary>
    /// Every native async call returns a request key: the coroutine polls it once per frame until
    /// finished reports 1, reads the result before freeing the key, and treats 0 as success.
    /// </summary>
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    private static extern int async_req_check_finished(int reqKey);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    private static extern int async_req_get_result(int reqKey);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    private static extern void async_req_free_request(int reqKey);

    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    private static extern int lzma_decompress_async(byte[] indata, uint inlen, byte[] outdata, uint outlen);

    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    private static extern int lzma_decompress_file_async(string infile, string outfile);

    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    private static extern int load_file_async(string path, byte[] data, uint len);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    private static extern int save_file_async(string path, byte[] data, uint len);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    private static extern int copy_file_async(string srcpath, string destpath);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    private static extern int copy_file_from_zip(string zipPath, string fileName, string outPath);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    private static extern int copy_file_from_zip_async(string zipPath, string fileName, string outPath);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    private static extern int bspatch_async(string oldfile, string patchfile, string outfile);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    private static extern int md5_file_async(string path, byte[] outmd5);

    //asynchronous version of LZMADecompress
    public static System.Collections.IEnumerator LZMADecompressAsync(byte[] data, object[] result)
    {
        // Bytes 5–8 of a PIPL-tagged buffer give the unpacked size, big-endian; 00 01 00 00 means
        // 65,536 bytes, which sizes the output buffer.
        uint inSize = ((uint)data[5] << 24 | (uint)data[6] << 16 | (uint)data[7] << 8 | (uint)data[8]);
        // Anything over 209,715,200 bytes returns with result[0] untouched, so callers see a
        // failure.
        if(inSize > 200*1024*1024)//大于200M的unz文件直接返回，防止闪退
        {
            yield break;
        }
        byte[] unzdata = new byte[inSize];
        int reqKey = lzma_decompress_async(data, (uint)data.Length, unzdata, (uint)unzdata.Length);
        while (async_req_check_finished(reqKey) != 1)
        {
            yield return null;
        }
        int ret = async_req_get_result(reqKey);
        async_req_free_request(reqKey);
        if (ret == 0)
            result[0] = unzdata;
    }

    public static System.Collections.IEnumerator LZMADecompressFileAsync(string infile, string outfile, bool[] result)
    {
        int reqKey = lzma_decompress_file_async(infile, outfile);
        while (async_req_check_finished(reqKey) != 1)
        {
            yield return null;
        }
        int ret = async_req_get_result(reqKey);
        async_req_free_request(reqKey);
        result[0] = ret == 0;
    }

    /// <summary>
    /// A missing file leaves result[0] untouched; otherwise a buffer the size of the file is filled
    /// natively and published only when the result is 0.
    /// </summary>
    public static System.Collections.IEnumerator LoadFileAsync(string path, object[] result)
    {
        if (!File.Exists(path))
            yield break;
        FileInfo fi = new FileInfo(path);
        int len = (int)fi.Length;
        byte[] data = new byte[len];
        int reqKey = load_file_async(path, data, (uint)len);
        while (async_req_check_finished(reqKey) != 1)
        {
            yield return null;
        }
        int ret = async_req_get_result(reqKey);
        async_req_free_request(reqKey);
        if (ret == 0)
            result[0] = data;
    }

    public static System.Collections.IEnumerator SaveFileAsync(string path, byte[] data, bool[] result)
    {
        // The path must contain '/': the parent folder is created first, and a path without a
        // slash makes Substring throw.
        Directory.CreateDirectory(path.Substring(0, path.LastIndexOf('/')));
        int reqKey = save_file_async(path, data, (uint)data.Length);
        while (async_req_check_finished(reqKey) != 1)
        {
            yield return null;
        }
        int ret = async_req_get_result(reqKey);
        async_req_free_request(reqKey);
        result[0] = (ret == 0);
    }

    public static System.Collections.IEnumerator CopyFileAsync(string srcPath, string destPath, bool[] result)
    {
        Directory.CreateDirectory(destPath.Substring(0, destPath.LastIndexOf('/')));
        int reqKey = copy_file_async(srcPath, destPath);
        while (async_req_check_finished(reqKey) != 1)
        {
            yield return null;
        }
        int ret = async_req_get_result(reqKey);
        async_req_free_request(reqKey);
        result[0] = ret == 0;
    }

    /// <summary>
    /// Blocking extraction with no request key; true means the native call returned 0.
    /// </summary>
    public static bool CopyFileFromZip(string zipPath, string fileName, string outPath)
    {
        Directory.CreateDirectory(outPath.Substring(0, outPath.LastIndexOf('/')));
        int ret = copy_file_from_zip(zipPath, fileName, outPath);
        return ret == 0;
    }

    public static System.Collections.IEnumerator CopyFileFromZipAsync(string zipPath, string fileName, string outPath, bool[] result)
    {
        Directory.CreateDirectory(outPath.Substring(0, outPath.LastIndexOf('/')));
        int reqKey = copy_file_from_zip_async(zipPath, fileName, outPath);
        while (async_req_check_finished(reqKey) != 1)
        {
            yield return null;
        }
        int ret = async_req_get_result(reqKey);
        async_req_free_request(reqKey);
        result[0] = ret == 0;
    }

    public static System.Collections.IEnumerator PatchFileAsync(string infile, string patchfile, string outfile, bool[] result)
    {
        Directory.CreateDirectory(outfile.Substring(0, outfile.LastIndexOf('/')));
        int reqKey = bspatch_async(infile, patchfile, outfile);
        while (async_req_check_finished(reqKey) != 1)
        {
            yield return null;
        }
        int ret = async_req_get_result(reqKey);
        async_req_free_request(reqKey);
        result[0] = ret == 0;
    }

    /// <summary>
    /// Turns the 16-byte digest into 32 lowercase hex characters and writes result[0] only on
    /// success.
    /// </summary>
    public static System.Collections.IEnumerator MD5FileAsync(string path, string[] result)
    {
        byte[] md5 = new byte[16];
        int reqKey = md5_file_async(path, md5);
        while (async_req_check_finished(reqKey) != 1)
        {
            yield return null;
        }
        int ret = async_req_get_result(reqKey);
        async_req_free_request(reqKey);
        if (ret == 0)
        {
            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < md5.Length; i++)
            {
                strBuilder.Append(md5[i].ToString("x2"));
            }
            result[0] = strBuilder.ToString();
        }
    }
}
