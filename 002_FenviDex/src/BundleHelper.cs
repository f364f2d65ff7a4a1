/*
 * Drives the launcher scene. Awake sets the cache size, logging, the client version and the SDK.
 * Start then runs CheckBundleRes, which shows the progress bar and fades out the intro canvas
 * groups. It waits for BundleHelperStr to finish loading strings and loads the server list. Next
 * it either gives ResUpdateManager the StartDownload, UpdateDownloadProgress and EndUpdate
 * callbacks or calls EndUpdate itself. EndUpdate initializes bundles, music and configs, then
 * FadeAndGoHome loads the Home scene in the background and activates it once the overlay fade is
 * half done. Update redraws progress text from BundleMgr or a WWW download, depending on flags,
 * and handles tap-to-exit and the F1/F5 debug keys.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Proto;

public class BundleHelper : MonoBehaviour
{
    /// <summary>
    /// Static map from bundle name to loaded AssetBundle, shared by all instances; the F1 debug
    /// dump in Update walks it.
    /// </summary>
    public static Dictionary<string, AssetBundle> m_dicBundle    = new Dictionary<string, AssetBundle>();
    static  float                                 DOWNLOAD_WAIT_TIMEOUT = 16;

    static float FADE_IN_INTRO = 1.0f;
    static float MAINTAIN_INTRO = 1.0f;
    /// <summary>
    /// Divides unscaledDeltaTime during the intro fades, so a canvas group at alpha 1 takes 0.8 s
    /// to reach 0.
    /// </summary>
    static float FADE_OUT_INTRO = 0.8f;

    [HideInInspector]
    public  bool                                  m_bDownloadPack    = false;
    public  GameObject                            objMsg;
    public  PageMsgBox                            msgBox;
    public  GameObject                            objProgress;
    public  RectTransform                         rtProgress;
    public  Text                                  textCopyRight;
    public  Text                                  textMsg;
    public  TextFit                               textProgress;

    public Image imgFadeOut;
    public bool cleanCache;
    public CanvasGroup cgIntroduceCompany;
    public CanvasGroup cgIntroduce;
    public GameObject[] activeAfterIntro;

    Coroutine getServerList;
    bool getServerListFail;

    bool go_home;
    bool m_agreeDownload;
    bool m_bAnyKeyToExit;
    bool m_bDownloadAPK;
    int m_nIdxToPack;
    bool m_onCheckCRC;
    string[] m_strCRCList;
    /// <summary>
    /// Update reads its progress only while this is non-null.
    /// </summary>
    WWW m_wwwBundle;
    bool prepareNextScene;
    bool AN_permission_complete = true;
    Dictionary<string, JPackInfo> m_dicPacks = new Dictionary<string, JPackInfo>();

    public static string GetCorePath()
    {
        return "http://203.0.113.10/Game_Full/Dev/";
    }
    public static string GetReviewPath()
    {
        return string.Empty;
    }
    public static string GetStoreFullName()
    {
        return "unknown";
    }
    public static string GetStoreShortName()
    {
        return "x";
    }

    /// <summary>
    /// Set true in Awake and reset by pageMgrLoad; read through isLauncher.
    /// </summary>
    static bool m_bIsLauncher = false;
    /// <summary>
    /// Writes the bytes to temp.apk under persistentDataPath, replacing any earlier file
    /// (FileMode.Create). It closes the stream before asking the Android plugin to install, so the
    /// file is complete on disk.
    /// </summary>
    public static void RunBytes(byte[] bytes) {
        FileStream fs=new FileStream(Application.persistentDataPath + "/temp.apk",FileMode.Create);
        fs.Seek(0,SeekOrigin.Begin);
        fs.Write(bytes,0,bytes.Length);
        fs.Flush();
        fs.Close();
        VBPluginAndroid.Obj.InstallAPK(Application.persistentDataPath, "temp.apk");
    }

    public static bool isLauncher { get { return m_bIsLauncher; } }
    public static void pageMgrLoad() { m_bIsLauncher = false; }
    public void OnMsgBoxAgree()        { m_agreeDownload = true; }
    public void OnMsgBoxConfirm()      { Application.Quit(); }
    public void OnMsgBoxNO()           {
        if ( msgBox == null )
            return;
        msgBox.gameObject.SetActive( false );
    }
    public void ShowDisconnectBox()    { _hide_gauge(string.Empty); }
    /// <summary>
    /// _hide_gauge and _show_gauge toggle the message and progress panels in opposite directions,
    /// so only one of them is visible after each call.
    /// </summary>
    void _hide_gauge( string reason ) {
        objProgress.SetActive( false );
        objMsg.SetActive( true );
        textMsg.text = BundleHelperStr.GetSTR( reason );
    }
    void _show_gauge( string desc ) {
        objMsg.SetActive( false );
        objProgress.SetActive( true );
        textProgress.SetText( desc );
    }
    /// <summary>
    /// With exit true, the next left mouse click seen by Update quits the application.
    /// </summary>
    void _show_msg( string msg, bool exit ) {
        objMsg.SetActive( true );
        textMsg.text = BundleHelperStr.GetSTR( msg );
        m_bAnyKeyToExit = exit;
    }
    void Awake() {
        // 1024 * 1024 * 1024 bytes, a 1 GiB cache limit.
        Caching.maximumAvailableDiskSpace = 1024 * 1024 * 1024;
        m_bIsLauncher = true;
        Log.Init();
        // The network client's version is set here, before the update check that Start later
        // performs.
        FenviDex.JNetClient.Obj.m_nVersion = Info.ApplicationVersion;
        GameSDK.Init();

        VBPlugin.Obj.GoogleAnalyticsStart();
        VBPlugin.Obj.GoogleAnalyticsSendView(Application.loadedLevelName);
    }
    IEnumerator FadeAndGoHome() {
        _show_gauge(BundleHelperStr.GetSTR( "UI0823" ));
        rtProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0);
        PageMgr.package_loaded = true;

        rtProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 743);
        SceneContainer.single.Get("Home", string.Empty);

        AsyncOperation asyncLoad = Application.LoadLevelAsync("Home");
        // With activation held off, Unity stops the load at progress 0.9 until
        // allowSceneActivation is set true below.
        asyncLoad.allowSceneActivation = false;

        SceneContainer.single.RemoveCache("Home", string.Empty);

        imgFadeOut.enabled = true;

        // Loops until the load reaches 0.9 and the overlay alpha reaches 0.5; alpha rises by
        // unscaledDeltaTime per frame, so from 0 it takes about 0.5 s.
        while(asyncLoad.progress < 0.9f || imgFadeOut.color.a < 0.5f) {
            Color col = imgFadeOut.color;
            col.a = Mathf.Min(0.5f, col.a + Time.unscaledDeltaTime);
            imgFadeOut.color = col;

            yield return null;
        }
        asyncLoad.allowSceneActivation = true;
    }
    void OnDestroy() {
        // Removes this handler from BundleMgr's event so a destroyed component is not called back.
        XSingleton<BundleMgr>.S.UpdateProgressEvent -= OnHotUpdateProgress;
    }
    void OnEnable() {
        
    }
    void OnHotUpdateProgress( string tip, float pro )
    {
        _show_gauge(BundleHelperStr.GetSTR( tip ));
    }
    /// <summary>
    /// Passed to ResUpdateManager as the completion callback and also called directly when no
    /// update runs. Bundle, music and config setup happen before the scene switch starts.
    /// </summary>
    protected void EndUpdate(object context)
    {
        Bundle.single.Init();
        ContainerSys.MusicContainer.single.Init();
        ConfigMgr.getInstance().PreloadImportantConfig();
        
        StartCoroutine(FadeAndGoHome());

        go_home = true;
    }
    protected void StartDownload()
    {
    }
    protected void UpdateDownloadProgress(int progress, int total)
    {
        // Bar width is the completed fraction of 743; e.g. progress 250 of 500 gives 371.5. It is
        // set before the total <= 0 check.
        rtProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (float)progress / (float)total * 743f);
        if(total <= 0) {
            return;
        }

        float percent = (float)progress / (float)total;
        // Traced for progress 250 of 500: size is 500 * 0.08 = 40.0 and loaded is 20.0, so the
        // text reads 20.0/40.0 Mb 50%. The percentage is truncated, so 0.999 shows 99.
        float sizeInMb = (float)(total * 0.08);
        float currLoaded = sizeInMb * percent;
        
        string downloadInfo = string.Format("Downloading...    {0:0.0}/{1:0.0} Mb     {2}%", (float)currLoaded, (float)sizeInMb, (int)(percent * 100));

        textProgress.SetText(downloadInfo);
    }
    void Start() {
        GameDebug.Log("Unity::Start()");

        StartCoroutine(CheckBundleRes());
    }

    IEnumerator CheckBundleRes()
    {
        objProgress.SetActive(true);
        // Resets the bar to zero; the line after replaces the download text this call writes.
        UpdateDownloadProgress(0, 1);
        textProgress.SetText("Checking Update...");

        // WaitForSeconds uses scaled time, unlike the unscaled fades that follow.
        yield return new WaitForSeconds(MAINTAIN_INTRO);

        for(int i = 0; i < activeAfterIntro.Length; ++i) {
            activeAfterIntro[i].SetActive(true);
        }

        // The company group fades out fully before the second intro group starts, so the two fades
        // run one after the other.
        while(cgIntroduceCompany.alpha > 0.0f) {
            cgIntroduceCompany.alpha = Mathf.Max(0, cgIntroduceCompany.alpha - (Time.unscaledDeltaTime / FADE_OUT_INTRO));
            yield return null;
        }

        while(cgIntroduce.alpha > 0.0f) {
            cgIntroduce.alpha = Mathf.Max(0, cgIntroduce.alpha - (Time.unscaledDeltaTime / FADE_OUT_INTRO));
            yield return null;
        }

        cgIntroduce.gameObject.SetActive(false);

        // Holds the sequence until BundleHelperStr.Awake reports its tables loaded, so later
        // GetSTR calls resolve keys.
        while(!BundleHelperStr.bInit) {
            yield return null;
        }

        Info.InitFromLocalSetting();

        // Yields on the server-list coroutine so this one resumes only after it finishes.
        yield return JCommonFunctions.Instance.StartCoroutine(JCommonFunctions.Instance.StartInitServerList());

        // The update path needs the manager present and allowing checks, plus bundle use enabled;
        // otherwise EndUpdate runs at once with true as context.
        if (null != ResUpdateManager.single && ResUpdateManager.single.AllowCheckUpdate && null != Bundle.single && Bundle.single.IsUseBundle)
        {
            ResUpdateManager.single.StartUpdate(StartDownload, UpdateDownloadProgress, EndUpdate, msgBox);
        }
        else
        {
            EndUpdate(true);
        }
    }

    void Update() {
        // This branch always returns, so tap-to-exit and the debug keys are skipped while it is
        // active.
        if ( prepareNextScene ) {
            if(XSingleton<BundleMgr>.S.IsFinshed && !go_home) {
                return;
            }

            if ( objProgress.activeSelf == false )
                return;
            
            int per = XSingleton<BundleMgr>.S.progress;
            // Pads the number to three characters: 5 gives "  5", 42 gives " 42" and 100 gives
            // "100".
            string progressPercent = " ... <color=#ff6600>" + (per < 10 ? " " : string.Empty) + (per < 100 ? " " : string.Empty) + per.ToString() + "% </color>";
            string progress   = BundleHelperStr.GetSTR( "UI0225" ) + progressPercent;
            textProgress.SetText( progress );
            rtProgress.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, (float)per/100.0f*743.0f );
            return;
        }

        if ( m_bAnyKeyToExit ) {
            if ( Input.GetMouseButtonDown( 0 ) ) {
                // Opens WebLinkURL only when it is longer than 8 characters and no APK download is
                // flagged; the app quits either way.
                if ( Info.WebLinkURL.Length > 8 && m_bDownloadAPK == false )
                    Application.OpenURL( Info.WebLinkURL );
                Application.Quit();
            }
        }
        else if ( m_wwwBundle != null ) {
            if ( m_bDownloadAPK || m_bDownloadPack ) {
                if ( objProgress.activeSelf ) {
                    float per = m_wwwBundle.progress;
                    rtProgress.SetSizeWithCurrentAnchors ( RectTransform.Axis.Horizontal, per*743.0f);

                    if ( per > 0 ) {
                        int nPer = (int)(per * 100.0f);
                        string progressPercent = " ... <color=#ff6600>" + (nPer<10 ? " " : string.Empty) + (nPer<100 ? " " : string.Empty) + nPer.ToString() + "% </color>";
                        string progress = string.Empty;
                        // Pack downloads append the current index and the pack count, e.g. (2/5).
                        if ( m_bDownloadPack )
                            progress = BundleHelperStr.GetSTR( "UI0226" ) + progressPercent +
                                "(" + m_nIdxToPack.ToString() + "/" + m_dicPacks.Count + ")";
                        else
                            progress = BundleHelperStr.GetSTR( "UI0225" ) + progressPercent;
                        textProgress.SetText( progress );
                    }
                }
                else {
                    // When the progress panel is hidden, it is shown with the label for whichever
                    // download kind is flagged.
                    string key = string.Empty;
                    if ( m_bDownloadAPK )
                        key = "UI0225";
                    else if ( m_bDownloadPack )
                        key = "UI0226";
                    _show_gauge( BundleHelperStr.GetSTR( key ) );
                }
            }
            else if ( m_onCheckCRC ) {
                // Shown in whichever panel is visible; the message text is compared first so it is
                // not reassigned every frame.
                string searchCRC = BundleHelperStr.GetSTR( "UI0219" ) + "(" + m_nIdxToPack.ToString() + "/" + m_dicPacks.Count + ")";
                if ( objProgress.activeSelf )
                    textProgress.SetText( searchCRC );
                else if ( textMsg.text != searchCRC )
                    textMsg.text = searchCRC;
            }
        }

        if ( Input.GetKeyDown(KeyCode.F1) ) {
            GameDebug.Log( "Level Count : " + Application.levelCount );
            GameDebug.Log( "Home Scene enabled : " + Application.CanStreamedLevelBeLoaded( "Home" ).ToString() );
            GameDebug.Log( "Caching enabled : " + Caching.enabled.ToString() );
            GameDebug.Log( "Expiration Delay : " + Caching.expirationDelay );
            foreach ( KeyValuePair<string, AssetBundle> pair in m_dicBundle ) {
                GameDebug.Log( "Bundle Name : " + pair.Key + " / " + pair.Value.name );
                if (pair.Value.mainAsset != null)
                    GameDebug.Log("Main Asset : " + pair.Value.mainAsset.name);
            }
        }

        // Marks packages as loaded and adds eight pack scenes on top of the current one.
        if ( Input.GetKeyDown(KeyCode.F5) ) {
            PageMgr.package_loaded = true;
            Application.LoadLevelAdditive( "PackAnimation" );
            Application.LoadLevelAdditive( "PackEffect" );
            Application.LoadLevelAdditive( "PackMusic" );
            Application.LoadLevelAdditive( "PackSound" );
            Application.LoadLevelAdditive( "PackText" );
            Application.LoadLevelAdditive( "PackTexture" );
            Application.LoadLevelAdditive( "PackUI" );
            Application.LoadLevelAdditive( "PackUnit" );
        }
    }
}
