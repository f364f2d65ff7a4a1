/*
 * Builds a guild donation window. On Start it clears the row container, creates one selectable row
 * per GuildDonate_config entry, stacks the rows downward and selects the first. Clicking a row
 * stores that entry's Type in m_byCurType. The donate button goes through
 * ExcuteCommand("guild_donate"), which checks today's donated points against the DailyDonateMax
 * config before sending GuildDonate_REQ with the stored type. InitData refreshes the dragon coin
 * display and the daily counter from Start and from each OnEnable. OnEnable also publishes the
 * instance through the static obj, and OnDestroy clears obj only if it still points at this page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FastBuf;
using UnityEngine;
using UnityEngine.UI;
using ContainerSys;
using FenviDex;
using UtilSys;
using JClass;

public class PageGuildDonate : PageTiny
{
	/// <summary>
	/// Set by each OnEnable and cleared in OnDestroy only while it still refers to this instance,
	/// so a newer page's reference is not wiped.
	/// </summary>
	public static PageGuildDonate obj;
	/// <summary>
	/// Row components in the same order as the config list; OnClickDonateItem treats positions in
	/// this list as row indices.
	/// </summary>
	private List<DonateElt> donateList = new List<DonateElt>();
	/// <summary>
	/// Type of the selected config row, sent with the donation request; SetCurType can also set it
	/// directly.
	/// </summary>
	private byte m_byCurType;
	private ToggleGroup m_tgGroup;

	private Button m_btnClose;
	private Button m_btnDonate;
	private Text m_txtBtnDonate;
	private Button m_btnHelp;

	private ScrollRect m_rectGroup;
	private MoneyInfo m_moneyInfo;
	private Text m_txtDonateEveryDay;

	private CommonFrameMini m_commonFrameMini;
	private Transform m_objDonateGroup;

	public void CallHelpPopup()
	{
		PageMgr.AddHelp(EHelpType.eGuildDonate);
	}

	override public void ExcuteCommand(string cmd)
	{
		if (cmd == "guild_donate")
		{
			// Once today's points reach the cap, a system message is shown and nothing is sent;
			// commands other than guild_donate go to the base handler.
			if (Info.myGuild.todayDonatePt >= (int)(UInt32)ConfigMgrHelper.GetOldStaticConfig("DailyDonateMax"))
			{
				PageMgr.AddSystemMessage("eFRET_GUILD_DONATE_DAILY");
				return;
			}

			JNetClient.Obj.GuildDonate_REQ(m_byCurType);
			return;
		}

		base.ExcuteCommand (cmd);
	}

	public void SetCurType(string typeID)
	{
		// Convert.ToByte throws for text that is not a whole number from 0 to 255.
		m_byCurType = Convert.ToByte(typeID);
	}

	protected override void Awake()
	{
		base.Awake();

		ShowConmonFrame(false);

		Smart.BeginSearch(this);

		m_commonFrameMini = Any.CHILD<CommonFrameMini>(transform, "obj_board/obj_common_frame_mini");

		m_tgGroup = Any.CHILD<ToggleGroup>(transform, "obj_board/obj_donateinfo");

		m_btnDonate = Any.CHILD<Button>(transform, "obj_board/btn_donate/obj_comon_btn");

		m_txtBtnDonate = Any.CHILD<Text>(transform, "obj_board/btn_donate/obj_comon_btn/txt_btn");
		m_txtBtnDonate.text = STR.Get("UI0243");

		m_btnDonate.onClick.AddListener(() =>
		{
			this.OnClickBtnDonate();
		});

		m_rectGroup = Any.CHILD<ScrollRect>(transform, "obj_board/obj_donate_list/rect_donate/");
		m_objDonateGroup = Any.CHILD<Transform>(transform, "obj_board/obj_donate_list/rect_donate/obj_donate_group");

		m_moneyInfo = Any.CHILD<MoneyInfo>(transform, "obj_board/obj_data/obj_common_money_owninfo");
		m_txtDonateEveryDay = Any.CHILD<Text>(transform, "obj_board/obj_data/txt_donate_everyday");

		m_commonFrameMini.SetFrameTitle(STR.Get("UI24006"), this, true);
	}

	protected override void Start()
	{
		base.Start();

		// 초기화
		SetDonateListInfo();
		InitData();
	}

	public void InitData()
	{
		if (m_moneyInfo != null)
		{
			m_moneyInfo.SetMoneyInfo(EMoneyType.eDragonCoin, Info.jAccountInfo.m_nDragonCoin, STR.Get("UI21562"), -1, -1, -1, true);
		}

		if (m_txtDonateEveryDay != null)
		{
			int nMax = (int)(UInt32)ConfigMgrHelper.GetOldStaticConfig("DailyDonateMax");
			string strRes = string.Empty;
			// The text key changes only when points go strictly above the cap; at exactly the cap
			// UI21762 is still used. Both keys get the current points and the cap.
			if (Info.myGuild.todayDonatePt > nMax)
			{
				strRes = "UI25382";
			}
			else
			{
				strRes = "UI21762";
			}
			m_txtDonateEveryDay.text = STR.Get(strRes, Info.myGuild.todayDonatePt.ToString(), ((int)(UInt32)ConfigMgrHelper.GetOldStaticConfig("DailyDonateMax")).ToString());
		}
	}

	private void SetDonateListInfo()
	{
		donateList.Clear();
		// Destroy is deferred to the end of the frame, so childCount does not change during this
		// loop and every old row is queued for removal.
		for (int i = 0; i < m_objDonateGroup.childCount; ++i)
		{
			Transform trDel = m_objDonateGroup.GetChild(i);
			if (trDel != null)
			{
				GameObject.Destroy(trDel.gameObject);
			}
		}
		// InitScrollList
		ArrayList dataList = ConfigMgr.getInstance().getList<GuildDonate_config>();

		float fNewHeight = 0f;
		for(int i=0; i<dataList.Count; i++)
		{
			// The copy gives each click lambda its own index; capturing i directly would leave
			// every lambda with the loop variable's final value.
			int nIndex = i;
			GuildDonate_config donateConfig = (GuildDonate_config)dataList[nIndex];
			GameObject objDonateBtn = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_donate_item"));
			objDonateBtn.name = "obj_donate_item_" + nIndex.ToString();
			RectTransform rectDonate = (RectTransform)objDonateBtn.transform;
			rectDonate.SetParent(m_objDonateGroup);
			rectDonate.InitTransform();
			// Top-center anchors let each row be placed by a negative y offset from the
			// container's top edge.
			rectDonate.anchorMin = new Vector2(0.5f, 1f);
			rectDonate.anchorMax = new Vector2(0.5f, 1f);
			// Rows are spaced by their height plus 11. For 80-unit rows: row 0 at y 0, row 1 at
			// -91, row 2 at -182.
			rectDonate.anchoredPosition = new Vector2(0f, -(rectDonate.rect.height + 11f) * (nIndex));
			DonateElt donateElt = objDonateBtn.GetComponent<DonateElt>();
			donateList.Add(donateElt);
			string strDesc = STR.Get("UI0260", donateConfig.ReqGold.ToString(), donateConfig.DonatePoint.ToString());
			donateElt.SetDonateItemInfo(strDesc);
			Button objBtn = objDonateBtn.GetComponent<Button> ();
			objBtn.onClick.AddListener(() =>
				{
					this.OnClickDonateItem(nIndex, donateConfig);
				});

			// After the loop this is the bottom edge of the last row. With three 80-unit rows it
			// is -182 - 80 = -262, so the container height becomes 262 and the scroll area fits
			// all rows.
			fNewHeight = rectDonate.anchoredPosition.y - rectDonate.rect.height;
		}
		((RectTransform)m_objDonateGroup).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fNewHeight);

		// Selects the first row, so m_byCurType matches a shown row before the player clicks one.
		OnClickDonateItem(0, (GuildDonate_config)dataList[0]);
	}

	void OnClickDonateItem(int idx, GuildDonate_config config)
	{
		for(int i=0; i<donateList.Count; ++i)
		{
			int nIndex = i;
			donateList[nIndex].SetSelectState(nIndex == idx);
		}

		// A null config only updates the highlight and leaves the stored type unchanged.
		if(config != null)
		{
			m_byCurType = (byte)(config.Type);
		}
	}

	void OnClickBtnClose()
	{
		this.ExcuteCommand("close_page");
	}

	void OnClickBtnDonate()
	{
		this.ExcuteCommand("guild_donate");
	}

	void OnClickBtnHelp()
	{
		CallHelpPopup();
	}

	override protected void OnDestroy()
	{
		base.OnDestroy();

		if(obj == this)
			obj = null;
	}

	void OnEnable()
	{
		// Unity calls OnEnable before Start on first activation, so InitData runs here and again
		// from Start.
		obj = this;

		InitData();
	}
}
