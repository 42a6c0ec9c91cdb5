/*
 * Checks the resource version at startup, downloads changed resource files into the persisted res
 * folder, and then starts the game. A callback chain runs LoadVersion, CompareLocalVersion and
 * Comparie, and, when the server is newer, UpdateDataFromServer, UpdateData, a confirmation prompt
 * and ConfirmUpdate. Ending without a change, after a failed load or after the download loop
 * raises the static OnFinishUpdate, which Main uses to load tables and bundles. The local file
 * list is rewritten as each file arrives, so a later check fetches only what still differs.
 * Version compares dotted four-part numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Runs on its own GameObject created by Load, and Ins holds that component so the static entry
/// point can start its coroutines.
/// </summary>
public class ResUpdateMgr : MonoBehaviour
{
    /// <summary>
    /// Main subscribes to this to begin loading configuration once the resource check has ended.
    /// </summary>
    public static Utils.VoidDelegate OnFinishUpdate;
    public static Utils.StringDelegate OnSetVersionDelegate;
    public static ResUpdateMgr Ins;
    /// <summary>
    /// Set when bundled resources replace a persisted code assembly, and after every download pass.
    /// </summary>
    public static bool bRestart;
    private WWW _serverListWww;
    /// <summary>
    /// Total bytes of queued files, summed in UpdateData, and ConfirmUpdate converts it to
    /// megabytes for progress.
    /// </summary>
    private int _allsize;
    /// <summary>
    /// Running total of downloaded sizes in kilobytes, so its unit differs from _allsize.
    /// </summary>
    private int _currentsize;
    private string _persistentVersion = "0.0.0.0";
    private Utils.Int2Delegate _onDownUpdate;
    private string _streamVersion;
    public static bool IsUpdate = true;

    public delegate void HandleFinishDownload(WWW www);
    public delegate void TextCallback(string text);
    /// <summary>
    /// Entry point that creates the host object and starts the version chain, and onDownUpdate
    /// later receives pairs of progress strings.
    /// </summary>
    public static void Load(Utils.Int2Delegate onDownUpdate)
    {
        var gameObj = new GameObject("load");
        Ins = gameObj.AddComponent<ResUpdateMgr>();
        Ins.Init(onDownUpdate);
    }

    public void Init(Utils.Int2Delegate onDownUpdate)
    {
        _onDownUpdate = onDownUpdate;
        LoadVersion();
    }

    /// <summary>
    /// When a persisted version file exists it is read first and the bundled one after it,
    /// otherwise comparison starts with the default persisted version.
    /// </summary>
    private void LoadVersion()
    {
        if (File.Exists(Utils.GetPersistentPath("res/version/version.txt")))
            LoadText(
                Utils.GetPersistentPathForWWW("res/version/version.txt")
                , LoadStreamLocalVersion
                );
        else
            LoadText(
                Utils.GetStreamingAssetPathForWWW("version/version.txt")
                , CompareLocalVersion
                );
    }

    private void LoadStreamLocalVersion(string visionStr)
    {
        _persistentVersion = visionStr;
        LoadText(
            Utils.GetStreamingAssetPathForWWW("version/version.txt")
            , CompareLocalVersion
            );
    }

    private void CompareLocalVersion(string visionStr)
    {
        _streamVersion = visionStr;
        if (Version.Compare(_persistentVersion, _streamVersion) < 0)
        {
            GameConst.Version = _streamVersion;
            // A persisted code assembly is about to be deleted with the res folder, so a restart
            // is flagged.
            if (File.Exists(Utils.GetPersistentPath("res/code/Assembly-CSharp.dll")))
                bRestart = true;
            DeleteUpdateResDir();
            ReplaceLocalRes("version/version.txt", Encoding.Default.GetBytes(GameConst.Version));
        }
        else
            GameConst.Version = _persistentVersion;
        // OldVersion keeps the local version so a failed file-list download can restore it.
        GameConst.OldVersion = GameConst.Version;
        if (OnSetVersionDelegate != null)
            OnSetVersionDelegate(GameConst.Version);
        LoadLocalVersion(GameConst.Version);
    }

    private void LoadLocalVersion(string visionStr)
    {
        GameConst.Version = visionStr;
        // The tick count makes each request URL unique, so a cached copy of the server version is
        // not returned.
        LoadText(GameConst.ServerVisionPath + "?" + DateTime.Now.Ticks, Comparie);
    }

    private void Comparie(string serverVisionStr)
    {
        // An empty reply, which _LoadText passes on failure, ends the check without updating.
        serverVisionStr = serverVisionStr.Trim();
        if (string.IsNullOrEmpty(serverVisionStr) || GameConst.Version == serverVisionStr)
        {
            IsUpdate = false;
            if (OnFinishUpdate != null)
                OnFinishUpdate();
            return;
        }

        // 解析服务端版本号
        var serverVersion = Version.Parse(serverVisionStr);
        var localVersion = Version.Parse(GameConst.Version);
        if (serverVersion == null || localVersion == null)
        {
            IsUpdate = false;
            if (OnFinishUpdate != null)
                OnFinishUpdate();
            return;
        }

        if (serverVersion.CompareOnlyMainSub(localVersion) > 0)
        {
            //大版本号不同,不能更新,退出
            MessageBoxPanel.ShowConfirm(177, Application.Quit);
            return;
        }

        if (serverVersion.Compare(localVersion) > 0)
        {
            //需要更新
            GameConst.Version = serverVisionStr;
            StartCoroutine(UpdateDataFromServer(_onDownUpdate));
        }
        else
        {
            //不需要更新
            IsUpdate = false;
            if (OnFinishUpdate != null)
                OnFinishUpdate();
        }
    }

    /// <summary>
    /// Fetches the server file list, then reads the local list (persisted copy preferred) and hands
    /// both to UpdateData.
    /// </summary>
    public IEnumerator UpdateDataFromServer(Utils.Int2Delegate onDownUpdate)
    {
        const string serverCrcPath = "/filelist.txt";
        string crcpath = GameConst.ResServerPath + serverCrcPath;
        using (WWW www = new WWW(crcpath + "?" + DateTime.Now.Ticks))
        {
            _serverListWww = www;
            yield return _serverListWww;
            if (!string.IsNullOrEmpty(_serverListWww.error))
            {
                Debug.LogError("ResUpdateMgr load " + crcpath + " failed:" + _serverListWww.error);
                GameConst.Version = GameConst.OldVersion;
                IsUpdate = false;
                if (OnFinishUpdate != null)
                    OnFinishUpdate();
                yield break;
            }
            // Both values are built before the using block disposes the request, because the local
            // list is read by a separate coroutine whose callback runs later.
            Dictionary<string, FileItem> fileServerDic = DicGet(_serverListWww.text);
            byte[] serverCrcData = Encoding.UTF8.GetBytes(_serverListWww.text);
            List<FileItem> needUpdateFile = new List<FileItem>();

            LoadTextLocal(GameConst.LocalFileListpath, text =>
            {
                Dictionary<string, FileItem> fileLocalDic = DicGet(text);
                UpdateData(serverCrcData, fileServerDic, fileLocalDic, needUpdateFile);
            });
        }
    }

    private void UpdateData(byte[] serverCrcData,
        Dictionary<string, FileItem> filehashServer, Dictionary<string, FileItem> filehashLocal,
        List<FileItem> needUpdateFile)
    {
        // A server entry is queued when its path is missing locally or its MD5 differs ignoring
        // case, and entries found only locally are left alone.
        foreach (KeyValuePair<string, FileItem> fi in filehashServer)
            if (!(filehashLocal.ContainsKey(fi.Key)
                && string.Compare(filehashLocal[fi.Key].Md5, fi.Value.Md5, StringComparison.OrdinalIgnoreCase) == 0))
            {
                needUpdateFile.Add(fi.Value);
                _allsize += fi.Value.Size;
            }
         
        // Example: 3,145,728 bytes exceeds 1 MiB and shows as 3.00 with string 176, while 51,200
        // bytes shows as 50.00 with string 175. The result is wrapped in string 186 for the
        // prompt.
        var fmtStr = _allsize > 1024 * 1024
            ? Utils.GetString(176, string.Format("{0:N2}", _allsize * 1f / (1024 * 1024)))
            : Utils.GetString(175, string.Format("{0:N2}", _allsize * 1f / 1024));
        MessageBoxPanel.ShowConfirm(Utils.GetString(186, fmtStr), () =>
        {
         StartCoroutine(ConfirmUpdate(serverCrcData, filehashServer, filehashLocal, needUpdateFile));
        });
    }

    private IEnumerator ConfirmUpdate(byte[] serverCrcData,
        Dictionary<string, FileItem> filehashServer, Dictionary<string, FileItem> filehashLocal,
        List<FileItem> needUpdateFile)
    {
        _currentsize = 0;
        byte[] bytes = null;
        int process = 0;
        foreach (FileItem fi in needUpdateFile)
        {
            string Url = GameConst.ResServerPath + fi.Path;
            string savepath = Utils.GetPersistentPath("res/" + fi.Path);
            // Sizes are counted in whole kilobytes, so a 5,000-byte file adds 4 and a file under
            // 1024 bytes adds nothing.
            int size = fi.Size / 1024;
            _currentsize += size;
            // Both marks are in megabytes. With 10,485,760 total bytes and 3,072 kilobytes done,
            // the pair is built from 3 and 10.
            string curmarkstr = MB.ParseInt32(_currentsize / 1024);
            string allmarkstr = MB.ParseInt32(_allsize / 1024 / 1024);
            if (curmarkstr == allmarkstr)
                curmarkstr = allmarkstr;
            process = (int)((_currentsize * 1.0f / (_allsize / 1024) * 100));
            if (allmarkstr == "1")
                process = 100;
            _onDownUpdate(curmarkstr, allmarkstr);
            // When both marks match, one extra frame is yielded before the download starts.
            if (allmarkstr == curmarkstr)
            {
                yield return null;
            }
            yield return null;
            WWW www = new WWW(Url);
            yield return www;
            if (www.isDone)
            {
                // Files with no data, a different MD5 or a path outside res are skipped without
                // touching the local list, so the next check queues them again.
                if (www.bytes == null) continue;
                bytes = www.bytes;
                string md5 = GetFileMd5(bytes);
                if (md5 != fi.Md5)
                {
                    continue;
                }
                if (!IsUnderResDir(fi.Path))
                {
                    Debug.LogError("ResUpdateMgr invalid file path: " + fi.Path);
                    continue;
                }
                // The list entry is recorded and the list file rewritten, then the data is written
                // under the same relative path in res/.
                ReplaceLocal(filehashServer, filehashLocal, fi.Path, fi);
                ReplaceLocalRes(fi.Path, bytes);
                www.Dispose();
            }
            else if (www.error != null)
            {
                Debug.LogError(www.error);
            }
            yield return null;
        }

        // Empty strings tell the progress callback that downloading is over, and bRestart is set
        // even when some files were skipped.
        _onDownUpdate("", "");
        bRestart = true;
        IsUpdate = false;
        if (OnFinishUpdate != null)
            OnFinishUpdate();
    }

    public static void ReplaceLocal(Dictionary<string, FileItem> filehashServer, Dictionary<string, FileItem> filehashLocal, string fileName, FileItem item)
    {
        string allFileTxt = string.Empty;

        // Only Content of an existing entry is replaced. The list file is then rebuilt from every
        // entry's Content line, one per line, so it keeps the row format DicGet parses.
        if (!filehashLocal.ContainsKey(fileName))
            filehashLocal.Add(fileName, item);
        else
            filehashLocal[fileName].Content = item.Content;

        foreach (KeyValuePair<string, FileItem> kvp in filehashLocal)
            allFileTxt += kvp.Value.Content + "\n";
        ReplaceLocalRes(GameConst.LocalFileListpath, Encoding.Default.GetBytes(allFileTxt));
    }

    /// <summary>
    /// 替换本地文件
    /// </summary>
    public static void ReplaceLocalRes(string fileName, byte[] data)
    {
        // Failures are logged and swallowed, so callers cannot tell whether the write succeeded.
        try
        {
            if (!IsUnderResDir(fileName))
            {
                Debug.Log("ReplaceLocalRes invalid path: " + fileName);
                return;
            }
            // Keeps the directory part up to and including the last slash, so cfg/ui/a.oc gives
            // cfg/ui/, and a bare name gives an empty string, which is the res root.
            string folder = fileName.Substring(0, fileName.LastIndexOf('/') + 1);
            folder = Utils.GetPersistentPath("res/" + folder);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            string path = Utils.GetPersistentPath("res/" + fileName);
            // FileMode.Create truncates an existing file, so the new data fully replaces it.
            FileStream writer = new FileStream(path, FileMode.Create);
            writer.Write(data, 0, data.Length);
            writer.Flush();
            writer.Close();
        }
        catch (Exception ex)
        {
            Debug.Log("ReplaceLocalRes error: " + ex);
        }
    }

    /// <summary>
    /// Resolves both paths fully and requires the file to start with the res root plus a separator.
    /// For example, ../code/x.dll resolves beside res and fails, and a sibling folder named resold
    /// fails because of the trailing separator. Any path exception counts as outside.
    /// </summary>
    private static bool IsUnderResDir(string fileName)
    {
        try
        {
            string root = Path.GetFullPath(Utils.GetPersistentPath("res"))
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Utils.GetPersistentPath("res/" + fileName));
            return full.StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Parses path;md5;size lines into entries keyed by path and keeps the raw line in Content.
    /// Lines with fewer than three fields or an MD5 that is not 32 characters are skipped. A
    /// non-numeric size makes int.Parse throw, and a repeated path makes Dictionary.Add throw.
    /// </summary>
    public static Dictionary<string, FileItem> DicGet(string text)
    {
        Dictionary<string, FileItem> dic = new Dictionary<string, FileItem>();
        var stream = new MemoryStream(Encoding.UTF8.GetBytes(text));
        StreamReader sr = new StreamReader(stream);
        string[] splitChars = { ";" };
        string serverStr = string.Empty;

        while ((serverStr = sr.ReadLine()) != null)
        {
            var fileItemStr = serverStr;
            // A limit of three parts leaves any further semicolons inside the size field.
            string[] m = fileItemStr.Split(splitChars, 3, StringSplitOptions.RemoveEmptyEntries);

            if (m.Length < 3)
            {
                continue;
            }

            if (m[1].Length != 32)
                continue;

            var item = new FileItem();
            item.Path = m[0];
            item.Md5 = m[1];
            item.Size = int.Parse(m[2]);
            item.Content = fileItemStr;
            dic.Add(m[0], item);
        }

        return dic;
    }

    #region CRC文件列表比较
    /// <summary>
    /// Prefers the persisted res/ copy, so a list rewritten by ReplaceLocal wins over the bundled
    /// one.
    /// </summary>
    public Coroutine LoadTextLocal(string abPath, TextCallback callback)
    {
        string path = File.Exists(Utils.GetPersistentPath("res/"+abPath))? Utils.GetPersistentPathForWWW("res/" + abPath)
            : Utils.GetStreamingAssetPathForWWW(abPath);
        return StartCoroutine(_LoadText(path, callback));
    }

    public Coroutine LoadText(string abPath, TextCallback callback)
    {
        return StartCoroutine(_LoadText(abPath, callback));
    }

    /// <summary>
    /// On failure the callback still runs with an empty string, so the chain continues and callers
    /// treat empty text as no data.
    /// </summary>
    IEnumerator _LoadText(string abPath, TextCallback callback)
    {
        var www = new WWW(abPath);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            if (callback != null)
                callback(www.text);
        }
        else
        {
            if (callback != null)
                callback(string.Empty);
            Debug.LogError("ResMgr load " + abPath + " failed:" + www.error);
        }
        yield break;
    }


    /// <summary>
    /// 删除本地更新文件夹
    /// </summary>
    void DeleteUpdateResDir()
    {
        string resDir = Utils.GetPersistentPath("res");
        DeleteExistPath(resDir);
    }

    /// <summary>
    /// Removes everything inside the folder but keeps the folder itself, and errors such as a
    /// missing folder are ignored.
    /// </summary>
    void DeleteExistPath(string path)
    {
        try
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            FileSystemInfo[] fileSystemInfo = directoryInfo.GetFileSystemInfos();
            foreach (FileSystemInfo i in fileSystemInfo)
            {
                if (i is DirectoryInfo)
                {
                    DirectoryInfo subdir = new DirectoryInfo(i.FullName);
                    subdir.Delete(true);
                }
                else
                {
                    File.Delete(i.FullName);
                }
            }
        }
        catch (Exception)
        {
        }
    }
    #endregion

    /// <summary>
    /// Returns 32 lowercase hex characters, the length DicGet requires, and ConfirmUpdate compares
    /// the result to the list value exactly.
    /// </summary>
    public static string GetFileMd5(byte[] bytes)
    {
        try
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(bytes);
            string md5FileStr = string.Empty;

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (FileNotFoundException ex)
        {
            Console.WriteLine(ex.Message);
            return string.Empty;
        }
    }
}

/// <summary>
/// One row of the file list, with Size in bytes and Content holding the row as read.
/// </summary>
public class FileItem
{
    public string Path;
    public string Md5;
    public int Size;
    public string Content;// Content like filelist.txt as one row
}

class Version
{
    int[] nVersion = new int[4];

    public Version()
    {

    }

    /// <summary>
    /// Returns null unless there are exactly four parts, and a non-numeric part makes int.Parse
    /// throw.
    /// </summary>
    public static Version Parse(string strVersion)
    {
        Version version = new Version();
        string[] splitString = strVersion.Split(new char[] { '.' });
        if (splitString.Length != 4)
        {
            return null;
        }

        for (int i = 0; i < 4; i++)
        {
            version.nVersion[i] = int.Parse(splitString[i]);
        }

        return version;
    }

    public int Compare(Version version)
    {
        for (int i = 0; i < 4; i++)
        {
            int def = nVersion[i] - version.nVersion[i];
            if (def != 0)
            {
                return def;
            }
        }

        return 0;
    }

    public int Compare(string strVersion)
    {
        Version version = Parse(strVersion);
        if (version == null)
        {
            return 1;// error version
        }

        return Compare(version);
    }

    /// <summary>
    /// An unparseable first string gives -1 and an unparseable second string gives 1, so whichever
    /// side parses counts as newer.
    /// </summary>
    public static int Compare(string first, string second)
    {
        Version a = Version.Parse(first);
        if (a == null)
        {
            return -1;// error version
        }
        return a.Compare(second);
    }

    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat("{0}.{1}.{2}.{3}", nVersion[0], nVersion[1], nVersion[2], nVersion[3]);
        return builder.ToString();
    }

    /// <summary>
    /// Compares only the first two parts, and Comparie uses this to decide on the quit prompt.
    /// </summary>
    public int CompareOnlyMainSub(Version version)
    {
        for (int i = 0; i < 2; i++)
        {
            int def = nVersion[i] - version.nVersion[i];
            if (def != 0)
            {
                return def;
            }
        }

        return 0;
    }
}

/// <summary>
/// 游戏启动入口
/// </summary>
public class Main : MonoBehaviour
{
    /// <summary>
    /// Managers are set up in a fixed order, and OnFinishUpdate is subscribed so that OnLoadCfg
    /// runs when the resource check ends. vSyncCount 0 lets targetFrameRate take effect.
    /// </summary>
    void Awake()
    {
        //随开关而改
        QualitySettings.vSyncCount = 0;
        //设置帧率
        Application.targetFrameRate = 30;
        //调整画布
        SetCanvasScalerWidthOrHeight();

        //这是第一个需要启动的核心脚本
        Messager.Ins.Init();
        Utils.Init();
        //资源加载1
        ResMgr.Init();
        //登录
        LoginMgr.Ins.Init();
        //角色管理
        Singleton<RoleMgr>.Ins.Init();
        //聊天管理
        Singleton<ChatMgr>.Ins.Init();
        //角色管理回调
        Singleton<RoleMgr>.Ins.voiceDelegate = SingletonMono<GVoiceMgr>.Ins.onVoiceInit;
        //sdk管理类
        Singleton<SdkMgr>.Ins.Init();
        //好友管理
        Singleton<FriendsMgr>.Ins.Init();
        //ui界面管理类
        ViewMgr.Init(gameObject);

        //客户端连接
        Client2Gs.Ins.Init();
        Client2Bs.Ins.Init();
        //箱子管理类
        Singleton<BoxMgr>.Ins.Init();
        //邮件管理
        MailMgr.Ins.Init();
        //音乐管理
        SingletonMono<AudioManager>.Ins.EnableEffectAudio = PlayerPrefsData.bSoundEffect;
        SingletonMono<AudioManager>.Ins.EnableBgAudio = PlayerPrefsData.bMusic;
        //敏感词管理类
        Singleton<SensitiveWordMgr>.Ins.Init();
        //富文本管理
        Singleton<RichLable>.Ins.Init();

        //热更新
        ResUpdateMgr.OnFinishUpdate += OnFinishUpdate;
        //游戏全局常数
        GameConst.Init();
    }

    void SetCanvasScalerWidthOrHeight()
    {
        CanvasScaler canvasScaler = GetComponent<CanvasScaler>();
        // A value of 0 makes canvas scaling follow the screen width.
        canvasScaler.matchWidthOrHeight = 0;
    }

    /// <summary>
    /// These bundles are loaded both in Start and again in OnLoadCfg.
    /// </summary>
    readonly string[] preloadAbs = new[]{
        "fonts/fonts.ab",
        "icon/common.ab",
        "shader/shader.ab",
        "texture/woman.ab",
        "texture/man.ab",
    };

    /// <summary>
    /// Loads the strings table first, then preloads the bundles one after another, then shows the
    /// loading panel.
    /// </summary>
    IEnumerator Start()
    {
        yield return StartCoroutine(
            LoadCfg("cfg.Strings.oc" , cfg.Strings.Load)
            );

        // 预先加载资源，保证缓存中有这些资源
        {
            foreach (var abName in preloadAbs)
                yield return ResMgr.Ins.LoadAB(abName);
        }
        ViewMgr.Ins.ShowView<LoadingPanel>();

        //初始化画布大小否则会和分辨率不太一致
        ViewMgr.Ins.CanvasSize = ViewMgr.Ins.CanvasTransfrom.sizeDelta;
    }

    void OnFinishUpdate()
    {
        StartCoroutine(OnLoadCfg());
    }

    /// <summary>
    /// Runs after the resource check, so tables are read from res/cfg where a downloaded copy
    /// exists.
    /// </summary>
    IEnumerator OnLoadCfg()
    {
        //cfg中表
        yield return StartCoroutine(LoadAllCfg());

        //加载全局ab包
        foreach (var abName in preloadAbs)
            yield return ResMgr.Ins.LoadAB(abName, (_bundle) =>
                  {
                  });

        Singleton<NewPlayerMgr>.Ins.Init();
        Singleton<Battle>.Ins.Init();
        LoadingPanel.OnCfgLoaded();
    }

    /// <summary>
    /// Pumps both client connections each frame and refreshes the canvas size.
    /// </summary>
    void Update()
    {
        Client2Gs.Ins.Update();
        Client2Bs.Ins.Update();
        ViewMgr.Ins.CanvasSize = ViewMgr.Ins.CanvasTransfrom.sizeDelta;
    }

    void CheckShowGmConsole()
    {
    }

    /// <summary>
    /// Loads the tables one at a time, in the order CfgManager.GetAll yields them.
    /// </summary>
    IEnumerator LoadAllCfg()
    {
        foreach (var cfgPair in cfg.CfgManager.GetAll())
            yield return StartCoroutine(
                LoadCfg(cfgPair.Key , cfgPair.Value)
                );
    }

    IEnumerator LoadCfg(string cfgpath, cfg.CfgManager.OnLoaded onLoaded)
    {
        // Prefers the persisted res/cfg copy and otherwise uses the bundled cfg folder. On error
        // it only logs, and onLoaded is not called.
        string url = System.IO.File.Exists(Utils.GetPersistentPath("res/cfg/" + cfgpath)) ? Utils.GetPersistentPathForWWW("res/cfg/" + cfgpath)
            : Utils.GetStreamingAssetPathForWWW("cfg/" + cfgpath);

        var www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
            onLoaded(www.bytes);
        else
        {
            Debug.LogError(www.error);
        }
    }

    private void OnDestroy()
    {
        Client2Gs.Ins.Close();
        Worker.Ins.Destroy();
    }
}
