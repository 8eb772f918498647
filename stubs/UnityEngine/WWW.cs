// Stands in for the engine's WWW download: a real request (http/https through HttpClient, which
// goes through http_proxy / https_proxy when set; file:// from disk). The console player waits for
// it at the start of the next frame, so a download always ends between two frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private Task m_task;
        private byte[] m_bytes = new byte[0];
        private string m_error;
        private Dictionary<string, string> m_headers = new Dictionary<string, string>();

        public string url { get; private set; }
        public bool isDone { get; private set; }
        /// <summary>null when the download went fine, otherwise its message (e.g. "404 Not Found").</summary>
        public string error { get { return isDone ? m_error : null; } }
        public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public Dictionary<string, string> responseHeaders { get { return isDone ? m_headers : new Dictionary<string, string>(); } }

        /// <summary>A texture sized from the data's PNG/JPEG header (8x8 when it is no image).</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(8, 8);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_task = Task.Run(() => Fetch(postData, headers));
            ConsolePlayer.s_downloads.Add(this);
        }

        private async Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile) { m_bytes = File.ReadAllBytes(uri.LocalPath); return; }
                string proxy = Env(uri.Scheme == "https" ? "https_proxy" : "http_proxy") ?? Env("http_proxy");
                HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != null };
                if (proxy != null) handler.Proxy = new WebProxy(proxy);
                using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) })
                using (HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri))
                {
                    if (postData != null) req.Content = new ByteArrayContent(postData);
                    if (headers != null)
                        foreach (KeyValuePair<string, string> h in headers)
                            if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                            {
                                req.Content.Headers.Remove(h.Key);
                                req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                    using (HttpResponseMessage resp = await client.SendAsync(req))
                    {
                        m_bytes = await resp.Content.ReadAsByteArrayAsync();
                        foreach (var h in resp.Headers) m_headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        foreach (var h in resp.Content.Headers) m_headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_bytes = new byte[0];
                m_error = (e.InnerException ?? e).Message;
            }
        }

        private static string Env(string name)
        {
            string v = Environment.GetEnvironmentVariable(name) ?? Environment.GetEnvironmentVariable(name.ToUpperInvariant());
            return string.IsNullOrEmpty(v) ? null : v;
        }

        /// <summary>Called by the player at a frame start: waits for the request and makes the result visible.</summary>
        internal void Finish()
        {
            try { m_task.Wait(TimeSpan.FromSeconds(60)); } catch (AggregateException) { }
            if (!m_task.IsCompleted) m_error = "Timed out";
            isDone = true;
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
        public void Dispose() { }
    }

    /// <summary>Form fields sent url-encoded.</summary>
    public class WWWForm
    {
        private StringBuilder m_body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (m_body.Length > 0) m_body.Append('&');
            m_body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data { get { return Encoding.UTF8.GetBytes(m_body.ToString()); } }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }
}
