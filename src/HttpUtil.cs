/*
 * Posts bytes over HTTP on a pool thread and hands the reply body to the callback on the Unity
 * main thread, through the queue that Client2Gs.Update runs each frame. The callback gets null
 * when the request fails or the server answers with an error status. The one setting
 * (GameConst.ServerHost) sends the request to that host, keeping the URL's port, or 9000 when the
 * URL names none.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public static class HttpUtil
{
    public delegate void OnHttpRequestDone(byte[] response);

    private static readonly HttpClient sClient = new HttpClient(new HttpClientHandler { UseProxy = false });

    public static void Post(string url, byte[] data, OnHttpRequestDone onDone)
    {
        string target = ToServerHost(url);
        Task.Run(async () =>
        {
            byte[] response = null;
            try
            {
                using (var reply = await sClient.PostAsync(target, new ByteArrayContent(data)))
                {
                    if (reply.IsSuccessStatusCode)
                        response = await reply.Content.ReadAsByteArrayAsync();
                    else
                        Debug.LogError("[http]" + target + " " + (int)reply.StatusCode);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("[http]" + target + " " + ex.Message);
            }
            Client2Gs.Ins.AddMainThreadFunc(() => onDone(response));
        });
    }

    private static string ToServerHost(string url)
    {
        string host = GameConst.ServerHost;
        if (string.IsNullOrEmpty(host))
            return url;

        var uri = new Uri(url);
        var builder = new UriBuilder(uri);
        builder.Host = host;
        if (uri.IsDefaultPort)
            builder.Port = 9000;
        return builder.Uri.ToString();
    }
}
