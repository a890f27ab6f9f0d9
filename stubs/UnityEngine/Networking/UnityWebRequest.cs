// Stand-in for UnityEngine.Networking.UnityWebRequest and UnityWebRequestAsyncOperation (engine
// stand-in; see README): hands on to .NET's HttpClient on a background task (file:// and
// jar:file:// URLs read the local file); hosts pass through HostMap first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }

        public override bool isDone
        {
            get { return webRequest.isDone; }
        }

        public override float progress
        {
            get { return webRequest.downloadProgress; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        static readonly CookieContainer cookies = new CookieContainer();
        static readonly HttpClient shared = NewClient(null);

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> responseHeaders;
        readonly CancellationTokenSource abort = new CancellationTokenSource();
        volatile bool done;
        long contentLength = -1;
        long received;

        public UnityWebRequest()
        {
        }

        public UnityWebRequest(string url) : this(url, kHttpVerbGET)
        {
        }

        public UnityWebRequest(Uri uri) : this(uri, kHttpVerbGET)
        {
        }

        public UnityWebRequest(string url, string method) : this(url, method, null, null)
        {
        }

        public UnityWebRequest(Uri uri, string method) : this(uri, method, null, null)
        {
        }

        public UnityWebRequest(Uri uri, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(uri.OriginalString, method, downloadHandler, uploadHandler)
        {
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        /// <summary>
        /// This setter, like the one for method, still takes a new value after SendWebRequest has
        /// been called. Unity throws InvalidOperationException once the request has been sent.
        /// </summary>
        public string url { get; set; }
        public Uri uri
        {
            get { return new Uri(url); }
            set { url = value.OriginalString; }
        }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public int redirectLimit { get; set; } = 32;
        public bool useHttpContinue { get; set; } = true;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool disposeCertificateHandlerOnDispose { get; set; } = true;

        public bool isModifiable { get; private set; } = true;
        public bool isDone
        {
            get { return done; }
        }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError
        {
            get { return responseCode >= 400; }
        }
        public ulong downloadedBytes
        {
            get { return (ulong)Interlocked.Read(ref received); }
        }
        public ulong uploadedBytes { get; private set; }
        public float downloadProgress
        {
            get
            {
                if (done)
                {
                    return 1f;
                }
                long len = Interlocked.Read(ref contentLength);
                return len > 0 ? (float)Interlocked.Read(ref received) / len : 0f;
            }
        }
        public float uploadProgress
        {
            get { return uploadHandler != null ? uploadHandler.progress : (done ? 1f : 0f); }
        }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Get(Uri uri)
        {
            return Get(uri.OriginalString);
        }

        public static UnityWebRequest Delete(string url)
        {
            return new UnityWebRequest(url, kHttpVerbDELETE);
        }

        public static UnityWebRequest Delete(Uri uri)
        {
            return Delete(uri.OriginalString);
        }

        public static UnityWebRequest Head(string url)
        {
            return new UnityWebRequest(url, kHttpVerbHEAD);
        }

        public static UnityWebRequest Head(Uri uri)
        {
            return Head(uri.OriginalString);
        }

        public static UnityWebRequest Put(string url, byte[] bodyData)
        {
            return new UnityWebRequest(url, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UnityWebRequest Put(Uri uri, byte[] bodyData)
        {
            return Put(uri.OriginalString, bodyData);
        }

        public static UnityWebRequest Put(string url, string bodyData)
        {
            return Put(url, Encoding.UTF8.GetBytes(bodyData));
        }

        public static UnityWebRequest Put(Uri uri, string bodyData)
        {
            return Put(uri.OriginalString, bodyData);
        }

        static UnityWebRequest Post(string url, byte[] body, string contentType)
        {
            var up = new UploadHandlerRaw(body) { contentType = contentType };
            return new UnityWebRequest(url, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }

        public static UnityWebRequest Post(string url, string postData)
        {
            return Post(url, Encoding.UTF8.GetBytes(EscapeURL(postData)), "application/x-www-form-urlencoded");
        }

        public static UnityWebRequest Post(Uri uri, string postData)
        {
            return Post(uri.OriginalString, postData);
        }

        public static UnityWebRequest Post(string url, WWWForm formData)
        {
            var req = Post(url, formData.data, formData.headers["Content-Type"]);
            foreach (var h in formData.headers)
            {
                if (h.Key != "Content-Type")
                {
                    req.SetRequestHeader(h.Key, h.Value);
                }
            }
            return req;
        }

        public static UnityWebRequest Post(Uri uri, WWWForm formData)
        {
            return Post(uri.OriginalString, formData);
        }

        public static UnityWebRequest Post(string url, List<IMultipartFormSection> multipartFormSections)
        {
            return Post(url, multipartFormSections, GenerateBoundary());
        }

        public static UnityWebRequest Post(Uri uri, List<IMultipartFormSection> multipartFormSections)
        {
            return Post(uri.OriginalString, multipartFormSections);
        }

        public static UnityWebRequest Post(string url, List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            return Post(url, SerializeFormSections(multipartFormSections, boundary),
                "multipart/form-data; boundary=" + Encoding.UTF8.GetString(boundary));
        }

        public static UnityWebRequest Post(Uri uri, List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            return Post(uri.OriginalString, multipartFormSections, boundary);
        }

        public static UnityWebRequest Post(string url, Dictionary<string, string> formFields)
        {
            return Post(url, SerializeSimpleForm(formFields), "application/x-www-form-urlencoded");
        }

        public static UnityWebRequest Post(Uri uri, Dictionary<string, string> formFields)
        {
            return Post(uri.OriginalString, formFields);
        }

        public static string EscapeURL(string s)
        {
            return EscapeURL(s, Encoding.UTF8);
        }

        public static string EscapeURL(string s, Encoding e)
        {
            return HttpUtility.UrlEncode(s, e);
        }

        public static string UnEscapeURL(string s)
        {
            return UnEscapeURL(s, Encoding.UTF8);
        }

        public static string UnEscapeURL(string s, Encoding e)
        {
            return HttpUtility.UrlDecode(s, e);
        }

        public static byte[] GenerateBoundary()
        {
            const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var rnd = new System.Random();
            return Enumerable.Range(0, 40).Select(i => (byte)chars[rnd.Next(chars.Length)]).ToArray();
        }

        public static byte[] SerializeSimpleForm(Dictionary<string, string> formFields)
        {
            return Encoding.UTF8.GetBytes(string.Join("&", formFields.Select(f => EscapeURL(f.Key) + "=" + EscapeURL(f.Value))));
        }

        public static byte[] SerializeFormSections(List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            var ms = new MemoryStream();
            string b = Encoding.UTF8.GetString(boundary);
            void Write(string s)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(s);
                ms.Write(bytes, 0, bytes.Length);
            }
            foreach (var s in multipartFormSections)
            {
                Write("--" + b + "\r\nContent-Disposition: form-data; name=\"" + s.sectionName + "\"");
                Write(s.fileName != null ? "; filename=\"" + s.fileName + "\"\r\n" : "\r\n");
                Write("Content-Type: " + (s.contentType ?? "text/plain; charset=utf-8") + "\r\n\r\n");
                ms.Write(s.sectionData, 0, s.sectionData.Length);
                Write("\r\n");
            }
            Write("--" + b + "--\r\n");
            return ms.ToArray();
        }

        public static void ClearCookieCache()
        {
            foreach (Cookie c in cookies.GetAllCookies())
            {
                c.Expired = true;
            }
        }

        public static void ClearCookieCache(Uri uri)
        {
            if (uri == null)
            {
                ClearCookieCache();
                return;
            }
            foreach (Cookie c in cookies.GetCookies(uri))
            {
                c.Expired = true;
            }
        }

        public string GetRequestHeader(string name)
        {
            requestHeaders.TryGetValue(name, out string value);
            return value;
        }

        /// <summary>
        /// Any name is stored here, even after the request has been sent. Unity throws for an empty
        /// header name and for any change to headers after sending.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
            requestHeaders[name] = value;
        }

        public string GetResponseHeader(string name)
        {
            string value = null;
            responseHeaders?.TryGetValue(name, out value);
            return value;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return responseHeaders;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (!isModifiable)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent");
            }
            isModifiable = false;
            Task.Run(Run);
            return new UnityWebRequestAsyncOperation(this);
        }

        public void Abort()
        {
            if (!done)
            {
                abort.Cancel();
            }
        }

        public void Dispose()
        {
            Abort();
            if (disposeDownloadHandlerOnDispose)
            {
                downloadHandler?.Dispose();
            }
            if (disposeUploadHandlerOnDispose)
            {
                uploadHandler?.Dispose();
            }
            if (disposeCertificateHandlerOnDispose)
            {
                certificateHandler?.Dispose();
            }
        }

        static HttpClient NewClient(CertificateHandler cert)
        {
            var handler = new SocketsHttpHandler { CookieContainer = cookies, AllowAutoRedirect = false };
            if (cert != null)
            {
                handler.SslOptions.RemoteCertificateValidationCallback = (s, c, ch, e) => c != null && cert.Validate(c.GetRawCertData());
            }
            // The request's own timeout applies (0: none).
            return new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
        }

        async Task Run()
        {
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(abort.Token);
            if (timeout > 0)
            {
                cts.CancelAfter(timeout * 1000);
            }
            try
            {
                var target = new Uri(url);
                if (target.Scheme == "jar" || target.IsFile)
                {
                    ReadLocal(url);
                }
                else
                {
                    // The request goes to whatever host and port HostMap.Rewrite returns, and each
                    // redirect target is rewritten the same way. Unity connects to the host named
                    // in the URL.
                    await Fetch(HostMap.Rewrite(target), cts.Token);
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = abort.IsCancellationRequested ? "Request aborted"
                    : e is OperationCanceledException ? "Request timeout"
                    : e.InnerException is SocketException se && se.SocketErrorCode == SocketError.HostNotFound ? "Cannot resolve destination host"
                    : "Cannot connect to destination host";
            }
            if (downloadHandler != null)
            {
                downloadHandler.isDone = true;
            }
            done = true;
        }

        void ReadLocal(string path)
        {
            byte[] bytes;
            if (path.StartsWith("jar:file://"))
            {
                int bang = path.IndexOf('!');
                bytes = AssetBundle.ReadEntry(path.Substring(11, bang - 11), path.Substring(bang + 2));
            }
            else
            {
                bytes = File.ReadAllBytes(new Uri(path).LocalPath);
            }
            contentLength = bytes.Length;
            downloadHandler?.Receive(bytes, bytes.Length);
            received = bytes.Length;
            responseCode = 200;
        }

        async Task Fetch(Uri target, CancellationToken token)
        {
            HttpClient client = certificateHandler == null ? shared : NewClient(certificateHandler);
            try
            {
                HttpResponseMessage response;
                int redirects = 0;
                while (true)
                {
                    var msg = new HttpRequestMessage(new HttpMethod(method), target);
                    byte[] body = uploadHandler?.data;
                    if (body != null)
                    {
                        msg.Content = new ByteArrayContent(body);
                        msg.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                    }
                    msg.Headers.ExpectContinue = body != null && useHttpContinue;
                    foreach (var h in requestHeaders)
                    {
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                        {
                            msg.Content.Headers.Remove(h.Key);
                            msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    response = await client.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, token);
                    if (body != null)
                    {
                        // uploadedBytes and the upload handler's progress jump from zero to the
                        // whole body only once the response headers arrive. Unity raises them as
                        // the body is sent.
                        uploadedBytes = (ulong)body.Length;
                        uploadHandler.progress = 1f;
                    }
                    int code = (int)response.StatusCode;
                    // When redirects pass redirectLimit, the last 3xx response is kept as the
                    // result and no error is set. Unity halts with a redirect limit exceeded
                    // error.
                    if (code < 300 || code >= 400 || response.Headers.Location == null || redirects++ >= redirectLimit)
                    {
                        break;
                    }
                    target = HostMap.Rewrite(new Uri(target, response.Headers.Location));
                    response.Dispose();
                }
                using (response)
                {
                    responseCode = (int)response.StatusCode;
                    responseHeaders = response.Headers.Concat(response.Content.Headers)
                        .ToDictionary(h => h.Key, h => string.Join(", ", h.Value), StringComparer.OrdinalIgnoreCase);
                    contentLength = response.Content.Headers.ContentLength ?? -1;
                    if (downloadHandler != null)
                    {
                        downloadHandler.charset = response.Content.Headers.ContentType?.CharSet;
                    }
                    using Stream stream = await response.Content.ReadAsStreamAsync(token);
                    byte[] buf = new byte[64 * 1024];
                    int n;
                    while ((n = await stream.ReadAsync(buf, 0, buf.Length, token)) > 0)
                    {
                        downloadHandler?.Receive(buf, n);
                        Interlocked.Add(ref received, n);
                    }
                    if (responseCode >= 400)
                    {
                        error = "HTTP/" + response.Version.ToString(2) + " " + responseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            finally
            {
                if (client != shared)
                {
                    client.Dispose();
                }
            }
        }
    }
}
