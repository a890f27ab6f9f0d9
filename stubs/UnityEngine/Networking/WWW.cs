// Stand-in for UnityEngine.WWW (engine stand-in; see README): a yield value over a
// UnityWebRequest.
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public WWW(string url, WWWForm form)
        {
            request = UnityWebRequest.Post(url, form);
            request.SendWebRequest();
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var up = new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" };
            request = new UnityWebRequest(url, postData == null ? UnityWebRequest.kHttpVerbGET : UnityWebRequest.kHttpVerbPOST,
                new DownloadHandlerBuffer(), postData == null ? null : up);
            if (headers != null)
            {
                foreach (var h in headers)
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        up.contentType = h.Value;
                    }
                    else
                    {
                        request.SetRequestHeader(h.Key, h.Value);
                    }
                }
            }
            request.SendWebRequest();
        }

        public override bool keepWaiting
        {
            get { return !request.isDone; }
        }

        public bool isDone
        {
            get { return request.isDone; }
        }

        public float progress
        {
            get { return request.downloadProgress; }
        }

        public string error
        {
            get { return request.isDone ? request.error : null; }
        }

        public byte[] bytes
        {
            get { return request.isDone ? request.downloadHandler.data ?? new byte[0] : new byte[0]; }
        }

        public string text
        {
            get { return request.isDone ? request.downloadHandler.text ?? "" : ""; }
        }

        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public AssetBundle assetBundle
        {
            // Each read builds a new bundle from the bytes; Unity's WWW keeps the bundle from the
            // first read and returns that same bundle afterwards.
            get { return AssetBundle.LoadFromMemory(bytes); }
        }

        public void Dispose()
        {
            request.Dispose();
        }
    }
}
