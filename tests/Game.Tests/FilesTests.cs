// Jobs J12-J19: asset index and bundles, the Lua package, hot update, patch resources, the APK
// self-update, file formats and native helpers, stores. Test data (bundles, versions.xml,
// depends.xml, packages, an APK-like zip) is made here with the project's own writers; servers
// are plain file servers on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;

public class FilesTests
{
    const string EventsLua = @"
events = {}
function LuaSendEvent(id, ...) events[#events + 1] = { id, ... } end
";

    static object Lua(string expression)
    {
        return LuaScriptMgr.lua.DoString("return " + expression, "=test")[0];
    }

    static void Run(string code)
    {
        LuaScriptMgr.lua.DoString(code, "=test");
    }

    static string Cache
    {
        get { return GameConfig.cachePath + "/"; }
    }

    // Empties the cache folder (downloads, versions, extracted Lua) but keeps the Lua entry.
    static void ClearCache()
    {
        Directory.CreateDirectory(Cache);
        foreach (string dir in Directory.GetDirectories(Cache))
        {
            if (Path.GetFileName(dir) != "Lua")
                Directory.Delete(dir, true);
        }
        foreach (string file in Directory.GetFiles(Cache))
            File.Delete(file);
        string lua = Cache + "Lua/luascripts.unz";
        if (File.Exists(lua))
            File.Delete(lua);
    }

    static void Write(string path, byte[] data)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
    }

    static byte[] Binary(Action<MyBinaryWriter> write)
    {
        MemoryStream ms = new MemoryStream();
        MyBinaryWriter w = new MyBinaryWriter(ms);
        write(w);
        w.Flush();
        return ms.ToArray();
    }

    // versions.xml as the client keeps it: tag, count, (name, md5)...
    static byte[] LocalVersions(params (string name, string md5)[] files)
    {
        return Binary(w =>
        {
            w.WriteInt(1);
            w.WriteInt(files.Length);
            foreach (var f in files)
            {
                w.WriteUTF(f.name);
                w.WriteUTF(f.md5);
            }
        });
    }

    // versions.xml as the update server serves it: tag, count, (name, md5, size)...
    static byte[] ServerVersions(params (string name, byte[] data)[] files)
    {
        return Binary(w =>
        {
            w.WriteInt(1);
            w.WriteInt(files.Length);
            foreach (var f in files)
            {
                w.WriteUTF(f.name);
                w.WriteUTF(Util.md5(f.data));
                w.WriteInt(f.data.Length);
            }
        });
    }

    // depends.xml: tag, bundles with their dependencies, then asset name -> bundle.
    static byte[] Depends(Dictionary<string, string[]> bundles, Dictionary<string, string> assets)
    {
        return Binary(w =>
        {
            w.WriteInt(1);
            w.WriteInt(bundles.Count);
            foreach (var b in bundles)
            {
                w.WriteUTF(b.Key);
                w.WriteInt(b.Value.Length);
                foreach (string d in b.Value)
                    w.WriteUTF(d);
            }
            w.WriteInt(assets.Count);
            foreach (var a in assets)
            {
                w.WriteUTF(a.Key);
                w.WriteUTF(a.Value);
            }
        });
    }

    // An AssetBundle of the stand-in format: a zip of its assets by name.
    static byte[] Bundle(params (string entry, object content)[] entries)
    {
        MemoryStream ms = new MemoryStream();
        using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
        {
            foreach (var e in entries)
            {
                using (Stream s = zip.CreateEntry(e.entry).Open())
                {
                    byte[] data = e.content as byte[] ?? Encoding.UTF8.GetBytes((string)e.content);
                    s.Write(data, 0, data.Length);
                }
            }
        }
        return ms.ToArray();
    }

    static byte[] Package(string name, params (string file, string text)[] files)
    {
        PackageFile pkg = new PackageFile();
        pkg.name = name;
        foreach (var f in files)
            pkg.AddFile(f.file, Encoding.UTF8.GetBytes(f.text));
        MemoryStream ms = new MemoryStream();
        pkg.Save(ms);
        return ms.ToArray();
    }

    static byte[] Png(int w, int h, Color c)
    {
        Texture2D tex = new Texture2D(w, h);
        tex.SetPixels(Enumerable.Repeat(c, w * h).ToArray());
        return tex.EncodeToPNG();
    }

    static void SetConfig(string key, string value)
    {
        string file = TestGame.DataPath + "/StreamingAssets/config.txt";
        string[] lines = File.ReadAllLines(file);
        File.WriteAllLines(file, lines.Select(l => l.StartsWith(key + "=") ? key + "=" + value : l));
    }

    // A plain file server on 127.0.0.1: serves a folder, answers Range requests with 206 and
    // records each request as "path" or "path Range".
    sealed class FileServer : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "files-server-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Requests = new List<string>();
        public readonly string Url;
        readonly HttpListener listener = new HttpListener();

        public FileServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Put(string path, byte[] data)
        {
            Write(Path.Combine(Root, path), data);
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
                string range = ctx.Request.Headers["Range"];
                lock (Requests)
                    Requests.Add(range == null ? path : path + " " + range);
                string file = Path.Combine(Root, path);
                if (!File.Exists(file))
                {
                    ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                    continue;
                }
                byte[] data = File.ReadAllBytes(file);
                int from = 0;
                if (range != null && range.StartsWith("bytes="))
                {
                    from = int.Parse(range.Substring(6).TrimEnd('-'));
                    ctx.Response.StatusCode = 206;
                }
                ctx.Response.ContentLength64 = data.Length - from;
                try
                {
                    ctx.Response.OutputStream.Write(data, from, data.Length - from);
                    ctx.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        public int Count(string path)
        {
            lock (Requests)
                return Requests.Count(r => r == path || r.StartsWith(path + " "));
        }

        public void Dispose()
        {
            listener.Stop();
            Directory.Delete(Root, true);
        }
    }
}
