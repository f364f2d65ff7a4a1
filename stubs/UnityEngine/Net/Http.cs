// Stand-in for the Unity engine: WWW and UnityEngine.Networking.UnityWebRequest doing real HTTP through
// HttpClient on a background task (file:// URLs read the file). isDone turns true when the answer is in;
// coroutines may yield the WWW or the request's AsyncOperation.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // one transfer; filled from a background task
    internal sealed class HttpTransfer
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        long m_Received;
        volatile bool m_Done;

        internal byte[] Data = new byte[0];
        internal string Error;
        internal long Status;
        internal long? Length;
        internal bool Done => m_Done;
        internal long Received => Interlocked.Read(ref m_Received);
        internal event Action Finished;

        internal HttpTransfer(string url, string method, byte[] body, System.Collections.Generic.IDictionary<string, string> headers, int timeoutSeconds)
        {
            if (timeoutSeconds > 0) m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            Task.Run(() => Run(url, method, body, headers));
        }

        async Task Run(string url, string method, byte[] body, System.Collections.Generic.IDictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = new Uri(url).LocalPath;
                    if (!File.Exists(path)) { Error = "Couldn't open file " + path; return; }
                    Data = File.ReadAllBytes(path);
                    Interlocked.Exchange(ref m_Received, Data.Length);
                    Status = 200;
                    return;
                }
                using (var req = new HttpRequestMessage(new HttpMethod(method), url))
                {
                    if (body != null) req.Content = new ByteArrayContent(body);
                    if (headers != null)
                        foreach (var kv in headers)
                            if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && req.Content != null)
                                req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                    using (HttpResponseMessage resp = await s_Client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
                    {
                        Status = (long)resp.StatusCode;
                        Length = resp.Content.Headers.ContentLength;
                        using (Stream s = await resp.Content.ReadAsStreamAsync(m_Cancel.Token))
                        using (var ms = new MemoryStream())
                        {
                            var buf = new byte[16384];
                            int n;
                            while ((n = await s.ReadAsync(buf, 0, buf.Length, m_Cancel.Token)) > 0)
                            {
                                ms.Write(buf, 0, n);
                                Interlocked.Add(ref m_Received, n);
                            }
                            Data = ms.ToArray();
                        }
                        if (Status >= 400) Error = Status + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (OperationCanceledException) { Error = m_Cancel.IsCancellationRequested ? "Request timeout" : "Request aborted"; }
            catch (Exception e) { Error = e.InnerException?.Message ?? e.Message; }
            finally
            {
                try { Finished?.Invoke(); } catch (Exception) { }
                m_Done = true;
            }
        }

        internal void Abort() => m_Cancel.Cancel();
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpTransfer m_Transfer;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData)
        {
            this.url = url;
            m_Transfer = new HttpTransfer(url, postData != null ? "POST" : "GET", postData, null, 0);
        }

        public string url { get; }
        public bool isDone => m_Transfer.Done;
        public override bool keepWaiting => !m_Transfer.Done;

        public float progress
        {
            get
            {
                if (m_Transfer.Done) return 1f;
                long? len = m_Transfer.Length;
                return len > 0 ? Math.Min(0.99f, (float)m_Transfer.Received / len.Value) : 0f;
            }
        }

        public string error => m_Transfer.Done ? m_Transfer.Error : null;
        public byte[] bytes => m_Transfer.Done ? m_Transfer.Data : new byte[0];

        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        // the picture is not decoded: a placeholder texture named after the URL
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(4, 4) { name = url };
                t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose()
        {
            if (!m_Transfer.Done) m_Transfer.Abort();
        }

        public static string EscapeURL(string s) => s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
        public static string UnEscapeURL(string s) => s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;

        public byte[] data => m_Data;

        public string text
        {
            get
            {
                if (m_Data == null) return null;
                int skip = m_Data.Length >= 3 && m_Data[0] == 0xEF && m_Data[1] == 0xBB && m_Data[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(m_Data, skip, m_Data.Length - skip);
            }
        }

        public bool isDone { get; internal set; }

        public void Dispose() => m_Data = null;
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data => m_Data;
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest webRequest { get; set; }
        public override bool isDone => webRequest.isDone;
        public override float progress => webRequest.downloadProgress;
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// This stub has no SetRequestHeader, so nothing ever adds to this dictionary and a request
        /// goes out with no custom headers, unlike Unity, which lets callers add them before
        /// sending.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<string, string> m_Headers = new System.Collections.Generic.Dictionary<string, string>();
        HttpTransfer m_Transfer;

        public UnityWebRequest(string url) : this(url, "GET", null, null) { }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        /// <summary>
        /// url, method, downloadHandler and uploadHandler are private and read-only in this stub,
        /// unlike Unity, where they are public properties that can be set before the request is
        /// sent.
        /// </summary>
        string url { get; }
        string method { get; }
        DownloadHandler downloadHandler { get; }
        UploadHandler uploadHandler { get; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;

        /// <summary>
        /// SendWebRequest is private in this stub, unlike Unity, where it is public; outside code
        /// can start a request only through the obsolete Send.
        /// </summary>
        UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Transfer == null)
            {
                m_Transfer = new HttpTransfer(url, method, uploadHandler?.data, m_Headers, 0);
                m_Transfer.Finished += () =>
                {
                    if (downloadHandler != null)
                    {
                        downloadHandler.m_Data = m_Transfer.Data;
                        downloadHandler.isDone = true;
                    }
                };
            }
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        [Obsolete("use SendWebRequest")]
        public AsyncOperation Send() => SendWebRequest();

        public bool isDone => m_Transfer != null && m_Transfer.Done;
        public string error => isDone ? m_Transfer.Error : null;
        public ulong downloadedBytes => m_Transfer != null ? (ulong)m_Transfer.Received : 0UL;

        internal float downloadProgress
        {
            get
            {
                if (m_Transfer == null) return -1f;
                if (m_Transfer.Done) return 1f;
                long? len = m_Transfer.Length;
                return len > 0 ? Math.Min(0.99f, (float)m_Transfer.Received / len.Value) : 0f;
            }
        }

        public void Dispose()
        {
            if (m_Transfer != null && !m_Transfer.Done) m_Transfer.Abort();
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }
    }
}
