/*
 * Shows a guild building's current and next level, its next-level effects and the point cost. The
 * building is one of three types chosen by SetInfo. SetInfo stores the type and the cost in fields
 * that ExcuteCommand reads later, so it must run before the level-up button is pressed. On
 * "guild_levelup" the cost is compared with the guild's points; if there are enough, the request
 * for the stored type is sent, and the command then also goes to the base handler. The guild
 * donation point balance is refreshed on Start and on each OnEnable.
 */
using FastBuf;
using System.Collections.Generic;
using ContainerSys;
using UnityEngine;
using UnityEngine.UI;
using FenviDex;
using JClass;

public class PageGuildLevelup : PageTiny
{
	public static PageGuildLevelup obj;
	/// <summary>
	/// Selects which icons, which level field, which cost lookup and which effect lines SetInfo
	/// uses.
	/// </summary>
	public enum EBuildType
	{
		Lobby,
		BlackSmith,
		Shop,
	}

	private Image m_imgAfterIcon;
	private Image m_imgBeforeIcon;
	private Text m_txtAfterLv;
	private Text m_txtBeforeLv;
	private Text m_txtNeedPoint;
	private Button m_btnCommon;
	private Text m_txtLvEffect;
	private Text m_txtNeedTip;
	private Image m_imgMoney;
	private Text m_txtNeedvalue;
	private Text m_txtNeedFree;
	private Text m_txtLveffect_1;
	private Text m_txtLveffect_2;
	private MoneyInfo m_ownGuildDonateMoneyInfo;

	private CommonFrameMini m_commonFrameMini;
	private EBuildType m_type;
	/// <summary>
	/// Point cost of the next level, filled by SetInfo. It drives both the affordability check and
	/// whether the cost or the free label is shown.
	/// </summary>
	private int nNeedPoint;

	override public void ExcuteCommand(string cmd)
	{
		if (cmd == "guild_levelup")
		{
			// With too few points a message is shown and the method returns before the base
			// handler runs.
			if (Info.myGuild.guildPt < nNeedPoint)
			{
				PageMgr.AddSystemMessage("UI1231");
				return;
			}
			// Only Lobby and BlackSmith send a level-up request here.
			switch (m_type)
			{
				case EBuildType.Lobby:
					JNetClient.Obj.GuildLvUp_REQ();
					break;
				case EBuildType.BlackSmith:
					JNetClient.Obj.GuildGongbangLvUp_REQ();
					break;
			}
		}

		base.ExcuteCommand (cmd);
	}

	public void SetInfo(EBuildType type)
	{
		m_type = type;
		string strBeforeIcon = string.Empty;
		string strAfterIcon = string.Empty;
		byte byLv = 0;
		string strName = string.Empty;

		switch (m_type)
		{
			case EBuildType.Lobby:
				m_commonFrameMini.SetFrameTitle(STR.Get("UI0242"), this, true);
				strBeforeIcon = ConfigMgrHelper.GetGuildMark(Info.myGuild.guildLv);
				// Lobby icons are the guild marks for the current level and for the level after
				// it.
				strAfterIcon = ConfigMgrHelper.GetGuildMark((byte)(Info.myGuild.guildLv + 1));
				byLv = Info.myGuild.guildLv;
				// The cost is looked up by the current level, not the next one.
				nNeedPoint = ConfigMgrHelper.GetGuildLvUpPoint(Info.myGuild.guildLv);
				GuildLv_config nextGuildLvConfig = ConfigMgrHelper.GetGuildInfoByLv((byte)(byLv + 1));
				// When no config exists for the next level, the effect labels keep their previous
				// text and visibility.
				if (nextGuildLvConfig != null)
				{
					strName = STR.Get("UI0289", nextGuildLvConfig.UserMaxCnt.ToString());
					m_txtLveffect_1.text = strName;
					m_txtLveffect_1.gameObject.SetActive(true);
					m_txtLveffect_2.gameObject.SetActive(false);
				}
				break;
			case EBuildType.BlackSmith:
				m_commonFrameMini.SetFrameTitle(STR.Get("UI0285"), this, true);
				strBeforeIcon = "IconGreatMaze";
				strAfterIcon = "IconGreatMaze";
				byLv = Info.myGuild.blacksmithLv;
				nNeedPoint = ConfigMgrHelper.GetGongbangLvUpPoint(Info.myGuild.blacksmithLv);
				// The second effect line appears only when the next level has a config and at
				// least one skill index.
				GuildLv_config nextBlacksmithLvConfig = ConfigMgrHelper.GetGuildInfoByLv((byte)(byLv + 1));
				List<int> nextSkillIndexList = ConfigMgrHelper.GetSkillIndexListByCurGuildLv((byte)(byLv + 1));
				if (nextBlacksmithLvConfig != null && nextSkillIndexList.Count > 0)
				{
					m_txtLveffect_2.gameObject.SetActive(true);
				}
				else
				{
					m_txtLveffect_2.gameObject.SetActive(false);
				}
				m_txtLveffect_1.text = STR.Get("UI0292");
				m_txtLveffect_2.text = STR.Get("UI0290");
				m_txtLveffect_1.gameObject.SetActive(true);
				break;
			case EBuildType.Shop:
				m_commonFrameMini.SetFrameTitle(STR.Get("UI0285"), this, true);
				strBeforeIcon = "IconShop";
				strAfterIcon = "IconShop";
				byLv = Info.myGuild.shopLv;
				m_txtLveffect_1.gameObject.SetActive(true);
				m_txtLveffect_2.gameObject.SetActive(false);
				break;
		}

		m_txtBeforeLv.text = ConfigMgrHelper.GetLvStr(byLv);
		TexContainer.single.SetSprite(strBeforeIcon, m_imgBeforeIcon);
		m_txtAfterLv.text = ConfigMgrHelper.GetLvStr((byte)(byLv + 1));
		TexContainer.single.SetSprite(strAfterIcon, m_imgAfterIcon);

		// A positive cost shows the cost tip and value; zero or a negative cost shows the free
		// label instead.
		if (nNeedPoint > 0)
		{
			m_txtNeedTip.gameObject.SetActive(true);
			m_txtNeedFree.gameObject.SetActive(false);
		}
		else
		{
			m_txtNeedTip.gameObject.SetActive(false);
			m_txtNeedFree.gameObject.SetActive(true);
		}


		// txt_needtip is looked up twice in Awake, so m_txtNeedPoint and m_txtNeedTip are the same
		// Text and share this text and its visibility.
		m_txtNeedPoint.text = STR.Get("UI0283");
		m_txtNeedvalue.text = nNeedPoint.ToString();
		m_txtNeedFree.text = STR.Get("UI0291");
	}

	protected override void Awake()
	{
		base.Awake();

		ShowConmonFrame(false);
		
		Smart.BeginSearch(this);
		Smart.IN("obj_board");
		m_commonFrameMini = Smart.CHILD<CommonFrameMini>("obj_common_frame_mini");
		m_txtBeforeLv = Smart.CHILD<Text>("img_current_lv/txt_current_lv");
		m_imgBeforeIcon = Smart.CHILD<Image>("img_current_lv");
		m_txtAfterLv = Smart.CHILD<Text>("img_next_lv/txt_next_lv");
		m_imgAfterIcon = Smart.CHILD<Image>("img_next_lv");
		m_txtNeedPoint = Smart.CHILD<Text>("txt_needtip");
		m_btnCommon = Smart.CHILD<Button>("btn_common/obj_comon_btn");
		m_txtLvEffect = Smart.CHILD<Text>("txt_lveffect_title");
		m_txtLvEffect.text = STR.Get("UI0286");
		m_txtNeedTip = Smart.CHILD<Text>("txt_needtip");
		m_imgMoney = Smart.CHILD<Image>("txt_needtip/img_money");
		m_txtNeedvalue = Smart.CHILD<Text>("txt_needtip/txt_needvalue");
		m_txtNeedFree = Smart.CHILD<Text>("txt_needfree");
		m_txtLveffect_1 = Smart.CHILD<Text>("txt_lveffect_1");
		m_txtLveffect_2 = Smart.CHILD<Text>("txt_lveffect_2");
		m_ownGuildDonateMoneyInfo = Smart.CHILD<MoneyInfo>("obj_common_money_owninfo");
		// The only action button; pressing it runs the point check in ExcuteCommand.
		m_btnCommon.onClick.AddListener(() =>
		{
			ExcuteCommand("guild_levelup");
		});
	}

	override protected void Start()
	{
		base.Start();

		SetMoneyInfo();
	}
	void SetMoneyInfo()
	{
		if (m_ownGuildDonateMoneyInfo != null)
		{
			// Shows the guild's donation point balance, the currency that level-ups are checked
			// against.
			m_ownGuildDonateMoneyInfo.SetMoneyInfo(EMoneyType.eGuildDonatePoint, Info.myGuild.m_infoGuild.m_nDonatePoint, STR.Get("UI21562"), -1, -1, -1, false);
		}
	}

	override protected void OnDestroy()
	{
		base.OnDestroy();

		if(obj == this)
			obj = null;
	}

	void OnEnable()
	{
		obj = this;
		// Refreshes the balance each time the page is shown again.
		SetMoneyInfo();
	}
}
