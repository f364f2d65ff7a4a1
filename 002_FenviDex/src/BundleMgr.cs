/*
 * Keeps a local copy of server asset bundles under Application.persistentDataPath and serves their
 * assets by name from memory. CheckUpdate starts the BeginLoading coroutine. That coroutine
 * fetches the server's version file and bundle list, downloads the bundles it needs, and then
 * saves the list and version. Every outcome ends in DoFinish, which reloads all listed bundles
 * into _assets and calls the stored callback. Awake does the same reload from files left by
 * earlier runs. Only one run is accepted at a time, and progress reports on whichever request is
 * currently in flight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public class BundleMgr : XSingleton<BundleMgr>
{      
    /// <summary>
    /// Subfolder of Application.persistentDataPath that holds downloaded bundles together with the
    /// saved version and list files; every file path in this class is built from it, and ClearPatch
    /// empties it.
    /// </summary>
    private const string PATCHDIR="_PATCH_";  
    /// <summary>
    /// Holds the full version string, both locally and on the server; its text before the last dot
    /// is treated as the main version.
    /// </summary>
    private const string PATCH_VERSION = "primary.txt";
    /// <summary>
    /// Tab-separated bundle list: the first field of each line is the bundle file name, which also
    /// serves as the version marker for incremental updates, and the second field is the download
    /// URL.
    /// </summary>
    private const string PATCH_LIST = "patch.txt";
    public const string RESOURCES_PATH = "Assets/Resources/";
    public string PATCH_URL="http://192.168.54.8:8099";
    /// <summary>
    /// Every asset from every listed bundle, keyed by lowercased asset name; a later bundle in the
    /// list replaces an earlier entry that has the same key.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> _assets = new Dictionary<string, Object>();

    /// <summary>
    /// False only while a CheckUpdate run is in progress; DoFinish sets it back to true.
    /// </summary>
    public bool IsFinshed { get; private set; }
    /// <summary>
    /// Last status text: either a download error or the up-to-date message.
    /// </summary>
    public string ProcessMessage = string.Empty;
  
    /// <summary>
    /// 最后下载的www class
    /// </summary>
    private WWW last = null;
    /// <summary>
    /// Percentage from 0 to 100 of the current request only. It restarts with each new WWW and
    /// reads 100 when nothing is pending, including after DoFinish.
    /// </summary>
    public int progress
    {
        get
        {
            if (last==null)
            {
                return 100;
            }
            return (int)(last.progress * 100);
        }
    }
    /// <summary>
    /// Loads bundles saved by an earlier run, so assets are available before any CheckUpdate, or
    /// without one.
    /// </summary>
    private void Awake()
    {          
        IsFinshed =true;         
        LoadAllBundles();
    }

    /// <summary>
    /// A missing file yields an empty string, which BeginLoading treats as no local version and
    /// LoadAllBundles treats as an empty list.
    /// </summary>
    private string ReadText(string fileName)
    {  
        string path = Path.Combine(Path.Combine(Application.persistentDataPath, PATCHDIR), fileName);

        if (File.Exists(path))
        {
            return File.ReadAllText(path);
        }

        return string.Empty;
    }

    private void WriteBytes(string fileName, byte[] data)
    {
        TryCreateDir();
        string path = Path.Combine(Path.Combine(Application.persistentDataPath, PATCHDIR), fileName);
        File.WriteAllBytes(path, data);
    }

    /// <summary>
    /// Resolves both paths and requires the file to lie under the directory plus a trailing
    /// separator. Without that separator, a sibling such as '_PATCH_2/x' would pass the check; a
    /// name such as '../x' fails it. Any exception during path resolution also gives false.
    /// </summary>
    private static bool IsInsideDir(string dir, string file)
    {
        try
        {
            string root = Path.GetFullPath(dir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(file).StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    private void TryCreateDir()
    {
        string dp = Path.Combine(Application.persistentDataPath, PATCHDIR);
        if (!Directory.Exists(dp))
        {
            Directory.CreateDirectory(dp);
        }
    }

    private void WriteText(string fileName, string data)
    {
        string path = Path.Combine(Path.Combine(Application.persistentDataPath, PATCHDIR), fileName);

        TryCreateDir();

        File.WriteAllText(path, data);
    }

    /// <summary>
    /// Empties the in-memory table and deletes every file directly in the patch folder, including
    /// the saved version and list, so the next check starts a full download; delete errors are only
    /// logged.
    /// </summary>
    private void ClearPatch()
    {
        JDRModel.JDRDebug.Log("BundleMgr:ClearPath");
        _assets.Clear();
        try
        {
            string dp = Path.Combine(Application.persistentDataPath, PATCHDIR);
            if (Directory.Exists(dp))
            {
                string[] files = Directory.GetFiles(dp);
                foreach (string item in files)
                {
                    File.Delete(item);
                    JDRModel.JDRDebug.Log("BundleMgr Delete File:" + item);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }


    /// <summary>
    /// 当PATCH结束的时候做一些事情
    /// </summary>
    /// <param name="success"></param>
    private void DoFinish(bool success)
    {
        if (!success)
        {
            // Failure is reported to UpdateProgressEvent with this tip key and progress 0; success
            // raises no event.
            SigPro("UI21206", 0);
        }
        IsLoading = false;
        IsFinshed = true;
        LoadAllBundles();
        last = null;
        if (Finished!=null)
        {
            Finished();
        }
    }

    /// <summary>
    /// 根据版本号，获取主版本号
    /// </summary>
    /// <param name="version"></param>
    /// <returns></returns>
    private string GetMainVersion(string version)
    {
        return version.Substring(0, version.LastIndexOf('.'));
    }

    /// <summary>
    /// 加载所有的assetBundle asset到内存中
    /// </summary>
    private void LoadAllBundles()
    {
        _assets.Clear();
        string patchList = ReadText(PATCH_LIST);
        using (StringReader locationSR = new StringReader(patchList))
        {
            while (true)
            {
                string element = locationSR.ReadLine();
                if (string.IsNullOrEmpty(element))
                {
                    break;
                }
                JDRModel.JDRDebug.Log(element);

                // Only the first field is used here; the URL in the second field is ignored when
                // loading.
                string[] token = element.Split('\t');

                string addr = Path.Combine(Application.persistentDataPath, PATCHDIR);
                AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(addr, token[0]));

                string[] assets = bundle.GetAllAssetNames();
                foreach (string item in assets)
                {
                    string key = item.ToLower();
                    UnityEngine.Object res = bundle.LoadAsset(item);
                    if (_assets.ContainsKey(key))
                    {
                        _assets[key] = res;
                    }
                    else
                    {
                        _assets.Add(key, res);
                        JDRModel.JDRDebug.Log("BunldeMgr: Load AT ->" + key);
                    }
                }
                bundle.Unload(false);
            }
        }
    }

    /// <summary>
    /// 开始加载
    /// </summary>
    /// <returns></returns>
    IEnumerator BeginLoading()
    {
        string version = ReadText(PATCH_VERSION);
        // The tick count makes each request URL distinct.
        WWW versionloader = new WWW(PATCH_URL + "/" + PATCH_VERSION+"?t="+DateTime.Now.Ticks);
        JDRModel.JDRDebug.Log("BundleMgr:"+versionloader.url);
        last = versionloader;
        // Yielding the WWW already waits for it; the isDone loop below is an additional wait.
        yield return versionloader;
        while (!versionloader.isDone)//等待下载完成
        {
            yield return null;
        }
        if (!string.IsNullOrEmpty(versionloader.error))//下载失败！
        {
            JDRModel.JDRDebug.LogError("BundleMgr:"+versionloader.error);
            ProcessMessage = versionloader.error;
            ClearPatch();
            DoFinish(false);
            yield break;
        }
        JDRModel.JDRDebug.Log("BundleMgr:"+versionloader.text);
        if (!string.IsNullOrEmpty(version))
        {
            string v1 = GetMainVersion(version);
            string v2 = GetMainVersion(versionloader.text);          
            //检查是否是热更模式
            if (string.Equals(v1, v2, StringComparison.OrdinalIgnoreCase))
            {
                if (string.Equals(version, versionloader.text, StringComparison.OrdinalIgnoreCase))//如果版本一样，那么就直接跳过
                {
                    ProcessMessage = "Version Is new";
                    DoFinish(true);
                    yield break;
                }
            }
            else
            {
                ClearPatch(); //如果不是热更模式，那么就删除以前的bundle
                version = string.Empty;
            }
        } 

        WWW listWww = new WWW(PATCH_URL + "/" + PATCH_LIST + "?t=" + DateTime.Now.Ticks);
        last = listWww;
        JDRModel.JDRDebug.Log(listWww.url);
        yield return listWww;
        while (!listWww.isDone)//等待下载完成
        {
            yield return null;
        }
        if (!string.IsNullOrEmpty(listWww.error))//下载失败！
        {
            JDRModel.JDRDebug.LogError("BundleMgr:"+listWww.error);
            ProcessMessage = listWww.error;
            ClearPatch();
            DoFinish(false);
            yield break;
        }

        bool isnew = false;
        using (StringReader locationSR = new StringReader(listWww.text))
        {
            while (true)
            {
                string element = locationSR.ReadLine();
                if (string.IsNullOrEmpty(element))
                {
                    break;
                }

                JDRModel.JDRDebug.Log(element);
                string[] arr = element.Split('\t');
                // In incremental mode, lines are skipped up to and including the one whose first
                // field equals the local version. For example, with local '1.2.3' and entries
                // 1.2.2, 1.2.3, 1.2.4, only 1.2.4 is downloaded.
                if (!string.IsNullOrEmpty(version))
                {
                    if (string.Equals(arr[0], version, StringComparison.OrdinalIgnoreCase))
                    {
                        isnew = true;
                        continue;
                    }
                    else if (!isnew)
                        continue;
                }
                string patchDir = Path.Combine(Application.persistentDataPath, PATCHDIR);
                // Rejects any name that would resolve outside the patch folder before it is
                // downloaded or written.
                if (!IsInsideDir(patchDir, Path.Combine(patchDir, arr[0])))
                {
                    JDRModel.JDRDebug.LogError("BundleMgr: invalid patch name " + arr[0]);
                    ClearPatch();
                    DoFinish(false);
                    yield break;
                }
                WWW path = new WWW(arr[1] + "?t" + DateTime.Now.Ticks);
                last = path;
                JDRModel.JDRDebug.Log("BundleMgr:" + path.url);
                yield return path;
                while (!path.isDone)//等待下载完成
                {
                    yield return null;
                }
                if (!string.IsNullOrEmpty(path.error))//下载失败！
                {
                    JDRModel.JDRDebug.LogError("BundleMgr:" + path.error);
                    ClearPatch();
                    DoFinish(false);
                    yield break;
                }
                // Each bundle is written as soon as it arrives, next to bundles kept from earlier
                // runs, which the full saved list still names.
                WriteBytes(arr[0], path.bytes);
            }
        }
        // The list and version are saved only after every download succeeded, so the stored
        // version never claims bundles that were not fetched.
        WriteText(PATCH_LIST, listWww.text);
        WriteText(PATCH_VERSION, versionloader.text);
        Debug.Log("BundleMgr:Bunlde version TO " + versionloader.text);
        DoFinish(true);
    }
    public delegate void HotUpdateProgress(string tip, float progress);
    public event HotUpdateProgress UpdateProgressEvent;
    private void SigPro(string tip, float pro)
    {
        if (UpdateProgressEvent != null)
        {
            UpdateProgressEvent(tip, pro);
        }
    }

    /// <summary>
    /// Guards CheckUpdate against a second run while BeginLoading is active.
    /// </summary>
    private bool IsLoading = false;

    /// <summary>
    /// 加载资源的方法，这个方法不能在没有资源的时候使用
    /// </summary>
    /// <param name="path"></param>
    /// <param name="exNamen"></param>
    /// <returns></returns>
    Object LoadAssetByName(string path,string exNamen)
    {
        Object obj = null;
        string abpath = path + exNamen;
        abpath = abpath.ToLower();
        if (_assets.TryGetValue(abpath, out obj))
        {       
            JDRModel.JDRDebug.Log("BundleMgr:" + abpath);
            return obj;
        }    
        return null;
    }
    /// <summary>
    /// 加载资源的方法，这个方法不能在没有资源的时候使用
    /// </summary>
    /// <param name="path"></param>
    /// <param name="exNamen"></param>
    /// <returns></returns>
    public T LoadAssetByName<T>(string path, string exNamen) where T:Object
    {        
        // The 'as' cast returns null when the stored object is of another type.
        return LoadAssetByName(path, exNamen) as T;
    }
  
    /// <summary>
    /// Callback of the current run; each accepted CheckUpdate call replaces it.
    /// </summary>
    Action Finished;

    /// <summary>
    /// 开始调用检查更新的方法
    /// </summary>
    public void CheckUpdate(Action finished)
    {
        TryCreateDir();
        if (IsLoading)
        {
            return;
        }
        IsFinshed = false;
        Finished = finished;
        IsLoading = true;
        StartCoroutine(BeginLoading());
    }

    public T LoadAssetByNameUseDefault<T>(string path,string exNamen,T def) where T:Object
    {
        T res = LoadAssetByName<T>(path, exNamen);
        // Unity's == on Object also treats destroyed objects as null, so those also fall back to
        // def.
        if (res==null)
        {
            return def;
        }
        return res;
    }
}
