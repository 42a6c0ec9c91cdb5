/*
 * Loads asset bundles and keeps them by name. A bundle is read from persistent res/<name> when the
 * hot update wrote one there, else from the streaming assets. Loads that are already done (or
 * cached) call back at once; others call back from a coroutine when the load ends. Also fetches
 * players' photos from the photo server (cached by role and photo version) and uploads one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ResMgr
{
    /// <summary>
    /// Null until Init runs; Ins does not create it, so Init must be called before any other use.
    /// </summary>
    private static ResMgr _ins;
    /// <summary>
    /// A name sits in _requests while its load runs and moves into _bundles once GetAB sees the
    /// request done, so each bundle is read from disk once.
    /// </summary>
    private readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();
    private readonly Dictionary<string, AssetBundleCreateRequest> _requests = new Dictionary<string, AssetBundleCreateRequest>();

    public static ResMgr Ins
    {
        get { return _ins; }
    }

    public static void Init()
    {
        _ins = new ResMgr();
    }

    private static string GetABFullPath(string abName)
    {
        // The persistent copy wins over the shipped one: for abName ui, a file at persistent
        // res/ui is used, else streaming assets ui.
        string persistent = Utils.GetPersistentPath("res/" + abName);
        return File.Exists(persistent) ? persistent : Utils.GetStreamingAssetPath(abName);
    }

    /// <summary>
    /// 已加载的包；没有时开始加载，加载请求已完成就直接返回，否则返回 null
    /// </summary>
    public AssetBundle GetAB(string abName)
    {
        AssetBundle bundle;
        if (_bundles.TryGetValue(abName, out bundle))
            return bundle;
        AssetBundleCreateRequest request;
        if (!_requests.TryGetValue(abName, out request))
        {
            request = AssetBundle.LoadFromFileAsync(GetABFullPath(abName));
            _requests.Add(abName, request);
        }
        // A pending load returns null and stays in _requests, so a later call or LoadAB's wait
        // picks up the same request.
        if (!request.isDone)
            return null;
        _requests.Remove(abName);
        // If the file failed to load, assetBundle is null and that null is stored, so later calls
        // get null from _bundles without loading again.
        bundle = request.assetBundle;
        _bundles[abName] = bundle;
        return bundle;
    }

    public IEnumerator LoadAB(string abName, Action<AssetBundle> onLoaded = null)
    {
        AssetBundle bundle = GetAB(abName);
        AssetBundleCreateRequest request;
        // Waits only when GetAB left a request in flight; a cached or just finished bundle goes
        // straight to the callback, which may receive null.
        if (bundle == null && _requests.TryGetValue(abName, out request))
        {
            yield return request;
            // This second call moves the now finished request into _bundles.
            bundle = GetAB(abName);
        }
        if (onLoaded != null)
            onLoaded(bundle);
    }

    private void WithAB(string abName, Action<AssetBundle> onLoaded)
    {
        AssetBundle bundle = GetAB(abName);
        // A ready bundle calls back inside this call; otherwise the callback comes on a later
        // frame from the coroutine.
        if (bundle != null)
            onLoaded(bundle);
        else
            Utils.StartConroutine(LoadAB(abName, onLoaded));
    }

    /// <summary>
    /// 实例化包里的第一个 GameObject，放到 parent 下（parent 为 null 时放在根上）
    /// </summary>
    public void CreateFromAB(string abPath, Transform parent, Action<GameObject> onCreated)
    {
        WithAB(abPath, bundle =>
        {
            GameObject[] roots = bundle.LoadAllAssets<GameObject>();
            // The first GameObject from LoadAllAssets is used; only when there is none is the
            // asset named after the file tried, e.g. ui/bag.ab gives bag.
            GameObject prefab = roots.Length > 0 ? roots[0] : bundle.LoadAsset<GameObject>(Path.GetFileNameWithoutExtension(abPath));
            GameObject go = UnityEngine.Object.Instantiate(prefab);
            // worldPositionStays false keeps the prefab's local layout under the new parent.
            if (parent != null)
                go.transform.SetParent(parent, false);
            if (onCreated != null)
                onCreated(go);
        });
    }

    public void LoadAssetFromAB(string abPath, string assetName, GameObject owner, Action<UnityEngine.Object> onLoaded)
    {
        LoadAssetFromAB<UnityEngine.Object>(abPath, assetName, owner, onLoaded);
    }

    /// <summary>
    /// assetName 为 null 时取包里第一个该类型的资源；owner 在加载完成前被销毁就不回调
    /// </summary>
    public void LoadAssetFromAB<T>(string abPath, string assetName, GameObject owner, Action<T> onLoaded) where T : UnityEngine.Object
    {
        // Recorded before the wait because Unity's == reports a destroyed owner as null;
        // ReferenceEquals tells a destroyed owner apart from none passed, so passing no owner
        // never blocks the callback.
        bool hasOwner = !ReferenceEquals(owner, null);
        WithAB(abPath, bundle =>
        {
            if (hasOwner && owner == null)
                return;
            T asset = null;
            if (assetName == null)
            {
                T[] assets = bundle.LoadAllAssets<T>();
                if (assets.Length > 0)
                    asset = assets[0];
            }
            // Also reached when assetName was null and the bundle holds no asset of type T; the
            // asset named after the file is then tried.
            if (asset == null)
                asset = bundle.LoadAsset<T>(assetName ?? Path.GetFileNameWithoutExtension(abPath));
            if (onLoaded != null)
                onLoaded(asset);
        });
    }

    public void GetTextureFromServer(long roleId, string photoVision, Action<Texture2D> onLoaded)
    {
        LoadPhoto("photofile/", photoVision, onLoaded);
    }

    public void GetHeadFromServer(long roleId, string photoVision, Action<Texture2D> onLoaded)
    {
        LoadPhoto("headfile/", photoVision, onLoaded);
    }

    /// <summary>
    /// 照片（角色id_版本.jpg）先找本地目录，没有就从服务器下载并存下；每次回调一张新贴图，由调用者销毁
    /// </summary>
    private void LoadPhoto(string dir, string photoVision, Action<Texture2D> onLoaded)
    {
        // The cache file is named only by photoVision under dir, so a new photo version means a
        // new file and a fresh download.
        string path = Utils.GetPersistentPath(dir + photoVision + ".jpg");
        if (File.Exists(path))
            OnPhoto(File.ReadAllBytes(path), onLoaded);
        else
            Utils.StartConroutine(DownloadPhoto(path, photoVision, onLoaded));
    }

    private IEnumerator DownloadPhoto(string path, string photoVision, Action<Texture2D> onLoaded)
    {
        using (WWW www = new WWW(GameConst.PhotoUrl + "/" + photoVision + ".jpg"))
        {
            yield return www;
            // On error nothing is written and onLoaded is not called.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("ResMgr photo " + photoVision + " failed:" + www.error);
                yield break;
            }
            // Written before decoding, so the next LoadPhoto with the same version reads from disk
            // instead of the server.
            File.WriteAllBytes(path, www.bytes);
            OnPhoto(www.bytes, onLoaded);
        }
    }

    private static void OnPhoto(byte[] bytes, Action<Texture2D> onLoaded)
    {
        // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded image.
        Texture2D texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        texture.LoadImage(bytes);
        if (onLoaded != null)
            onLoaded(texture);
    }

    public void UpLoadPic(string path, byte[] data, Utils.VoidDelegate onSuccess, Utils.VoidDelegate onFail)
    {
        Utils.StartConroutine(UpLoad(path, data, onSuccess, onFail));
    }

    private IEnumerator UpLoad(string path, byte[] data, Utils.VoidDelegate onSuccess, Utils.VoidDelegate onFail)
    {
        // Passing data makes WWW POST those bytes to the photo server under path.
        using (WWW www = new WWW(GameConst.PhotoUrl + "/" + path, data))
        {
            yield return www;
            // Success here means only that WWW reported no error.
            if (string.IsNullOrEmpty(www.error))
            {
                Utils.TriggerEvent(onSuccess);
            }
            else
            {
                Debug.LogError("ResMgr upload " + path + " failed:" + www.error);
                Utils.TriggerEvent(onFail);
            }
        }
    }
}
