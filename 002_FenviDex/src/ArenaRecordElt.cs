/*
 * Displays one arena battle record: the opponent's name, how long ago the fight was, a win or lose
 * marker, the signed rank change, and the opponent's unit slot.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;

public class ArenaRecordElt: MonoBehaviour 
{
	private GameObject objLose;
	private GameObject objWin;
	
	private DynamicSlot slot;
	
	private Text textNick;
	private Text textRecordTime;
	
	private Text textRefreshRank;

	void Awake()
	{
		textNick = transform.FindChild("Nick").GetComponent<Text>();
		textRecordTime = transform.FindChild("RecordTime").GetComponent<Text>();
		textRefreshRank = transform.FindChild("RefreshRank").GetComponent<Text>();
		slot = transform.FindChild("DynamicSlot").GetComponent<DynamicSlot>();
		
		objWin = transform.FindChild("Win").gameObject;
		objLose = transform.FindChild("Lose").gameObject;
        slot.SetBtnEnable(false);
	}
	
	public void SetInfo(JArenaRecordInfo info)
	{
		//页面显示
		textNick.text = info.GetName(); 
		textRecordTime.text = RefreshTime(info.m_sLastArenaMinute);

        // Only a loss paints the rank-change text red. A win leaves the text color as it is.
        if (!info.m_bWin)
        {
            var sColor = new Color(1, 0, 0);
            textRefreshRank.color = sColor;
        }

		objWin.SetActive(info.m_bWin);
		objLose.SetActive(!info.m_bWin);

		// A negative rank change leaves the rank text unchanged. Otherwise the sign follows the
		// result, for example "+5" on a win and "-5" on a loss.
		if(info.m_nGetRank >= 0)
		{
			var sSign = info.m_bWin==true ? "+" : "-";
			textRefreshRank.text = sSign + info.m_nGetRank.ToString();
		}
		slot.SetUnitID(info.m_sUnitID, 0, 0);
		slot.SetAccountLv(info.m_nAccountExp);
	}
	
	/// <summary>
	/// Turns a minute count into the largest whole unit and then wraps it in the UI0204 template.
	/// For example, 3000 minutes is 50 hours, which is at least 24, so it gives 3000/1440 = 2 days.
	/// 90 minutes gives 1 hour, and 45 minutes gives 45 minutes. Integer division drops any
	/// remainder.
	/// </summary>
	private string RefreshTime(short sTime)
	{
		string sRecordTime = string.Empty;
		int time = (int)sTime;
		int nMinuteNum = 1*24*60;

		int nHourMinuteNum = 60;

		//时间超过24h，显示X天前
		if(time/60 >= 24)
		{
			sRecordTime = (time/nMinuteNum).ToString() + STR.Get("UI0170");
		}
		//时间小于24h大于1h，显示X小时前
		else if(time >= 60)
		{
			sRecordTime = (time/nHourMinuteNum).ToString() + STR.Get("UI0171");
		}
		//时间小于1小时,显示X分钟前
		else
		{
			sRecordTime = (time%nHourMinuteNum).ToString() + STR.Get("UI0173");
		}
		
		return STR.Get("UI0204",sRecordTime);
	}
}
