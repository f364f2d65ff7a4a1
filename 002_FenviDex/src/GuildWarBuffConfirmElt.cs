/*
 * Shows one guild member's donation toward a guild-war buff: level, nickname, unit slot, donated
 * amount against the maximum, and a gauge. Awake binds the child widgets by path, and SetInfo
 * fills them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using FastBuf;

public class GuildWarBuffConfirmElt : MonoBehaviour
{
	DynamicSlot slot;
	Text textLv;
	Text textNick;
	Text textVal;
	RectTransform rtGauge;

	public void SetInfo(byte byBuffIdx, JClass.JGWarDonateInfo jInfo)
	{
		int lv = ConfigMgrHelper.GetAccountLv(jInfo.m_nAccountExp);
		textLv.text = STR.Get("UI0135", lv.ToString());
		textNick.text = jInfo.m_strNick;
		
		slot.SetUnitID(jInfo.m_sUnitID, 0, 0);
		slot.SetBtnEnable(false);

		GuildWarBuff_config bConfig = ConfigMgrHelper.GetGuildWarBuffConfigInfo(byBuffIdx);

		// With no config for the buff index, the value text and gauge keep their previous content.
		if (bConfig == null)
			return;

		int iVal = 0;
		// The buff index picks which of the three donation counters to show. Any other index shows
		// 0.
		switch ((BuffType)byBuffIdx)
		{
		case BuffType.AtkDmg:		iVal = jInfo.m_nGWarDonate1;		break;
		case BuffType.DefDmg:		iVal = jInfo.m_nGWarDonate2;		break;
		case BuffType.SkillDmg:		iVal = jInfo.m_nGWarDonate3;		break;
		}
		textVal.text = iVal.ToString() + " / " + bConfig.MaxDonate;
		float rate = Mathf.Min((float)(iVal) / (float)(bConfig.MaxDonate), 1.0f);
		// Rate is capped at 1, and the gauge is inset by its x offset on both sides. Example:
		// parent width 200, 50 of 100 donated, x offset 4 gives 0.5×200 − 8 = 92.
		float width = rate * ((rtGauge.parent as RectTransform).rect.width) - rtGauge.anchoredPosition.x * 2.0f;
		rtGauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
	}

	void Awake()
	{
		Smart.BeginSearch(this);

		textLv = Smart.CHILD<Text>("Lv");
		textNick = Smart.CHILD<Text>("Nick");

		slot = Smart.CHILD<DynamicSlot>("DynamicSlot");

		Smart.IN("UpGrade");
		textVal = Smart.CHILD<Text>("Val");
		rtGauge = Smart.CHILD<RectTransform>("Gauge");
		Smart.OUT();
	}
}
