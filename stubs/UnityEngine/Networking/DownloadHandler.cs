// Stand-in for UnityEngine.Networking.DownloadHandler and DownloadHandlerBuffer (engine stand-in;
// see README): collects the bytes that UnityWebRequest receives.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        MemoryStream buffer = new MemoryStream();
        internal string charset;

        internal DownloadHandler()
        {
        }

        public bool isDone { get; internal set; }

        public byte[] data
        {
            get
            {
                lock (this)
                {
                    return buffer?.ToArray();
                }
            }
        }

        public string text
        {
            get
            {
                byte[] bytes = data;
                if (bytes == null)
                {
                    return null;
                }
                Encoding enc = Encoding.UTF8;
                try
                {
                    if (!string.IsNullOrEmpty(charset))
                    {
                        enc = Encoding.GetEncoding(charset);
                    }
                }
                catch (ArgumentException)
                {
                }
                return enc.GetString(bytes);
            }
        }

        internal void Receive(byte[] bytes, int count)
        {
            lock (this)
            {
                buffer?.Write(bytes, 0, count);
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                buffer = null;
            }
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public DownloadHandlerBuffer()
        {
        }
    }
}
