/*
 * Shows a small team chat form. InitData fills the labels and the troop target line, and the send
 * button posts the typed text to the team chat tab. Sending is refused unless the current account
 * is captain of Info.mySelfTroopInfo, which CheckSelIsLeader decides. The sent message carries the
 * troop type name, the level range, the typed text and a trailing troop identity.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using TalnoTec;
using UnityEngine.Events;

public class PageFormATeamForChat : PageTiny
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only while it still refers to this instance, so
    /// destroying an older page does not clear a newer one.
    /// </summary>
    public static PageFormATeamForChat obj = null;

    private Button m_btnSend = null;
    private Text m_txtBtnSend = null;

    private InputField m_inputChat = null;
    private Text m_txtInputChatDefault = null;

    private Text m_txtTeamTarget = null;

    private CommonFrameMini m_commonFrameMini = null;

    public PageFormATeamForChat()
    {

    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        Smart.BeginSearch(this);
        
        Smart.IN("obj_board");
        {
            m_commonFrameMini = Smart.CHILD<CommonFrameMini>("obj_common_frame_mini");

            m_btnSend = Smart.CHILD<Button>("btn_send");
            m_txtBtnSend = Smart.CHILD<Text>("btn_send/txt_send");

            m_txtInputChatDefault = Smart.CHILD<Text>("obj_input/input_chat/Placeholder");
            m_inputChat = Smart.CHILD<InputField>("obj_input/input_chat");

            m_txtTeamTarget = Smart.CHILD<Text>("obj_input/txt_team_target");
        }
        Smart.OUT();

        // Runs after Smart.OUT because it needs m_commonFrameMini, which is only assigned inside
        // the lookup block.
        m_commonFrameMini.SetFrameTitle(STR.Get("UI25397"), this, true);
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="teamInfo"></param>
    public void InitData(TroopInfo teamInfo)
    {
        m_inputChat.text = string.Empty;
        m_txtBtnSend.text = STR.Get("UI25336");
        m_txtInputChatDefault.text = STR.Get("UI25337");

        m_btnSend.onClick.AddListener(delegate
        {
            OnClickBtnSend();
        });

        // If no Troop_config matches teamInfo.TroopType, the target line keeps whatever text it
        // had before.
        Troop_config troopConfig = ConfigMgr.getInstance().getByEntry<Troop_config>(teamInfo.TroopType);
        if (troopConfig != null)
        {
            m_txtTeamTarget.text = string.Format(STR.Get("UI25338"), STR.Get(troopConfig.Name), teamInfo.MinLevel.ToString(), teamInfo.MaxLevel.ToString());
        }
    }

    private void OnClickBtnSend()
    { 
        GameDebug.Log("OnClickBtnSend");
        bool bIsLeader = false;
        bIsLeader = CheckSelIsLeader(Info.mySelfTroopInfo);
        if(!bIsLeader)//不是队长,不能发
        {
            PageMgr.AddSystemMessage(STR.Get("UI25399"), string.Empty, string.Empty, string.Empty);
            return;
        }
        // An empty input is rejected with a system message. The leader check runs first, so a
        // non-leader gets the leader message even when the text is empty.
        string strChat = m_inputChat.text;
        if (!string.IsNullOrEmpty(strChat))
        {
            string strFinal = string.Empty;
            string strTypeName = string.Empty;
            Troop_config troopConfig = ConfigMgr.getInstance().getByEntry<Troop_config>(Info.mySelfTroopInfo.TroopType);
            if (troopConfig != null)
            {
                strTypeName = STR.Get(troopConfig.Name);
            }
            string strTroopLvRangeTag = string.Empty;
            // The level range comes from the troop's own MinLevel and MaxLevel. strTypeName stays
            // empty when no Troop_config is found.
            strTroopLvRangeTag = string.Format(STR.Get("UI25408"), Info.mySelfTroopInfo.MinLevel, Info.mySelfTroopInfo.MaxLevel);
            strFinal = STR.Get("UI25400", strTypeName, strTroopLvRangeTag, strChat);
            // Appends the troop identity after a '|' separator; for TroopId 42 and TroopType 3 the
            // message ends in "|42,3".
            strFinal += "|" + Info.mySelfTroopInfo.TroopId + "," + Info.mySelfTroopInfo.TroopType;
            CommonFun.SendChatMsg(strFinal, Info.ChatTabType.Team);

            // An open PageOwnTeamDetal is told through SetChatTime that a message went out.
            if (PageOwnTeamDetal.obj != null)
            {
                PageOwnTeamDetal.obj.SetChatTime();
            }
        }
        else
        {
            PageMgr.AddSystemMessage(STR.Get("UI25340"), string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Returns true only when the entry whose AccountId equals the logged-in account has IsCaption
    /// set. A null troop, an empty member list or no matching entry gives false.
    /// </summary>
    private bool CheckSelIsLeader(TroopInfo teamInfo)
    { 
        bool bLegal = false;
        if(teamInfo!=null)
        {
            foreach(TroopMemberInfo member in teamInfo.list)
            {
                if(member.AccountId == Info.jAccountInfo.m_nAccountUID)
                {
                    if(member.IsCaption == true)
                    {
                        bLegal = true;
                        break;
                    }
                }
            }
        }
        else
        {
            bLegal = false;
        }
        return bLegal;
    }

    private void OnClose()
    {
    }

    public override void UpdateFocus()
    {
        base.UpdateFocus();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    private void OnEnable()
    {
        obj = this;
    }

}
