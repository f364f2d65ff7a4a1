/*
 * Runs the dwarven mine screen: it builds a fixed row of six gather-team slots inside a horizontal
 * scroll view, fills them from gather states, and shows the candle count with an option to buy
 * more time. Awake must run before SetGatherState, because SetGatherState uses the scroll content
 * and scroll rect that Awake looks up. The static obj gives other code a handle to the live page;
 * OnEnable sets it, and OnDestroy clears it only while it still points to this instance.
 * UpdateFocus polls the gather state on a repeat timer and makes the two paging arrows bob.
 */
using System;
using System.Collections.Generic;
using FastBuf;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PageDwarvenMine : PageTiny
{
	public static PageDwarvenMine obj;

	private List<GatherTeamElt> m_listGatherTeam = new List<GatherTeamElt>();

	private RectTransform m_rtContents;

	private Text m_txtCandleCnt;

	private Text m_txtRemainSec;

	private RectTransform btnPageUp;

	private RectTransform btnPageDown;

	private float posBtnPageUp;

	private float posBtnPageDown;

	private float rateArrowMove;

	public GatherTeamElt selectedGatherTeam;

	public byte selectedGatherType;

	private int nSlotNum = 6;

	public int buyTimes;

	private ScrollRect scrollRect;

	/// <summary>
	/// Builds a new list on every read by joining the party UIDs of each slot in slot order;
	/// duplicates across slots are kept.
	/// </summary>
	public List<long> listDisableUID
	{
		get
		{
			List<long> list = new List<long>();
			foreach (GatherTeamElt listGatherTeam in m_listGatherTeam)
			{
				list.AddRange(listGatherTeam.partyUID);
			}
			return list;
		}
	}

	public void CallHelpPopup()
	{
		PageMgr.AddHelp(EHelpType.eDwarf);
	}

	/// <summary>
	/// Only the first slot whose mineUID matches is told to harvest. If nothing matches, no slot
	/// changes, but the reward popup still opens with the given drops and money.
	/// </summary>
	public void OnHarvest(long nMineUID, JDropInfo jDropInfo, List<JClass.JMoneyInfo> listMoney, DateTime curTime, int level)
	{
		byte b = 0;
		for (int i = 0; i < m_listGatherTeam.Count; i++)
		{
			if (m_listGatherTeam[i].mineUID == nMineUID)
			{
				m_listGatherTeam[i].Harvest();
				b = m_listGatherTeam[i].mineType;
				break;
			}
		}
		PageMgr.Add("PopupMultipleReward");
		PageMultipleReward.obj.SetTitle("UI21545");
		PageMultipleReward.obj.SetReward(jDropInfo, listMoney, false, -1, 0);
	}

	public void RefreshCandle()
	{
		m_txtCandleCnt.text = Info.jAccountInfo.m_sCandleCnt.ToString() + "/10";
	}

	public void RefreshGatherInfo(JClass.JMineGatherInfo info)
	{
		// The info goes to the first slot whose Check accepts it, so at most one slot is updated;
		// info that no slot accepts is dropped.
		for (int i = 0; i < m_listGatherTeam.Count; i++)
		{
			if (m_listGatherTeam[i].Check(info))
			{
				m_listGatherTeam[i].SetGatherInfo(info);
				break;
			}
		}
	}

	public void SetGatherState(Dictionary<long, JClass.JMineGatherInfo> dictMine, int buyTimes)
	{
		this.buyTimes = buyTimes;
		if (PageLoading.obj != null)
		{
			PageLoading.obj.CompleteLoading();
		}
		// Slots are created only on the first call and reused afterwards. Each slot is placed 150
		// in from the left, plus its width and a 19 gap per index; with 300-wide slots, index 2
		// lands at x = 150 + 2 * 319 = 788.
		if (m_listGatherTeam.Count <= 0)
		{
			float startX = 150f;
			float contentWidth = 0f;
			for (int i = 0; i < nSlotNum; i++)
			{
				GameObject gameObject = ContainerSys.ContainerMonitor.Instantiate(UIContainer.single.Get("GatherTeamElt"));
				gameObject.name = "Elt" + i;
				GatherTeamElt component = gameObject.GetComponent<GatherTeamElt>();
				component.index = i;
				m_listGatherTeam.Add(component);
				RectTransform rectTransform = (RectTransform)gameObject.transform;
				rectTransform.SetParent(m_rtContents);
				UtilSys.JUtil.InitTransform(rectTransform);
				float x = startX + (float)i * (rectTransform.rect.width + 19f);
				rectTransform.anchoredPosition = new Vector2(x, 0f);
				// Content width is the last slot's x plus the same 150, so the padding after the
				// final anchor equals the left offset.
				contentWidth = rectTransform.anchoredPosition.x + startX;
			}
			m_rtContents.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, contentWidth);
			// The scroll reset goes through PerformAfterSeconds with zero delay instead of being
			// set directly after the resize.
			PerformAfterSeconds(0f, delegate
			{
				scrollRect.horizontalNormalizedPosition = 0f;
			});
		}
		float lastActiveCenterX = 0f;
		for (int j = 0; j < m_listGatherTeam.Count; j++)
		{
			if (m_listGatherTeam[j].gameObject.activeSelf)
			{
				RectTransform activeSlotRect = (RectTransform)m_listGatherTeam[j].transform;
				lastActiveCenterX = activeSlotRect.anchoredPosition.x + activeSlotRect.rect.width / 2f;
				// Each active slot is reset with its one-based number before new state is applied
				// to it.
				m_listGatherTeam[j].Init(j + 1);
			}
		}
		// States fill slots in dictionary enumeration order, starting at slot 0. Any entry beyond
		// the slot count throws.
		int slotIndex = 0;
		foreach (JClass.JMineGatherInfo value in dictMine.Values)
		{
			m_listGatherTeam[slotIndex].SetGatherInfo(value);
			slotIndex++;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		SetCommonFrameInfo(STR.Get("UI0012"), "default", delegate
		{
			CallHelpPopup();
		});
		Smart.BeginSearch(this);
		m_rtContents = Smart.CHILD<RectTransform>("Board/Inner/ScrollRect/Contents");
		scrollRect = Smart.CHILD<ScrollRect>("Board/Inner/ScrollRect");
		// Lookups between Smart.IN and Smart.OUT are resolved under the money frame.
		Smart.IN("Board/MoneyFrame");
		m_txtCandleCnt = Smart.CHILD<Text>("Text");
		m_txtRemainSec = Smart.CHILD<Text>("Remain");
		Smart.CHILD<Button>("BtnBuy").onClick.AddListener(delegate
		{
			BuyTime();
		});
		Smart.OUT();
		btnPageUp = Smart.CHILD<RectTransform>("Board/btn_letf");
		btnPageDown = Smart.CHILD<RectTransform>("Board/btn_right");
		// The resting x of each arrow is saved so UpdateFocus can swing the arrows around it.
		posBtnPageUp = btnPageUp.anchoredPosition.x;
		posBtnPageDown = btnPageDown.anchoredPosition.x;
		btnPageUp.GetComponent<Button>().onClick.AddListener(delegate
		{
			// Each arrow press shifts the horizontal scroll by a fifth of its normalized range.
			MoveScrollContent(-0.2f);
		});
		btnPageDown.GetComponent<Button>().onClick.AddListener(delegate
		{
			MoveScrollContent(0.2f);
		});
		m_txtCandleCnt.text = Info.jAccountInfo.m_sCandleCnt.ToString() + "/10";
	}

	private void MoveScrollContent(float movePos)
	{
		float horizontalNormalizedPosition = scrollRect.horizontalNormalizedPosition;
		// Clamps the target to 0..1 in the direction of the move; for example, 0.9 plus 0.2 gives
		// 1.0. The position is written only when it changes, so a press at either end does
		// nothing.
		float targetPosition = ((movePos <= 0f) ? Mathf.Max(horizontalNormalizedPosition + movePos, 0f) : Mathf.Min(horizontalNormalizedPosition + movePos, 1f));
		if (targetPosition != horizontalNormalizedPosition)
		{
			scrollRect.horizontalNormalizedPosition = targetPosition;
		}
	}

	private void BuyTime()
	{
		// A count of exactly 10 blocks the purchase. Otherwise the price comes from buyTimes,
		// narrowed to a byte, and is checked against m_nCubic before the confirmation box appears.
		if (Info.jAccountInfo.m_sCandleCnt == 10)
		{
			PageMgr.AddSystemMessage("UI21945");
			return;
		}
		int vipReFreshPrice = ConfigMgrHelper.GetVipReFreshPrice(19, (byte)buyTimes);
		if (Info.jAccountInfo.m_nCubic < vipReFreshPrice)
		{
			PageMgr.AddSystemMessage("UI0179");
			return;
		}
		PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
		pageMsgBox.SetTitle("UI0178");
		pageMsgBox.SetText(STR.Get("UI21950", vipReFreshPrice.ToString()));
		// Only the first button sends the purchase request; the second button has no handler and
		// just closes the box.
		pageMsgBox.SetBtnEvent("UI0004", delegate
		{
			FenviDex.JNetClient.Obj.MineBuyRobNum_C2S();
		}, "UI0005", null);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (obj == this)
		{
			obj = null;
		}
	}

	protected override void Start()
	{
		base.Start();
		ContainerSys.MusicContainer.single.Play("quantum");
	}

	public override void UpdateFocus()
	{
		if (RemainTime.Check(RemainTime.EType.eRpeat_MineInfo))
		{
			FenviDex.JNetClient.Obj.MineGatherStateGet_REQ();
		}
		// rateArrowMove wraps within 0..2 and grows by 1.5 per real second, so the sine repeats
		// about every 1.33 s. The two arrows move in opposite directions, each up to 7 units.
		rateArrowMove += Time.unscaledDeltaTime * 1.5f;
		if (rateArrowMove > 2f)
		{
			rateArrowMove -= 2f;
		}
		float arrowOffset = Mathf.Sin(rateArrowMove * (float)Math.PI) * 7f;
		btnPageUp.anchoredPosition = new Vector2(posBtnPageUp - arrowOffset, btnPageUp.anchoredPosition.y);
		btnPageDown.anchoredPosition = new Vector2(posBtnPageDown + arrowOffset, btnPageDown.anchoredPosition.y);
	}

	private void _update_candle_charge_sec()
	{
		string text = string.Empty;
		int maxCandles = (int)ConfigMgrHelper.GetOldStaticConfig("MineMaxCandle");
		// Below the configured maximum, elapsed charge loops are added and clamped to the maximum,
		// and a mm:ss countdown is built; 125 s shows as 02:05. At or above the maximum the text
		// stays empty. The label is written only when its text changes.
		if (Info.jAccountInfo.m_sCandleCnt < (short)maxCandles)
		{
			Info.jAccountInfo.m_sCandleCnt += (short)RemainTime.GetLoop(RemainTime.EType.eLoop_MineCandle);
			if (Info.jAccountInfo.m_sCandleCnt > (short)maxCandles)
			{
				Info.jAccountInfo.m_sCandleCnt = (short)maxCandles;
			}
			m_txtCandleCnt.text = Info.jAccountInfo.m_sCandleCnt.ToString() + "/10";
			int remainSec = RemainTime.Get(RemainTime.EType.eLoop_MineCandle);
			int remainMinutes = (int)((float)remainSec / 60f);
			int remainSeconds = remainSec % 60;
			text = "(" + STR.Get("UI21570") + remainMinutes.ToString("00") + ":" + remainSeconds.ToString("00") + ")";
		}
		if (m_txtRemainSec.text != text)
		{
			m_txtRemainSec.text = text;
		}
	}

	private void OnEnable()
	{
		obj = this;
	}
}
