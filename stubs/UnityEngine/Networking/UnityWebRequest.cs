// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest (not Unity): a real HTTP GET through HttpClient on a background task.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        // One client for the process; its default handler honours the http_proxy / https_proxy / no_proxy variables.
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        UnityWebRequestAsyncOperation operation;
        volatile bool done;
        volatile Result state = Result.InProgress;
        volatile string errorText;
        long received, length = -1;

        public UnityWebRequest(string url) { this.url = url; }

        /// <summary>
        /// url, method and downloadHandler stay settable after SendWebRequest in this stub, while
        /// Unity throws InvalidOperationException once the request is sent. Run reads url and
        /// method when its task starts, so a change made just after sending may or may not be used.
        /// </summary>
        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() }; }

        public bool isDone => done;
        public Result result => state;
        public string error => errorText;
        public bool isNetworkError => state == Result.ConnectionError;
        public bool isHttpError => state == Result.ProtocolError;

        public float downloadProgress
        {
            get
            {
                if (done) return 1f;
                long len = Interlocked.Read(ref length);
                return len > 0 ? Math.Min(1f, Interlocked.Read(ref received) / (float)len) : 0f;
            }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be changed or sent again");
            operation = new UnityWebRequestAsyncOperation(this);
            Task.Run(Run);
            return operation;
        }

        async Task Run()
        {
            var handler = downloadHandler;
            bool ok = false;
            try
            {
                if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) { Finish(Result.ConnectionError, "Malformed URL"); return; }
                if (handler != null && handler.TryServeFromCache(url)) { Finish(Result.Success, null); ok = true; return; }
                handler?.Begin();
                using var request = new HttpRequestMessage(new HttpMethod(method), uri);
                using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
                Interlocked.Exchange(ref length, response.Content.Headers.ContentLength ?? -1);
                using var stream = await response.Content.ReadAsStreamAsync(cancel.Token);
                var buffer = new byte[81920];
                int n;
                while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
                {
                    handler?.Receive(buffer, n);
                    Interlocked.Add(ref received, n);
                }
                if (!response.IsSuccessStatusCode)
                {
                    handler?.End(false);
                    Finish(Result.ProtocolError, $"HTTP/{response.Version.Major}.{response.Version.Minor} {(int)response.StatusCode} {response.ReasonPhrase}");
                    return;
                }
                string processError = handler?.End(true);
                if (processError != null) { Finish(Result.DataProcessingError, processError); return; }
                ok = true;
                Finish(Result.Success, null);
            }
            catch (OperationCanceledException) when (cancel.IsCancellationRequested)
            {
                Finish(Result.ConnectionError, "Request aborted");
            }
            catch (Exception e)
            {
                var inner = e is HttpRequestException && e.InnerException != null ? e.InnerException.Message : null;
                Finish(Result.ConnectionError, inner ?? e.Message);
            }
            finally
            {
                if (!ok) handler?.Abort();
            }
        }

        void Finish(Result r, string err)
        {
            errorText = err;
            state = r;
            done = true;
        }

        public void Dispose()
        {
            if (!done) cancel.Cancel();
            downloadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; }
        public override bool isDone => webRequest.isDone;
    }

    // Receives the body of a request (on the request's background task).
    public abstract class DownloadHandler : IDisposable
    {
        protected volatile bool finished;
        public virtual byte[] data => null;
        public virtual string text
        {
            get
            {
                var d = data;
                if (d == null) return null;
                var s = System.Text.Encoding.UTF8.GetString(d);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        internal virtual bool TryServeFromCache(string url) { return false; }
        internal virtual void Begin() { }
        internal abstract void Receive(byte[] buffer, int count);
        // Returns an error text when the received data cannot be used.
        internal virtual string End(bool success) { finished = true; return null; }
        internal virtual void Abort() { finished = true; }
        public virtual void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
        readonly MemoryStream buffer = new MemoryStream();
        public override byte[] data { get { lock (buffer) return buffer.ToArray(); } }
        internal override void Receive(byte[] b, int count) { lock (buffer) buffer.Write(b, 0, count); }
    }

    // Streams the body straight into a file.
    public class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;
        FileStream file;
        public bool removeFileOnAbort { get; set; }

        public DownloadHandlerFile(string path) { this.path = path; }

        public override string text => null;

        internal override void Begin()
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            file = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
        }

        internal override void Receive(byte[] b, int count) { lock (this) file?.Write(b, 0, count); }

        internal override string End(bool success) { Close(); return base.End(success); }

        internal override void Abort()
        {
            Close();
            base.Abort();
            if (removeFileOnAbort) try { File.Delete(path); } catch (IOException) { }
        }

        void Close() { lock (this) { file?.Dispose(); file = null; } }
        public override void Dispose() { Close(); }
    }
}
