/*
 * A Unity UI page for crafting one consumable item from another through a foundry recipe and
 * sending the craft request to the server. SetComposeInfo finds the recipe whose output is the
 * requested item, fills the source and destination panels, and stores the held counts, the
 * per-craft need and the gold cost in fields. The minus, add and max handlers then move the chosen
 * quantity within those limits, and OnClickCompose checks gold and quantity before sending. Awake
 * must run first because it resolves every widget the other methods write to.
 */
using FastBuf;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageCompose : PageTiny
{
	private InputField inputCount = null;
	private MoneyInfo moneyInfo = null;
	private Text textVal = null;

	private Button btnNumMinus = null;
	private Button btnNumAdd = null;
	private ButtonEffect btnEffNumMinus = null;
	private ButtonEffect btnEffNumAdd = null;
	private Image imgNumMinus = null;
	private Image imgNumAdd = null;

	private Text txtSrcName = null;
	private Image imgSrc = null;
	private UUISpriteSelector imgFrameSrc = null;
	private Text txtSrcNum = null;

	private Text txtDestName = null;
	private Image imgDest = null;
	private UUISpriteSelector imgFrameDest = null;
	private Text txtDestNum = null;


	/// <summary>
	/// Quantity of crafts currently chosen; the minus handler keeps it at 1 or more, and the add
	/// handler keeps it at or below nTotalDestNum.
	/// </summary>
	private int nItemNum = 0;
	private int nItemCount = 0;
	private int nNeedCount = 0;
	private int nDestCount = 0;
	/// <summary>
	/// Most crafts the held material allows, by integer division: holding 7 with 3 needed per craft
	/// gives 2, and holding 2 gives 0.
	/// </summary>
	private int nTotalDestNum = 0;

	/// <summary>
	/// Gold for one craft, taken from the recipe's non-item material entry.
	/// </summary>
	private int nCost = 0;
	public static PageCompose obj = null;

	/// <summary>
	/// Recipe chosen by SetComposeInfo; OnClickCompose sends its Id, so without a match the default
	/// instance is sent.
	/// </summary>
	private Foundry_config foundryConfig = new Foundry_config();

	protected override void Awake()
	{
		base.Awake();
		ShowConmonFrame(false);
		Smart.BeginSearch(this);
		Smart.IN("Board");
		inputCount = Smart.CHILD<InputField>("item_count/input");
		moneyInfo = Smart.CHILD<MoneyInfo>("obj_money_info");
		textVal = Smart.CHILD<Text>("obj_money_info/txt_money");
		txtSrcName = Smart.CHILD<Text>("Src_Item/Name");
		imgSrc = Smart.CHILD<Image>("Src_Item/Icon");
		imgFrameSrc = Smart.CHILD<UUISpriteSelector>("Src_Item/Frame");
		txtSrcNum = Smart.CHILD<Text>("Src_Item/Num");

		txtDestName = Smart.CHILD<Text>("Dest_Item/Name");
		imgDest = Smart.CHILD<Image>("Dest_Item/Icon");
		imgFrameDest = Smart.CHILD<UUISpriteSelector>("Dest_Item/Frame");
		txtDestNum = Smart.CHILD<Text>("Dest_Item/Num");

		btnNumMinus = Smart.CHILD<Button>("item_count/BtnMinus");
		btnEffNumMinus = Smart.CHILD<ButtonEffect>("item_count/BtnMinus");
		imgNumMinus = Smart.CHILD<Image>("item_count/BtnMinus");

		btnNumAdd = Smart.CHILD<Button>("item_count/BtnAdd");
		btnEffNumAdd = Smart.CHILD<ButtonEffect>("item_count/BtnAdd");
		imgNumAdd = Smart.CHILD<Image>("item_count/BtnAdd");

		Smart.OUT();
	}

	public void SetComposeInfo(int nDestConfigId)
	{
		// Stays -1 until a recipe matches; the outer loop then stops at its next pass, so the
		// first recipe with a positive Id wins.
		int nFormulaId = -1;
		ArrayList FoundryList = ConfigMgr.getInstance().getList<Foundry_config>();
		List<JClass.JRewardInfo> AllOutList = new List<JClass.JRewardInfo>();
		List<JClass.JRewardInfo> AllMatList = new List<JClass.JRewardInfo>();
		foreach (Foundry_config item in FoundryList)
		{
			if (nFormulaId > 0)
			{
				break;
			}
			if (item == null)
			{
				continue;
			}
			AllOutList = ConfigMgrHelper.GetRewardFromString(item.Output_result);
			AllMatList = ConfigMgrHelper.GetRewardFromString(item.Material);
			bool bFind = false;
			foreach (var reward in AllOutList)
			{
				if (reward == null)
				{
					continue;
				}
				// Only consumable-item outputs whose id equals the requested item count as a
				// match.
				if (reward.m_eMoneyType == JClass.EMoneyType.eConsumeItem && reward.m_sRewardID == nDestConfigId)
				{
					nFormulaId = item.Id;
					foundryConfig = item;
					ConsumeItem_config dcfg = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(nDestConfigId);
					if (dcfg != null)
					{
						nDestCount = Info.jAccountInfo.GetAmount(JClass.EMoneyType.eConsumeItem, nDestConfigId);
						txtDestName.text = STR.Get(dcfg.Name);
						ContainerSys.TexContainer.single.SetSprite(dcfg.Icon, imgDest);
						imgFrameDest.SetIndex(dcfg.Grade);
					}
					bFind = true;
					break;
				}
			}
			if (bFind)
			{
				foreach (var reward in AllMatList)
				{
					if (reward == null)
					{
						continue;
					}
					// Each consumable material rewrites the source panel and counts, so with
					// several such materials the last one is shown; any other entry is treated as
					// the gold cost.
					if (reward.m_eMoneyType == JClass.EMoneyType.eConsumeItem)
					{
						nItemCount = Info.jAccountInfo.GetAmount(JClass.EMoneyType.eConsumeItem, reward.m_sRewardID);
						ConsumeItem_config dcfg = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(reward.m_sRewardID);
						if (dcfg != null)
						{
							txtSrcName.text = STR.Get(dcfg.Name);
							ContainerSys.TexContainer.single.SetSprite(dcfg.Icon, imgSrc);
							imgFrameSrc.SetIndex(dcfg.Grade);
							txtSrcNum.text = nItemCount + "<color='#FF0000FF'> -" + reward.m_nRewardValue + "</color>";
							nTotalDestNum = nItemCount / reward.m_nRewardValue;
							nNeedCount = reward.m_nRewardValue;
							// The quantity starts at 1 when at least one craft is possible, else
							// at 0.
							if (nTotalDestNum >= 1)
							{
								inputCount.text = "1";
								nItemNum = 1;
								txtDestNum.text = nDestCount + "<color='#FF0000FF'> +1</color>";
							}
							else
							{
								inputCount.text = "0";
								nItemNum = 0;
								txtDestNum.text = nDestCount + "<color='#FF0000FF'> +0</color>";
							}
						}
					}
					else
					{
						SetCost(reward.m_nRewardValue);
						nCost = reward.m_nRewardValue;
					}
				}
			}
		}
	}

	public void OnClickCompose()
	{
		// Cost scales with the quantity; with zero chosen this check passes, and the next check
		// rejects the request.
		if (Info.jAccountInfo.m_nGold < nCost * nItemNum)
		{
			PageMgr.AddSystemMessage("UI0046", string.Empty, string.Empty, string.Empty);
			return;
		}
		if (nItemNum == 0)
		{
			PageMgr.AddSystemMessage("UI0045", string.Empty, string.Empty, string.Empty);
			return;
		}

		FenviDex.JNetClient.Obj.ItemMake_C2S(foundryConfig.Id, nItemNum);
	}

	/// <summary>
	/// A delta of -1 lowers the quantity and any other value raises it, each only within the limits
	/// of nItemNum.
	/// </summary>
	public void OnClickPriceChanged(int nDelta)
	{
		if (nDelta == -1)
		{
			if (nItemNum > 1)
			{
				nItemNum--;
				txtSrcNum.text = nItemCount + "<color='#FF0000FF'> -" + nNeedCount * nItemNum + "</color>";
			}
		}
		else
		{
			if (nItemNum < nTotalDestNum)
			{
				nItemNum++;
				txtSrcNum.text = nItemCount + "<color='#FF0000FF'> -" + nNeedCount * nItemNum + "</color>";
			}
		}
		// With zero chosen, one craft's cost is shown rather than 0.
		if (nItemNum == 0)
		{
			SetCost(nCost);
		}
		else
		{
			SetCost(nCost * nItemNum);
		}

		inputCount.text = nItemNum.ToString();
		txtDestNum.text = nDestCount + "<color='#FF0000FF'> +" + nItemNum + "</color>";
	}

	public void OnMax()
	{
		// When no craft is possible the quantity becomes 0, and the panel shows one craft's
		// material need and cost.
		nItemNum = nTotalDestNum;
		if (nTotalDestNum == 0)
		{
			txtSrcNum.text = nItemCount + "<color='#FF0000FF'> -" + nNeedCount + "</color>";
			SetCost(nCost);
		}
		else
		{
			txtSrcNum.text = nItemCount + "<color='#FF0000FF'> -" + nNeedCount * nTotalDestNum + "</color>";
			SetCost(nCost * nItemNum);
		}
		inputCount.text = nTotalDestNum.ToString();
		txtDestNum.text = nDestCount + "<color='#FF0000FF'> +" + nItemNum + "</color>";
	}

	/// <summary>
	/// Type 1 is the minus button and type 2 the add button; disabling gives the icon a new
	/// grey-shader material, enabling removes it.
	/// </summary>
	private void SetButtonState(int type, bool bEnable)
	{
		if (type == 1)
		{
			btnNumMinus.enabled = bEnable;
			btnEffNumMinus.enabled = bEnable;
			imgNumMinus.material = !bEnable ? new UnityEngine.Material(Bundle.single.UiGreyShader) : null;
		}
		if (type == 2)
		{
			btnNumAdd.enabled = bEnable;
			btnEffNumAdd.enabled = bEnable;
			imgNumAdd.material = !bEnable ? new UnityEngine.Material(Bundle.single.UiGreyShader) : null;
		}
	}

	private void SetCost(int nNum)
	{
		moneyInfo.Set(JClass.EMoneyType.eGold, nNum);
		// Red marks a cost above the player's gold; otherwise the text is yellow (255, 208, 0).
		if (nNum > Info.jAccountInfo.m_nGold)
		{
			textVal.color = Color.red;
		}
		else
		{
			textVal.color = new Color(255 / 255.0f, 208 / 255.0f, 0 / 255.0f);
		}
	}

    public void Close(string cmd)
    {
        // Hands the command string on to ExcuteCommand.
        ExcuteCommand(cmd);
    }

	protected override void Start()
	{
		base.Start();
		ContainerSys.MusicContainer.single.Play("quantum");
	}

	void OnEnable()
	{
		// The static reference follows whichever instance was enabled most recently.
		obj = this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Cleared only if it still points here, so a newer instance keeps its reference.
		if (obj == this)
		{
			obj = null;
		}
	}
}
