/*
 * Runs the labyrinth page. Awake finds its widgets with a nested Smart search, sets localized
 * labels and hooks the buttons. RefreshBossTypeInfo is the main refresh: it creates or reuses the
 * labyrinth items, marks the one matching ConfigMgrHelper.nCurSelLabytype, loads the last fought
 * difficulty, and fills rewards, dungeon text and stars. Selection state lives in static
 * ConfigMgrHelper fields that popups share; OnClickBtnStartBattle reads them, checks open level
 * and Gogi, and sends the start request. The static obj tracks the active instance so OnEnable
 * requests server data only when the instance changes.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using JDict;
using System;
using System.Collections.Generic;
using FastBuf;
using FenviDex;

public class PageLabyrinthOfNew : PageTiny
{
	/// <summary>
	/// One-shot flag: RefreshBossTypeInfo clears it before opening the hard-type popup, so the jump
	/// happens at most once per setting.
	/// </summary>
	public static bool IsSkipToSelectedUi = false;

	private Button m_btnHelp;
	private Text m_txtBtnHelp;

	private List<DynamicSlot> slotRewardList = new List<DynamicSlot>();

	public int m_nCurSelectedType = 0;

	private GridLayoutGroup m_gridScrollRect = null;

	public int m_nCurSelectedDiff = 1;

    private List<LabyrithItem> LabyrithItmeList = new List<LabyrithItem>();
	/// <summary>
	/// Number of list items SetLabyrithListInfo creates or refreshes.
	/// </summary>
	private int m_nLabyrithCount = 3;

	private Button m_btnStartBattle;
	private Button m_btnHardTypeSelect;
	private Text m_txtBtnHardTypeSelect;
	private Text m_txtBtnStartBattle;

	private Text m_txtSweepTicketTitle;
	private Text m_txtSweepTicket;
    private Text m_txtTimeOpen;
	private Text m_txtHardType;
    private Text m_txtDuntipsTitle;
    private Text m_txtRecommondBattleTitle;
    private Text m_txtRecommondBattle;
    private Text m_txtLeftcountTitle;
    private Text m_txtLeftcount;
    private Text m_txtRewardBattleTitle;

	private Transform m_objTartinfo;
    private List<GameObject> starList = new List<GameObject>();
	/// <summary>
	/// Number of star objects SetStarInfo keeps under m_objTartinfo.
	/// </summary>
	private int m_nStarMaxCnt = 3;


	/// <summary>
	/// Points to the instance last enabled; OnEnable and OnDestroy maintain it.
	/// </summary>
	static public PageLabyrinthOfNew obj = null;

	private Text m_txtBattleTips;
	protected override void Awake()
	{
		base.Awake();

		SetCommonFrameInfo(STR.Get("UI0011"), "Dynamic_MainBg_Fight", null);

		// The two IN calls descend into obj_board, then obj_new, so the paths below are relative
		// to obj_new; the two OUT calls climb back.
		Smart.BeginSearch(this);
			Smart.IN("obj_board");

			Smart.IN("obj_new");

            m_gridScrollRect = Smart.CHILD<GridLayoutGroup>("obj_left/scrollrect_group/obj_scrollrect");

            m_txtSweepTicketTitle = Smart.CHILD<Text>("obj_right/obj_sweepinfo/txt_sweep_ticket_title");
            m_txtSweepTicket = Smart.CHILD<Text>("obj_right/obj_sweepinfo/txt_sweep_ticket_title/txt_sweep_ticket");


			m_btnHardTypeSelect = Smart.CHILD<Button>("obj_right/btn_select_hardtype/obj_comon_btn");
			m_txtBtnHardTypeSelect = Smart.CHILD<Text>("obj_right/btn_select_hardtype/obj_comon_btn/txt_btn");
			m_btnStartBattle = Smart.CHILD<Button>("obj_right/btn_start_battle/obj_comon_btn");
			m_txtBtnStartBattle = Smart.CHILD<Text>("obj_right/btn_start_battle/obj_comon_btn/txt_btn");

			Smart.CHILD<Button>("obj_right/btn_start_battle/obj_select_hero").onClick.AddListener(()=>{SelectHero();});

            m_btnHelp = Smart.CHILD<Button>("obj_right/obj_btnhelp/obj_common_small_btn");
            m_txtBtnHelp = Smart.CHILD<Text>("obj_right/obj_btnhelp/obj_common_small_btn/txt_btn");

            m_txtTimeOpen = Smart.CHILD<Text>("obj_right/obj_hardtype/obj_tipsinfo/txt_time_open");
			m_txtHardType = Smart.CHILD<Text>("obj_right/obj_hardtype/obj_curhardtype/txt_hardtype");
			m_objTartinfo = Smart.CHILD<Transform>("obj_right/obj_hardtype/obj_curhardtype/obj_startinfo");

			m_txtBattleTips = Smart.CHILD<Text>("obj_right/obj_sweepinfo/txt_battle_tips");

			m_txtDuntipsTitle = Smart.CHILD<Text>("obj_right/obj_hardtype/txt_duntips_title");
			m_txtRecommondBattleTitle = Smart.CHILD<Text>("obj_right/obj_hardtype/txt_recommond_battle_title");
			m_txtRecommondBattle = Smart.CHILD<Text>("obj_right/obj_hardtype/txt_recommond_battle_title/txt_recommond_battle");
			m_txtLeftcountTitle = Smart.CHILD<Text>("obj_right/obj_hardtype/txt_leftcount_title");
			m_txtLeftcount = Smart.CHILD<Text>("obj_right/obj_hardtype/txt_leftcount_title/txt_leftcount_battle");
			m_txtRewardBattleTitle = Smart.CHILD<Text>("obj_right/obj_hardtype/txt_reward_battle_title");
			
			// Slots 1 to 4 are optional: missing ones are skipped, so slotRewardList may hold
			// fewer than four, and each starts hidden until SetCurSelBossTypeInfo fills it.
			for(int i = 1; i <= 4; ++i)
			{
				DynamicSlot singleSlotReward = Smart.CHILD<DynamicSlot>("obj_right/obj_hardtype/txt_reward_battle_title/Slot_Reward_" + i);
				if(singleSlotReward != null)
				{
					slotRewardList.Add(singleSlotReward);
					singleSlotReward.gameObject.SetActive(false);
				}
			}

		Smart.OUT();
		Smart.OUT();

		// Both calls use the references cached above, so they must follow the lookups.
		InitEvent ();

		InitData();
	}

	public void InitData()
	{

        m_txtBtnHelp.text = STR.Get("UI21348");
		m_txtBtnHardTypeSelect.text = STR.Get("UI21422");
		m_txtBtnStartBattle.text =  STR.Get("UI21861");

		m_txtSweepTicketTitle.text = STR.Get("UI21488");

		m_txtBattleTips.text = STR.Get("UI21489");

		m_txtDuntipsTitle.text = STR.Get("UI21509");
		m_txtRecommondBattleTitle.text = STR.Get("UI21521");
		m_txtLeftcountTitle.text = STR.Get("UI21831");
		m_txtRewardBattleTitle.text = STR.Get("UI21522");

	}

	private void InitEvent()
	{
		m_btnHelp.onClick.AddListener(()=>{OnClickHelp();});
		
		// The start button is wired to the hard-type popup handler, so a click opens that popup.
		m_btnStartBattle.onClick.AddListener(()=>{OnClickBtnHardTypeSelect();});
	}


    public void OnClickBtnHardTypeSelect()
    {
		// The page's m_nCurSelectedType is copied into Info after the popup is added.
		PageHardTypeSelect selectUi = (PageHardTypeSelect)PageMgr.Add("PopupHardTypeSelect");
		Info.m_nCurSelectedType = m_nCurSelectedType;
    }
	private void SelectHero()
	{
		
		PageMgr.Add("PopupUnitInfo");
	}

    public void OnClickBtnStartBattle()
    {
        LabyrinthData info = ConfigMgrHelper.GetClientLabyrinthData(ConfigMgrHelper.nCurSelLabytype);
		string strTips = string.Empty;
		bool bShowTips = false;
		// An open-level result of -1 stops the start with a tip. Otherwise the account's Gogi is
		// compared with the selected dungeon's Gogi, and a missing dungeon config skips that
		// check.
		int nOpenLvLimmit = ConfigMgrHelper.GetLabyrintyOpenMinReqLvByLabyType(ConfigMgrHelper.nCurSelLabytype);
		if (nOpenLvLimmit == (-1))
		{
			strTips = STR.Get("UI21672");
			bShowTips = true;
		}
		else
		{
            int nCurDunId = ConfigMgrHelper.GetDunIdByLabyrithTypeAndDiff(info.CurSelFightType, ConfigMgrHelper.newCurSeletDiff);
			Dungeon_config curDunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(nCurDunId);
			if (curDunConfig != null)
			{
				if (Info.jAccountInfo.m_sGogi < curDunConfig.Gogi)
				{
					strTips = STR.Get("UI24191");
					bShowTips = true;
				}
			}
		}
		if (bShowTips)
		{
			PageMgr.AddSystemMessage(strTips);
			return;
		}

        //首先根据选择的类型和难度找到对应的副本ID
        ConfigMgrHelper.CurSelectedRealDunID = (short)ConfigMgrHelper.GetDunIdByLabyrithTypeAndDiff(ConfigMgrHelper.nCurSelLabytype, ConfigMgrHelper.GetClientLabyrinthData(ConfigMgrHelper.nCurSelLabytype).CurSelFightDiff > 0 ? ConfigMgrHelper.GetClientLabyrinthData(ConfigMgrHelper.nCurSelLabytype).CurSelFightDiff : 1);
        // The dungeon ID stored here is resolved from nCurSelLabytype and CurSelFightDiff, which
        // falls back to 1 when not positive.
        Info.curSelectedDunID = ConfigMgrHelper.CurSelectedRealDunID;
        
        Info.curPartyType = PartyType.Labyrinth;
        //分类型
        ConfigMgrHelper.newLastLabType = info.CurSelFightType;

        // Records the selected difficulty and type under two push-message keys before the request
        // is sent.
        PushMgr.SetTDMsg(info.CurSelFightDiff, "BattleAboutLabyrinthMax");
        PushMgr.SetTDMsg(info.CurSelFightType, "BattleAboutLabyrinth");
        GameDebug.Log("22 Labyrinth >>>>>>>> newLastLabType <color=#ffff00>" + ConfigMgrHelper.newLastLabType + "</color>  newCurSeletDiff <color=#ffff00>" + ConfigMgrHelper.newCurSeletDiff + "</color>");
        // Sends newLastLabType, just copied from info.CurSelFightType, with newCurSeletDiff and
        // the unit IDs Info returns for battle.
        JNetClient.Obj.StartBattleAboutLabyrinth_C2S(ConfigMgrHelper.newLastLabType, ConfigMgrHelper.newCurSeletDiff, Info.GetUnitIdsToBattle());
    }

    private void OnClickHelp()
    {
        Info.byHelpContent = 2;
        PageMgr.Add("PopupHelp");
    }

	public void SetLabyrithListInfo()
	{
        // Items are created lazily. An index past the list count instantiates the prefab, parents
        // it to the grid and names it with a 1-based suffix. An existing item is only refreshed.
        // Repeated calls therefore reuse the same items instead of adding more.
        for (int i = 0; i < m_nLabyrithCount; i++)
        {
            if (i >= LabyrithItmeList.Count)
            {
                GameObject goLabyrith = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_labyrith_item"));
                if (null != goLabyrith)
                {
                    goLabyrith.name = "obj_labyrith_item" + (i + 1);
                    RectTransform rectItem = (RectTransform)goLabyrith.transform;
                    rectItem.SetParent(this.m_gridScrollRect.transform);
                    UtilSys.JUtil.InitTransform(rectItem);
                    // The parent is a GridLayoutGroup, which drives child positions, so this
                    // anchored position is overridden by the layout.
                    rectItem.anchoredPosition = new Vector2(200, 400);
                    LabyrithItem itemLabyrith = goLabyrith.GetComponent<LabyrithItem>();
                    if (null != itemLabyrith)
                    {
                        itemLabyrith.SetLabyrithItemInfo(i);
                        LabyrithItmeList.Add((itemLabyrith));
                    }
                }
            }
            else
            {
                LabyrithItem itemLabyrith = LabyrithItmeList[i];
                if (null != itemLabyrith)
                {
                    itemLabyrith.SetLabyrithItemInfo(i);
                }
            }

        }

	}

    void SetStarInfo(int starNum = 3)
    {
        // Builds stars with the same lazy pattern as the list items, up to m_nStarMaxCnt.
        for (int i = 0; i < m_nStarMaxCnt; i++)
        {
            if (i >= starList.Count)
            {
                
                GameObject goStar = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_labyrith_star_item"));
                if (null != goStar)
                {

                    RectTransform rectItem = (RectTransform)goStar.transform;
                    rectItem.SetParent(this.m_objTartinfo.transform);
                    UtilSys.JUtil.InitTransform(rectItem);
                    rectItem.anchoredPosition = new Vector2(200, 400);
                    starList.Add(goStar);
                }
            }
          
        }

        // Every star stays active, and only its normal image varies. Example: starNum 2 shows the
        // normal image on stars 0 and 1 and hides it on star 2.
        for (int i = 0; i < starList.Count; i++)
        {
            GameObject goStar = starList[i];
            goStar.gameObject.SetActive(true);
            GameObject normalImg = goStar.transform.FindChild("img_star_normal").gameObject;
            normalImg.SetActive(i < starNum);
        }
    }

	public void RefreshBossTypeInfo()
	{
		SetLabyrithListInfo();
		foreach (LabyrithItem item in LabyrithItmeList)
        {
            int nType = item.m_nCurItemType;
            // Only items whose type equals the global selection are marked selected; all others
            // are cleared, so a stale selection never lingers.
            if (nType == ConfigMgrHelper.nCurSelLabytype)
            {
                item.SetItemSelected(true);
            }
            else
            {
                item.SetItemSelected(false);
            }
        }
        //更新，选中类型的的难度
        LabyrinthData info = ConfigMgrHelper.InitCurSelLabyrinthDataByType(ConfigMgrHelper.nCurSelLabytype);
        int nCurDiff = 1;
        if (info != null)
        {
            nCurDiff = info.LastFightDiff;
            ConfigMgrHelper.newCurSeletDiff = nCurDiff > 0 ? nCurDiff : 1;
        }
		SetCurSelBossTypeInfo(ConfigMgrHelper.nCurSelLabytype, nCurDiff);

        LabyrinthData clientData = ConfigMgrHelper.GetCurSelClientDataByType(ConfigMgrHelper.nCurSelLabytype);
		// Fetched again for the stars; when null, the stars keep their previous state.
		LabyrinthData serverData = ConfigMgrHelper.InitCurSelLabyrinthDataByType(ConfigMgrHelper.nCurSelLabytype);
		if (serverData != null)
		{
   
            UnityEngine.Debug.Log("------------------------------------star "+serverData.star);
			SetStarInfo(serverData.star);
		}

        //根据上次选择的类型，自动跟跳转至战前准备界面
        if (IsSkipToSelectedUi)
        {
            IsSkipToSelectedUi = false;
            // Opens the popup only for a remembered type that is not -1 and is below the item
            // count.
            if (ConfigMgrHelper.newLastLabType != -1 && ConfigMgrHelper.newLastLabType < LabyrithItmeList.Count)
            {
				
                PageHardTypeSelect selectUi = (PageHardTypeSelect)PageMgr.Add("PopupHardTypeSelect");
            }
        }
	}


	private void SetCurSelBossTypeInfo(int lbyType, int lbyDiff)
	{
		// Difficulty 0 or below is treated as 1 for the config lookup and the dungeon ID.
		if (lbyDiff <= 0)
		{
			lbyDiff = 1;
		}
		Labyrinth_config labConfig = ConfigMgrHelper.GetLabyrithConfigById(lbyType, lbyDiff);
		if (labConfig != null)
		{
			//now/total
			string strCountInfo = "{0}/{1}";

				int nCurCount = 0;
				int nTotalCount = 0;
				LabyrinthData clientCur = ConfigMgrHelper.GetCurSelClientDataByType(lbyType);
				if (clientCur != null)
				{
					nCurCount =clientCur.HadPass ? 0 : 1;
				}
				nTotalCount = 1;
            
			// Rewards are separated by '_', each holding '|' fields for type, ID and value. Slot n
			// is shown only if reward n exists. With 2 rewards and 4 slots, slots 1 and 2 are
			// filled and slots 3 and 4 are hidden; rewards beyond the slot count are ignored.
			string[] arrRewards = labConfig.Rewards.Split('_');
			int nIndex = 0;
			foreach (DynamicSlot singleSlotReward in slotRewardList)
			{
                bool hasReward = arrRewards.Length > nIndex;
                if (hasReward)
				{
					string[] arrSingleReward =arrRewards[nIndex].Split('|');
					JRewardInfo rewardInfo = new JRewardInfo();
					if (arrSingleReward.Length > 0)
					{
						rewardInfo.m_byRewardType = byte.Parse(arrSingleReward[0]);
						rewardInfo.m_sRewardID = int.Parse(arrSingleReward[1]);
						rewardInfo.m_nRewardValue = int.Parse(arrSingleReward[2]);
					}
					singleSlotReward.SetRewardInfo(rewardInfo);
				}
                singleSlotReward.gameObject.SetActive(hasReward);
				++nIndex;
			}

			strCountInfo = string.Format(strCountInfo, nCurCount, nTotalCount);

			// The dungeon ID uses the global selected type with the clamped difficulty, not the
			// lbyType argument.
			int nCurDunId = ConfigMgrHelper.GetDunIdByLabyrithTypeAndDiff(ConfigMgrHelper.nCurSelLabytype, lbyDiff);
			Dungeon_config curDunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(nCurDunId);
			string strHardType = string.Empty;
			if (curDunConfig != null)
			{
				m_txtRecommondBattle.text = curDunConfig.RecommendAbility.ToString();
				strHardType = STR.Get("UI21490",curDunConfig.DunName);

				// DunName is passed through STR.Get as a key before formatting; the count text
				// shows the dungeon's Gogi value.
				m_txtHardType.text = STR.Get("UI21490", STR.Get(curDunConfig.DunName));

				m_txtLeftcount.text = curDunConfig.Gogi.ToString();
			}


			if (clientCur != null)
			{
				int nOpenLvLimmit = ConfigMgrHelper.GetLabyrintyOpenMinReqLvByLabyType(lbyType);
				if (nOpenLvLimmit == (-1) || Info.accountLv < nOpenLvLimmit)
				{
					m_txtBtnStartBattle.text = STR.Get("UI21861");
				}
				else
				{
					m_txtBtnStartBattle.text = STR.Get("UI21861");
				}
				
			}
		}
	}

    /// <summary>
    /// Concatenates localized names with no separator, covering units and unit pieces, items and
    /// item pieces, and consume items. Other reward types and missing configs add nothing. A null
    /// drop list logs an error and returns an empty string.
    /// </summary>
    private string GetRewardNames(int sRandomBoxID)
    {
        string names = string.Empty;

        List<KeyValuePair<ERandomBoxRewardType, int>> items = ConfigMgrHelper.GetDropItems(sRandomBoxID);
        if (items == null)
        {
            GameDebug.LogError("Invalid RandomBoxID: " + sRandomBoxID);
            return names;
        }

        foreach (KeyValuePair<ERandomBoxRewardType, int> reward in items)
        {
            switch (reward.Key)
            {
                case ERandomBoxRewardType.eUnit:
                case ERandomBoxRewardType.eUnitPiece:
                    {
                        Unit_config unitConfig = ConfigMgr.getInstance().getByEntry<Unit_config>(reward.Value);

                        if (unitConfig != null)
                        {
                            names += STR.Get(unitConfig.Name);
                        }

                        break;
                    }
                case ERandomBoxRewardType.eItem:
                case ERandomBoxRewardType.eItemPiece:
                    {
                        Item_config itemConfig = ConfigMgr.getInstance().getByEntry<Item_config>(reward.Value);

                        if (itemConfig != null)
                        {
                            names += STR.Get(itemConfig.Name);
                        }

                        break;
                    }
                case ERandomBoxRewardType.eConsumeItem:
                    {
                        ConsumeItem_config consumeItemConfig = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(reward.Value);

                        if (consumeItemConfig != null)
                        {
                            names += STR.Get(consumeItemConfig.Name);
                        }

                        break;
                    }
            }
        }

        return names;
    }

	/// <summary>
	/// Types 1, 2 and 3 map to their own strings; any other value returns an empty string.
	/// </summary>
	private string GetLimmitStrByNoticeType(int type)
	{
		string limmit = string.Empty;
		switch (type)
		{
			case 1:
				{
					limmit = STR.Get("UI0506");
				}
				break;
			case 2:
				{
					limmit = STR.Get("UI0507");
				}
				break;
			case 3:
				{
					limmit = STR.Get("UI0508");
				}
				break;
			default:
				break;
		}
		return limmit;
	}


	public string GetOpenTimeStr(int lbyType)
	{
		string strTemp = string.Empty;
		// Only the OpenTime of the first non-null config of the type is used.
		List<Labyrinth_config> labList  = ConfigMgrHelper.GetAllLabyrithByType(lbyType);
		string openTimeStr = string.Empty;
		foreach(Labyrinth_config SingleLab in labList)
		{
			if (SingleLab != null)
			{
				openTimeStr = SingleLab.OpenTime;
				break;
			}
		}
		// Each '|' entry is converted to an integer, then turned into text by
		// ChangeIndexToStringEx. The entries are joined with "、" and placed in the UI21426 format;
		// e.g. "1|3" gives two converted entries joined by one separator.
		string[] arrOpenTime = openTimeStr.Split('|');
		for(int i = 0;i<(arrOpenTime.Length);++i)
		{
			if (string.IsNullOrEmpty(strTemp))
			{
				strTemp += ConfigMgrHelper.ChangeIndexToStringEx(Convert.ToInt32(arrOpenTime[i]));
			}
			else
			{
				strTemp += ("、" + ConfigMgrHelper.ChangeIndexToStringEx(Convert.ToInt32(arrOpenTime[i])));
			}
		}
		strTemp = STR.Get("UI21426", strTemp);
		return strTemp;
	}

	void OnEnable()
	{
		// A first enable, or an enable on a different instance, requests labyrinth data;
		// re-enabling the same instance does not.
		if(obj != this)
		{
			JNetClient.Obj.GetLabyrinthData_C2S();
		}
		obj = this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		// Clears the static reference only if no other instance has replaced it.
		if (obj == this)
			obj = null;
	}
}
