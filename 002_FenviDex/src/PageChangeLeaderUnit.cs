/*
 * Popup grid of the account's units for picking the leader. Set runs once from Awake. It builds
 * one slot per unit, pads with greyed placeholder slots (unit id -1) up to 20, lays them out four
 * per row, and sizes the scroll content to the last real unit's row. ChangeLeader ignores -1 and
 * otherwise sends the leader change request.
 */
using System;
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.UI;

using UtilSys;
using ContainerSys;
using JClass;



public class PageChangeLeaderUnit : PageTiny 
{
	public static PageChangeLeaderUnit obj;
	
	RectTransform rtScrollRect;

	Text txt_titleName;
    Button btn_close;

	public void ChangeLeader(System.Int16 sUnitID)
	{
		if (-1 == sUnitID)
			return;
        FenviDex.JNetClient.Obj.LeaderUnitChange_REQ(sUnitID);
	}


	protected override void Awake ()
	{
		base.Awake ();
		ShowConmonFrame (false);
		
		Smart.BeginSearch (this);

        txt_titleName = Smart.CHILD<Text>("obj_board/obj_common_page_small_2_frame/txt_titlename");
        btn_close = Smart.CHILD<Button>("obj_board/obj_common_page_small_2_frame/btn_close");

		rtScrollRect = Smart.CHILD<RectTransform> ("obj_board/list_head/scrollrect_group/obj_scrollrect");

        btn_close.onClick.AddListener(() =>
        {
            OnClickBtnClose();
        });

		txt_titleName.text = STR.Get ("UI0502");
		
		Set ();
	}
    private void OnClickBtnClose()
    {
        ExcuteCommand("close_page");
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


	void Set()
	{
		float rtHeight = 0;

		List<JUnitInfo> arrJUnineInfo = new List<JUnitInfo>(Info.jAccountInfo.m_dictUnit.Values);
        // At least 20 slots are built, so a short roster still fills five rows of four.
        int nCount = Mathf.Max( arrJUnineInfo.Count , 20);
		for (int i = 0; i < nCount; ++i) {
			GameObject goDynamicSlot = ContainerSys.ContainerMonitor.Instantiate<GameObject> (UIContainer.single.Get ("DynamicSlot"));
			goDynamicSlot.name = "Elt" + i.ToString ();
			ButtonEffect buttonEffect = goDynamicSlot.GetComponent<ButtonEffect> ();
			buttonEffect.sound_after_click = true;

			DynamicSlot dynamicSlot = goDynamicSlot.GetComponent<DynamicSlot> ();
            dynamicSlot.slotType = DynamicSlot.ESlotType.ChangeLeaderUnit;
			if (i < arrJUnineInfo.Count) {
				dynamicSlot.SetUnitInfo (arrJUnineInfo [i], false);
			} else {
				dynamicSlot.SetUnitID (-1,0,0);
				dynamicSlot.SetAllGray (true);
				dynamicSlot.SetHalfAlpha ();
			}
			dynamicSlot.Optimize ();

			RectTransform rt = (RectTransform)goDynamicSlot.transform;
			rt.SetParent (rtScrollRect);
			JUtil.InitTransform (rt);

			rt.localScale = new Vector3 (0.7f, 0.7f, 0.7f);

			rt.anchorMin = new Vector2 (0.5f, 1f);
			rt.anchorMax = new Vector2 (0.5f, 1f);
			rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, 150);
			rt.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, 150);
			// Positions include the 0.7 scale: with width 150, column 1 sits at -240 + 52.5 + 126
			// = -61.5, and each row steps down (150 + 10) * 0.7 = 112.
			float anchoredPosX = -240 + rt.rect.width * 0.5f * 0.7f + i % 4 * (rt.rect.width + 30) * 0.7f;
			float anchoredPosY = 0 - rt.rect.height * 0.5f * 0.7f - i / 4 * (rt.rect.height + 10) * 0.7f;
			rt.anchoredPosition = new Vector2 (anchoredPosX, anchoredPosY);
			if (i < arrJUnineInfo.Count) {
				// Only real units set the height, to half an unscaled slot plus 10 below the
				// unit's centre, so placeholders add no scroll length.
				rtHeight = rt.anchoredPosition.y - rt.rect.height / 2 - 10;
			}
		}
		
		// rtHeight is zero or negative, so it is negated into the content height; with no units it
		// stays 0.
		rtScrollRect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, -rtHeight);
		
		
	}
}
