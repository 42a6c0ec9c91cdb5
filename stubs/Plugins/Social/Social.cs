// Stand-in for the share and sign-in SDK: sign-in answers a user of this device; shares go to the console and shares.txt.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Social
{
    public delegate void AuthDelegate(Platform platform, int stCode, Dictionary<string, string> message);
    public delegate void ShareDelegate(Platform platform, int stCode, string errorMsg);

    const int Success = 200;

    /// <summary>Answers 200 with uid/openid (env GAME_PLATFORM_UID, else an id made once and kept in the persistent
    /// folder) and name. It grants nothing beyond the signed-in user.</summary>
    public static void Authorize(Platform platform, AuthDelegate callback)
    {
        string uid = Environment.GetEnvironmentVariable("GAME_PLATFORM_UID");
        if (string.IsNullOrEmpty(uid))
        {
            string file = Path.Combine(Application.persistentDataPath, "platform_uid.txt");
            if (File.Exists(file))
            {
                uid = File.ReadAllText(file).Trim();
            }
            else
            {
                uid = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(file, uid);
            }
        }
        Dictionary<string, string> message = new Dictionary<string, string>();
        message["uid"] = uid;
        message["openid"] = uid;
        message["name"] = "wx_" + uid.Substring(0, Math.Min(6, uid.Length));
        callback(platform, Success, message);
    }

    public static void DirectShare(Platform platform, string text, string imagePath, string title, string targetUrl, ShareDelegate callback)
    {
        Record(platform, text, imagePath, title, targetUrl);
        callback(platform, Success, string.Empty);
    }

    /// <summary>The user picks the first of the offered platforms.</summary>
    public static void OpenShareWithImagePath(Platform[] platforms, string text, string imagePath, string title, string targetUrl, ShareDelegate callback)
    {
        Record(platforms[0], text, imagePath, title, targetUrl);
        callback(platforms[0], Success, string.Empty);
    }

    /// <summary>Writes the share to the console and appends it to &lt;persistentDataPath&gt;/shares.txt.</summary>
    static void Record(Platform platform, string text, string imagePath, string title, string targetUrl)
    {
        string line = string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\ttitle={2}\ttext={3}\timage={4}\turl={5}",
            DateTime.Now, platform, title, text, imagePath, targetUrl);
        Debug.Log("[Share] " + line);
        Directory.CreateDirectory(Application.persistentDataPath);
        File.AppendAllText(Path.Combine(Application.persistentDataPath, "shares.txt"), line + "\n");
    }
}
