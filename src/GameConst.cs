/*
 * Global settings and shared display helpers. The server host is read once in a static
 * initializer, from an environment variable and otherwise from a key=value line in
 * StreamingAssets/settings.txt. Every HTTP address is built from that host and HttpPort when the
 * class first loads. Init reads the local resource version, and the remaining methods convert
 * numbers for display, including laying out and lighting star icons for a battle level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using cfg;
using UnityEngine;

/// <summary>
/// 游戏全局常数：服务器地址、版本号、开关和几个公用的显示方法
/// </summary>
public static class GameConst
{
    //审核版本（大厅用 MainTwoPanel，隐藏部分功能）
    public static bool IsCheck = false;
    //是否走 sdk 登录，否则用设备号登录（环境变量 GAME_SDK_LOGIN=1 时走 sdk）
    public static bool IsSdkLogin = Environment.GetEnvironmentVariable("GAME_SDK_LOGIN") == "1";
    public static bool FirstSdk;

    //本地资源版本号，热更新时由 ResUpdateMgr 改写
    public static string Version = "0.0.0.0";
    public static string OldVersion = "0.0.0.0";

    //服务器地址：StreamingAssets/settings.txt 的 server_host，环境变量 GAME_SERVER_HOST 优先
    public static string ServerHost = ReadServerHost();
    public const int HttpPort = 9000;
    //服务端版本号
    public static string ServerVisionPath = HttpRoot + "/res/version.txt";
    //热更新资源目录，文件列表为其下的 /filelist.txt
    public static string ResServerPath = HttpRoot + "/res/files";
    //本地文件列表（res/ 下或包内的相对路径）
    public static string LocalFileListpath = "version/filelist.txt";
    public static string FeedbackPath = HttpRoot + "/feedback";
    //游戏下载页（分享链接、二维码）
    public static string GameLoadPath = HttpRoot + "/share";
    //照片上传下载
    public static string PhotoUrl = HttpRoot + "/photo";

    public static Color HobbySelect = new Color32(255, 196, 61, 255);
    public static Color HobbyBg = new Color32(235, 235, 235, 255);
    public static Color ShopItemBg = new Color32(255, 255, 255, 160);

    static string HttpRoot
    {
        get { return "http://" + ServerHost + ":" + HttpPort; }
    }

    /// <summary>
    /// 当前时间（1970 年起的毫秒数）
    /// </summary>
    public static long CurrentTime
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
    }

    public static void Init()
    {
        // 先读本地版本号，热更新检查时再比较
        string path = Utils.GetPersistentPath("res/version/version.txt");
        // A version file in the persistent folder, written by an update, wins over the one shipped
        // in StreamingAssets; if neither exists Version keeps its current value.
        if (!File.Exists(path))
            path = Utils.GetStreamingAssetPath("version/version.txt");
        if (File.Exists(path))
            Version = File.ReadAllText(path).Trim();
        // After Init, OldVersion and Version are equal until something later changes Version.
        OldVersion = Version;
        Debug.Log("GameConst server " + ServerHost + " version " + Version);
    }

    static string ReadServerHost()
    {
        string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
        if (!string.IsNullOrEmpty(host))
            return host.Trim();
        string path = Application.streamingAssetsPath + "/settings.txt";
        if (File.Exists(path))
            foreach (string line in File.ReadAllLines(path))
            {
                string s = line.Trim();
                if (s.StartsWith("#"))
                    continue;
                int eq = s.IndexOf('=');
                // eq > 0 skips lines with no key, such as "=x"; the first matching line wins, and
                // a file with no match falls back to the default host.
                if (eq > 0 && s.Substring(0, eq).Trim() == "server_host")
                    return s.Substring(eq + 1).Trim();
            }
        return "127.0.0.1";
    }

    /// <summary>
    /// 照片版本号：photo_vision 形如 "角色ID_版本"，没有照片时为 0
    /// </summary>
    public static int GetVision(string photoVision)
    {
        if (string.IsNullOrEmpty(photoVision))
            return 0;
        int vision;
        // With no underscore, LastIndexOf gives -1, so the whole string is parsed; text that is
        // not a number leaves vision at 0. For example, "12_3" gives 3.
        int.TryParse(photoVision.Substring(photoVision.LastIndexOf('_') + 1), out vision);
        return vision;
    }

    /// <summary>
    /// 两点距离（公里），经纬度为 度*1000
    /// </summary>
    public static float GetDistance(int weiDu1, int jingDu1, int weiDu2, int jingDu2)
    {
        // Inputs are degrees times 1000, so 31500 becomes 31.5 degrees before conversion to
        // radians.
        double lat1 = weiDu1 / 1000.0 * Math.PI / 180;
        double lat2 = weiDu2 / 1000.0 * Math.PI / 180;
        double dLat = lat2 - lat1;
        double dLng = (jingDu2 - jingDu1) / 1000.0 * Math.PI / 180;
        double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
            + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
        // Haversine distance on a sphere of radius 6371 km, so two points 1 degree of latitude
        // apart give about 111.2.
        return (float)(6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
    }

    /// <summary>
    /// count 个间隔 width 的物体以 0 为中心排开的 x 坐标（第 0 个在最右）
    /// </summary>
    public static float[] culcPos(int count, int width)
    {
        float[] pos = new float[Math.Max(count, 0)];
        for (int i = 0; i < pos.Length; i++)
            pos[i] = ((pos.Length - 1) / 2f - i) * width;
        return pos;
    }

    static readonly string[] ChineseDigits = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
    static readonly string[] ChineseUnits = { "", "十", "百", "千" };

    /// <summary>
    /// 数字转中文（如 12 -> 十二，105 -> 一百零五），一万及以上直接用数字
    /// </summary>
    public static string FigureChinese(int figure)
    {
        if (figure < 0 || figure >= 10000)
            return figure.ToString();
        if (figure < 10)
            return ChineseDigits[figure];
        string s = figure.ToString();
        StringBuilder sb = new StringBuilder();
        // zero records skipped zero digits so that a single 零 goes before the next nonzero digit.
        // 1010 gives 一千零一十, and the trailing zero of 10 adds nothing, giving 十.
        bool zero = false;
        for (int i = 0; i < s.Length; i++)
        {
            int d = s[i] - '0';
            int unit = s.Length - 1 - i;
            if (d == 0)
            {
                zero = true;
                continue;
            }
            if (zero)
                sb.Append(ChineseDigits[0]);
            zero = false;
            //十几 读作 十X
            if (!(d == 1 && unit == 1 && i == 0))
                sb.Append(ChineseDigits[d]);
            sb.Append(ChineseUnits[unit]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// 显示段位：图标、名字、星星（starsBg 为星星底框）。
    /// 超过最高段位时只显示一颗星，星数写在 txtLevel 上（txtRoot 为它的父节点，没有则直接显示 txtLevel）；
    /// b 为 true 时一直显示星数。
    /// </summary>
    public static void SetBattleLevel(int battleLevel, GameObject txtLevel, GameObject[] stars, GameObject icon, GameObject root, GameObject txtRoot, GameObject txtName, bool b, GameObject[] starsBg = null)
    {
        List<LevelCfg> all = LevelCfg.GetAllList();
        bool over = battleLevel > all.Count;
        // A level above the table uses the last row, and a level with no row falls back to row 1;
        // only when row 1 is also missing is root hidden and nothing else set.
        LevelCfg cfg = LevelCfg.Get(over ? all.Count : battleLevel);
        if (cfg == null)
            cfg = LevelCfg.Get(1);
        if (root != null)
            root.SetActive(cfg != null);
        if (cfg == null)
            return;

        if (icon != null)
            View.SetTexture(icon, "texture/" + cfg.icon);
        if (txtName != null)
            View.SetLabelText(txtName, cfg.name);

        int starCount = over ? 1 : cfg.maxstar;
        int lightCount = over ? 1 : cfg.star;
        //同 BattleEndPanel：超过最高段位的星数
        int starNum = over ? 7 + battleLevel - all.Count : cfg.star;
        // Showing or hiding the parent when one is given keeps any background under the number in
        // step with it.
        GameObject txtGo = txtRoot != null ? txtRoot : txtLevel;
        if (txtGo != null)
            txtGo.SetActive(over || b);
        if (txtLevel != null)
            View.SetLabelText(txtLevel, starNum);

        float[] pos = culcPos(starCount, 40);
        SetStars(stars, pos, lightCount);
        SetStars(starsBg, pos, -1);
    }

    //点亮的星是靠左的 lightCount 个（星星的第一个子节点），lightCount < 0 表示底框
    static void SetStars(GameObject[] stars, float[] pos, int lightCount)
    {
        if (stars == null)
            return;
        for (int i = 0; i < stars.Length; i++)
        {
            // Extra star objects beyond the computed slots are hidden, so the stars array may be
            // longer than any level's maxstar.
            stars[i].SetActive(i < pos.Length);
            if (i >= pos.Length)
                continue;
            stars[i].transform.localPosition = new Vector3(pos[i], 0, 0);
            if (lightCount >= 0 && stars[i].transform.childCount > 0)
                stars[i].transform.GetChild(0).gameObject.SetActive(i >= pos.Length - lightCount);
        }
    }
}
