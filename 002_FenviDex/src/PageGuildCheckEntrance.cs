/*
 * Shows a popup of actions on one guild member, one generated button per allowed action. Awake
 * finds the hidden button template, the list container and the background frame, and maps every
 * CheckEntranceType to its handler in typeToActionDic. InitData must be called after Awake. It
 * chooses the allowed action types from whether the target is the viewer, the viewer's rank, and
 * the target's grade and offline time. It then clones the template for each type, labels each
 * clone through GetNameByCheckType, wires it to OnClickFun, and sizes the background to the button
 * count. A click closes the page and then runs the handler, which mostly passes the stored member
 * to a PageMgr call.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

using UtilSys;
using JEvtSys;
using FenviDex;
using JClass;
using FastBuf;
using ContainerSys;


public class PageGuildCheckEntrance : PageTiny
{
    /// <summary>
    /// Same registration pattern as the other pages: set in OnEnable, cleared in OnDestroy only if
    /// it still points here.
    /// </summary>
    static public PageGuildCheckEntrance obj;

    /// <summary>
    /// The values are stored as int in m_funTypeList and used as keys in typeToActionDic, so a new
    /// value needs a dictionary entry in FormatActionData and a label in GetNameByCheckType.
    /// </summary>
    enum CheckEntranceType : int
    {
        check_PersonInfo,
        check_AddFriend,
        check_TransferChairman,
        check_AppointVoiceChairman,
        check_kickout,
        check_quit,
        check_downVoiceChairman,
        check_accuse,
    }

    private Transform m_objListBtn;

    private Button m_btnClose;
    private Text m_titleName;
    private Transform m_listBtn;
    private Image img_baseBg;
    private GameObject obj_btnFun;

    private JGuildUserInfo m_infoPerson = null;
    /// <summary>
    /// Each InitData branch writes this value, but the number of buttons and the background height
    /// come from m_funTypeList.Count.
    /// </summary>
    private int m_nFunCnt = 3;
    private List<string> m_sFunList = new List<string>();
    private List<int> m_funTypeList = new List<int>();
    /// <summary>
    /// Multiplied by 24*60 before being compared with m_sLastConnectTime, so the default 7 becomes
    /// a threshold of 10080.
    /// </summary>
    private int m_offLineLimitTime = 7; //单位“天”

    /// <summary>
    /// Filled once in Awake with Dictionary.Add. Calling FormatActionData a second time would
    /// throw, because the keys would be duplicates.
    /// </summary>
    Dictionary<int, Action> typeToActionDic = new Dictionary<int, Action>();

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        Smart.BeginSearch(this);
        
        m_btnClose = Smart.CHILD<Button>("obj_board/obj_common_small_page_frame/btn_close");
        m_titleName = Smart.CHILD<Text>("obj_board/obj_common_small_page_frame/txt_titlename");

        // The template is found once and hidden. Clones are activated one by one. InitData removes
        // only children named objFunItem_, so the template survives each rebuild.
        obj_btnFun = Smart.CHILD<Transform>("obj_board/list_btn/btn_function").gameObject;
        obj_btnFun.gameObject.SetActive(false);

        m_listBtn = Smart.CHILD<Transform>("obj_board/list_btn");

        img_baseBg = Smart.CHILD<Image>("obj_board/obj_common_small_page_frame");

        FormatActionData();

        InitEvent();
    }

    /// <summary>
    /// Returns a string key, not display text. Any value not listed falls back to UI21248, the same
    /// key as check_PersonInfo.
    /// </summary>
    private string GetNameByCheckType(CheckEntranceType type)
    {
        string str = string.Empty;
        switch ( type )
        {
            case CheckEntranceType.check_PersonInfo:
                str = "UI21248";
                break;
            case CheckEntranceType.check_AddFriend:
                str = "UI0347";
                break;
            case CheckEntranceType.check_TransferChairman:
                str = "UI1139";
                break;
            case CheckEntranceType.check_AppointVoiceChairman:
                str = "UI21246";
                break;
            case CheckEntranceType.check_kickout:
                str = "UI0346";
                break;
            case CheckEntranceType.check_quit:
                str = "UI0246";
                break;
            case CheckEntranceType.check_downVoiceChairman:
                str = "UI21367";
                break;
            case CheckEntranceType.check_accuse:
                str = "UI24288";
                break;
            default:
                str = "UI21248";
                break;
        }

        return str;
    }

    private void FormatActionData()
    {
        typeToActionDic.Add( (int)CheckEntranceType.check_PersonInfo, checkPersonInfo );
        typeToActionDic.Add( (int)CheckEntranceType.check_AddFriend, checkAddFriend );
        typeToActionDic.Add( (int)CheckEntranceType.check_TransferChairman, checkTransferChairman );
        typeToActionDic.Add( (int)CheckEntranceType.check_AppointVoiceChairman, checkAppointVoiceChairman );
        typeToActionDic.Add( (int)CheckEntranceType.check_kickout, checkKickout );
        typeToActionDic.Add( (int)CheckEntranceType.check_quit, checkQuit );
        typeToActionDic.Add( (int)CheckEntranceType.check_downVoiceChairman, checkDownVoiceChairman );
        typeToActionDic.Add( (int)CheckEntranceType.check_accuse, checkAccuse );
    }

    public override void ExcuteCommand(string cmd)
    {
        switch (cmd) 
        {
            // Refusing to act on yourself shows UI0348 and returns without reaching the base
            // handler. In every other case, cmd is rewritten into a "+MsgBox" descriptor whose Yes
            // button carries finish_guild_out, and the base handler receives that string.
            // m_infoPerson must already be set by InitData.
            case "guild_out":
                if (m_infoPerson.m_nAccountUID == Info.jAccountInfo.m_nAccountUID)
                {
                    PageMgr.AddSystemMessage("UI0348", string.Empty, string.Empty, string.Empty);
                    return;
                }

                cmd = "+MsgBox,Title:UI0000,Text:UI0349,BtnYes:UI0004/finish_guild_out,BtnNo:UI0005";
                break;
            case "delegate_master":
                cmd = "+MsgBox,Title:UI0000,Text:UI1140,BtnYes:UI0004/finish_delegate_master,BtnNo:UI0005";
                break;
            // After the confirmation call, the unchanged command string still goes to the base
            // handler.
            case "guild_quit_self":
                //<api fu:v()="void" fd="길드 탈퇴" fx:desc="길드탈퇴" />
                PageMgr.ConfirmGuildQuitSelf();
                break;
        }

        base.ExcuteCommand(cmd);
    }
    private void checkPersonInfo()
    {
        GameDebug.Log("checkPersonInfo");
        PageMgr.GuildCheckPersonInfo(m_infoPerson);
    }
    private void checkAddFriend()
    {
        GameDebug.Log("checkAddFriend");
        JNetClient.Obj.SendFriendRequest_C2S(m_infoPerson.m_nAccountUID);
    }
    private void checkTransferChairman()
    {
        GameDebug.Log("checkTransferChairman");
        PageMgr.AppointChairman(m_infoPerson);
    }
    private void checkAppointVoiceChairman()
    {
        GameDebug.Log("checkAppointVoiceChairman");
        PageMgr.UpVoiceChairman(m_infoPerson);
    }
    private void checkDownVoiceChairman()
    {
        GameDebug.Log("checkDownVoiceChairman");
        PageMgr.DownVoiceChairman(m_infoPerson);
    }
    private void checkAccuse()
    {
        GameDebug.Log("checkAccuse");
        PageMgr.GuildAccuse(m_infoPerson);
    }
    private void checkKickout()
    {
        GameDebug.Log("checkKickout");
        PageMgr.GuildKickOut(m_infoPerson);
    }

    /// <summary>
    /// Quitting goes through ExcuteCommand, unlike the other handlers, which call PageMgr or the
    /// network client directly.
    /// </summary>
    private void checkQuit()
    {
        GameDebug.Log("checkQuit");
        ExcuteCommand("guild_quit_self");
    }

    /// <summary>
    /// Returns null for a type with no entry, because TryGetValue leaves ret at its default.
    /// </summary>
    private Action GetActionByType(int type)
    {
        Action ret = null;

        typeToActionDic.TryGetValue(type, out ret);

        return ret;
    }

    public void InitData(JGuildUserInfo infoPerson)
    {
        m_infoPerson = infoPerson;
        m_titleName.text = infoPerson.m_strNick;

        m_sFunList.Clear();
        m_funTypeList.Clear();

        // Destroy takes effect only at the end of the frame, so each old button is also
        // deactivated to hide it at once.
        for (int i = m_listBtn.childCount - 1; i >= 0; --i)
        {
            Transform child = m_listBtn.GetChild(i);
            if (child.name.StartsWith("objFunItem_"))
            {
                child.gameObject.SetActive(false);
                Destroy(child.gameObject);
            }
        }

        // True only when the viewer's own entry in dicUser has m_byGrade 1. That entry decides
        // which action set the viewer gets below.
        bool b_IsSelfAVoiceChairman = false;
        foreach (KeyValuePair<Int64, JGuildUserInfo> pair in Info.myGuild.dicUser)
        {
            if (pair.Value.m_byGrade == (int)1 && Info.jAccountInfo.m_nAccountUID == pair.Value.m_nAccountUID)
            {
                b_IsSelfAVoiceChairman = true;
                break;
            }
        }

        //能否举报
        bool b_IsOffLineLongTime = false;
        // The comparison is strict: 10081 counts as long offline, while exactly 10080 does not.
        b_IsOffLineLongTime = (infoPerson.m_sLastConnectTime > m_offLineLimitTime * 24 * 60);

        // Viewing yourself: a grade-1 viewer gets only the profile button; anyone else gets the
        // profile and quit buttons.
        if (infoPerson.m_nAccountUID == Info.jAccountInfo.m_nAccountUID)
        {
            if (b_IsSelfAVoiceChairman)
            {
                m_nFunCnt = 1;
                m_funTypeList.Add((int)CheckEntranceType.check_PersonInfo);
            }
            else
            {
                m_nFunCnt = 2;
                m_funTypeList.Add((int)CheckEntranceType.check_PersonInfo);
                m_funTypeList.Add((int)CheckEntranceType.check_quit);
            }                    
        }
        else
        {
            // Both conditions must hold: the viewer has a master or voice-chairman flag and also
            // has grade 1 in dicUser. A grade-3 target gets the demote button in place of the
            // appoint button, plus accuse when long offline, which makes six buttons even though
            // m_nFunCnt is 5.
            if ((Info.myGuild.isMaster || Info.myGuild.isVoiceChairman) && b_IsSelfAVoiceChairman)
            {
                JGuildUserInfo jGuildUserInfo;
                if (Info.myGuild.dicUser.TryGetValue(infoPerson.m_nAccountUID, out jGuildUserInfo) && jGuildUserInfo.m_byGrade == (int)3)
                {
                    m_nFunCnt = 5;
                    m_funTypeList.Add((int)CheckEntranceType.check_PersonInfo);
                    m_funTypeList.Add((int)CheckEntranceType.check_AddFriend);
                    m_funTypeList.Add((int)CheckEntranceType.check_TransferChairman);
                    m_funTypeList.Add((int)CheckEntranceType.check_downVoiceChairman);
                    m_funTypeList.Add((int)CheckEntranceType.check_kickout);

                    if (b_IsOffLineLongTime)
                    {
                        m_funTypeList.Add((int)CheckEntranceType.check_accuse);
                    }
                }
                else
                {
                    m_nFunCnt = 5;
                    m_funTypeList.Add((int)CheckEntranceType.check_PersonInfo);
                    m_funTypeList.Add((int)CheckEntranceType.check_AddFriend);
                    m_funTypeList.Add((int)CheckEntranceType.check_TransferChairman);
                    m_funTypeList.Add((int)CheckEntranceType.check_AppointVoiceChairman);
                    m_funTypeList.Add((int)CheckEntranceType.check_kickout);
                }            
            }
            else 
            {
                // Every other viewer gets the profile and add-friend buttons. Accuse is added only
                // when the target has grade 1 and has been offline longer than the limit.
                m_nFunCnt = 3;
                m_funTypeList.Add((int)CheckEntranceType.check_PersonInfo);
                m_funTypeList.Add((int)CheckEntranceType.check_AddFriend);

                JGuildUserInfo jGuildUserInfo;
                if (Info.myGuild.dicUser.TryGetValue(infoPerson.m_nAccountUID, out jGuildUserInfo) && jGuildUserInfo.m_byGrade == (int)1 && b_IsOffLineLongTime)
                {
                    m_nFunCnt = 4;
                    m_funTypeList.Add((int)CheckEntranceType.check_accuse);
                }
            }
        }

        for (int i = 0; i < m_funTypeList.Count; ++i )
        {
            GameObject trs_funBtn = ContainerMonitor.Instantiate<GameObject>(obj_btnFun);
            trs_funBtn.name = "objFunItem_" + i.ToString();
            RectTransform objRt = (RectTransform)trs_funBtn.transform;
            objRt.gameObject.SetActive(true);
            objRt.SetParent(m_listBtn);
            UtilSys.JUtil.InitTransform(objRt);
            objRt.anchoredPosition = new Vector2(200, (50));

            Text txt = trs_funBtn.transform.FindChild("txt_btn").GetComponent<Text>();
            if (txt != null)
            {
                txt.text = GetNameByCheckType((CheckEntranceType)m_funTypeList[i]);
            }

            Button btn_ = trs_funBtn.GetComponent<Button>();
            if (btn_ != null)
            {
                btn_.onClick.RemoveAllListeners();
                // The loop index is copied into typeTemp so that each closure captures its own
                // value. Capturing i itself would hand every button the value i has after the loop
                // ends.
                int typeTemp = m_funTypeList[i];
                btn_.onClick.AddListener(delegate
                {
                    OnClickFun(typeTemp);
                });
            }
        }

        SetBgHeightInfo(m_funTypeList.Count);
    }

    /// <summary>
    /// The frame is 220 wide and 76 + 54 per button tall: 3 buttons give 238, 6 give 400.
    /// </summary>
    void SetBgHeightInfo(int count)
    {
        int offsetHight = 76;
        int radioHight = 54;

        int height = offsetHight + radioHight * count;
        img_baseBg.rectTransform.sizeDelta = new Vector2((float)220, (float)height);
    }

    void OnClickFun(int type)
    {
        GameDebug.Log("OnClickFun");

        // The page is closed before the handler runs. m_infoPerson is still held in the field, so
        // the handler can still read the member.
        OnClickClose();

		Action action = GetActionByType(type);
		if(action != null)
		{
			action();
		}
    }

    void InitEvent()
    {
        m_btnClose.onClick.AddListener(delegate
        {
            OnClickClose();
        });
    }

    void OnClickClose()
    {
        // Closing goes through PageMgr's command handler rather than destroying this object
        // directly.
        PageMgr.obj.ExcuteCommand("close_page");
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
}
