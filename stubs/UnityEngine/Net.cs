// Stand-in for the Unity engine: WWW, file:// reads and HTTP requests off the main thread, sent to this machine's stand-in servers.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>A request that runs on a worker thread; a coroutine yields it until isDone. An http(s) URL goes to
    /// http://&lt;server_host&gt;:&lt;its port, or 9000&gt;&lt;path and query&gt; (the phone's network is this machine's):
    /// server_host comes from env GAME_SERVER_HOST or StreamingAssets/settings.txt. A body makes it a POST.</summary>
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();
        static string s_Host;

        readonly string m_Url;
        volatile bool m_Done;
        byte[] m_Bytes;
        string m_Error;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData)
        {
            m_Url = url;
            Task.Run(() => Fetch(postData));
        }

        public string url => m_Url;
        public bool isDone => m_Done;
        public override bool keepWaiting => !m_Done;
        /// <summary>Null while running; the body when done (empty when nothing came).</summary>
        public byte[] bytes => m_Done ? m_Bytes ?? Array.Empty<byte>() : null;
        public string text => m_Done ? Encoding.UTF8.GetString(bytes) : null;
        /// <summary>Null on success, else what went wrong.</summary>
        public string error => m_Done ? m_Error : null;
        public void Dispose() { }

        /// <summary>Form encoding of UTF-8 text (space as '+', others as %xx).</summary>
        public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8);

        async Task Fetch(byte[] postData)
        {
            try
            {
                // a plain absolute path is read as a file too: on the phone streamingAssetsPath carries its own scheme
                bool file = m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase);
                if (file || Path.IsPathRooted(m_Url))
                {
                    var path = file ? Uri.UnescapeDataString(m_Url.Substring("file://".Length)) : m_Url;
                    if (File.Exists(path)) m_Bytes = await File.ReadAllBytesAsync(path);
                    else m_Error = "Couldn't open file " + path;
                }
                else if (m_Url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || m_Url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    var target = Redirect(m_Url);
                    HttpResponseMessage res;
                    if (postData == null) res = await s_Http.GetAsync(target);
                    else
                    {
                        var content = new ByteArrayContent(postData);
                        content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                        res = await s_Http.PostAsync(target, content);
                    }
                    using (res)
                    {
                        m_Bytes = await res.Content.ReadAsByteArrayAsync();
                        if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
                    }
                }
                else m_Error = "Unsupported URL: " + m_Url;
            }
            catch (Exception e)
            {
                m_Error = e is HttpRequestException ? "Cannot connect to destination host (" + e.Message + ")" : e.Message;
            }
            m_Done = true;
        }

        internal static string Redirect(string url)
        {
            var u = new Uri(url);
            int port = u.IsDefaultPort ? 9000 : u.Port;
            return "http://" + ServerHost + ":" + port + u.PathAndQuery;
        }

        static string ServerHost
        {
            get
            {
                if (s_Host != null) return s_Host;
                var host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
                var file = Path.Combine(Application.streamingAssetsPath, "settings.txt");
                if (string.IsNullOrEmpty(host) && File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        var l = line.Trim();
                        if (l.StartsWith("server_host=")) host = l.Substring("server_host=".Length).Trim();
                    }
                return s_Host = string.IsNullOrEmpty(host) ? "127.0.0.1" : host;
            }
        }
    }
}
