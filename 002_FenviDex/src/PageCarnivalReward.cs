/*
 * Shows progress and a claimable reward for one carnival event group. SetInfo keeps the group's
 * carnival reward entries, turns the current value into a percentage, and picks the highest
 * reached stage and the next one. It then fills the texts and the gauge and starts a countdown
 * coroutine. When the remaining time runs out, the coroutine sets bGetReward. GetReward checks
 * that flag before opening a confirmation box whose yes command carries the group, event type and
 * step. RefreshBtnReward greys out the button once the reward is claimed.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.UI;

using UtilSys;
using ContainerSys;

using JDict;
using JClass;
using FastBuf;

public class PageCarnivalReward : PageTiny {
	public static PageCarnivalReward obj;

	RectTransform rtGauge;

	Text textCurVal = null;
	Text textNextVal = null;
	Text textGaugeVal = null;

	DynamicSlot slotReward = null;
	Text textBtnReward = null;
	ButtonEffect btnEffReward;
	Button btnReward;
	Image imgBtnReward ;
	Text textRemainTime;

	/// <summary>
	/// Filled by SetInfo with the group's carnival reward entries in config order; cur_idx, byStep
	/// and byEventType all refer to an entry in it.
	/// </summary>
	List<Event_config> listFinishInfo = new List<Event_config> ();
	Int16 sGroupID = -1;
	int cur_idx;
	int cur_reward_val;
	/// <summary>
	/// Stays false until the countdown coroutine sees the remaining time reach zero or less.
	/// </summary>
	bool bGetReward;
	byte byEventType;
	byte byStep;
	public void GetReward()
	{
		//累积时间未达到，不可领取
		if (!bGetReward) {
			PageMgr.AddSystemMessage("UI0967");
			return;
		}
		//进度值为0,不可领取
		if (cur_reward_val == 0) {
			PageMgr.AddSystemMessage("UI1022");
			return;
		}
		//如果钻石数量达到上限不能领取奖励
		if (Info.CheckMoneyMaxAmount(ConfigMgrHelper.GetEventRewards(listFinishInfo[cur_idx]))){
			return;
		}
		PageMsgBox msg = PageMgr.AddMsgBox ();
		msg.SetTitle ("UI0116");
		msg.SetText ("UI1117");
		msg.SetWidth (750);
		// The group, event type and step come from the highest stage SetInfo found reached.
		string strCmd = "recipt_carnival_evt_reward," + sGroupID.ToString () + "," + byEventType.ToString () + "," + byStep.ToString ();
		msg.SetBtnYes ("UI0004", strCmd);
		msg.SetBtnNo ("UI0005", null);
	}

	public void RefreshBtnReward()
	{
		// Closes a still-open confirmation box before disabling the button's image, click and
		// effect.
		if (PageMsgBox.obj) {
			PageMgr.RemoveTop (PageMsgBox.obj);
		}

		imgBtnReward.enabled = false;
		btnReward.enabled= false;
		btnEffReward.enabled = false;
		textBtnReward.text = STR.Get ("UI0968");
	}

	public void SetInfo(int curVal, Int16 sID, int remain, JEventCarnivalInfo jEventCarnival)
	{
		sGroupID = sID;
		// If the server info already marks a carnival reward entry as claimed, the button is
		// disabled at once.
		if (jEventCarnival != null) {
			for(int i = 0; i<jEventCarnival.m_listEventInfo.Count;i++)
			{
				if(jEventCarnival.m_listEventInfo[i].m_byEventType != (int)EventType.EVT_CARNIVAL_EVT_REWARD)
					continue;

				if(jEventCarnival.m_listEventInfo[i].m_bReward)
				{
					RefreshBtnReward();
					break;
				}
			}
		}

		List<Event_config> list = ConfigMgrHelper.GetEventList (sID);
		int goal_value = 0;
		for (int i=0; i<list.Count; ++i) {
			//该功能只要累积登陆，其余都不显示
			if (list [i].EventType != (int)EventType.EVT_CARNIVAL_EVT_REWARD) {
				// goal_value counts the entries that are not carnival reward entries and becomes
				// the denominator of the percentage and the gauge.
				goal_value ++;
				continue;
			}
			listFinishInfo.Add (list [i]);
			// The entry whose percent threshold is 100 supplies the reward shown in the slot.
			if (list [i].GoalValue2 == 100) {
				slotReward.SetRewardInfo (ConfigMgrHelper.GetEventRewards (list[i])[0] , false);
			}
		}

		cur_reward_val = 0;
		// Float division keeps the fraction until truncation; e.g. curVal 6 with goal_value 8
		// gives 75.
		int cur_with_rote = (int)((float) curVal / goal_value * 100);
		int next_val = 0;
		int rote = 0;
		//标记当前处于哪一阶段
		for (int i=0; i<listFinishInfo.Count; ++i) {
			// Less than or equal, so reaching exactly a stage's percent counts as passing it.
			if( listFinishInfo[i].GoalValue2 <= cur_with_rote)
			{
				// Each reached entry overwrites the stage, so with ascending thresholds the last
				// reached one wins; e.g. stages 30, 60, 100 at 75% select 60, and 100 becomes the
				// next stage, which stops the loop.
				cur_idx = i;
				cur_reward_val = ConfigMgrHelper.GetEventRewards (listFinishInfo[cur_idx])[0].m_nRewardValue;
				byStep = (byte)listFinishInfo[cur_idx].Step;
				byEventType = (byte)listFinishInfo[cur_idx].EventType;
			}
			else
			{
				next_val = ConfigMgrHelper.GetEventRewards (listFinishInfo[i])[0].m_nRewardValue;
				rote = listFinishInfo[i].GoalValue2;
				break;
			}
		}

		textCurVal.text = cur_reward_val.ToString () + " <color=#ff6600>(" + cur_with_rote.ToString() + "%)</color>";
		textNextVal.text = next_val.ToString () + " <color=#00bbff>(" + rote.ToString() + "%)</color>";
		textGaugeVal.text = curVal.ToString () + " / " + goal_value.ToString ();

		// The width is the value fraction of the parent width minus the gauge's x inset on both
		// sides; e.g. 6/8 of 400 with x 10 gives 280.
		float width = (float)curVal / goal_value * rtGauge.parent.GetComponent<RectTransform>().rect.width - rtGauge.anchoredPosition.x * 2;
		rtGauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);

		//剩余时间
		StartCoroutine(_check_remain_time());
	}

	private IEnumerator _check_remain_time()
	{
		while(true)
		{
			int remain = RemainTime.Get (RemainTime.EType.eCarnivalEventReward);
			if ( remain <= 0){
				break;
			}
			// Splits the remaining seconds into days, hours and minutes; a zero minute part is
			// shown as 1, so under a minute reads as one minute.
			int time = Mathf.CeilToInt ((float)Mathf.Max (0, remain));
			int day = time / 86400;
			time = time % 86400;
			int hour = time / 3600;
			time = time % 3600;
			int min = time / 60;
			if (min == 0) { min = 1;}
			string str_time = string.Empty;
			if(day > 0)  str_time += day.ToString() + STR.Get("UI0170") + " ";
			if(hour > 0)  str_time += hour.ToString() + STR.Get("UI0171") + " ";
			str_time += min.ToString() + STR.Get("UI0173");
			
			string strText = STR.Get ("UI0966", str_time , STR.Get("UI0965"));
			// The coroutine runs every frame, but the text is only reassigned when it changes.
			if(textRemainTime.text != strText)
			{
				textRemainTime.text = strText;
			}

			yield return null;
		}

		// Reached once the remaining time is zero or less; from here GetReward can pass its first
		// check.
		textRemainTime.text = STR.Get ("UI0961") + " " + STR.Get("UI0965");
		bGetReward = true;
	}


	protected override void Awake() {
		base.Awake ();

		Smart.BeginSearch (this);

		Smart.IN ("Board");
		Smart.IN ("Info");	{
			textCurVal = Smart.CHILD<Text> ("CurVal/Value");
			textNextVal = Smart.CHILD<Text> ("NextVal/Value");
			textGaugeVal = Smart.CHILD<Text> ("FrameGauge/Val");
			textRemainTime = Smart.CHILD<Text> ("RemainTime");
			rtGauge = Smart.CHILD<RectTransform> ("FrameGauge/Gauge");

			slotReward = Smart.CHILD<DynamicSlot> ("Reward");
			// The reward slot is display only.
			slotReward.SetBtnEnable(false);
		}
		Smart.OUT ();

		textBtnReward = Smart.CHILD <Text>("BtnReward/Text");
		imgBtnReward = Smart.CHILD<Image> ("BtnReward");
		btnReward =  Smart.CHILD<Button> ("BtnReward");
		btnEffReward = Smart.CHILD<ButtonEffect> ("BtnReward");

		Smart.OUT ();

	}

	protected override void OnDestroy() 
	{
		base.OnDestroy ();
		if (obj == this) {
			obj = null;
		}
	}

	void OnEnable() 
	{
		obj = this;
	}
}
