// Stand-in helper for the engine's networking (engine stand-in; see README): the UNITY_HOST_MAP
// setting, `name[:port]=[scheme://]host[:port];...`, points a host name or fixed IP that the code
// names at another host (this machine); a scheme on the right (`http://`) lets a plain server on
// this machine answer an https name. A fixed IP address that the map does not name points at
// 127.0.0.1 on its port, so no run calls it. Every web request passes through it; other stand-ins may use it.
using System;
using System.Net;

namespace UnityEngine.Networking
{
    public static class HostMap
    {
        public static bool Rewrite(ref string host, ref int port)
        {
            return Rewrite(ref host, ref port, out _);
        }

        static bool Rewrite(ref string host, ref int port, out string scheme)
        {
            scheme = null;
            string map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP");
            if (host == null)
            {
                return false;
            }
            foreach (string entry in (map ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = entry.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }
                Split(entry.Substring(0, eq), out string fromHost, out int fromPort);
                if (!string.Equals(fromHost, host, StringComparison.OrdinalIgnoreCase) || (fromPort >= 0 && fromPort != port))
                {
                    continue;
                }
                string to = entry.Substring(eq + 1).Trim();
                int sep = to.IndexOf("://");
                if (sep > 0)
                {
                    scheme = to.Substring(0, sep);
                    to = to.Substring(sep + 3);
                }
                Split(to, out string toHost, out int toPort);
                host = toHost;
                if (toPort >= 0)
                {
                    port = toPort;
                }
                return true;
            }
            if (IPAddress.TryParse(host, out IPAddress ip) && !IPAddress.IsLoopback(ip))
            {
                host = "127.0.0.1";
                return true;
            }
            return false;
        }

        public static Uri Rewrite(Uri uri)
        {
            if (uri == null || !uri.IsAbsoluteUri || uri.IsFile)
            {
                return uri;
            }
            string host = uri.Host;
            int port = uri.Port;
            if (!Rewrite(ref host, ref port, out string scheme))
            {
                return uri;
            }
            return new UriBuilder(uri) { Scheme = scheme ?? uri.Scheme, Host = host, Port = port }.Uri;
        }

        // "host", "host:port", "[v6]" or "[v6]:port"; port -1 when absent.
        static void Split(string s, out string host, out int port)
        {
            s = s.Trim();
            host = s;
            port = -1;
            int colon = s.LastIndexOf(':');
            bool v6 = s.StartsWith("[");
            if (colon > 0 && (v6 ? colon == s.IndexOf(']') + 1 : colon == s.IndexOf(':')))
            {
                host = s.Substring(0, colon);
                port = int.Parse(s.Substring(colon + 1));
            }
        }
    }
}
