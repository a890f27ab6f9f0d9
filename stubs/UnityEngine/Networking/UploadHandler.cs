// Stand-in for UnityEngine.Networking.UploadHandler and UploadHandlerRaw (engine stand-in; see
// README): the body that UnityWebRequest sends.
using System;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        internal UploadHandler(byte[] data)
        {
            this.data = data;
        }

        public byte[] data { get; private set; }
        public string contentType { get; set; } = "application/octet-stream";
        public float progress { get; internal set; }

        public void Dispose()
        {
            data = null;
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) : base(data)
        {
        }
    }
}
