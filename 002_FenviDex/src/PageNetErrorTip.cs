/*
 * Shows a network error tip with a title, a message and a confirm button; on confirm it runs a
 * command and removes itself from the page stack. Awake looks up the text and button widgets, and
 * SetTipInfo fills them and wires the button. ExcuteCommand handles the ReSendMsg command itself
 * and passes any other command to the base page.
 */
using UnityEngine.UI;
using UtilSys;
using FenviDex;

public class PageNetErrorTip : PageTiny
{
    public static PageNetErrorTip obj;

    Text textTitle;
    Text textContent;
    Text textConfirm;
    Button btnConfirm;

    string cmds;
    public void SetTipInfo(string strTitle, string strContent, string strConfirm = null, string cmd = "nothing") 
    {
        textTitle.text = strTitle;
        // A null confirm label falls back to the UI21327 string.
        textConfirm.text = (strConfirm == null) ? STR.Get("UI21327"): strConfirm;
        textContent.text = strContent;
        // Each call adds another listener, so after two calls a single click runs both commands.
        btnConfirm.onClick.AddListener(() =>
        {
            /* Excute Command before remove top page */
            ExcuteCommand(cmd);
            PageMgr.RemoveTop(this);
        });
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        // Each lookup is guarded, so a missing child leaves its field null.
        UnityEngine.Transform tempTran = transform.FindChild("obj_board/obj_common_frame_mini/txt_title");
        if (tempTran != null)
        {
            textTitle = tempTran.GetComponent<Text>();
        }
        tempTran = transform.FindChild("obj_board/obj_inner/txt_info");
        if (tempTran != null)
        {
            textContent = tempTran.GetComponent<Text>();
        }
        tempTran = transform.FindChild("obj_board/btn_confrim/obj_common_big_btn");
        if (tempTran != null) 
        {
            btnConfirm = tempTran.GetComponent<Button>();
            if(btnConfirm != null)
            {
                tempTran = btnConfirm.transform.FindChild("txt_btn");
                if (tempTran != null)
                {
                    textConfirm = tempTran.GetComponent<Text>();
                }

            }
        }
    }

	protected override void Start () {
        base.Start();
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
            obj = null;
    }

    void OnEnable()
    {
        obj = this;
    }

    public override void ExcuteCommand(string cmd)
    {
        // Null or empty input becomes "nothing", which falls through to the default branch.
        if (string.IsNullOrEmpty(cmd))
            cmd = "nothing";

        // Only the first comma-separated token picks the branch, but the default branch still
        // passes the whole string to the base.
        string[] command      = cmd.Split(',');
        switch (command[0])
        {
            case "ReSendMsg":
                if(JNetClient.Obj != null)
                {
                    // A waiting page is opened only when none is already shown, so repeated
                    // resends do not stack them; sending is re-enabled in either case.
                    if (PageWaiting.obj == null)
                    {
                        JNetClient.Obj.pageWating = PageMgr.OperateWattingPage(true);
                        GameDebug.Log("PageWaiting Added");
                        string msg = string.Empty;
                        if (JNetClient.Obj.CurrentHandlEvt != null)
                        {
                            msg = JNetClient.Obj.CurrentHandlEvt.ToString();
                        }
                    }
                    GameDebug.LogWarning("SetCanSendMsg True -- PageNetError ReSendMsg");
                    JNetClient.Obj.SetCanSendMsg(true);
                }
                else if (null != JDRPagePlay.obj)
                {
                    PageMgr.BlockUI(true);
                }
                break;
            case "test":
                break;
            default:
                base.ExcuteCommand(cmd);
                break;
        }
    }
}
