// Stands in for the engine's WWW download: a real request (http/https through HttpClient, which
// goes through http_proxy / https_proxy when set; file:// from disk). The console player waits for
// it at the start of the next frame, so a download always ends between two frames.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private Task m_task;
        private byte[] m_bytes = new byte[0];
        private string m_error;
        private string m_url;

        public bool isDone { get; private set; }
        /// <summary>null when the download went fine, otherwise its message (e.g. "404 Not Found").</summary>
        public string error { get { return isDone ? m_error : null; } }

        /// <summary>A texture sized from the data's PNG header (8x8 when it is no image).</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(8, 8);
                tex.LoadImage(isDone ? m_bytes : null);
                return tex;
            }
        }

        public WWW(string url)
        {
            m_url = url;
            m_task = Task.Run(Fetch);
            ConsolePlayer.s_downloads.Add(this);
        }

        private async Task Fetch()
        {
            try
            {
                Uri uri = new Uri(m_url);
                if (uri.IsFile) { m_bytes = File.ReadAllBytes(uri.LocalPath); return; }
                string proxy = Env(uri.Scheme == "https" ? "https_proxy" : "http_proxy") ?? Env("http_proxy");
                HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != null };
                if (proxy != null) handler.Proxy = new WebProxy(proxy);
                using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) })
                using (HttpResponseMessage resp = await client.GetAsync(uri))
                {
                    m_bytes = await resp.Content.ReadAsByteArrayAsync();
                    if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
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

        public void Dispose() { }
    }
}
