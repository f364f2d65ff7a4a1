/*
 * Builds and runs a gem forging list page. Awake looks up the board, scroll view, money text and
 * forge button, and records the content height laid out in the scene. Start then fills the scroll
 * content with one GemForgeElt per GemMake_config entry, keyed by GemMakeID, and selects the first
 * one. The selected ID is shared state: GemForgeSelected updates it and the forge button sends a
 * forge request for it. RefCrystalStone reads the account's crystal count into the money label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ContainerSys;
using UtilSys;

public class PageEquipForge : PageTiny
{
	public static PageEquipForge Obj;
	private GameObject objForge;

	private RectTransform rtForgeContent;
	private ScrollRect scrollForge;
	private Text textForgeMoney;
	private Button btnForge;

	private float contentHeight;
	private float forgeEltGap = 90f;

	/// <summary>
	/// Maps each GemMakeID to its list element, so the previously selected element can be found and
	/// deselected.
	/// </summary>
	private Dictionary<int, GemForgeElt> forgeEltDict = new Dictionary<int, GemForgeElt>();
	/// <summary>
	/// Set to -1 when nothing is selected; OnClickForge does nothing while it is still -1.
	/// </summary>
	private int curSelectForgeID = -1;

	/// <summary>
	/// Only deselects the old element and stores the new ID; the caller highlights the new element
	/// itself, as InitForgeInfo does for index 0.
	/// </summary>
	public void GemForgeSelected(int targetID)
	{
		if (curSelectForgeID == targetID) return;

		GemForgeElt forgeElt = null;
		forgeEltDict.TryGetValue(curSelectForgeID, out forgeElt);
		if (forgeElt != null)
		{
			forgeElt.OnSelected(false);
		}

		curSelectForgeID = targetID;
	}
	
	public void RefCrystalStone()
	{
		if (Info.jAccountInfo != null)
		{
			textForgeMoney.text = STR.Get("UI24166", Info.jAccountInfo.m_nGemCrystal.ToString());
		}
	}

	void OnEnable ()
	{
		// Keeps the first enabled instance as the static reference; OnDestroy clears it only if it
		// still points here.
		if (Obj == null) Obj = this;
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy();
		if (Obj == this) Obj = null;
	}

	protected override void Awake ()
	{
		base.Awake ();

		ShowConmonFrame(false);
		
		Smart.BeginSearch(this);
		objForge = Smart.IN("Board").gameObject;
		scrollForge = Smart.CHILD("ScrollView").GetComponent<ScrollRect>();
		rtForgeContent = Smart.CHILD("ScrollView/Viewport/Content").GetComponent<RectTransform>();
		textForgeMoney = Smart.CHILD("Text_Money").GetComponent<Text>();
		btnForge = Smart.CHILD ("Btn_Forge").GetComponent<Button> ();
		btnForge.onClick.AddListener (() => OnClickForge ());
		// This scene-authored height is the minimum content height that InitForgeInfo later
		// applies.
		contentHeight = rtForgeContent.rect.size.y;
		Smart.OUT();
	}

	protected override void Start ()
	{
		base.Start();
		
		InitForgeInfo();
	}
	
	private void OnClickForge()
	{
		if (curSelectForgeID != -1)
		{
			var info = ConfigMgr.getInstance().getByEntry<FastBuf.GemMake_config>(curSelectForgeID) as FastBuf.GemMake_config;
			if (info != null)
			{
				FenviDex.JNetClient.Obj.RequestGemForge((short)info.GemMakeID);
			}
		}
	}

	private void InitForgeInfo()
	{
		ArrayList arrayList = ConfigMgr.getInstance().getList<FastBuf.GemMake_config>();
		
		int index = 0;
		foreach (FastBuf.GemMake_config go in arrayList)
		{
			GemForgeElt info = CreateGemForgeElt(index, (int)go.GemMakeID, rtForgeContent);
			
			if (info != null)
			{
				forgeEltDict.Add(go.GemMakeID, info);
				
				if (index == 0)
				{
					forgeEltDict[go.GemMakeID].OnSelected(true);
					GemForgeSelected(go.GemMakeID);
				}
			}
			index++;
		}
		
		// Elements are spaced forgeEltGap apart plus a 15 margin. For example, 5 elements give 5 *
		// 90 + 15 = 465, and the scene height wins if it is taller.
		float contentHeight = forgeEltDict.Count * forgeEltGap + 15;
		rtForgeContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(contentHeight, this.contentHeight));
		// The scroll reset to the top is queued through PerformAfterSeconds with zero delay
		// instead of being set right after the resize.
		PerformAfterSeconds(0f, () => { scrollForge.verticalNormalizedPosition = 1; });
		RefCrystalStone();
	}

	private GemForgeElt CreateGemForgeElt(int index, int gemForgeID, RectTransform parentTrans)
	{
		if (parentTrans == null)
		{
			return null;
		}
		
		GameObject elt = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GemForgeElt"));
		elt.name = "GemForgeElt_" + index;
		
		RectTransform rectTransform = elt.GetComponent<RectTransform>();
		rectTransform.SetParent(parentTrans);
		
		JUtil.InitTransform(rectTransform);
		rectTransform.anchorMax = 0.5f * Vector2.one;
		rectTransform.anchorMax = 0.5f * Vector2.one;
		
		// Rows step down from y = 180 by forgeEltGap, so index 0 sits at 180 and index 3 at 180 -
		// 270 = -90.
		Vector2 pos = new Vector2(0f, 180 - index * forgeEltGap);
		rectTransform.anchoredPosition = pos;

		var retGoDropElt = rectTransform.GetComponent<GemForgeElt>();
		retGoDropElt.SetGemForgeInfo(gemForgeID);
		return retGoDropElt;
	}
}
