/*
 * Shows the first-purchase event panel. Awake finds the reward slots, description texts, stars and
 * buttons, then _init fills them from the step-1 VIP config and its item list. For a unit-piece
 * reward, the piece count picks a unit grade and the unit name, which InitUnitInfo shows.
 * RefreshButton swaps between the charge and reward buttons based on the account's first-charge
 * flag and greys out the reward button once VIP product 1 is bought.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using JClass;
using FastBuf;

public class PageEventFirstPay : MonoBehaviour
{
    public static PageEventFirstPay obj;
	private GameObject chargeButton;
	private GameObject rewardButton;
	private Text rewardText;
	/// <summary>
	/// Holds up to five reward slots, found as children Reward1 to Reward5; slots beyond the reward
	/// list stay hidden.
	/// </summary>
	private DynamicSlot[] slotReward = new DynamicSlot[5];
	private Text [] textDesc = new Text [2]; 
	private Image [] imgStar = new Image[3]; 
	private Text textBenefit;
	private int UnitGrade;
	private string UnitName;

	public void GetReward()
	{
		PageVIP pageVip = (PageVIP)PageMgr.Add("PopupVIP");
		if (null != pageVip)
		{
			pageVip.ChangeInfo(1);
		}
	}

	public void OpenChargePopup()
	{
		PageMgr.Add ("PopupVIP");
	}

	public void RefreshButton()
	{
		// Only one button is active at a time: charge before the first charge flag is set, and
		// reward after it.
		chargeButton.SetActive(!Info.jAccountInfo.m_bChargeFirst);
		rewardButton.SetActive(Info.jAccountInfo.m_bChargeFirst);

		if(Info.AlreadyVIPProductBuy(1))
		{
			rewardText.text = STR.Get("UI0968");
			// The reward button stays visible with the claimed text, but its image, Button and
			// ButtonEffect are disabled, so it can't be pressed.
			rewardButton.GetComponent<Image>().enabled = false;
			rewardButton.GetComponent<Button>().enabled = false;
			rewardButton.GetComponent<ButtonEffect>().enabled = false;
		}
		else
		{
			rewardText.text = STR.Get("UI0965");
		}
	}

    void Awake ()
	{
		Smart.BeginSearch(this);
		// Child lookups until OUT are relative to RewardList; the later paths are written from the
		// page root.
		Smart.IN("Board/Panel/RewardList");
		textBenefit = Smart.CHILD<Text>("Desc");
		for(int i = 0 ; i < slotReward.Length ; i++)
		{
			slotReward[i] = Smart.CHILD<DynamicSlot>("Reward" + (i + 1).ToString());
		}
		Smart.OUT();

		chargeButton = Smart.CHILD("Board/BtnYes").gameObject;
        rewardButton = Smart.CHILD("Board/BtnReward").gameObject;
		rewardText = Smart.CHILD<Text>("Board/BtnReward/Text");
	
		for(int i = 0 ; i < textDesc.Length ; i++)
		{
			// The array indices 0 and 1 map to the children Desc2 and Desc3.
			textDesc[i] = Smart.CHILD<Text>("Board/Panel/Desc" + (i + 2));
		}

		for(int i = 0 ; i < imgStar.Length ; i++)
		{
			imgStar[i] = Smart.CHILD<Image>("Board/Panel/StarBg/Star" + (i + 1));
		}

		_init ();
    }
	
	private void OnDestroy()
	{
		if(obj == this)
			obj = null;
	}

    private void _init ()
    {
		VIP_config vipConfig = ConfigMgrHelper.GetVipConfigByStep(1);

		if (vipConfig == null)
			return;
		
		textBenefit.text = STR.Get("UI1024", vipConfig.OriginalCubic.ToString());
		
		for(int i = 0 ; i < slotReward.Length ; i++)
		{
			List<JRewardInfo> rewardInfoList = ConfigMgrHelper.GetVipLimitItemList(  (byte)vipConfig.VIPStep);
			
			slotReward[i].gameObject.SetActive(false);
			if (i >= rewardInfoList.Count)
			{
				break;
			}
			slotReward[i].gameObject.SetActive(true);
			slotReward[i].SetBtnEnable(false);
			slotReward[i].SetRewardInfo(rewardInfoList[i], false);

			EMoneyType moneyType = (EMoneyType)rewardInfoList[i].m_byRewardType;
			if (moneyType == EMoneyType.eUnitPiece)
			{
				int count = rewardInfoList[i].m_nRewardValue;

				ArrayList temp = ConfigMgr.getInstance().getList<UnitGrade_config>();
				
				// Stops at the first entry whose TotReqPieceCnt exceeds the count, so UnitGrade
				// ends as the ShowGrade of the entry just before it in list order. With
				// requirements 10, 30 and 80 and a count of 40, the grade of the 30 entry is kept.
				foreach (UnitGrade_config go in temp)
				{
					if (go.TotReqPieceCnt > count)
						break;
					
					this.UnitGrade = go.ShowGrade;
				}

				int unitId = rewardInfoList[i].m_sRewardID;

				UnitName =  ConfigMgr.getInstance().getByEntry<Unit_config>(unitId).Name;
			}
	

		}

		InitUnitInfo();
		
        RefreshButton ();
    }

	private void InitUnitInfo()
	{
		// The key is built by appending UnitGrade + 4 to UI2151; a grade of 3 gives UI21517.
		textDesc[0].text = STR.Get("UI2151" + (UnitGrade + 4).ToString());
		textDesc[1].text = STR.Get(UnitName);
		
		for(int i = 0 ; i < imgStar.Length ; i++)
		{
			// Stars are only switched on here, for the first UnitGrade positions.
			if(i < UnitGrade)
			{
				imgStar[i].gameObject.SetActive(true);
			}
		}
	}
	
	private void OnEnable()
	{
		obj = this;  
	}
}
