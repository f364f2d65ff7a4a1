/*
 * Shows one guild skill's current level beside a preview of the next level, with the guild points
 * it costs and the points the guild holds. SetSkillInfo feeds _refresh_skill_info, which fills
 * both skill elements and the point texts and shows the level-up button only to the master. A
 * click on that button goes through the skill_lv_up command. The command refuses at max level or
 * when the blacksmith level is not above the skill level, and otherwise asks for confirmation. The
 * confirmation's yes command carries the skill id.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Id and level of a guild skill. It also holds the next-level preview built in
/// _refresh_skill_info.
/// </summary>
public class GuildSkillData
{
    public byte id;
    public byte lv;
}

public class PageGuildSkillInfo : PageTiny
{
    public static PageGuildSkillInfo obj = null;

    private GuildSkillElt m_curSkillElt;

    /// <summary>
    /// Set by _refresh_skill_info to the same object passed to SetSkillInfo. The level-up checks
    /// read it.
    /// </summary>
    public GuildSkillData CurGuildSkilldata;

    private GuildSkillData m_infoSkill;
    /// <summary>
    /// Cost from getSkillLvUpPoint for the current level. Zero or less is treated as no next level.
    /// The value is also shown in the confirm text.
    /// </summary>
    private int m_nextLvNeedPt;
    private GuildSkillElt m_nextSkillElt;
    private Transform m_trLvUpBtn;
    private Text m_txtCurGuildPt;
    private Text m_txtNeedGuildPt;
    private Button m_btnLvUp;
    private Text m_txtBtnLvUp;
    private Text m_txtGuildPointTitle;
    private CommonFrameMini m_commonFrameMini;
    private Text m_txtNeedPtTag;
    private Text m_txtOwnPtTag;

    public override void ExcuteCommand(string cmd)
    {
        switch (cmd)
        {
            case "skill_lv_up":
            {
                if (ConfigMgrHelper.isGuildMaxLevel(CurGuildSkilldata.lv))
                {
                    PageMsgBox m_msgbox = PageMgr.AddMsgBox();
                    m_msgbox.SetConfirm(STR.Get("UI0293"), null,false); //최대 레벨에 도달하였습니다.

                    return;
                }

                // The skill must stay below the blacksmith level. With blacksmith 3, skill level 3
                // is refused and skill level 2 may go up.
                if (Info.myGuild.blacksmithLv <= CurGuildSkilldata.lv)
                {
                    PageMsgBox m_msgbox = PageMgr.AddMsgBox();
                    m_msgbox.SetConfirm(STR.Get("UI0343"), null,false); //대장개 레벨을 먼저 올려주세요.
                    return;
                }
                PageMsgBox msgbox = PageMgr.AddMsgBox();
                msgbox.SetTitle("UI0116"); //확인
                msgbox.SetText(STR.Get("UI0342", m_nextLvNeedPt.ToString())); //%1 길드PT 소모하여 스킬의 레벨를 상승할 수 있습니다. 한번 소모 된 길드PT는 회수되지 않습니다. 그래도 진행할까요?
                // The yes command embeds the skill id after a comma, so id 7 gives
                // "guild_skill_lv_up,7".
                msgbox.SetBtnYes(STR.Get("UI0004"), "guild_skill_lv_up," + CurGuildSkilldata.id.ToString()); //예
                msgbox.SetBtnNo(STR.Get("UI0005"), null); //아니요
            }
                break;
        }
        base.ExcuteCommand(cmd);
    }

    /// <summary>
    /// Refreshes only the current element's in-use display. The preview and the point texts keep
    /// their values.
    /// </summary>
    public void RefreshUseSkill()
    {
        m_curSkillElt.RefreshCurUse();
    }

    public void SetSkillInfo(GuildSkillData infoSkill)
    {
        m_infoSkill = infoSkill;

        _refresh_skill_info(infoSkill);
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        Smart.BeginSearch(this);
        Smart.IN("obj_board");
        {
            m_commonFrameMini = Smart.CHILD< CommonFrameMini>("obj_common_frame_mini");
            m_curSkillElt = Smart.CHILD< GuildSkillElt>("obj_guild_curskill");

            m_nextSkillElt = Smart.CHILD< GuildSkillElt>("obj_guild_nextskill/obj_nextSkillInfo");
            m_trLvUpBtn = Smart.CHILD("obj_guild_nextskill/btn_lvup");
            m_btnLvUp = Smart.CHILD< Button>("obj_guild_nextskill/btn_lvup/obj_common_mid_btn");
            m_txtBtnLvUp = Smart.CHILD< Text>("obj_guild_nextskill/btn_lvup/obj_common_mid_btn/txt_btn");

            m_txtCurGuildPt = Smart.CHILD< Text>("obj_moneyinfo/txtfit_totalguild_pt");
            m_txtGuildPointTitle = Smart.CHILD< Text>("obj_moneyinfo/txtfit_totalguild_pt/txt_guildpoint");

            m_txtNeedGuildPt = Smart.CHILD< Text>("obj_moneyinfo/txtfit_need_pt");
            m_txtNeedPtTag = Smart.CHILD< Text>("obj_moneyinfo/txtfit_need_pt/txt_need_pt");
        }
        Smart.OUT();

        m_commonFrameMini.SetFrameTitle(STR.Get("UI21196"), this, true);
        m_txtNeedPtTag.text = STR.Get("UI25626");

        m_txtBtnLvUp.text = STR.Get("UI0282");
        m_txtGuildPointTitle.text = STR.Get("UI21263");
        // The button goes through ExcuteCommand so that clicks get the same checks as the command.
        m_btnLvUp.onClick.AddListener(() => { OnClickBtnLvUp(); });
    }

    private void OnClickBtnLvUp()
    {
        ExcuteCommand("skill_lv_up");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (obj == this)
            obj = null;
    }

    private void _refresh_skill_info(GuildSkillData infoSkill)
    {
        CurGuildSkilldata = infoSkill;

        m_curSkillElt.SetGuildSkill(CurGuildSkilldata, false, true);

        // The preview starts as a copy of the current skill. Its level is raised only when a cost
        // exists, so at max it shows the same level and the cost text shows UI0291.
        GuildSkillData nextSkillData = new GuildSkillData();
        nextSkillData.id = CurGuildSkilldata.id;
        nextSkillData.lv = CurGuildSkilldata.lv;

        m_nextLvNeedPt = ConfigMgrHelper.getSkillLvUpPoint(CurGuildSkilldata.lv);

        if (m_nextLvNeedPt > 0)
        {
            nextSkillData.lv++;
            m_txtNeedGuildPt.text = m_nextLvNeedPt.ToString();
        }
        else
            m_txtNeedGuildPt.text = STR.Get("UI0291");

        m_nextSkillElt.SetGuildSkill(nextSkillData, true, true);

        // Shows the guild's points as read from Info.myGuild at refresh time. The text is not
        // updated after that.
        m_txtCurGuildPt.text = Info.myGuild.guildPt.ToString();

        // Non-masters see the information without the level-up button.
        m_trLvUpBtn.gameObject.SetActive(Info.myGuild.isMaster);
    }

    private void OnEnable()
    {
        obj = this;
    }
}
