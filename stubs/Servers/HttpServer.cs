// Stand-in for the game's HTTP servers, on 127.0.0.1 (port 9000 by default):
//   POST /login                  auth server: CPlatformLogin bytes -> SPlatformLogin bytes
//   GET  /res/<path>             resource server: files of the resource folder (version.txt falls
//                                back to version/version.txt, as StreamingAssets keeps it)
//   POST /feedback               keeps each post as a file under <data>/feedback, answers SUCCESS
//   POST|GET /photo/<roleId>_<vision>.jpg   keeps and serves photo bytes under <data>/photo
//   GET  /v3/geocode/regeo       reverse geocoding: the place of s_places nearest to location=lng,lat,
//                                in the map service's JSON shape
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using auth.msg;
using Share;

public class HttpServer
{
    private readonly string m_resDir;
    private readonly string m_dataDir;
    private readonly HttpListener m_listener = new HttpListener();
    /// <summary>platform account ("platform:uid") -> user id</summary>
    private readonly Dictionary<string, string> m_userIds = new Dictionary<string, string>();

    public HttpServer(string resDir, string dataDir)
    {
        m_resDir = resDir;
        m_dataDir = dataDir;
    }

    /// <summary>Starts listening (port 0 = a free one) and returns the port.</summary>
    public int Start(int port)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        m_listener.Start();
        var thread = new Thread(() =>
        {
            while (true)
            {
                var context = m_listener.GetContext();
                ThreadPool.QueueUserWorkItem(state => Serve(context));
            }
        });
        thread.IsBackground = true;
        thread.Start();
        return port;
    }

    /// <summary>The version file of a resource folder, or null.</summary>
    public static string VersionFile(string resDir)
    {
        foreach (var file in new[] { Path.Combine(resDir, "version.txt"), Path.Combine(resDir, "version", "version.txt") })
        {
            if (File.Exists(file)) return file;
        }
        return null;
    }

    void Serve(HttpListenerContext context)
    {
        var request = context.Request;
        var response = context.Response;
        try
        {
            byte[] body;
            using (var buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }
            string path = request.Url.AbsolutePath;
            bool post = request.HttpMethod == "POST";
            byte[] reply = null;
            if (post && path == "/login")
                reply = Login(body);
            else if (!post && path.StartsWith("/res/"))
                reply = ResFile(path.Substring(5));
            else if (post && path == "/feedback")
            {
                Save(Path.Combine("feedback", DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".txt"), body);
                reply = Encoding.UTF8.GetBytes("SUCCESS");
            }
            else if (path.StartsWith("/photo/"))
                reply = Photo(Path.GetFileName(path), post ? body : null);
            else if (!post && path == "/v3/geocode/regeo")
                reply = Regeo(request.QueryString["location"]);

            if (reply == null)
                response.StatusCode = 404;
            else
                response.OutputStream.Write(reply, 0, reply.Length);
        }
        catch (Exception ex)
        {
            Console.WriteLine("[http] " + request.Url + ": " + ex.Message);
            response.StatusCode = 400;
        }
        response.Close();
    }

    /// <summary>The places the geocoder knows, named as the Area_* tables name them.</summary>
    static readonly (string Province, string City, string District, double Lng, double Lat)[] s_places =
    {
        ("北京市", "北京市", "东城区", 116.416, 39.928),
        ("北京市", "北京市", "朝阳区", 116.443, 39.921),
        ("广东省", "广州市", "天河区", 113.361, 23.125),
        ("广东省", "广州市", "越秀区", 113.267, 23.129),
        ("广东省", "深圳市", "南山区", 113.930, 22.533),
        ("广东省", "深圳市", "福田区", 114.055, 22.522),
        ("四川省", "成都市", "武侯区", 104.043, 30.642),
        ("四川省", "成都市", "锦江区", 104.083, 30.657),
    };

    /// <summary>The address of the place nearest to "lng,lat".</summary>
    static byte[] Regeo(string location)
    {
        string[] pos = location.Split(',');
        double lng = double.Parse(pos[0], CultureInfo.InvariantCulture), lat = double.Parse(pos[1], CultureInfo.InvariantCulture);
        double scale = Math.Cos(lat * Math.PI / 180);
        var p = s_places.OrderBy(q => Math.Pow((q.Lng - lng) * scale, 2) + Math.Pow(q.Lat - lat, 2)).First();
        return Encoding.UTF8.GetBytes("{\"status\":\"1\",\"info\":\"OK\",\"regeocode\":{\"formatted_address\":\"" + p.Province + p.City + p.District + "\","
            + "\"addressComponent\":{\"province\":\"" + p.Province + "\",\"city\":\"" + p.City + "\",\"district\":\"" + p.District + "\"}}}");
    }

    /// <summary>A user id per platform account (made on first sign-in) and a new session.</summary>
    byte[] Login(byte[] body)
    {
        var request = new CPlatformLogin();
        request.unmarshal(new Octets(body, body.Length));
        // platform 1: bool, uid, token, channel; platform 2: uid or openid
        if (request.platform == 1) request.data.pop_bool();
        string key = request.platform + ":" + request.data.pop_string();

        var reply = new SPlatformLogin();
        lock (m_userIds)
        {
            if (!m_userIds.TryGetValue(key, out reply.userId))
            {
                reply.userId = (200001 + m_userIds.Count).ToString();
                m_userIds.Add(key, reply.userId);
            }
        }
        reply.code = 0;
        reply.session = Guid.NewGuid().ToString("N");
        return reply.marshal(new Octets()).getBytes();
    }

    byte[] ResFile(string relative)
    {
        string file = relative == "version.txt" ? VersionFile(m_resDir) : Path.GetFullPath(Path.Combine(m_resDir, relative));
        if (file == null || !file.StartsWith(Path.GetFullPath(m_resDir)) || !File.Exists(file)) return null;
        return File.ReadAllBytes(file);
    }

    byte[] Photo(string fileName, byte[] upload)
    {
        string name = Path.Combine("photo", fileName);
        if (upload != null) return Save(name, upload);
        string file = Path.Combine(m_dataDir, name);
        return File.Exists(file) ? File.ReadAllBytes(file) : null;
    }

    byte[] Save(string name, byte[] content)
    {
        string file = Path.Combine(m_dataDir, name);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, content);
        return new byte[0];
    }
}
