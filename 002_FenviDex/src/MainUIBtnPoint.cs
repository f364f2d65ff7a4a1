/*
 * Runs a content command from a main-UI button. OpenPage rejects empty commands and blocks when
 * the account level is below the configured level for FunType (NO_CONTROL skips that check).
 * Otherwise, if a player exists, it walks to the point ContentPoint registered for eContentType
 * before running the command; without one it runs the command at once.
 */
using UnityEngine;
using FastBuf;

public class MainUIBtnPoint :MonoBehaviour
{

    public JClass.LJFunType eContentType;
    public JClass.LJFunType FunType;
    int requireLevel = 1;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void OpenPage(string cmd)
    {
        if (string.IsNullOrEmpty(cmd))
        {
            GameDebug.Log("cmd is null ");
            return;
        }
        if (FunType != JClass.LJFunType.NO_CONTROL)
        {
            requireLevel = ConfigMgr.getInstance().getByEntry<FastBuf.function_limitlevel_config>((int)FunType).Level;
            if (requireLevel>1 &&  Info.accountLv < requireLevel)
            {
                PageMgr.AddSystemMessage(STR.Get("UI21513", requireLevel.ToString()), string.Empty, string.Empty, string.Empty);
                return;
            }
        }
        bool bMoveTo = cmd.Substring(0, 1) == "+"; //判断是否需要跳到场景 

        if (cmd != "working" && cmd != "guild_list_req" &&
            cmd != "abyss_list_req" && cmd != "prem_dim_pull_list_req")
        {
            // A "+" command is passed to PageMgr here and not run below; other commands pass an
            // empty string here and run through PageGate.
            PageMgr.obj.ExcuteCommand(bMoveTo ? cmd : string.Empty);
        }

        if (!bMoveTo)
        {
            if (PageGate.obj.Content2WalkPoint.ContainsKey(eContentType) && PageGate.obj.CurPlayer != null)
            {
                PageGate.obj.MovePlayer(FindObjectOfType<CityHeightCollider>()
                    .AdjustPos(PageGate.obj.Content2WalkPoint[eContentType].gameObject.transform.position),
                    new DestReachedCallBack(() => { PageGate.obj.ExcuteCommand(cmd); }));
            }
            else
            {
                PageGate.obj.ExcuteCommand(cmd);
            }
        }
    }

}
