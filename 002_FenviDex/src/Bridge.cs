/*
 * Persistent loader that bridges into a target scene. Start registers the object as Obj, hides the
 * loading page for some scenes, waits one frame, then loads the static scene and passes it to
 * CoroutineMgr. Update destroys the object: on the first gate load only after both completion
 * flags are set, otherwise about one second after its first update.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Bridge : MonoBehaviour
{
    public static Bridge Obj = null;
    public static string scene = "";

    [HideInInspector]
    public bool isNetMustReqComplete;
    [HideInInspector]
    public bool isLoadSenceComplete;
    private bool CallDestroy;
    private float DesTime;
    private float ShowTime;

    public Bridge()
    {
    }

    // Use this for initialization
    void Awake()
    {
        // Keeps this object alive through the load it triggers, so Update keeps running in the new
        // scene.
        DontDestroyOnLoad(gameObject);
    }

    IEnumerator Start()
    {
        Obj = this;

        switch (scene)
        {
            case "BattleScene":
            case "BattleTeam":
            case "BattleGuildWar":
            case "JDRPagePlay":
            case "CreateAccount":
                // 登录有页面资源卸载 需要销毁加载页面
                if (PageLoading.obj != null)
                    PageLoading.obj.gameObject.SetActive(false);
                break;
        }
        // The load starts one frame later, after the loading page has been deactivated.
        yield return null;

        SceneContainer.single.Get(scene);
        SceneManager.LoadScene(scene);
        SceneContainer.single.RemoveCache(scene);
        CoroutineMgr.single.WaitSceneLoaded(scene);
    }
    void Update()
    {
        // 网络拉取和主城场景加载 必须同时完成才可跳转 防止出现空场景
        if (PageMgr.IsFirstLoadGateSence)
        {
            // Both flags are set from outside this class, and the switch waits until both are
            // true.
            if (isNetMustReqComplete && isLoadSenceComplete)
            {
                PageMgr.IsFirstLoadGateSence = false;
                // 死亡或是断线 回主城创建新角色不需要播放victory和警报系统消息
                if (PageGate.obj != null)
                {
                    PageGate.obj.selfEnterAutoCreate();
                }
                Obj = null;
                Destroy(gameObject);
            }
        }
        else
        {
            if (!CallDestroy)
            {
                // DesTime counts frame time from the first Update; once it passes 1 s, CallDestroy
                // stops the block from running again.
                DesTime += Time.deltaTime;
                if (DesTime > 1.0f)
                {
                    CallDestroy = true;
                    Obj = null;
                    Destroy(gameObject);
                }
            }
        }
    }
}
