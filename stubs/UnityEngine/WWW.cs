// Stand-in for Unity's engine: WWW, fetching file:// and http(s):// on a background task (http via the http_proxy setting).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private volatile bool _done;
        private volatile string _error;
        private volatile byte[] _bytes;
        private volatile float _progress;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(() => Fetch());
        }

        public string url { get; private set; }
        public bool isDone { get { return _done; } }
        public string error { get { return _error; } }
        public float progress { get { return _progress; } }
        public byte[] bytes { get { return _bytes ?? new byte[0]; } }
        public string text { get { return Asset.Utf8(bytes); } }
        public Texture2D texture { get { return new Texture2D(bytes); } }
        public override bool keepWaiting { get { return !_done; } }

        private async Task Fetch()
        {
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = url.Substring(5).TrimStart('/');
                    if (Path.DirectorySeparatorChar == '/') path = "/" + path;
                    if (!File.Exists(path)) throw new IOException("Couldn't open file " + path);
                    _bytes = File.ReadAllBytes(path);
                    return;
                }
                string proxy = Environment.GetEnvironmentVariable("http_proxy");
                if (string.IsNullOrEmpty(proxy)) proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
                HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
                if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
                using (HttpClient client = new HttpClient(handler))
                using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                {
                    if ((int)response.StatusCode >= 400)
                        throw new IOException((int)response.StatusCode + " " + response.ReasonPhrase);
                    long length = response.Content.Headers.ContentLength ?? 0;
                    MemoryStream ms = new MemoryStream();
                    using (Stream s = await response.Content.ReadAsStreamAsync())
                    {
                        byte[] buf = new byte[16384];
                        int n;
                        while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0)
                        {
                            ms.Write(buf, 0, n);
                            if (length > 0) _progress = Math.Min(0.99f, (float)ms.Length / length);
                        }
                    }
                    _bytes = ms.ToArray();
                }
            }
            catch (Exception e)
            {
                _error = string.IsNullOrEmpty(e.Message) ? e.GetType().Name : e.Message;
            }
            finally
            {
                _progress = 1f;
                _done = true;
            }
        }
    }
}
