// Stand-in for Unity's WWW, WWWForm, UnityWebRequest and AssetBundle: real file and HTTP I/O with .NET on a
// worker thread, seen done (isDone) from the next frame on; errors in .error. Art that a
// request or bundle yields is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields) sb.Append(sb.Length == 0 ? "" : "&").Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    /// <summary>One transfer on a worker thread: a file read or an HTTP GET/POST. The game sees it done from the
    /// frame after it started (Engine.Step waits for it), however slow the machine.</summary>
    internal class Transfer
    {
        static readonly List<Transfer> running = new List<Transfer>();
        readonly ManualResetEvent finished = new ManualResetEvent(false);
        public bool done;
        public string error;
        public byte[] data = new byte[0];
        public long status;
        /// <summary>Nothing is streamed: a transfer is at 0 until it is done, then at 1 (read from done alone, so the two never disagree).</summary>
        public float progress { get { return done ? 1f : 0f; } }
        public int timeout;

        public void Start(string url, string method, byte[] body, Dictionary<string, string> headers)
        {
            lock (running) running.Add(this);
            new Thread(() => Run(url, method, body, headers)) { IsBackground = true }.Start();
        }

        /// <summary>At a frame's start: the transfers started before it finish (each waited for up to a minute).</summary>
        internal static void Land()
        {
            Transfer[] all;
            lock (running) { all = running.ToArray(); running.Clear(); }
            foreach (var t in all)
                if (t.finished.WaitOne(60000)) t.done = true; else lock (running) running.Add(t);
        }

        void Run(string url, string method, byte[] body, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) throw new IOException("Invalid URL: " + url);
                if (uri.IsFile) { data = File.ReadAllBytes(uri.LocalPath); status = 200; }
                else
                {
                    var req = (HttpWebRequest)WebRequest.Create(uri);
                    req.Method = method;
                    if (timeout > 0) req.Timeout = timeout * 1000;
                    if (headers != null) foreach (var h in headers) { if (h.Key == "Content-Type") req.ContentType = h.Value; else req.Headers[h.Key] = h.Value; }
                    if (body != null)
                    {
                        if (req.ContentType == null) req.ContentType = "application/x-www-form-urlencoded";
                        using (var s = req.GetRequestStream()) s.Write(body, 0, body.Length);
                    }
                    try
                    {
                        using (var resp = (HttpWebResponse)req.GetResponse()) { status = (long)resp.StatusCode; data = ReadAll(resp); }
                    }
                    catch (WebException e) when (e.Response is HttpWebResponse)
                    {
                        var resp = (HttpWebResponse)e.Response;
                        status = (long)resp.StatusCode;
                        data = ReadAll(resp);
                        error = "HTTP/1.1 " + status + " " + resp.StatusDescription;
                    }
                }
            }
            catch (Exception e) { error = e.Message; }
            finished.Set();
        }

        static byte[] ReadAll(WebResponse resp)
        {
            using (var s = resp.GetResponseStream()) using (var m = new MemoryStream()) { s.CopyTo(m); return m.ToArray(); }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Transfer transfer = new Transfer();
        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            transfer.Start(url.Contains("://") ? url : new Uri(Path.GetFullPath(url)).AbsoluteUri, postData == null ? "GET" : "POST", postData, headers);
        }
        public string url { get; private set; }
        public override bool keepWaiting { get { return !transfer.done; } }
        public bool isDone { get { return transfer.done; } }
        public float progress { get { return transfer.progress; } }
        public string error { get { return transfer.done ? transfer.error : null; } }
        public byte[] bytes { get { return transfer.done ? transfer.data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return new Texture2D(4, 4) { name = Path.GetFileName(url) }; } }
        public AudioClip GetAudioClip() { return GetAudioClip(false); }
        public AudioClip GetAudioClip(bool threeD) { return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType type) { return GetAudioClip(threeD); }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
        public AssetBundle assetBundle { get { return error == null ? new AssetBundle { name = Path.GetFileName(url) } : null; } }
        public void Dispose() { }
    }

    public enum AudioType { UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

    public class AssetBundle : Object
    {
        /// <summary>
        /// Any file that exists counts as a bundle here, unlike Unity, which gives null for a file
        /// that is not a valid bundle.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null; }
        public T LoadAsset<T>(string name) where T : Object { return (T)Resources.Placeholder(this.name + "/" + name, typeof(T)); }
        /// <summary>
        /// Returns one placeholder named after the bundle itself, not the assets in the bundle as
        /// Unity does.
        /// </summary>
        public T[] LoadAllAssets<T>() where T : Object { return new[] { LoadAsset<T>(name) }; }
        /// <summary>
        /// Does nothing here, while Unity frees the bundle and, when asked, the objects loaded from
        /// it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal Transfer transfer;
        public byte[] data { get { return transfer == null ? null : transfer.data; } }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Transfer transfer;
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone { get { return transfer.done; } }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly Transfer transfer = new Transfer();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        byte[] body;
        UnityWebRequestAsyncOperation operation;
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get { return transfer.timeout; } set { transfer.timeout = value; } }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();
        public string error { get { return transfer.done ? transfer.error : null; } }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }
        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            var r = new UnityWebRequest(uri, "POST") { body = form.data };
            r.headers["Content-Type"] = "application/x-www-form-urlencoded";
            return r;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call hands back the same operation in this stub, unlike Unity, which throws
            // because the request was already sent.
            if (operation != null) return operation;
            if (downloadHandler != null) downloadHandler.transfer = transfer;
            transfer.Start(url, method, body, headers);
            return operation = new UnityWebRequestAsyncOperation { transfer = transfer, webRequest = this };
        }
        public AsyncOperation Send() { return SendWebRequest(); }
        public void Dispose() { }
    }
}
