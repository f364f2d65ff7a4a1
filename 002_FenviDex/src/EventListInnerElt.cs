/*
 * Renders one event row. SetInfo stores the event config and fills the title and reward slots. It
 * then sets the progress and button texts from the achieved and claimed flags, and finally caches
 * the group, type and step. GetReward sends those cached values in a reward-receipt request unless
 * Info.CheckMoneyMaxAmount returns true for the event's rewards, and RefreshGetReward switches the
 * button to its claimed look. Awake must run before any of these because it finds every text,
 * image and button and the four reward slots by child path.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using FastBuf;
using JDict;
using JClass;

public class EventListInnerElt : MonoBehaviour 
{
    #region Property
    /// <summary>
    /// These three values are copied from the config at the end of SetInfo; until then they keep
    /// the field defaults (GroupID -1, EventType and Step 0).
    /// </summary>
    public byte EventType
    {
        get {
            return byEventType;
        }
        private set {
            byEventType = value;
        }
    }
    public Int16 GroupID
    {
        get {
            return sGroupID;
        }
        private set {
            sGroupID = value;
        }
    }
    public byte Step
    {
        get {
            return byStep;
        }
        private set {
            byStep = value;
        }
    }
    #endregion

    #region funciton
    /// <summary>
    /// The reward check only runs once SetInfo has stored dictEvt; when the check returns true, no
    /// request is sent.
    /// </summary>
    public void GetReward()
    {
        if (null != dictEvt)
        {
            if (Info.CheckMoneyMaxAmount(ConfigMgrHelper.GetEventRewards(dictEvt)))
            {
                return;
            }
        }
        // Sends the IDs cached by SetInfo; the row's UI is not changed here.
        FenviDex.JNetClient.Obj.EventRewardRecipt_REQ(sGroupID, byEventType, byStep); //req
    }

    // NOTE:
    //     입력받은 하나의 이벤트 정보를 적절히 UI에 반영하는 역할 수행

    public void RefreshGetReward()
    {
        // Gives the same button state as the claimed branch of SetInfo, but leaves the progress
        // text as it was.
        imgBtn.enabled = false;
        btnReward.enabled = false;
        btnEffReward.enabled = false;

        textBtnDesc.text = STR.Get( "UI0968" );
    }

    /// <summary>
    /// The three flag checks are not exclusive: with bAchieve and bGetReward both true, the claimed
    /// branch runs last and its texts win. With both false, the progress text is filled with
    /// prog_cnt and the count from _set_reward, e.g. 3 and 10 give "3" and "10" in the UI0209 text.
    /// </summary>
    public void SetInfo(Event_config dict_info, bool bGetReward, bool bAchieve, int prog_cnt)
    {
		dictEvt = dict_info;
        // dictEvt is kept so that GetReward can later pass this event's rewards to
        // Info.CheckMoneyMaxAmount.
        _set_title(dict_info);
        int each_reward_cnt = _set_reward(dict_info); // 따로 처리해야 함

        if (true == bAchieve) // 달성했지만 보상을 받지는 않은 상태
        {
            textProgCnt.text = STR.Get( "UI0781" );
            textBtnDesc.text = STR.Get( "UI0965" );
        }

        if (true == bGetReward) // 보상까지 다 받은 경우
        {
            imgBtn.enabled = false;
            btnReward.enabled = false;
            btnEffReward.enabled = false;

            textProgCnt.text = STR.Get("UI0781");
            textBtnDesc.text = STR.Get("UI0968");
        }

        if (false == bGetReward && false == bAchieve) // 달성조건은 채우지 못 했지만 Text 갱신은 필요한 경우
        {
            textProgCnt.text = STR.Get("UI0209", prog_cnt.ToString() /*cur progress count*/, each_reward_cnt.ToString());
            textBtnDesc.text = STR.Get("UI0486");

            // _change_gray also disables the reward button and its effect, so an unachieved row
            // cannot be clicked.
            _change_gray();
        }

        // The config values are narrowed to short and byte; these cached copies are what GetReward
        // sends.
        sGroupID = (short) dict_info.GroupID;
        byEventType = (byte) dict_info.EventType;
        byStep = (byte) dict_info.Step;
    }

    // NOTE: 보상을 수령하지 않은 상태는 무채색으로 변경하기 위한 처리
    //       intend to change gray-scaled color
    void _change_gray()
    {
        // A new Material is created from the grey shader on every call, one for the button image
        // and one for its icon.
        btnReward.enabled = false ;
        btnEffReward.enabled = false ;

        imgBtn.material = new Material( Bundle.single.UiGreyShader ) ;
        imgBtnIcon.material = new Material( Bundle.single.UiGreyShader ) ;

        imgBtnIcon.color = Color.gray;
        textBtnDesc.color = Color.gray;
    }

    // NOTE: 달성 레벨에 따르 processing 에 따른 처리
    int _set_reward(Event_config dict_info)
    {
        // The default return is GoalValue1, the target in the progress text; the dungeon and unit
        // branches set it to 1, and so do eNewFairy and eUnitPackBuy.
        int cnt = dict_info.GoalValue1;

        List<JRewardInfo> listReward = ConfigMgrHelper.GetEventRewards(dict_info);

        if (dict_info.EventType == (byte) ELocalEvent.eDunClear
            || dict_info.EventType == (byte) ELocalEvent.eEliteDunClear
            || dict_info.EventType == (byte) ELocalEvent.eUnitGain)
        {
            // Rewards are shifted two slots right: listReward[0] goes to slot 2 and listReward[1]
            // to slot 3. With four slots, at most two rewards appear here, and an entry past the
            // list end or with reward type 0 hides its slot.
            for (int i=0; i<(slotReward.Length-2); ++i)
            {
                if (i >= listReward.Count)
                {
                    slotReward[i+2].gameObject.SetActive(false);
                    continue;
                }
                if (listReward[i].m_byRewardType == 0)
                {
                    slotReward[i+2].gameObject.SetActive(false);
                    continue;
                }

                slotReward[i+2].SetRewardInfo(listReward[i], false);
				
				slotReward[i+2].Optimize();
            }
				
			// Slot 1 is hidden and slot 0 shows a unit rather than a reward.
			slotReward[1].gameObject.SetActive(false);

            string strZan = string.Empty;

            if (dict_info.EventType == (byte) ELocalEvent.eDunClear || dict_info.EventType == (byte) ELocalEvent.eEliteDunClear)
            {
                strZan = "UI0970";
				
				// GoalValue1 is read as a dungeon entry here; if it is missing, slot 0 gets no
				// unit and only Optimize and the tooltip are applied.
				FastBuf.Dungeon_config inst = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(dict_info.GoalValue1);
				
				if (null != inst)
				{
	            	Dictionary<byte, List<short>> dicMons = ConfigMgrHelper.GetListMonID((short) inst.MonGroup);
					
					if (null != dicMons)
					{
						foreach (KeyValuePair<byte, List<short>> itr in dicMons)
						{
							List<short> listMon = itr.Value;
							
							for (int i=0; i<listMon.Count; ++i)
							{
								Unit_config inst_mon = ConfigMgrHelper.GetUnitOrMonsterInfo(listMon[i]);
								
								if (null == inst_mon)
								{
									continue;
								}
								
		 						// Only monsters under key 2 are shown; each match overwrites slot
		 						// 0, so the last one in dictionary and list order wins.
		 						if (itr.Key != 2)
								{
									continue;
								}

								slotReward[0].SetUnitID((Int16) inst_mon.UnitID, 0, 0);
								slotReward[0].SetUnitLv((Int16) inst.Level);

								// NOTE: MyTH Monster는 전부 boss
								Transform boss_tr = Any.CHILD( slotReward[0].transform, "Boss" );

								boss_tr.gameObject.SetActive( true );
							}
						}
					}
				}
            }
            else if (dict_info.EventType == (byte) ELocalEvent.eUnitGain)
            {
                strZan = "UI0969"; // "획득 보상";
				
				// For unit gain, GoalValue1 is used directly as the unit ID, with no lookup.
				slotReward[0].SetUnitID( (Int16) dict_info.GoalValue1, 0, 0 );
            }
			
			slotReward[0].Optimize();

            TooltipCreator.Add( slotReward[0], false ) ;

            textAchieveDesc.text = STR.Get( strZan );
            textAchieveDesc.gameObject.SetActive(true);
            // These events count to 1, so the unachieved text reads prog_cnt against 1.
            cnt = 1;
        }
        else
        {
			// These two types also count to 1; every other type keeps GoalValue1.
			if (dict_info.EventType == (byte) ELocalEvent.eNewFairy || dict_info.EventType == (byte) ELocalEvent.eUnitPackBuy)
			{
				cnt = 1;
			}
			
            // Here the rewards map one to one onto all four slots.
            for (int i=0; i<slotReward.Length; ++i)
            {
                if (i >= listReward.Count)
                {
                    slotReward[i].gameObject.SetActive(false);
                    continue;
                }
                if (0 == listReward[i].m_byRewardType)
                {
                    slotReward[i].gameObject.SetActive(false);
                    continue;
                }

                slotReward[i].SetRewardInfo(listReward[i], false);
				
				slotReward[i].Optimize();
           }
        }

        return cnt;
    }

    /// <summary>
    /// Both placeholders start as the raw goal numbers, and the switch replaces one of them with a
    /// name or a grade text for known event types. Both then fill the Desc text.
    /// </summary>
    void _set_title(Event_config dict_info)
    {
        string zan_str1 = dict_info.GoalValue1.ToString();
        string zan_str2 = dict_info.GoalValue2.ToString();

        switch ((ELocalEvent) dict_info.EventType)
        {
        case ELocalEvent.eDunClear:
        case ELocalEvent.eEliteDunClear:
            zan_str1 = ConfigMgrHelper.GetDungeonName( dict_info.GoalValue1, true );
            break;
        case ELocalEvent.eUnitGain:
            // The value is cleared first, so a missing unit gives an empty name instead of the raw
            // ID.
            zan_str1 = string.Empty;
            Unit_config inst_unit = ConfigMgrHelper.GetUnitOrMonsterInfo( dict_info.GoalValue1 );

            if (null != inst_unit)
            {
                zan_str1 = STR.Get(inst_unit.Name);
            }
            break;
        case ELocalEvent.eUnitUpgStep:
        case ELocalEvent.eEquipUpgStep:
            UnitPromotion_config inst1 = ConfigMgr.getInstance().getByEntry<UnitPromotion_config>(dict_info.GoalValue2);

            // GoalValue2 is looked up as a promotion entry and replaced by the text from
            // Info.GetGradeColor.
            zan_str2 = Info.GetGradeColor(inst1, string.Empty, true);
            break;
        case ELocalEvent.eLenusLeague:
            // The value is cleared first, so a missing league entry gives an empty string instead
            // of the raw number.
            zan_str1 = string.Empty ;

            RewardLenus_config inst3 = ConfigMgr.getInstance().getByEntry< RewardLenus_config >( dict_info.GoalValue1 ) ;

            if (null != inst3)
            {
                zan_str1 = STR.Get( inst3.LeagueName ) + " " + inst3.LeagueStep.ToString();
            }
            break;
        }

        textTitle.text = STR.Get(dict_info.Desc, zan_str1, zan_str2);
    }
	
	/// <summary>
	/// The child paths follow the prefab layout. Slots are named Slot1 to Slot4 for indices 0 to 3,
	/// and each slot's own button is disabled.
	/// </summary>
	void Awake()
	{
		Smart.BeginSearch( this ) ;
		
		textTitle = Smart.CHILD<Text>("Title/Text");
		textProgCnt = Smart.CHILD<Text>("Title/ProgCnt");
		
		for (int i=0; i<slotReward.Length; ++i)
		{
			slotReward[i] = Smart.CHILD<DynamicSlot>("Reward/Slot" + (i+1).ToString());
			slotReward[i].SetBtnEnable(false);
		}
		
		textAchieveDesc = Smart.CHILD<Text>("Reward/Text");
		textBtnDesc = Smart.CHILD<Text>("BtnReward/Text");
		
		imgBtn = Smart.CHILD<Image>("BtnReward");
		imgBtnIcon = Smart.CHILD<Image>("BtnReward/Icon");
		
		btnReward = Smart.CHILD<Button>("BtnReward");
		btnEffReward = Smart.CHILD<ButtonEffect>("BtnReward");
	}
    #endregion
	
	#region MemberVariables
	ButtonEffect btnEffReward;
	
	Button btnReward;
	
	byte byEventType;
	byte byStep;
	
	Image imgBtn;
	Image imgBtnIcon;
	
	/// <summary>
	/// Starts at -1 and is overwritten by SetInfo.
	/// </summary>
	Int16 sGroupID = -1;

	// 이쪽으로는 제어를 해야하는 경우가 없지만..
    // 리소스도 제한된 브라우징만을 이용 중에 있으니 캐시하면서 작업하는 것이 좋겠다.
	DynamicSlot [] slotReward = new DynamicSlot[4];

	Text textAchieveDesc;
	Text textBtnDesc;
	
	/// <summary>
	/// Set by SetInfo; while it is null, GetReward skips the reward check.
	/// </summary>
	Event_config dictEvt;
	
	Text textProgCnt;
	Text textTitle;	
	#endregion
}
