/*
 * Runs the guild workshop page, which shows the workshop level, a scroll list of the guild's owned
 * skills that the workshop level allows, and a preview of the next skill to unlock. It also guards
 * the level-up popup. Awake finds the child widgets by path through Smart, then sets up the frame
 * and the level-up button. Start fills the list, the level text, the preview and the money bar.
 * While the page is enabled, the static obj points at it, so other code can call the public
 * Refresh methods. A level-up request goes through ExcuteCommand, which checks the limits before
 * it opens PageGuildLevelup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using FastBuf;
using ContainerSys;
using UtilSys;

public class PageGuildBlackSmith : PageTiny {
    //공방 페이지
    static public PageGuildBlackSmith obj;

    RectTransform trScrollRect;

    TextFit txtLv;

    /// <summary>
    /// Preview widget for the next skill to unlock; only _set_next_open_skill fills it.
    /// </summary>
    GuildSkillElt curSkill;

    Button m_btnLvUp;
    Text m_txtBtnLvUp;

    Text m_txtNextOpenTitleTag;
    Text m_txtLvUpSkillTag;

    /// <summary>
    /// The Yes button carries the command text "guild_skill_select," plus the index, so the skill
    /// index travels as a string. The No button has no command.
    /// </summary>
    static public void MsgBoxChangeSkill(byte skill_idx)
    {
        PageMsgBox p = PageMgr.AddMsgBox();
        p.SetTitle("UI0116");
        p.SetText(STR.Get("UI0296"));
        p.SetBtnYes(STR.Get("UI0004"), "guild_skill_select," + skill_idx);
        p.SetBtnNo(STR.Get("UI0005"), null);
    }

    public override void ExcuteCommand(string cmd)
    {
        switch (cmd) 
        {
            // The checks run in a fixed order: the maximum workshop level, then the guild level,
            // then master rank. The workshop level must be strictly below the guild level; for
            // example, guild 5 with workshop 5 is refused with UI0294. A voice chairman can press
            // the button but gets UI0852 here, so only a master reaches the popup.
            case "bs_level_up":
                if (ConfigMgrHelper.isGuildMaxLevel(Info.myGuild.blacksmithLv))
                {
                    PageMsgBox p1 = PageMgr.AddMsgBox();
                    p1.SetConfirm(STR.Get("UI0291") + "\n" + STR.Get("UI0293"), null, false);
                    return;
                }

                if (Info.myGuild.guildLv <= Info.myGuild.blacksmithLv)
                {
                    PageMsgBox p2 = PageMgr.AddMsgBox();
                    p2.SetConfirm(STR.Get("UI0294"), null, false);
                    return;
                }

                if (Info.myGuild.isMaster == false)
                {
                    PageMsgBox p3 = PageMgr.AddMsgBox();
                    p3.SetConfirm(STR.Get("UI0852"), null, false);
                    return;
                }

                PageGuildLevelup page = PageMgr.Add("PopupGuildLevelUp").GetComponent<PageGuildLevelup>();
                page.SetInfo(PageGuildLevelup.EBuildType.BlackSmith);
                break;
            case "bs_help":
                PageMgr.AddHelp(EHelpType.eGuildBlackSmith);
                break;

        }

        // Every command reaches the base handler afterwards, including bs_level_up and bs_help.
        // The refusal branches above return early and skip it.
        base.ExcuteCommand(cmd);
    }

    /// <summary>
    /// Rebuilds all three parts of the page. RefreshNextOpenSkill and RefreshSkillList let callers
    /// rebuild just one part.
    /// </summary>
    public void RefreshBlackSmithInfo()
    {
        _refresh_skill_list();
        _refresh_info();
        RefreshNextOpenSkill();
    }

    public void RefreshNextOpenSkill()
    {
        _set_next_open_skill();
    }


    public void RefreshSkillList()
    {
        _refresh_skill_list();
    }


    protected override void Awake()
    {
        base.Awake();

        // The IN and OUT calls are paired. The widgets found between them come from the
        // obj_board/obj_skill_info and obj_board/obj_skill_detail_info groups, and the final two
        // OUT calls close the remaining pairs.
        Smart.BeginSearch(this);
        Smart.IN("obj_board");
        Smart.IN("obj_skill_info");

        m_btnLvUp = Smart.CHILD<Button>("obj_skillup_info/btn_levelup/obj_comon_btn");
        m_txtBtnLvUp = Smart.CHILD<Text>("obj_skillup_info/btn_levelup/obj_comon_btn/txt_btn");

        trScrollRect = Smart.CHILD<RectTransform>("scrollrect_group/obj_scrollrect");

        Smart.OUT();
        Smart.IN("obj_skill_detail_info");

        txtLv = Smart.CHILD<TextFit>("obj_title/txt_lv");
        curSkill = Smart.CHILD<GuildSkillElt>("obj_guild_next_open_skill/obj_next_open_skill");
        m_txtNextOpenTitleTag = Smart.CHILD<Text>("obj_guild_next_open_skill/txt_guild_next_open_skill");
        m_txtLvUpSkillTag = Smart.CHILD<Text>("txt_desc_1");

        Smart.OUT();
        Smart.OUT();

        // InitEvent uses m_btnLvUp, so it must run after the lookups above.
        InitData();
        InitEvent();
    }

    void InitData()
    {
        SetCommonFrameInfo(STR.Get("UI0264"), "Dynamic_MainBg_Guild", delegate()
        {
            OnClickBtnHelp();
        }, true, true);
    }

    void InitEvent()
    {
        m_btnLvUp.onClick.AddListener(delegate
        {
            OnClickBtnLvUp();
        });
    }

    // 이벤트.
    void OnClickBtnHelp()
    {
        ExcuteCommand("bs_help");
    }

    void OnClickBtnLvUp()
    {
        // Starts only for a master or voice chairman; Start hides the button from everyone else.
        if(Info.myGuild.isMaster || Info.myGuild.isVoiceChairman)
            ExcuteCommand("bs_level_up");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (obj == this)
            obj = null;
    }

	protected override void Start()
	{
		base.Start();

        // The button's visibility is decided once here and is not updated if the member's rank
        // changes later.
        m_btnLvUp.gameObject.SetActive(Info.myGuild.isMaster || Info.myGuild.isVoiceChairman);
        _refresh_skill_list();
        _refresh_info();
        
        _set_next_open_skill();

        _setMoneyInfo();
	}

    void _setMoneyInfo()
    {
        pageFrameController.FreshAllMoneyInfo(true);
    }

    void _refresh_info()
    {
        // The level text is left unchanged unless a PageGuildInfo instance is registered.
        if (null == PageGuildInfo.obj) return;

        txtLv.SetText(STR.Get("UI0267", Info.myGuild.blacksmithLv.ToString()));
    }

    void _refresh_skill_list()
    {
        // Unity's Destroy takes effect after the current frame, so childCount and the indices stay
        // stable during this loop. The old rows still exist as children while the new rows are
        // added below.
        for (int i = 0; i < trScrollRect.childCount; ++i)
        {
            if (trScrollRect.GetChild(i) != null)
                Destroy(trScrollRect.GetChild(i).gameObject);
        }

        // With no skill indices, the method returns before resizing, so the content keeps its
        // previous height.
        if (Info.myGuild.skillIdxs.Count <= 0) return;

        int n = 0;
        float fLastY = 0;
        
        foreach(byte idx in Info.myGuild.skillIdxs) 
        {
            byte lv = Info.myGuild.GetGuildSkillLv(idx);

            if (lv <= 0) continue; // 0 레벨은 보유 안한 것으로 본다.

            // A skill with no config entry is skipped, just like one above the workshop level.
            GuildSkill_config bc = ConfigMgrHelper.GetGuildSkillConfigInfo(idx);
            if(null == bc || bc.ReqLevel > Info.myGuild.blacksmithLv) // 레벨에 맞지 않아도 출력 안함
                continue;
            
            GameObject obj = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GuildSkillElt"));
            obj.name = "GuildSkillElt_" + n;

            RectTransform objRt = (RectTransform)obj.transform;
            objRt.SetParent(trScrollRect);
            UtilSys.JUtil.InitTransform(objRt);
            objRt.anchorMin = new Vector2(0,1);
            objRt.anchorMax = new Vector2(0,1);
            // Rows are anchored to the top-left and placed at -(height+10)*n - 5. With a row
            // height of 100, rows 0, 1 and 2 sit at -5, -115 and -225. Skipped skills do not
            // advance n, so there are no gaps.
            objRt.anchoredPosition = new Vector2(0, -(objRt.rect.height + 10) * n - 5);

            GuildSkillData skillData = new GuildSkillData();
            skillData.id = idx;
            skillData.lv = lv;

            GuildSkillElt refGuildSkillElt = obj.GetComponent<GuildSkillElt>();
            refGuildSkillElt.SetGuildSkill(skillData, false, true);

            // For the third row above, this gives -225-100-5 = -330, so the content becomes 330
            // tall. If every skill is skipped, it stays 0 and the height becomes 0.
            fLastY = objRt.anchoredPosition.y - objRt.rect.height - 5;

            ++n;
        }

        trScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fLastY);
    }

    /// <summary>
    /// Picks the first config, in list order, whose ReqLevel equals the workshop level plus one; at
    /// workshop level 3 it looks for ReqLevel 4. If none matches, it shows the config with the
    /// highest ReqLevel under a different title.
    /// </summary>
    void _set_next_open_skill()
    {
        GuildSkillData skillData = new GuildSkillData();

        int curLv = Info.myGuild.blacksmithLv;
        ArrayList list = ConfigMgr.getInstance().getList<GuildSkill_config>();

        GuildSkill_config nextOpenSkillConfig = null;

        foreach (GuildSkill_config config in list)
        {
            //현재 공방 레벨 + 1 레벨에서 오픈되는 스킬을 찾는다.
            if (config.ReqLevel == curLv + 1)
            {
                nextOpenSkillConfig = config;
                break;
            }
        }

		if (nextOpenSkillConfig != null)
		{
			 // The preview always shows the skill at level 1. The config Index is narrowed to byte
			 // to fit GuildSkillData.id.
			 skillData.id = (byte)nextOpenSkillConfig.Index;
			 skillData.lv = 1;

			 curSkill.SetGuildSkill(skillData, false, false);

			 m_txtNextOpenTitleTag.text = STR.Get("UI24318");
		}
		else
		{
			int maxGuildConfigLevel = 0;
			GuildSkill_config maxReqLevelConfig = null;

			foreach (GuildSkill_config config in list)
			{
				// The comparison is strict, so the first config reaching the highest ReqLevel
				// wins. An empty list leaves maxReqLevelConfig null.
				if(config.ReqLevel > maxGuildConfigLevel)
				{
					maxGuildConfigLevel = config.ReqLevel;
					maxReqLevelConfig = config;
				}
			}

			// The preview uses the first config that has that ReqLevel. If nothing is found, curSkill
			// keeps whatever it showed before.
			GuildSkill_config maxOpenSkillConfig = maxReqLevelConfig;

			if(maxOpenSkillConfig != null)
			{
				skillData.id = (byte)maxOpenSkillConfig.Index;
				skillData.lv = 1;

				curSkill.SetGuildSkill(skillData, false, false);
			}

			m_txtNextOpenTitleTag.text = STR.Get("UI25319");
		}

        m_txtLvUpSkillTag.text = STR.Get("UI0272");
    }

    void OnEnable()
    {
        obj = this;
    }

}
