/*
 * Holds login state flags and screenshot bytes for a platform sign-in layer, reached through the
 * lazily created Instance. OnPlatformLoginOk and OnPlatformLoginFail set isLoginSucess and log,
 * ShowSwitchAccount raises isShowDiffAcount, and DelayLoginForTest, run as a coroutine, calls
 * LoginQq after five seconds.
 */
using UnityEngine;
using System.Collections;

public class MsdkMgr : MonoBehaviour
{

    private static MsdkMgr _instance;
    public static MsdkMgr Instance
    {
        // Makes a new persistent GameObject carrying this component on first use, or after the old
        // one is destroyed, because Unity's bool test treats a destroyed object as false.
        get
        {
            if (!_instance)
            {
                GameObject obj = new GameObject("MsdkMgr");
                obj.name = "MsdkMgr";
                _instance = obj.AddComponent<MsdkMgr>();
                GameObject.DontDestroyOnLoad(obj);
            }

            return _instance;
        }
    }

    public string TencentLoginName = string.Empty;

    public bool isLoginSucess = false;

    public bool isLogining = false;

    public string mLoginStateDesc = string.Empty;

    public string mRetMessge = string.Empty;

    public bool TencentReturnOk = false;

    public float mWaitTencentReturnTime = 15f;

    private bool loginStateMaybeChange = true;		//登录状态可能发生改变

    private byte[] _imgData;
    public byte[] imgData
    {
        get
        {
            // Captures the whole screen as PNG bytes when the cache is null or empty and frees the
            // temporary texture. Later reads return the cached bytes until the setter replaces
            // them.
            if (_imgData == null || _imgData.Length == 0)
            {

                GameDebug.Log("Screen Shot");
                Rect rec = new Rect(0, 0, Screen.width, Screen.height);
                Texture2D t = new Texture2D((int)rec.width, (int)rec.height);
                t.ReadPixels(rec, 0, 0);
                t.Apply();
                _imgData = t.EncodeToPNG();
                Object.Destroy(t);
            }
            GameDebug.Log("get imgData : " + _imgData.Length);
            return _imgData;
        }
        set
        {
            _imgData = value;
        }
    }

    public void Awake()
    {

    }

    public void Start()
    {

    }		//end of start

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()//初始化
    {

    }

    public void AutoLogin()
    {

    }

    public void LoginWx()
    {

    }//微信登陆

    public void LoginQq()
    {

    }//QQ登陆
    public IEnumerator DelayLoginForTest()
    {
        yield return new WaitForSeconds(5f);
        LoginQq();
    }
    public void LoginOut()
    {

    }


    public void LoginGuest()
    {

    }

    public bool isShowDiffAcount = false;
    /// <summary>
    /// 显示官方平台切换账号
    /// </summary>
    public void ShowSwitchAccount()
    {
        this.isShowDiffAcount = true;
    }

    public void OnPlatformLoginOk()
    {
        this.isLoginSucess = true;
        GameDebug.Log("msdkMgr.cs------OnPlatformLoginOk  start");
        GameDebug.Log("msdkMgr.cs------OnPlatformLoginOk  end");
    }

    public void OnPlatformLoginFail()
    {
        this.isLoginSucess = false;
        GameDebug.Log("msdkMgr.cs------OnPlatformLoginFail  start");
        GameDebug.Log("msdkMgr.cs------OnPlatformLoginFail  end");
    }
    public void OnDestroy()
    {
        
    }
}
