/*
 * Runs a staged asset-bundle update. It loads the local name-to-MD5 list, fetches a patch config
 * that names the crypt and CDN roots, downloads one or more remote MD5 lists to find new or
 * changed bundles, then downloads those bundles in parallel and records each one locally. Stages
 * advance through UpdateState, which adds to an ordered enum and starts the matching step; each
 * collecting coroutine calls it again when done, and message-box commands routed through
 * HandleExCallBack either advance or rerun a stage. Once downloading is switched on, Update drives
 * UpdateDownload every frame to start requests and watch the oldest in-flight one for stalls,
 * while per-resource coroutines verify MD5, write files and call CheckUpdateAllFinish. Failures
 * are counted per resource in dictDownloadError, and TerminateDownload turns too many into an
 * error box or a silent restart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

public class ResUpdateManager : MonoBehaviour
{
    /// <summary>
    /// When false, ResUpdateTool.FullLocalPath reads bundles from the Build folder beside the
    /// project data path instead of the persistent data path.
    /// </summary>
    public bool AllowCheckUpdate;

    /// <summary>
    /// The last instance to wake is exposed here so ResUpdateTool can read AllowCheckUpdate without
    /// a reference.
    /// </summary>
    public static ResUpdateManager single = null;

    /// <summary>
    /// Cap on in-flight downloads started from the main queue; retries taken from the error queue
    /// ignore it.
    /// </summary>
    public const int MAX_DOWNLOAD_REQUEST_NUM = 7;
    public const float COLLECT_TIME_OUT = 10.0f;
    /// <summary>
    /// Seconds the oldest in-flight download may go without gaining bytes before it counts as timed
    /// out; the big value applies to names ending in .unity.
    /// </summary>
    public const float DOWNLOAD_TIME_OUT_BIG = 500.0f;
    public const float DOWNLOAD_TIME_OUT_NORMAL = 120.0f;
    /// <summary>
    /// Attempt limit for each collecting step and each resource; CheckDownloadingErrorTimes
    /// compares with &gt; instead, so there a resource fails four times before the stage ends.
    /// </summary>
    public const int MAX_TRY_COUNT = 3;

    /// <summary>
    /// The numeric value is appended to the message-box text, so each failure shows a visible code,
    /// e.g. a write failure shows 109.
    /// </summary>
    public enum ResUpdateEx
    {
        None = 0,

        CollectingLocalCrypt = 101,//检测本地资源版本时失败
        CollectingPatchConfig = 102,//获取资源地址、资源校验地址信息失败
        CollectingDownloadInfo = 103,//检测需要下载的资源信息时失败
        RebuildingLocalCrypt = 104,//创建本地已下载资源信息时失败
        DownloadingResError = 105,//下载资源文件部分时失败
        DownloadingResTimeout = 106,//下载资源文件时超时
        DownloadingResEx = 107,//下载资源过程中出现异常
        DownloadingResMD5 = 108,//创建资源进入本地时，资源MD5与服务器不符
        WritingResToLocal = 109,//创建资源进入本地时失败
    }

    /// <summary>
    /// Order matters: UpdateState advances by adding integers to this enum, so each member must
    /// directly follow the stage before it.
    /// </summary>
    public enum ResUpdateState
    {
        None = 0,
        CollectingLocalCrypt,
        CollectingPatchConfig,
        CollectingDownloadInfo,
        DownloadingRes,
    }

    /// <summary>
    /// Bundles still to fetch, filled by _CollectDownloadInfo and drained one per frame by
    /// UpdateDownload.
    /// </summary>
    protected Queue<DownloadRequest> queueResDownloadRequest = new Queue<DownloadRequest>();
    /// <summary>
    /// Retry queue rebuilt from dictDownloadError each time the download stage is entered;
    /// UpdateDownload drains it ahead of the main queue.
    /// </summary>
    protected Queue<DownloadRequest> queueErrorDownloadRequest = new Queue<DownloadRequest>();

    /// <summary>
    /// Bundle name to MD5 for files already on disk, mirrored in the crypt file.
    /// </summary>
    protected Dictionary<string, string> dictLocalResCrypt = new Dictionary<string, string>();
    /// <summary>
    /// Resource name to its failing request; while it has any entry the main queue is paused and
    /// the update cannot finish.
    /// </summary>
    protected Dictionary<string, DownloadRequest> dictDownloadError = new Dictionary<string, DownloadRequest>();


    private PageMsgBox m_msgBox;
    private ResUpdateState m_updateState = ResUpdateState.None;

    /// <summary>
    /// Gates UpdateDownload; set only on entering DownloadingRes and cleared by ClearData.
    /// </summary>
    private bool m_bDownloadResSwitch = false;

    protected int finishedDownloadCount = 0;
    protected int totalDownloadRequestCount = 0;
    protected int totalProgress = 0;

    protected Action startDownloadCallBack;
    protected Action<int, int> progressCallBack;
    protected Action<object> endUpdateCallBack;

    public double DownloadSpeedCur;//  KB
    protected float downloadSizeCollect = 0f;
    protected float speedCalcCount = 0f;

    /// <summary>
    /// Compared against MAX_DOWNLOAD_REQUEST_NUM; it drops only after a successful write and is
    /// zeroed on each entry to DownloadingRes.
    /// </summary>
    protected int downloadingRequestCount = 0;
    public int FailedRequestCount = 0;

    private int prevTargetFPS = 0;

    /// <summary>
    /// MaxValue means no byte sample yet for the head request, so the next comparison differs and
    /// restarts the stall timer.
    /// </summary>
    private ulong topRequestDownloadedBytes = ulong.MaxValue;
    /// <summary>
    /// Every started web request in start order, one entry per attempt; UpdateDownload only watches
    /// the head for stalls.
    /// </summary>
    private Queue<DownloadRequest> queueDownloadingRequests = new Queue<DownloadRequest>();

    /// <summary>
    /// Names started but not yet handed to DownloadRequestFinished; CheckUpdateAllFinish waits
    /// until this is empty.
    /// </summary>
    private HashSet<string> downloadingRess = new HashSet<string>();

    /// <summary>
    /// TerminateDownload ignores a repeat of the same code until UpdateState or HandleExCallBack
    /// resets this to None.
    /// </summary>
    private ResUpdateEx m_CurrentEx = ResUpdateEx.None;
    /// <summary>
    /// Counts silent timeout restarts since the last ClearData; see the DownloadingResTimeout case.
    /// </summary>
    private int timeout_times = 0;

    protected void Awake()
    {
        single = this;
        // Survives scene loads; OnDestroy clears single only if it still points at this instance.
        DontDestroyOnLoad(gameObject);
    }

    protected void Start()
    {

    }

    protected void OnDestroy()
    {
        if (single == this)
        {
            single = null;
        }
    }

    public bool IsExistRes(string name)
    {
        // True once the name appears in the loaded list or has been written by WriteLocalResCrypt
        // in this run.
        return dictLocalResCrypt.ContainsKey(name);
    }

    public void StartUpdate(
        Action startDownloadCallBack,
        Action<int, int> progressCallBack,
        Action<object> endUpdateCallBack,
        PageMsgBox msgBox
        )
    {
        // Saved here and restored by EndUpdate, so the update runs capped at 30 frames per second.
        prevTargetFPS = Application.targetFrameRate;
        Application.targetFrameRate = 30;

        this.startDownloadCallBack = startDownloadCallBack;
        this.progressCallBack = progressCallBack;
        this.endUpdateCallBack = endUpdateCallBack;
        this.m_msgBox = msgBox;
        // Resetting to None makes the following UpdateState(1) land on CollectingLocalCrypt: None
        // (0) + 1 = CollectingLocalCrypt (1).
        this.m_updateState = ResUpdateState.None;

        UpdateState(1);
    }

    /// <summary>
    /// First stage: wipes counters and queues, reloads the crypt list from disk, then advances to
    /// CollectingPatchConfig.
    /// </summary>
    protected void Prepare()
    {
        ClearData();
        InitLocalResCrypt();

        UpdateState( 1);
    }

    protected void ClearData()
    {
        // dictLocalResCrypt is left alone here; InitLocalResCrypt rebuilds it.
        FailedRequestCount = 0;
        downloadingRequestCount = 0;
        finishedDownloadCount = 0;
        totalDownloadRequestCount = 0;
        totalProgress = 0;
        timeout_times = 0;
        m_bDownloadResSwitch = false;

        queueResDownloadRequest.Clear();
        dictDownloadError.Clear();
        downloadingRess.Clear();
        queueDownloadingRequests.Clear();
    }

    protected void ClearCallBack()
    {
        startDownloadCallBack = null;
        progressCallBack = null;
        endUpdateCallBack = null;
    }

    protected string CryptFilePath()
    {
        // Per-platform crypt list, e.g. persistentDataPath/Crypt/Android/BundleMD5.txt.
        return Application.persistentDataPath + "/Crypt/" + ResUpdateTool.PlatformURL() + "BundleMD5.txt";
    }

    protected void InitLocalResCrypt()
    {
        dictLocalResCrypt.Clear();

        string cryptPath = CryptFilePath();
        if (File.Exists(cryptPath))
        {
            try
            {
                string[] cryptLines = File.ReadAllLines(cryptPath);
                if (cryptLines != null)
                {
                    for (int i = 0; i < cryptLines.Length; i++)
                    {
                        // Each line is name, tab, MD5; lines with fewer than two fields are
                        // skipped.
                        string[] resLine = cryptLines[i].Split('\t');
                        if (resLine.Length < 2)
                        {
                            continue;
                        }

                        // A repeated name keeps its last value, which is how entries appended by
                        // WriteLocalResCrypt override older lines without rewriting the file.
                        if (dictLocalResCrypt.ContainsKey(resLine[0]) == true)
                        {
                            Debug.LogWarning("Duplicate File Crypt Info : " + resLine[0]);
                            dictLocalResCrypt[resLine[0]] = resLine[1];
                        }
                        else
                        {
                            dictLocalResCrypt.Add(resLine[0], resLine[1]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A read error is logged and whatever was parsed before it is kept.
                Debug.LogError("InitLocalResCrypt " + e.ToString());
            }
        }
        else
        {
            // Creating the folder lets later appends open the file there.
            Directory.CreateDirectory(Application.persistentDataPath + "/Crypt/" + ResUpdateTool.PlatformURL());
        }
    }

    /// <summary>
    /// Rejects names that resolve outside the local bundle root, e.g. a name containing ../
    /// segments. The root gets exactly one trailing separator so a sibling folder such as
    /// AssetBundleBuildX fails the prefix test, and any path error counts as outside.
    /// </summary>
    private static bool IsInsideBundleFolder(string resName)
    {
        try
        {
            string baseDir = Path.GetFullPath(ResUpdateTool.FullLocalPath(string.Empty))
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(ResUpdateTool.FullLocalPath(resName));
            return fullPath.StartsWith(baseDir, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    protected void DeleteCryptFile()
    {
        // Called when a stored MD5 goes stale, so RebuildCryptFile later writes a fresh list from
        // memory.
        string cryptPath = CryptFilePath();
        if (File.Exists(cryptPath))
        {
            File.Delete(cryptPath);
        }
    }

    protected void WriteLocalResCrypt(string resName, string md5Str)
    {
        // Memory is updated first, then one line is appended; append failures are only logged, so
        // the file can lag behind the dictionary.
        dictLocalResCrypt[resName] = md5Str;

        string cryptPath = CryptFilePath();
        try
        {
            using (FileStream file = File.Open(cryptPath, FileMode.Append))
            {
                using (StreamWriter sw = new StreamWriter(file))
                {
                    sw.Write(resName + "\t" + md5Str + "\n");
                }
                file.Close();
            }
        }
        catch (Exception e)
        {
            Debug.LogError("WriteLocalResCrypt " + e.ToString());
        }
    }

    protected void RebuildCryptFile()
    {
        // The whole dictionary is written only when the file is absent, i.e. after DeleteCryptFile
        // or on a first run; an existing file is left untouched.
        string cryptPath = CryptFilePath();
        if (File.Exists(cryptPath)) return;

        try
        {
            Dictionary<string, string>.Enumerator itr = dictLocalResCrypt.GetEnumerator();
            using (FileStream file = File.Open(cryptPath, FileMode.Append))
            {
                using (StreamWriter sw = new StreamWriter(file))
                {
                    while (itr.MoveNext())
                    {
                        sw.Write(itr.Current.Key + "\t" + itr.Current.Value + "\n");
                    }
                }
                file.Close();
            }
        }
        catch (Exception e)
        {
            Debug.LogError("RebuildCryptFile " + e.ToString());
        }
    }

    /// <summary>
    /// Writes the bundle bytes before recording its MD5, so the crypt list never names a file whose
    /// write threw. Exceptions are logged and rethrown so callers can stop with a write error code.
    /// </summary>
    protected void WriteLocalRes(string resName, string md5Str, string filePath, byte[] bytes)
    {
        if (bytes == null)
        {
            Debug.LogError("WriteLocalRes Invalid Data!!");
            return;
        }

        if (filePath.EndsWith("/"))
        {
            Debug.LogError("WriteLocalRes Invalid Path!!");
            return;
        }

        try
        {
            // The folder is everything up to and including the last '/'.
            string folderPath = filePath.Substring(0, filePath.LastIndexOf('/') + 1);
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            File.WriteAllBytes(filePath, bytes);
            WriteLocalResCrypt(resName, md5Str);
        }
        catch (Exception e)
        {
            Debug.LogError("WriteLocalRes : " + e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Fetches key=value lines that set the crypt and CDN base URLs. On a request error it retries
    /// one second later, and after MAX_TRY_COUNT attempts it shows the error box; on success it
    /// advances to CollectingDownloadInfo.
    /// </summary>
    protected IEnumerator _CollectPatchConfig()
    {
        bool collectSuccess = false;
        int tryCount = 0;
        while (!collectSuccess)
        {
            ++tryCount;
            float startTime = Time.unscaledTime;
            // The random query value, 0 to 998, changes the URL between attempts so HTTP caches
            // are not reused.
            string nocacheURL = ResUpdateTool.PatchConfigURL + "?nocache=" + UnityEngine.Random.Range(0, 999);

            GameDebug.Log("Start _CollectPatchConfig : " + nocacheURL);
            WWW www = new WWW(nocacheURL);
            yield return www;

            while (!www.isDone)
            {
                if (Time.unscaledTime - startTime > COLLECT_TIME_OUT)
                {
                    GameDebug.LogWarning("_CollectPatchConfig Timeout : " + tryCount.ToString() + " Times");
                    if (tryCount >= MAX_TRY_COUNT)
                    {
                        TerminateDownload(ResUpdateEx.CollectingPatchConfig, "_CollectPatchConfig Timeout, Need Restart !!");
                        yield break;
                    }
                }
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                if (tryCount >= MAX_TRY_COUNT)
                {
                    TerminateDownload(ResUpdateEx.CollectingPatchConfig, "_CollectPatchConfig Failed, Need Restart !! " + www.error);
                    yield break;
                }
                yield return new WaitForSeconds(1.0f);
                continue;
            }

            GameDebug.Log("Collect URL Info : " + www.text);
            string[] lines = www.text.Split('\n');
            foreach (string line in lines)
            {
                // The value is the text between the first and second '='; a trailing '\r' is
                // trimmed for CRLF files, and unknown keys are ignored.
                string[] keyValuePair = line.Split('=');
                if (keyValuePair.Length < 2)
                {
                    continue;
                }
                switch (keyValuePair[0])
                {
                    case "crypt_config_url":
                        ResUpdateTool.CryptConfigURL = keyValuePair[1].Trim('\r');
                        break;
                    case "cdn_url":
                        ResUpdateTool.RemoteResURL = keyValuePair[1].Trim('\r');
                        break;
                }
            }
            collectSuccess = true;
        }

        UpdateState( 1);
    }

    /// <summary>
    /// Downloads BundleMD5Pack1 to N for the platform, where N is the saved UnlockPackCount plus
    /// one (0 gives pack 1 only, 2 gives packs 1 to 3), and queues every listed bundle that is
    /// missing locally or whose MD5 differs.
    /// </summary>
    protected IEnumerator _CollectDownloadInfo()
    {
        int nPackCount = PlayerPrefs.GetInt(ResUpdateTool.UnlockPackKey, 0) + 1;
        int nPackCollected = 0;

        string baseURL = ResUpdateTool.CryptConfigURL + ResUpdateTool.PlatformURL();

        while (nPackCollected < nPackCount)
        {
            string fullURL = baseURL + "BundleMD5Pack" + (nPackCollected + 1) + ".txt";

            int tryCount = 0;
            bool collectSuccess = false;
            while (!collectSuccess)
            {
                ++tryCount;

                float startTime = Time.unscaledTime;
                string nocacheURL = fullURL + "?nocache=" + UnityEngine.Random.Range(0, 999);

                GameDebug.Log("Start _CollectDownloadInfo : " + nocacheURL);
                WWW www = new WWW(nocacheURL);
                yield return www;

                while (!www.isDone)
                {
                    if (Time.unscaledTime - startTime > COLLECT_TIME_OUT)
                    {
                        GameDebug.LogWarning("_CollectDownloadInfo Timeout : " + tryCount.ToString() + " Times");
                        if (tryCount >= MAX_TRY_COUNT)
                        {
                            TerminateDownload(ResUpdateEx.CollectingPatchConfig, "_CollectDownloadInfo Timeout, Need Restart !!");
                            yield break;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(www.error))
                {
                    if (tryCount >= MAX_TRY_COUNT)
                    {
                        TerminateDownload(ResUpdateEx.CollectingDownloadInfo, "_CollectDownloadInfo Failed, Need Restart !! " + www.error);
                        yield break;
                    }
                    yield return new WaitForSeconds(1.0f);
                    continue;
                }

                try
                {
                    string sdc = www.text;

                    string[] allLines = sdc.Split('\n');

                    if (allLines != null)
                    {
                        for (int i = 0; i < allLines.Length; i++)
                        {
                            string[] resLine = allLines[i].Split('\t');

                            // Fields are name, MD5 and a third value that is passed first to
                            // DownloadRequest; shorter lines are skipped.
                            if (resLine.Length < 3)
                            {
                                continue;
                            }

                            // Names with spaces or resolving outside the bundle folder are never
                            // queued.
                            if (resLine[0].Contains(" ") || !IsInsideBundleFolder(resLine[0]))
                            {
                                GameDebug.Log("Bad File Name : " + resLine[0]);
                                continue;
                            }

                            bool update = false;

                            if (!dictLocalResCrypt.ContainsKey(resLine[0]))
                            {
                                update = true;
                            }
                            else
                            {
                                if (resLine[1] != dictLocalResCrypt[resLine[0]])
                                {
                                    update = true;

                                    // The stale entry leaves memory and the crypt file is deleted,
                                    // so IsExistRes and the rebuilt file stop listing the outdated
                                    // bundle until its new copy is written.
                                    dictLocalResCrypt.Remove(resLine[0]);
                                    DeleteCryptFile();
                                }
                            }

                            if (update)
                            {
                                queueResDownloadRequest.Enqueue(new DownloadRequest(resLine[2], resLine[0], resLine[1], ResDownloadFinished));
                                ++totalDownloadRequestCount;
                            }
                        }
                    }

                    collectSuccess = true;
                    ++nPackCollected;
                }
                catch (Exception e)
                {
                    TerminateDownload(ResUpdateEx.CollectingDownloadInfo, "_CollectDownloadInfo Failed, Need Restart !! " + e.ToString());
                }
            }
        }

        // Nothing to fetch: the update ends successfully without entering the download stage.
        if (totalDownloadRequestCount == 0)
        {
            EndUpdate(true);
            yield break;
        }

        try
        {
            // Recreates the crypt file if a stale entry caused its deletion above.
            RebuildCryptFile();
        }
        catch (Exception e)
        {
            TerminateDownload(ResUpdateEx.RebuildingLocalCrypt, "RebuildCryptFile Failed, Need Restart !! " + e.ToString());
            yield break;
        }

        // On mobile data the user must confirm first; the box's ConfirmUpdateRes command advances
        // the stage through HandleExCallBack.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            ShowMsgBox("UI0890", "ConfirmUpdateRes");
        }
        else
        {
            UpdateState( 1);
        }
    }

    protected IEnumerator _DownloadRes()
    {
        finishedDownloadCount = 0;
        int nStartCount = 0;

        while (finishedDownloadCount < queueResDownloadRequest.Count)
        {
            bool downloadSuccess = false;

            DownloadRequest request = queueResDownloadRequest.ToArray()[nStartCount++];

            while (!downloadSuccess)
            {
                string fullURL = ResUpdateTool.FullRemoteURL(request.VersionDir, request.ResName);
                fullURL += "?nocache=" + UnityEngine.Random.Range(0, 999);

                yield return null;
                WWW www = new WWW(fullURL);

                float preProgress = 0f;

                while (!www.isDone)
                {
                    yield return null;
                }

                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogWarning("Error Download : " + request.ResName + " " + www.error);
                    CollectDownloadError(request);

                    if (GetTryDownloadTimes(request.ResName) >= MAX_TRY_COUNT)
                    {
                        TerminateDownload(ResUpdateEx.DownloadingResError, "Download " + request.ResName + " Failed, Need Restart !! " + www.error);
                        yield break;
                    }
                }
                else if (ResUpdateTool.GetMd5(www.bytes) != request.Md5)
                {
                    Debug.LogWarning("Abnormal Download : " + request.ResName);
                    CollectDownloadError(request);

                    if (GetTryDownloadTimes(request.ResName) >= MAX_TRY_COUNT)
                    {
                        TerminateDownload(ResUpdateEx.DownloadingResMD5, "Download Failed, Need Restart !!");
                        yield break;
                    }
                    yield return new WaitForSeconds(1.0f);
                }
                else
                {
                    try
                    {
                        WriteLocalRes(request.ResName, request.Md5, ResUpdateTool.FullLocalPath(request.ResName), www.bytes);
                        downloadSuccess = true;
                        ++finishedDownloadCount;
                    }
                    catch (Exception e)
                    {
                        TerminateDownload(ResUpdateEx.DownloadingResEx, "_DownloadRes Exception : " + e.ToString());
                        yield break;
                    }
                }
            }

            yield return null;
        }

        EndUpdate(true);
    }

    /// <summary>
    /// One coroutine per resource, started by AddDownloadRequestOperation. Each attempt registers
    /// its web request in queueDownloadingRequests for the stall watchdog. On a network error or
    /// MD5 mismatch it records the failure, clears Loading and retries after one second, unless
    /// CheckDownloadingErrorTimes has ended the stage. A verified payload goes to
    /// DownloadRequestFinished and adds one to progress.
    /// </summary>
    protected IEnumerator _LoadDownloadRequest(DownloadRequest request)
    {
        bool downloadSuccess = false;
        while (!downloadSuccess)
        {
            string fullURL = ResUpdateTool.FullRemoteURL(request.VersionDir, request.ResName);
            fullURL += "?nocache=" + UnityEngine.Random.Range(0, 999);

            UnityEngine.Networking.DownloadHandler handler = new UnityEngine.Networking.DownloadHandlerBuffer();

            UnityEngine.Networking.UnityWebRequest req =
                new UnityEngine.Networking.UnityWebRequest(fullURL, "GET", handler, null);
            // The buffer handler is released together with the request.
            req.disposeDownloadHandlerOnDispose = true;

            ulong prevDownloadedBytes = 0;
            float downloadStartTime = Time.unscaledTime;

            request.WebReq = req;
            queueDownloadingRequests.Enqueue(request);

            yield return req.Send();

            if (!string.IsNullOrEmpty(req.error))
            {
                string error = req.error;
                request.Loading = false;

                if (CheckDownloadingErrorTimes(request, error, ResUpdateEx.DownloadingResError))
                    yield break;

                yield return new WaitForSeconds(1.0f);
                continue;
            }

            string localMd5 = ResUpdateTool.GetMd5(handler.data);
            if (localMd5 != request.Md5)
            {
                Debug.LogError("MD5 Error " + fullURL + " LocalMD5: " + localMd5 + " RemoteMD5: " + request.Md5);
                request.Loading = false;

                if (CheckDownloadingErrorTimes(request, "MD5 Error", ResUpdateEx.DownloadingResMD5))
                    yield break;

                yield return new WaitForSeconds(1.0f);
                continue;
            }

            DownloadRequestFinished(request, handler.data);
            downloadSuccess = true;

            request.Loading = false;
            AddProgress(1, request.ResName);
        }
    }

    /// <summary>
    /// The stall limit is chosen by name: .unity files get 500 seconds, everything else 120.
    /// </summary>
    private bool DownloadTimeout(string resName, float startTime)
    {
        if (resName.EndsWith(".unity"))
        {
            return Time.unscaledTime - startTime >= DOWNLOAD_TIME_OUT_BIG;
        }
        else
        {
            return Time.unscaledTime - startTime >= DOWNLOAD_TIME_OUT_NORMAL;
        }
    }

    /// <summary>
    /// Returns true after terminating; because of &gt;, failure counts 1, 2 and 3 retry and count 4
    /// ends the stage.
    /// </summary>
    private bool CheckDownloadingErrorTimes(
        DownloadRequest request,
        string error,
        ResUpdateEx ex
    )
    {
        Debug.LogWarning("Error Download : " + request.ResName + " " + error);
        CollectDownloadError(request);

        if (GetTryDownloadTimes(request.ResName) > MAX_TRY_COUNT)
        {
            TerminateDownload(ex, "Download " + request.ResName + " Failed,  " + error);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reports progress every frame while a callback is set, even before downloads begin; EndUpdate
    /// clears the callback.
    /// </summary>
    protected void Update()
    {
        UpdateDownload();

        if (progressCallBack != null)
        {
            progressCallBack(totalProgress, totalDownloadRequestCount);
        }
    }

    private float topRequestUpdateTime = 0f;

    /// <summary>
    /// At most one request starts per frame. Error retries go first with no concurrency cap;
    /// main-queue items start only when no resource has an error entry and fewer than seven are in
    /// flight.
    /// </summary>
    private void UpdateDownload()
    {
        if (!m_bDownloadResSwitch)
        {
            return;
        }

        if (queueErrorDownloadRequest.Count > 0)
        {
            AddDownloadRequestOperation(queueErrorDownloadRequest);
        }
        else if (queueResDownloadRequest.Count > 0 
            && dictDownloadError.Count == 0 
            && downloadingRequestCount < MAX_DOWNLOAD_REQUEST_NUM)
        {
            AddDownloadRequestOperation(queueResDownloadRequest);
        }

        if (queueDownloadingRequests.Count > 0)
        {
            DownloadRequest request = queueDownloadingRequests.Peek();
            // Drops finished or idle requests from the front so the watchdog tracks the oldest
            // live one, resetting the byte sample and timer for each new head.
            while (!request.Loading || request.WebReq == null || request.WebReq.isDone)
            {
                topRequestUpdateTime = Time.unscaledTime;
                topRequestDownloadedBytes = ulong.MaxValue;
                queueDownloadingRequests.Dequeue();

                if (queueDownloadingRequests.Count == 0)
                {
                    request = null;
                    break;
                }
                else
                {
                    request = queueDownloadingRequests.Peek();
                }
            }

            if (request != null)
            {
                // With no new bytes since the last sample, the time since topRequestUpdateTime is
                // checked against the stall limit; any progress refreshes both the sample and the
                // timer.
                if (topRequestDownloadedBytes == request.WebReq.downloadedBytes)
                {
                    if (DownloadTimeout(request.ResName, topRequestUpdateTime))
                    {
                        TerminateDownload(ResUpdateEx.DownloadingResTimeout, "Download " + request.ResName + " timeout.");
                    }
                }
                else
                {
                    topRequestDownloadedBytes = request.WebReq.downloadedBytes;
                    topRequestUpdateTime = Time.unscaledTime;
                }
            }
        }
    }

    private void AddDownloadRequestOperation(Queue<DownloadRequest> queue)
    {
        DownloadRequest request = queue.Peek();
        // The name is marked in flight before its coroutine starts.
        downloadingRess.Add(request.ResName);
        StartCoroutine(_LoadDownloadRequest(queue.Dequeue()));
        ++downloadingRequestCount;
    }

    protected void ResDownloadFinished(object context, string strContext)
    {
    }

    protected void DownloadRequestFinished(DownloadRequest request, byte[] bytes)
    {
        // The name leaves the in-flight set before writing, so a failed write leaves it only in
        // dictDownloadError.
        downloadingRess.Remove(request.ResName);
        try
        {
            WriteLocalRes(request.ResName, request.Md5, ResUpdateTool.FullLocalPath(request.ResName), bytes);
            ++finishedDownloadCount;
            --downloadingRequestCount;
            // Clearing the error entry can unpause the main queue and let the update finish.
            dictDownloadError.Remove(request.ResName);
        }
        catch (Exception e)
        {
            TerminateDownload(ResUpdateEx.WritingResToLocal, "WriteRes " + request.ResName + " Exception : " + e.ToString());
            CollectDownloadError(request);
        }

        CheckUpdateAllFinish();
    }

    /// <summary>
    /// Ends the update only when nothing is in flight, no error entries remain and both queues are
    /// empty.
    /// </summary>
    private void CheckUpdateAllFinish()
    {
        if (downloadingRess.Count > 0)
        {
            return;
        }

        if (dictDownloadError.Count > 0)
        {
            return;
        }

        if (queueErrorDownloadRequest.Count > 0)
        {
            return;
        }

        if (queueResDownloadRequest.Count > 0)
        {
            return;
        }

        EndUpdate(true);
    }

    /// <summary>
    /// Takes the command strings that ShowMsgBox passes to the box. ConfirmUpdateRes moves on to
    /// the next stage; the two retry commands add zero, which reruns the stage where the failure
    /// happened.
    /// </summary>
    public void HandleExCallBack(string cb)
    {
        m_CurrentEx = ResUpdateEx.None;

        switch (cb)
        {
            case "ConfirmUpdateRes":
                UpdateState(1);
                break;
            case "ReCollectUpdateInfo":
            case "ReDownloadRes":
                UpdateState(0);
                break;
        }
    }

    protected void TerminateDownload(ResUpdateEx ex, string errorStr)
    {
        if (m_CurrentEx == ex)
        {
            return;
        }

        m_CurrentEx = ex;

        Debug.LogError(errorStr);

        // Collecting failures offer a recollect; download and write failures offer a redownload.
        switch (ex)
        {
            case ResUpdateEx.CollectingLocalCrypt:
                ShowMsgBox(BundleHelperStr.GetSTR("UI25814") + " " + ((int)ex), "ReCollectUpdateInfo");
                break;
            case ResUpdateEx.CollectingPatchConfig:
                ShowMsgBox(BundleHelperStr.GetSTR("UI25814") + " " + ((int)ex), "ReCollectUpdateInfo");
                break;
            case ResUpdateEx.CollectingDownloadInfo:
                ShowMsgBox(BundleHelperStr.GetSTR("UI25814") + " " + ((int)ex), "ReCollectUpdateInfo");
                break;
            case ResUpdateEx.RebuildingLocalCrypt:
                ShowMsgBox(BundleHelperStr.GetSTR("UI25814") + " " + ((int)ex), "ReCollectUpdateInfo");
                break;
            case ResUpdateEx.DownloadingResTimeout:
                // Timeouts restart the download stage silently: counts 0 to 6 pass, so seven
                // restarts happen, and the eighth timeout shows the box and resets the count.
                if (timeout_times++ < 7)
                {
                    UpdateState(0);
                    return;
                }
                else
                {
                    timeout_times = 0;
                    ShowMsgBox(BundleHelperStr.GetSTR("UI25815") + " " + ((int)ex), "ReDownloadRes");
                    return;
                }
            case ResUpdateEx.DownloadingResError:
            case ResUpdateEx.DownloadingResEx:
            case ResUpdateEx.DownloadingResMD5:
            case ResUpdateEx.WritingResToLocal:
                ShowMsgBox(BundleHelperStr.GetSTR("UI25815") + " " + ((int)ex), "ReDownloadRes");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Adds add to the current stage and runs it, so an add of 0 reruns the current stage.
    /// </summary>
    public void UpdateState(int add = 0)
    {
        m_CurrentEx = ResUpdateEx.None;
        m_updateState += add;

        Debug.Log("Current Update State : " + m_updateState + " Added : " + add);

        switch (m_updateState)
        {
            case ResUpdateState.CollectingLocalCrypt:
                Prepare();
                break;
            case ResUpdateState.CollectingPatchConfig:
                StartCoroutine(_CollectPatchConfig());
                break;
            case ResUpdateState.CollectingDownloadInfo:
                StartCoroutine(_CollectDownloadInfo());
                break;
            case ResUpdateState.DownloadingRes:
                // Entering the download stage stops every coroutine on this object, including
                // in-flight downloads; each request still loading is recorded as an error so it is
                // queued again below.
                StopAllCoroutines();
                while (queueDownloadingRequests.Count > 0)
                {
                    DownloadRequest request = queueDownloadingRequests.Peek();
                    if (true == request.Loading)
                    {
                        CollectDownloadError(request);
                        request.Loading = false;
                    }
                    queueDownloadingRequests.Dequeue();
                }

                // Resets the watchdog and in-flight count before the retry queue is rebuilt and
                // downloading is switched on.
                topRequestDownloadedBytes = ulong.MaxValue;
                topRequestUpdateTime = Time.unscaledTime;
                downloadingRequestCount = 0;
                CollectDownloadInfoFromError();
                m_bDownloadResSwitch = true;
                break;
        }
    }

    private void ShowMsgBox(string desc, string cmd, bool onlyConfirm = true)
    {
        // With no box assigned, nothing is shown.
        if (null != this.m_msgBox)
        {
            this.m_msgBox.gameObject.SetActive(true);
            this.m_msgBox.SetConfirm_Download(desc, cmd, onlyConfirm);
        }
    }

    /// <summary>
    /// Copies every error entry into the retry queue; the entries stay in dictDownloadError until
    /// each one succeeds.
    /// </summary>
    private void CollectDownloadInfoFromError()
    {
        if (dictDownloadError.Count == 0)
            return;

        queueErrorDownloadRequest.Clear();

        foreach (DownloadRequest request in dictDownloadError.Values)
        {
            queueErrorDownloadRequest.Enqueue(request);
        }
    }

    protected void StartDownload()
    {
        if (startDownloadCallBack != null)
        {
            startDownloadCallBack();
        }

        AddProgress(0);
    }

    protected void EndUpdate(bool success)
    {
        // The callback runs before ClearData so it can still read the counters, and the frame rate
        // saved by StartUpdate is restored last.
        GC.Collect();

        if (endUpdateCallBack != null)
        {
            endUpdateCallBack(success);
        }

        ClearData();
        ClearCallBack();

        Application.targetFrameRate = prevTargetFPS;
    }

    protected void AddProgress(int progress, string resName = "")
    {
        totalProgress += progress;

        if (totalDownloadRequestCount == 0)
        {
            return;
        }
    }

    /// <summary>
    /// The first failure stores the request itself with one error; later failures increment the
    /// stored request's count.
    /// </summary>
    protected void CollectDownloadError(DownloadRequest req)
    {
        if (dictDownloadError.ContainsKey(req.ResName))
        {
            dictDownloadError[req.ResName].ErrorTimes += 1;
        }
        else
        {
            req.ErrorTimes = 1;
            dictDownloadError.Add(req.ResName, req);
        }
    }

    /// <summary>
    /// Returns 0 for a resource that has never failed.
    /// </summary>
    protected int GetTryDownloadTimes(string fileName)
    {
        if (dictDownloadError.ContainsKey(fileName))
        {
            return dictDownloadError[fileName].ErrorTimes;
        }
        return 0;
    }

    /// <summary>
    /// Logs each resource still in flight with its error count, to help trace a stuck update.
    /// </summary>
    public void CollectUnfinishedDownload()
    {
        foreach (string s in downloadingRess)
        {
            GameDebug.LogWarning("Unfinished : " + s + " Error Times : " +
                (dictDownloadError.ContainsKey(s) ? dictDownloadError[s].ErrorTimes.ToString() : "0"));
        }
    }
}
