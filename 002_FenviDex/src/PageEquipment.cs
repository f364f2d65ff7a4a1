/*
 * Drives a multi-tab account page covering equipment level-up and refining, a star chart with line
 * breaks, gem bloodline tabs, nobility renown tracks, an account info panel and a fight-team view
 * with 3D hero models. Awake caches every widget and groups the equipment configs, and the Open*
 * methods switch which container is visible and send the matching JNetClient request. Public
 * methods such as UpdateRefineEquip, UpdateLvUpEquip, UpdateCurStar, UpdateCurBreakLine and
 * ChangeFightTeamSuccess write new values into the cached items or account info and then redraw
 * from them. The refine flow shares refineMats, needGold and needRefine, which PutItems fills,
 * Evolution sends and ClearRefineData resets. The static Instance is set in OnEnable and cleared
 * in OnDestroy only when it still points at this page.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using JClass;
using FastBuf;
using JDict;
using UnityEngine.UI;
using UtilSys;
using FenviDex;
using UnityEngine.EventSystems;

/// <summary>
/// A PageTiny subclass, so its Awake, Start, OnDestroy and UpdateFocus overrides call the base
/// first and then add this page's setup, teardown and per-focus work.
/// </summary>
public class PageEquipment : PageTiny
{
    /// <summary>
    /// Only StarSTR is used, both as the starting argument to ChangeStarType and as the outer key
    /// into starCfgList when star power and progress are computed.
    /// </summary>
    public enum StarType
    {
        StarSTR = 1,
    }

    /// <summary>
    /// Values start at 4 so that an equipment UnitType plus 4 maps straight onto a member: UnitType
    /// 1 gives 5 (STRType), UnitType 4 gives 8 (COMMType). Consumable filtering compares config
    /// Type against COMMType, whose value is 8.
    /// </summary>
    public enum EvolutionType
    {
        BaseType = 4,
        STRType,
        DEXType,
        WISType,
        COMMType
    }

	/// <summary>
	/// Running gold total of the materials queued by PutItems; ClearRefineData sets it back to 0
	/// and Evolution compares it with the account gold before sending.
	/// </summary>
	private int needGold;
    /// <summary>
    /// Consume item ID to unit count queued for the next refine request. PutItems stops adding new
    /// IDs once there are matCout (4) of them, which matches the four evalutionItems slots it fills
    /// by index.
    /// </summary>
    private Dictionary<int, int> refineMats = new Dictionary<int, int>();
	public UnityEngine.UI.Image ImageEvalutionBar;
	public UnityEngine.UI.Text TextEvalutionValue;

    public UnityEngine.UI.Text TextCurAttrKey;
    public UnityEngine.UI.Text TextCurAttr;
    public UnityEngine.UI.Text TextEvalutionAttr; 

	/// <summary>
	/// Essence still missing before the refine bar is full. -1 means there is no refine target:
	/// ClearRefineData sets it, SetEvoProgress sets it when Equip_Essence is -1, and Evolution
	/// refuses to send while it holds -1. PutItems can drive it to zero or below.
	/// </summary>
	private float needRefine = -1;
    public EquipItem RefineEquip;
    public UnityEngine.UI.Text RefineEquipName;
    public UnityEngine.UI.Text RefineCost;
	public UnityEngine.UI.Text TextCostGold;

    public UnityEngine.UI.Image[] ArrowImg;

    public UnityEngine.UI.Text[] AllAttrs;
    public UnityEngine.UI.Text[] AllNameAttrs;

	/// <summary>
	/// Full width of ImageEvalutionBar, measured once on the first ShowEvalutionEquip; -1 means not
	/// measured yet. UpateProBar scales this value, so it must be measured before the first bar
	/// update.
	/// </summary>
	private float progressWidth = -1;
    private Transform trLevelUp;
    private Transform trRefine;
    public GameObject OneButton;
    public GameObject TenButton;

    public GemBloodLineType CurBloodLine = GemBloodLineType.STR;
    /// <summary>
    /// Six gem slot wrappers indexed by slot number; GemMax is a compile-time constant, so using it
    /// here before its declaration is legal.
    /// </summary>
    private EquipGemWrapper[] GemWrappers = new EquipGemWrapper[GemMax];

    private const int GemMax = 6;


    public Transform StarPanel;

    public UnityEngine.UI.Text TextAllAttrKey;
    public UnityEngine.UI.Text TextAllAttr;
    public UnityEngine.UI.Text TextStarAttrKey;
    public UnityEngine.UI.Text TextStarAttr;

    public UnityEngine.UI.Text TextStarCount;
    public UnityEngine.UI.Text TextStarCost;
    public UnityEngine.UI.Text[] TextStarArr;

    public UnityEngine.UI.Text TextGoldCount;
    public UnityEngine.UI.Text TextBreakCost;
    public UnityEngine.UI.Button RightBtn;
    public UnityEngine.UI.Button LeftBtn;


    public UnityEngine.UI.Image ImageStone;
    public RectTransform StarLight;
    public RectTransform AttrScrollRectTra;
    public UnityEngine.UI.Button UpBtn;
    public GameObject ObjUpCost;
    public GameObject ObjOpenDesc;
    public UnityEngine.UI.Text TextOpenDesc;
    public GameObject TextMaxDesc;
    public GameObject TextMaxAttr;
    public GameObject ObjMax;
    public RectTransform trBreak;
    public RectTransform trUp;

    public RectTransform rtProgress;
    public RectTransform rtArrow;
    public UnityEngine.UI.Text txtProgress;

    private Transform curStars;
    /// <summary>
    /// Consume item IDs read by UpdateCost, where TextStarArr[i] shows the owned count of
    /// StarIds[i]. TextStarArr therefore must not have more than three entries.
    /// </summary>
    private readonly int[] StarIds = new int[] { 37, 38, 39 };
    /// <summary>
    /// Starts at -1 so the first ChangeStarType call never matches and always builds the star view.
    /// </summary>
    private int curStarType = -1;
    /// <summary>
    /// One-based star line index shown in the chart; 1 is the first line, and Info.StarsInfos is
    /// indexed with this value minus one.
    /// </summary>
    private int curStarLineType = 1;
    /// <summary>
    /// Name of the star panel currently shown under StarPanel; SetStarLineData only swaps panels
    /// when a config's StarName differs from it.
    /// </summary>
    private string curStarsName;
    /// <summary>
    /// Number of lines configured for the current star type, set in ChangeStarType before
    /// CurStarLineType is written, because the setter compares against it to hide the right arrow.
    /// </summary>
    private int maxLenCount;
    /// <summary>
    /// Stones needed for the next star, parsed from the config cost string; -1 marks a line whose
    /// stars are all lit.
    /// </summary>
    private int starUpCost;
    /// <summary>
    /// Owned stone count as last set by UpdateCost; RefreshStarCount compares it with starUpCost to
    /// choose red or green text.
    /// </summary>
    private int ownerStarCount;
    private GUIEffect gui_eff;
    private List<FastBuf.StarImage_config> firstStarArr = new List<FastBuf.StarImage_config>();
    private FastBuf.StarImage_config curStarCfg;
    /// <summary>
    /// Star power last reported to the player; UpdateCurStar only moves it forward when the newly
    /// computed power is higher.
    /// </summary>
    private int nPrevPower = 0;
    private ArrayList starDataList;
    /// <summary>
    /// Star configs grouped as StarType to StarLineType to list, kept in config order; built once
    /// by InitStarsCfg and then reused.
    /// </summary>
    private Dictionary<int, Dictionary<int, List<FastBuf.StarImage_config>>> starCfgList;

    private GameObject objStarEff;
    /// <summary>
    /// Power granted by the current line's break config, computed while the line is fully lit but
    /// not yet broken, and shown in a message when UpdateCurBreakLine sees the break reach 100.
    /// </summary>
    private int breakAddPower;

    /// <summary>
    /// Six equipment slots per type and one type, so equipItems holds 6 entries; matCout is both
    /// the material slot count and the cap on distinct materials in refineMats.
    /// </summary>
    private readonly int len = 6;
    private readonly int typeCount = 1;
    private readonly int matCout = 4;
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only if it still refers to this page, so a newer
    /// page instance is never cleared by an older one being destroyed.
    /// </summary>
    public static PageEquipment Instance;
    private GameObject equipConObj;
    private GameObject starsConObj;
    private GameObject stoneConObj;
    private GameObject jazzConObj;
    private GameObject infoObj;

    /// <summary>
    /// Equipment configs grouped by unit type; Init creates exactly the Power, Agile and
    /// intelligence lists, and GetEquipCfg indexes into them.
    /// </summary>
    private Dictionary<JClass.EUnitType, List<FastBuf.Equip_config>> dicEquip = new Dictionary<JClass.EUnitType, List<FastBuf.Equip_config>>();

    /// <summary>
    /// Tab labels filled in Awake: 0 is the info tab, 1 stars, 2 jazz, 3 team. ChangeTabTextColor
    /// loops over all four.
    /// </summary>
    private UnityEngine.UI.Text[] textTab = new UnityEngine.UI.Text[(int)4];
    /// <summary>
    /// Stays Null unless OpenTabByType runs first; Start opens the info tab only while it is still
    /// Null.
    /// </summary>
    private OpenInfoType mInfoType = OpenInfoType.Null;
    /// <summary>
    /// Two effect images inside m_goUpEffect that UpdateFocus scales and rotates while the nobility
    /// upgrade effect is running.
    /// </summary>
    private UnityEngine.UI.Image[] imgEffects = new UnityEngine.UI.Image[2];

    public GameObject m_goSelHero;
    public UnityEngine.UI.Image m_imgSelHeroIcon;
    public DynamicSlot m_slotSelHero;
    private JDRFishEyeScrollControl _scrollHeroList;

    /// <summary>
    /// Config and list slot of the equipment currently shown in the refine panel, both set by
    /// ShowEvalutionEquip; the refine and level-up methods read them without null checks, so a
    /// selection must exist first (InitEquipData selects ID 1).
    /// </summary>
    private Equip_config CurEvolutionEquipCfg;
    private EquipItem CurRefineEquipItem;

    public UnityEngine.UI.Text STRTextGold;
    /// <summary>
    /// equipItems holds the six equipment slots indexed by EquipID - 1; evalutionItems holds the
    /// four material slots of the refine panel.
    /// </summary>
    private EquipItem[] equipItems;
    private EquipItem[] evalutionItems;
    private GameObject putAllButton;
    private GameObject evolutionButton;
    private UnityEngine.UI.Text maxRefineLev;
    private GameObject go_arenaProgress;
    private GameObject go_exerProgress;
    private GameObject go_preProgress;
    private List<RoundUnitElt> _heroTabEltList = new List<RoundUnitElt>();
    /// <summary>
    /// Hero to select after the next InitHeroList; -1 means none. ChangeFightTeamSuccess sets it,
    /// and InitHeroList resets it to -1 after using it.
    /// </summary>
    private short _targetHeroId = -1;
    private int _curHeroTabIndex = -1;
    /// <summary>
    /// Team position (1 to 3) to the data item that shows that position's hero, filled in Awake and
    /// read by SetTeamHeroShowBaseData.
    /// </summary>
    private Dictionary<int, TeamHeroDataItem> posToHeroDataItemDic = new Dictionary<int, TeamHeroDataItem>();

    public void UpdateRefineEquip(int equipId, int quality, int refine)
    {
		// The detail panel is only redrawn when the changed equipment is the one being shown; the
		// list below is updated in every case.
		if (RefineEquip.EInfo.EquipID == equipId)
		{
			// Quality and refine are written into both the list slot and the detail item, and
			// SetEvolution runs on each before the redraw calls, which read RefineCfg and
			// evoStep_config from those items.
			CurRefineEquipItem.EInfo.Quality = RefineEquip.EInfo.Quality = quality;
			CurRefineEquipItem.EInfo.Refine = RefineEquip.EInfo.Refine = refine;
			CurRefineEquipItem.SetEvolution();
			RefineEquip.SetEvolution();
            SetEvoProgress();
            UpdateState();
            SetRefineAttr();
            SetAllRefineAttr();
    
			RefineEquipName.text = Info.GetGradeColor((byte)RefineEquip.RefineCfg.ColorType, (byte)RefineEquip.RefineCfg.ColorStep, 
            					STR.Get(CurEvolutionEquipCfg.Name));
		}

		// Every list item re-runs AlermLvUp and AlermRefine, not only the matched one, while only
		// the matched item gets the new values and the up effect.
		foreach (EquipItem item in equipItems)
		{
			if (item.EInfo.EquipID == equipId)
			{
				item.EInfo.Quality = quality;
				item.EInfo.Refine = refine;
				item.SetEvolution();
                item.PlayUpEffect();
			}
			item.AlermLvUp();
			item.AlermRefine();
		}
    }

    public void AllPutEvolution()
    {
        // Maps the selected equipment's UnitType to an EvolutionType (UnitType + 4) and collects
        // matching owned consumables; an empty result shows a message and leaves the queued
        // materials untouched.
        List<JConsumeItemInfo> evolutionItems = GetConsumeItemsByEvolutionType((EvolutionType)(CurEvolutionEquipCfg.UnitType + 4));
        if (evolutionItems.Count == 0)
        {
            PageMgr.AddSystemMessage("UI21373", string.Empty, string.Empty, string.Empty);
            return;
        }
        PutItems(evolutionItems);
    }

    public void PutItems(List<JConsumeItemInfo> items)
    {
		// Any earlier selection is discarded first, so calling PutItems replaces the queued
		// materials instead of adding to them.
		ClearRefineData();

		// Equip_Essence of -1 marks a refine step with no essence target; nothing is queued and
		// needRefine stays at the -1 that ClearRefineData set.
		if (CurRefineEquipItem.RefineCfg.Equip_Essence == -1)
		{
			PageMgr.AddSystemMessage("UI0291", string.Empty, string.Empty, string.Empty);
			return;
		}
		// Example: Equip_Essence 100 and current Refine 40 give needRefine 60.
		needRefine = CurRefineEquipItem.RefineCfg.Equip_Essence - CurRefineEquipItem.EInfo.Refine;

        ConsumeItem_config cfg = null;

        // Materials are taken greedily in list order, one unit at a time. With needRefine 60 and a
        // first item of Value 25 and count 5, three units are taken (60, 35, 10, -15), refineMats
        // becomes {id: 3}, and the outer loop stops because needRefine is now at or below zero.
        foreach (JConsumeItemInfo item in items)
        {
            cfg = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(item.m_sConsumeItemID);
			for (int i = 0; i < item.m_nConsumeItemCnt; i++)
			{
				needRefine -= cfg.Value;
				needGold += cfg.RefineGold;
				if (refineMats.ContainsKey(item.m_sConsumeItemID))
				{
					refineMats[item.m_sConsumeItemID]++;
				}
				else
				{
					refineMats.Add(item.m_sConsumeItemID, 1);
				}
				if (needRefine <= 0)
				{
					break;
				}
			}
			// The material cap is checked only after an item's units are taken, so the fourth
			// distinct material is still used as far as it is needed before the loop stops.
			if (needRefine <= 0 || refineMats.Count == matCout)
			{
				break;
			}
        }

        // Slots are filled in dictionary enumeration order; at most four entries exist, matching
        // the four evalutionItems slots.
        int index = 0;
        foreach (KeyValuePair<int, int> kvp in refineMats)
        {
            ConsumeItem_config conf = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(kvp.Key);
            evalutionItems[index].SetIcon(conf.Icon);
            evalutionItems[index].SetNum(kvp.Value);
            evalutionItems[index].SelectedEquip(false);
            index += 1;
        }

        // A zero gold total leaves the cost label empty rather than showing 0.
        if (needGold > 0)
        {
            RefineCost.text = STR.Get("UI21320", needGold.ToString());
        }
        else
        {
            RefineCost.text = STR.Get("UI21320", string.Empty);
        }       
        // Shows how full the bar would be after the refine. In the example above 100 - (-15) =
        // 115, which UpateProBar clamps to 100/100.
        UpateProBar((int)(CurRefineEquipItem.RefineCfg.Equip_Essence - needRefine), (int)CurRefineEquipItem.RefineCfg.Equip_Essence);
    }

	public void Evolution()
	{
		// Three checks run in order: nothing queued, not enough gold for needGold, and no refine
		// target; each shows its own message and sends nothing.
		if (refineMats.Count == 0)
		{
			PageMgr.AddSystemMessage("UI21360", string.Empty, string.Empty, string.Empty);
			return;
		}
		if (Info.jAccountInfo.m_nGold < needGold)
		{
			PageMgr.AddNotEnoughGold();
			return;
		}
		if (needRefine == -1)
		{
			PageMgr.AddSystemMessage("UI0291", string.Empty, string.Empty, string.Empty);
			return;
		}
		// The selection is cleared right after sending; equipment values on this page are only
		// changed later by UpdateRefineEquip.
		FenviDex.JNetClient.Obj.EquipRefine_REQ(CurEvolutionEquipCfg.EquipID, CurEvolutionEquipCfg.UnitType, refineMats);
        ClearRefineData();
	}

    public void GetMat()
    {
        PageEquipGainPlace pageGainPlace = (PageEquipGainPlace)PageMgr.Add("PopupEquipGainPlace");
        // Opens the item source popup with 8 as its argument; the popup decides what that value
        // selects.
        pageGainPlace.SetGainInfo(8);
    }

    public void AddMat()
    {
        // Passes the candidate materials, the current refine value, the essence target and
        // UnitType - 1 (UnitType 1 becomes 0) so the popup can do the selection by hand.
        List<JConsumeItemInfo> evolutionItems = GetConsumeItemsByEvolutionType((EvolutionType)(CurEvolutionEquipCfg.UnitType + 4));
        PageEquipmentRefine pageRefine = (PageEquipmentRefine)PageMgr.Add("PopupEquipmentRefine");
        pageRefine.SetData(evolutionItems, CurRefineEquipItem.EInfo.Refine, CurRefineEquipItem.RefineCfg.Equip_Essence, CurEvolutionEquipCfg.UnitType - 1);
    }

    public void ShowEvalutionEquip(int id)
    {
        // The bar width is measured before any resize, because UpateProBar shrinks the bar rect
        // and a later measurement would return the shrunken width.
        if (progressWidth == -1)
        {
            progressWidth = ImageEvalutionBar.rectTransform.rect.width;
        }

        // Materials queued for the previous equipment are dropped before switching, since
        // Evolution sends refineMats together with whatever CurEvolutionEquipCfg holds at that
        // time.
        ClearRefineData();

        CurEvolutionEquipCfg = ConfigMgr.getInstance().getByEntry<FastBuf.Equip_config>(id);
        // The ID is one-based, so ID 1 selects equipItems[0]; IDs outside 1 to 6 index past the
        // array.
        CurRefineEquipItem = equipItems[id - 1];

        foreach (EquipItem item in equipItems)
        {
            item.SelectedEquip(false);
        }
        CurRefineEquipItem.SelectedEquip(true);
        // UpdateState picks the level-up or refine panel from the level before the detail item and
        // the attribute columns are rebuilt.
        UpdateState();

        RefineEquip.SetEquipCfg(CurEvolutionEquipCfg);
        RefineEquip.SetEquipInfo(CurRefineEquipItem.EInfo);
        RefineEquip.SetEvolution();

        SetEvoProgress();        
        SetRefineAttr();

        RefineEquipName.text = Info.GetGradeColor((byte)RefineEquip.RefineCfg.ColorType, (byte)RefineEquip.RefineCfg.ColorStep,
          STR.Get(CurEvolutionEquipCfg.Name));
    }

    private void SetRefineAttr()
    {
        // Builds three newline-joined columns: attribute names, current values and values after
        // the next step.
        string key = string.Empty;
        string value = string.Empty;
        string nextValue = string.Empty;

        List<EquipAttrCfg> attrs = Info.GetAttrByEquipId(CurEvolutionEquipCfg.EquipID);

        // The next level's config ID is the current level config's Lv + 1; a null result means
        // there is no further level.
        int evoStep = CurRefineEquipItem.LevCfg.Lv + 1;

        FastBuf.EquipLevel_config nextLvCfg = ConfigMgr.getInstance().getByEntry<EquipLevel_config>(evoStep);
        // Defaults to the current refine ratio, so if no next refine config exists the next value
        // uses the unchanged refine ratio.
        float nextRatio = CurRefineEquipItem.RefineCfg.Ratio;

        // At the step's MinLevel the next gain comes from refining, so the next refine config
        // (EvoStep + 1) supplies the ratio; below MinLevel the next level's ratio is used instead.
        if( CurRefineEquipItem.EInfo.Level == CurRefineEquipItem.evoStep_config.MinLevel )
        {
            FastBuf.Refine_config cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Refine_config>(CurRefineEquipItem.RefineCfg.EvoStep+1);
            if( cfg != null )
                nextRatio = cfg.Ratio;
        }

        // All arrows are hidden and then one is shown per attribute, so ArrowImg needs at least as
        // many entries as the equipment has attributes.
        foreach(UnityEngine.UI.Image im in ArrowImg)
        {
            im.gameObject.SetActive(false);
        }
        int index = 0;

        foreach (EquipAttrCfg attr in attrs)
        {
            ArrowImg[index].gameObject.SetActive(true);

            key += Info.GetAttrName((short)attr.AttrKey) + "\n";
            if (attr.ShowType == JDefine.EAttrShowType.eAttrFixible)
            {
                // Current value is floor(AttrValue × (level ratio + refine ratio)). Example:
                // AttrValue 100, level ratio 1.2, refine ratio 0.3 gives 150; with a next-level
                // ratio of 1.3 the next column shows floor(100 × 1.3 + 100 × 0.3) = 160.
                value += (Mathf.FloorToInt(attr.AttrValue * (CurRefineEquipItem.LevCfg.Ratio + CurRefineEquipItem.RefineCfg.Ratio)) + "\n");
                if (CurRefineEquipItem.EInfo.Level == CurRefineEquipItem.evoStep_config.MinLevel)
                {
                    nextValue += (Mathf.FloorToInt(attr.AttrValue * CurRefineEquipItem.LevCfg.Ratio + attr.AttrValue * nextRatio) + "\n");
                }
                else if( nextLvCfg != null)
                {
                    nextValue += (Mathf.FloorToInt(attr.AttrValue * nextLvCfg.Ratio + attr.AttrValue * CurRefineEquipItem.RefineCfg.Ratio) + "\n");
                }
            }
            else if (attr.ShowType == JDefine.EAttrShowType.eAttrPercent)
            {
                // Percent attributes are scaled by 100 before flooring: AttrValue 0.05 with ratios
                // summing to 1.5 gives floor(7.5) = 7, shown as "7%".
                value += (Mathf.FloorToInt(attr.AttrValue * (CurRefineEquipItem.LevCfg.Ratio + CurRefineEquipItem.RefineCfg.Ratio) * 100) + "%\n");

                if (CurRefineEquipItem.EInfo.Level == CurRefineEquipItem.evoStep_config.MinLevel)
                {
                    nextValue += (Mathf.FloorToInt((attr.AttrValue * CurRefineEquipItem.LevCfg.Ratio + attr.AttrValue * nextRatio) * 100) + "%\n");
                }
                else if( nextLvCfg != null )
                {
                    nextValue += (Mathf.FloorToInt((attr.AttrValue * nextLvCfg.Ratio + attr.AttrValue * CurRefineEquipItem.RefineCfg.Ratio) * 100) + "%\n");
                }
            }
            index += 1;
        }

        TextCurAttrKey.text = key;
        TextCurAttr.text = value;
        TextEvalutionAttr.text = nextValue;

        // A TeamLevel of -1 moves both text columns right, hides every arrow and shows the refine
        // panel; the branch further down can still hide that panel again.
        if (CurRefineEquipItem.evoStep_config.TeamLevel == -1)
        {
            TextCurAttrKey.transform.localPosition = new Vector3(-120, -36, 0);
            TextCurAttr.transform.localPosition = new Vector3(0, -36, 0);

            foreach(UnityEngine.UI.Image im in ArrowImg)
            {
                im.gameObject.SetActive(false);
            }
            trRefine.gameObject.SetActive(true);
        }
        else
        {
            TextCurAttrKey.transform.localPosition = new Vector3(-165, -36, 0);
            TextCurAttr.transform.localPosition = new Vector3(-60, -36, 0);
        }

        // Below the account grade the step needs, and at the level gate, the refine buttons are
        // hidden and the required grade name from AdventureGrade_config is shown instead.
        if (Info.CurAccountGrade < CurRefineEquipItem.evoStep_config.TeamLevel
            && CurRefineEquipItem.evoStep_config.MinLevel == CurRefineEquipItem.EInfo.Level)
        {
            trRefine.gameObject.SetActive(true);
            putAllButton.SetActive(false);
            evolutionButton.SetActive(false);
            maxRefineLev.gameObject.SetActive(true);

            AdventureGrade_config gradeCfg = ConfigMgr.getInstance().getByEntry<AdventureGrade_config>(CurRefineEquipItem.evoStep_config.TeamLevel);
            if (gradeCfg != null)
            {
                maxRefineLev.text = STR.Get("UI21915", STR.Get(gradeCfg.AdventureName));
            }
        }
        else if (CurRefineEquipItem.evoStep_config.TeamLevel == -1)
        {
            if (nextLvCfg == null)
            {
                trRefine.gameObject.SetActive(true);
                putAllButton.SetActive(false);
                evolutionButton.SetActive(false);
                maxRefineLev.gameObject.SetActive(true);
                maxRefineLev.text = STR.Get("UI21591");
            }
            else
            {
                trRefine.gameObject.SetActive(false);
            }
            
        }
        else
        {
            putAllButton.SetActive(true);
            evolutionButton.SetActive(true);
            maxRefineLev.gameObject.SetActive(false);
        }

        // Shows the gold cost of the current level config, the same value LevUp and TenLevUp check
        // against account gold.
        TextCostGold.text = CurRefineEquipItem.LevCfg.ReqGold.ToString();
        RefineEquip.SetEquipInfo(CurRefineEquipItem.EInfo);
    }

    private void SetAllRefineAttr()
    {
        // Attribute key to total over all equipment. Entries of Info.EquipsInfo and equipItems are
        // paired by position, so both must list equipment in the same order.
        Dictionary<int, int> allAttrDic = new Dictionary<int, int>();
        List<EquipAttrCfg> attrs;
        for (int i = 0; i < Info.EquipsInfo.Count && i < equipItems.Length; i++)
        {
            attrs = Info.GetAttrByEquipId(Info.EquipsInfo[i].EquipID);

            int value = 0;
			foreach (EquipAttrCfg attr in attrs)
			{
				if (attr.ShowType == JDefine.EAttrShowType.eAttrFixible)
				{
					// Each attribute's value for one item is floor(AttrValue × (level ratio +
					// refine ratio)); percent attributes are additionally scaled by 100, so 0.05 ×
					// 1.5 × 100 adds 7 to the total.
					value = Mathf.FloorToInt(attr.AttrValue * (equipItems[i].LevCfg.Ratio + equipItems[i].RefineCfg.Ratio));
				}
				else if (attr.ShowType == JDefine.EAttrShowType.eAttrPercent)
				{
					value = Mathf.FloorToInt(attr.AttrValue * (equipItems[i].LevCfg.Ratio + equipItems[i].RefineCfg.Ratio) * 100);
				}
				if (allAttrDic.ContainsKey(attr.AttrKey))
				{
					allAttrDic[attr.AttrKey] += value;
				}
				else
				{
					allAttrDic.Add(attr.AttrKey, value);
				}
			}
        }

        int index = 0;

        // Totals are written in dictionary enumeration order, so AllNameAttrs and AllAttrs need at
        // least as many entries as there are distinct attribute keys.
        foreach (KeyValuePair<int, int> kvp in allAttrDic)
        {
            AllNameAttrs[index].text = Info.GetAttrName((short)kvp.Key);
            AllAttrs[index].text = kvp.Value.ToString();
            index += 1;
        }
    }

	private void SetEvoProgress()
	{
        // An essence target of -1 shows a full 1/1 bar and marks needRefine as -1, which blocks
        // Evolution and PutItems.
        if ((int)CurRefineEquipItem.RefineCfg.Equip_Essence == -1)
        {
            UpateProBar(1, 1);
            needRefine = -1;
            return;
        }
		// Example: Refine 40 and Equip_Essence 100 show "40/100" and leave needRefine at 60.
		UpateProBar((int)CurRefineEquipItem.EInfo.Refine, (int)CurRefineEquipItem.RefineCfg.Equip_Essence);
		needRefine = CurRefineEquipItem.RefineCfg.Equip_Essence - CurRefineEquipItem.EInfo.Refine;
	}

    private void UpateProBar(int cur, int max)
    {
        // Values above max are clamped so the bar never grows past its measured width; PutItems
        // relies on this when the queued materials overshoot.
        if (cur > max)
        {
            cur = max;
        }
        // Example: progressWidth 300 and 40/100 give a ratio of 0.4 and a bar width of 120.
        float per = (float) cur/(float) max;
        ImageEvalutionBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, progressWidth * per);
        TextEvalutionValue.text = cur + "/" + max;
    }

    private void ClearRefineData()
    {
        // Resets the three values shared by PutItems and Evolution, so after this call Evolution
        // refuses to send until PutItems runs again.
        needGold = 0;
		needRefine = -1;
		refineMats.Clear();

        // Every material slot is emptied and marked with SelectedEquip(true); PutItems flips
        // filled slots back to false.
        foreach (EquipItem item in evalutionItems)
        {
            item.Clear();
            item.SelectedEquip(true);
        }
        RefineCost.text = STR.Get("UI21320", string.Empty);
        
    }

    public List<JConsumeItemInfo> GetConsumeItemsByEvolutionType(EvolutionType type)
    {
        List<JConsumeItemInfo> infos = new List<JConsumeItemInfo>();
        int subType = 0;
        // Only consumables with a positive count are considered, and an item is kept when its
        // config Type equals COMMType (8).
        foreach (KeyValuePair<long, JConsumeItemInfo> kvp in Info.jAccountInfo.m_dictComsumeItem)
        {
            if (kvp.Value.m_nConsumeItemCnt > 0)
            {
                ConsumeItem_config cfg = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(kvp.Value.m_sConsumeItemID);
                if (cfg != null)
                {
                    subType = cfg.Type;
                }else
                {
                    GameDebug.LogError("m_sConsumeItemID is not in word!!______________________:" + kvp.Value.m_sConsumeItemID);
                }
                if (subType == (int)EvolutionType.COMMType)
                {
                    infos.Add(kvp.Value);
                }
            }    
        }

        // The result is ordered by ConsumeItemComparer, and PutItems consumes materials in exactly
        // this order.
        infos.Sort(new ConsumeItemComparer());
        return infos;
    }

    public void LevUp()
    {
        // Only one level's ReqGold is checked before sending; the request itself carries 1 as its
        // first argument.
        if (Info.jAccountInfo.m_nGold < CurRefineEquipItem.LevCfg.ReqGold)
        {
            PageMgr.AddNotEnoughGold();
            return;
        }
        JNetClient.Obj.EquipLvUp_REQ(1, CurEvolutionEquipCfg.UnitType, CurEvolutionEquipCfg.EquipID);
    }

    public void TenLevUp()
    {
        // Same single-level gold check as LevUp, but the request sends 0 as its first argument;
        // AllLevUp also sends 0, with equipment ID 0.
        if (Info.jAccountInfo.m_nGold < CurRefineEquipItem.LevCfg.ReqGold)
        {
            PageMgr.AddNotEnoughGold();
            return;
        }
		JNetClient.Obj.EquipLvUp_REQ(0, CurEvolutionEquipCfg.UnitType, CurEvolutionEquipCfg.EquipID);
    }

    private void UpdateState()
    {
		// Exactly one of the two panels is visible: with MinLevel 20, level 19 shows level-up and
		// level 20 shows refine.
		trLevelUp.gameObject.SetActive(CurRefineEquipItem.EInfo.Level < CurRefineEquipItem.evoStep_config.MinLevel);
		trRefine.gameObject.SetActive(CurRefineEquipItem.EInfo.Level >= CurRefineEquipItem.evoStep_config.MinLevel);
    }

    private void InitGemWrapper()
    {
    }

	// gem

	/// <summary>
	/// 刷新整张宝石界面
	/// </summary>
	public void RefreshGems()
	{
		// Each of the GemMax slots is either locked for the current bloodline or plugged with the
		// gem ID at the same index, and its SlotIndex is set in both cases.
		List<int> gemConfsID = null;

		for (int i = 0; i < GemMax; i++)
		{
			// 未解锁
			if (this.IsSlotLocked(this.CurBloodLine, i))
			{
				this.GemWrappers[i].Lock(this.CurBloodLine, i);
			}
			//  已镶嵌
			else   	
			{
				this.GemWrappers[i].PlugGem(gemConfsID[i]);
			}
            this.GemWrappers[i].SlotIndex = i;
		}

        // Power labels are refreshed for all three bloodline tabs, not only the selected one.
        this.CalPower(GemBloodLineType.STR);
        this.CalPower(GemBloodLineType.DEX);
        this.CalPower(GemBloodLineType.WIS);
	}


	/// <summary>
	/// Overload for one gem bloodline: adds the power of each gem's main attribute and writes the
	/// sum into that tab's PowerAdd label.
	/// </summary>
	private void CalPower(GemBloodLineType type)
	{
		List<int> gems = null;
		int power = 0;
		foreach (int gem in gems)
		{
            Gem_config gemCfg = ConfigMgr.getInstance().getByEntry<Gem_config>(gem);
            if (gemCfg!=null)
			power += (int)Info.CalAddPower(LJStringToAttr.ToAttr(gemCfg.GemMainAttribute, 1f));
		}
		GetBloodLineTrans(type).FindChild("PowerAdd").GetComponent<UnityEngine.UI.Text>().text = power.ToString();
	}

	private bool IsSlotLocked(GemBloodLineType type, int slot)
	{
		// Unlock levels are collected from MagicLinesStone configs of the given bloodline in
		// config order, so slot i opens at the i-th matching OpenLv.
		ArrayList gemInfo = ConfigMgr.getInstance().getList<MagicLinesStone_config>();
		// lock status
		List<int> locks = new List<int>();
		foreach (MagicLinesStone_config stone in gemInfo)
		{
			if (stone.TattooingType == (int)type)
			{
				locks.Add(stone.OpenLv);
			}
		}

		// slot is in range
		if (slot < locks.Count)
		{
			// Example: unlock levels [10, 20, 30] and account level 15 leave slot 0 open and slot
			// 1 locked; slot 3 is past the list and stays locked.
			return Info.accountLv < locks[slot];
		}

		// slot is out of range, means locked
		return true;
	}

	public void ToggleSTR(bool t)
	{
		// Only the "on" event is handled. Setting the other toggles' isOn to false fires their
		// callbacks with false, which the same guard ignores, so no recursion occurs.
		if (t)
		{
			this.ChangeGemToggle((int)GemBloodLineType.STR);
			this.GetBloodLineTrans(GemBloodLineType.DEX).gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn = false;
			this.GetBloodLineTrans(GemBloodLineType.WIS).gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn = false;
		}
	}

	public void ToggleDEX(bool t)
	{
		if (t)
		{
			this.ChangeGemToggle((int)GemBloodLineType.DEX);
			this.GetBloodLineTrans(GemBloodLineType.WIS).gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn = false;
			this.GetBloodLineTrans(GemBloodLineType.STR).gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn = false;
		}
	}

	public void ToggleWIS(bool t)
	{
		if (t)
		{
			this.ChangeGemToggle((int)GemBloodLineType.WIS);
			this.GetBloodLineTrans(GemBloodLineType.DEX).gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn = false;
			this.GetBloodLineTrans(GemBloodLineType.STR).gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn = false;
		}
	}

	public void ChangeGemToggle(int t)
	{
		// Selecting the bloodline that is already active does nothing; otherwise the old tab's
		// markers are hidden, the new one's shown, and the gem slots refilled.
		if ((int)this.CurBloodLine != t)
		{
			this.SetBloodLineActive((GemBloodLineType)this.CurBloodLine, false);
			this.CurBloodLine = (GemBloodLineType)t;
			this.SetBloodLineActive((GemBloodLineType)this.CurBloodLine, true);

			this.RefreshGems();
		}
	}

	public void OpenGemBag()
	{
		// The static open mode is set before the popup is added, so it is already in place when
		// the popup is created.
		PageGemBag.OpenType = GemBagOpenType.UpgradeOnly;
		PageMgr.Add("PopupGemBag");
	}

	public void OneKeyUpdateGem()
	{
	}

	private void SetBloodLineActive(GemBloodLineType type, bool active)
	{
		Transform gemBranch = GetBloodLineTrans(type);
		// The Select and Arrow children of a bloodline tab mark it as the active one.
		gemBranch.FindChild("Select").gameObject.SetActive(active);
		gemBranch.FindChild("Arrow").gameObject.SetActive(active);
	}

	private Transform GetBloodLineTrans(GemBloodLineType type)
	{
		// bloodTabsPanel
		switch (type)
		{
			// Returns null for any value other than STR, DEX or WIS; the callers use the result
			// directly.
			case GemBloodLineType.STR: return this.transform.FindChild("EquipmentGem/BloodLineTab/STRTab");
			case GemBloodLineType.DEX: return this.transform.FindChild("EquipmentGem/BloodLineTab/DEXTab");
			case GemBloodLineType.WIS: return this.transform.FindChild("EquipmentGem/BloodLineTab/WISTab");
			default: return null;
		}
	}

    // star
    public int CurStarLineType
    {
        set
        {
            curStarLineType = value;
            LeftBtn.gameObject.SetActive(true);
            RightBtn.gameObject.SetActive(true);
            if (curStarLineType == 1)
            {
                LeftBtn.gameObject.SetActive(false);
            }
            else if (curStarLineType == maxLenCount)
            {
                RightBtn.gameObject.SetActive(false);
            }
        }
    }

    public void UpdateCurStar(EquipStarsStatus status)
    {
        // Status updates for another type or line are ignored, so only the line on screen gets the
        // effect and redraw.
        if (this.curStarType == status.type && this.curStarLineType == status.starLineType)
        {
            PlaySucEff();
            SetStarLineData();

            // The power gain message appears only when star power rose, and nPrevPower moves only
            // then.
            int curPower = CalPower();
            if (curPower - nPrevPower > 0)
            {
                PageMgr.AddSystemMessage(STR.Get("UI24037", (curPower - nPrevPower).ToString()), string.Empty, string.Empty, string.Empty);
                nPrevPower = curPower;
            }
            ContainerSys.SoundContainer.single.Play("LvUp");
        }
    }

    public void UpdateCurBreakLine(EquipStarsStatus status)
    {
        // breakValue runs from 0 to 100; at 100 the line counts as broken and the view moves on to
        // the next line.
        TextGoldCount.text = Info.jAccountInfo.m_nGold.ToString("n0");

        if (status.breakValue == 100)
        {
            PlaySucEff();
            SetStarLineData();
            // RightClick advances only if GetCurProgress now allows the next line; otherwise it
            // shows the limit message.
            RightClick();
            if (breakAddPower > 0)
            {
                PageMgr.AddSystemMessage(STR.Get("UI24037", breakAddPower.ToString()), string.Empty, string.Empty, string.Empty);
            }
            ContainerSys.SoundContainer.single.Play("GrowUp");
        }
        else
        {
            txtProgress.text = status.breakValue + "/" + 100;
            // The bar spans the parent width minus 4. Example: parent width 404 and breakValue 35
            // give 400 × 0.35 = 140, used both as arrow x and bar width.
            float progress = (((RectTransform)rtProgress.parent).rect.width - 4) * (status.breakValue / (float)100);
            rtArrow.anchoredPosition = new Vector3(progress, -51, 0);
            rtProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, progress);
        }
    }

    private void PlaySucEff()
    {
        if (objStarEff != null)
        {
            // The effect is turned off first when already active, so enabling it again replays it;
            // SetActive(true) on an active object would not restart it.
            if (objStarEff.activeSelf) objStarEff.SetActive(false);
            objStarEff.SetActive(true);
        }
    }

    public void InitStars()
    {
        // UpdateCost runs first so ownerStarCount is current before the line is drawn, and
        // CalPower runs last because it needs starCfgList, which ChangeStarType builds.
        UpdateCost();
        ChangeStarType((int)StarType.StarSTR);
        nPrevPower = CalPower();
    }

    /// <summary>
    /// 升级
    /// </summary>
    public void StarUp()
    {
        if (curStarLineType > 1 && Info.StarsInfos[curStarLineType - 2].breakValue < 100)
        {
            PageMgr.AddSystemMessage("UI21929", string.Empty, string.Empty, string.Empty);
            return;
        }
        // The stone check uses counts from the last RefreshStarCount and UpdateCost; the account
        // level check follows it.
        if (starUpCost > ownerStarCount)
        {
            PageMgr.AddSystemMessage("UI21449", string.Empty, string.Empty, string.Empty);
            return;
        }

        if (curStarCfg.Level > Info.accountLv)
        {
            PageMgr.AddSystemMessage("UI21602", curStarCfg.Level.ToString(), string.Empty, string.Empty);
            return;
        }

        if (starUpCost == -1)
        {
            PageMgr.AddSystemMessage("UI21487", string.Empty, string.Empty, string.Empty);
            return;
        }

        if(curStarCfg != null)
        JNetClient.Obj.EquipStarsUp_REQ(curStarCfg.StarID);
    }

    public void StarBreak()
    {
        // Break costs are keyed by line number; a missing config returns without a message.
        StartImageBreak_config itemCfg = ConfigMgr.getInstance().getByEntry<StartImageBreak_config>(curStarLineType);
        if (itemCfg == null) return;
        int goldCount = itemCfg.Cost;
        if (Info.jAccountInfo.m_nGold < goldCount)
        {
            PageMgr.AddNotEnoughGold();
            return;
        }

        JNetClient.Obj.EquipStarsBreak_REQ(curStarLineType);
    }

    public void ChangeStarType(int type)
    {
        // Re-selecting the same star type keeps the current line instead of jumping back to the
        // progress line.
        if (curStarType == type)
            return;
        curStarType = type;
        InitStarsCfg();

        // maxLenCount is set before CurStarLineType is written, because the setter compares the
        // new line with it to hide the right arrow.
        maxLenCount = starCfgList[curStarType].Count;

        // The view opens on the furthest line the player has reached, as computed by
        // GetCurProgress.
        CurStarLineType = GetCurProgress();        
        SetStarLineData();
    }

    private void LeftClick()
    {
        if (curStarLineType <= 1) return;
        CurStarLineType = curStarLineType - 1;
        SetStarLineData();
    }

    private void RightClick()
    {
        // The right button can only move to lines already reached; GetCurProgress is recomputed
        // each time, so a fresh break opens the next line at once.
        int maxIndex = GetCurProgress();
        if (curStarLineType >= maxIndex)
        {
            PageMgr.AddSystemMessage("UI24035", string.Empty, string.Empty, string.Empty);
            return;
        }
        CurStarLineType = curStarLineType + 1;
        SetStarLineData();
    }

    private StarImage_config GetStarData()
    {
        FastBuf.StarImage_config item = null;
        // Finds the status for the shown type and line. id 0 means no star on the line is lit yet,
        // so the first star (OrderInStar 1) of the line is returned.
        foreach (EquipStarsStatus data in Info.StarsInfos)
        {
            if (curStarType == data.type && curStarLineType == data.starLineType)
            {
                if (data.id == 0)
                {
                    foreach (FastBuf.StarImage_config cfg in firstStarArr)
                    {
                        if (curStarType == cfg.StarType && curStarLineType == cfg.StarLineType)
                        {
                            item = cfg;
                            break;
                        }
                    }
                }
                else
                {
                    // A non-zero id is the last lit star, and the next star is fetched as id + 1,
                    // so star IDs must be consecutive within a line. When no config exists the
                    // result is null, and SetStarLineData treats that as a fully lit line.
                    item = ConfigMgr.getInstance().getByEntry<StarImage_config>(data.id + 1);
                }
                break;
            }
        }
        return item;
    }

    private void SetStarLineData()
    {
        // The highlight is hidden up front and only re-shown for the next star to light, so a
        // fully lit line ends with no highlight.
        StarLight.gameObject.SetActive(false);

        curStarCfg = GetStarData();
        List<AttrData> lightAtts = new List<AttrData>();
        bool bHasFirst = false;
        foreach (StarImage_config cfg in starCfgList[curStarType][curStarLineType])
        {
            // Stars of a line can share one named panel; the panel is swapped only when the name
            // changes, reusing an existing child or instantiating the prefab through AddPage,
            // which names it so FindChild finds it next time.
            if (curStarsName != cfg.StarName)
            {
                if (curStars != null)
                {
                    curStars.gameObject.SetActive(false);
                }
                curStars = StarPanel.FindChild(cfg.StarName);
                if (curStars != null)
                {
                    curStars.gameObject.SetActive(true);
                }
                else
                {
                    curStars = AddPage(cfg.StarName, StarPanel).transform;
                }
                curStarsName = cfg.StarName;

                curStars.FindChild("TextName").GetComponent<UnityEngine.UI.Text>().text = STR.Get(cfg.StarName);
            }

            // The highlight is reparented each pass so it sits in the panel of the star that will
            // use its position.
            StarLight.SetParent(curStars);

            // Each star widget is found by OrderInStar, so the panel prefab must contain an
            // EquipStar child for every order used in the config.
            EquipStar star = curStars.FindChild("EquipStar" + cfg.OrderInStar).GetComponent<EquipStar>();
            string desc = string.Empty;
            List<AttrData> attrList = Info.SplitAttr(cfg.AddStat);
            foreach (AttrData att in attrList)
            {
                desc += att.Name + " " + att.Attr + "\n";
            }
            star.SetData(cfg.ImageName, desc);

            // A null next star means every star on the line is lit: all are shown lit, their stats
            // feed the totals, and the upgrade cost is cleared.
            if (curStarCfg == null)
            {
                star.SetStatus(EquipStar.EquipStarStatus.Light);
                lightAtts.AddRange(attrList);
                StarLight.gameObject.SetActive(false);
                starUpCost = -1;
                TextStarCost.text = string.Empty;
                // The break section is built only once per call, even though the loop visits every
                // star.
                if (!bHasFirst)
                {
                    bHasFirst = true;
                    StartImageBreak_config brCfg = ConfigMgr.getInstance().getByEntry<StartImageBreak_config>(curStarLineType);
                    // If no break config exists for this line the method returns here, before the
                    // totals text at the end is rebuilt.
                    if (brCfg == null) return;
                    // The line is lit but not broken, so the break panel shows the break stats,
                    // gold cost and progress, and breakAddPower is stored for UpdateCurBreakLine.
                    if (Info.StarsInfos[curStarLineType - 1].breakValue < 100)
                    {
                        breakAddPower = (int)Info.CalAddPower(LJStringToAttr.ToAttr(brCfg.AddStat, 1f));
						string atts = string.Empty;
						string attnums = string.Empty;
						attrList = Info.SplitAttr(brCfg.AddStat);
						foreach (AttrData att in attrList)
						{
							atts += att.Name + "\n";
							attnums += ("+" + att.Attr + "\n");
						}
						TextStarAttrKey.text = atts;
						TextStarAttr.text = attnums;

						TextBreakCost.text = brCfg.Cost.ToString();
                        txtProgress.text = Info.StarsInfos[curStarLineType - 1].breakValue + "/" + 100;
                        // Same bar formula as UpdateCurBreakLine: (parent width - 4) × breakValue
                        // / 100.
                        float progress = (((RectTransform)rtProgress.parent).rect.width - 4) * (Info.StarsInfos[curStarLineType - 1].breakValue / (float)100);
                        rtArrow.anchoredPosition = new Vector3(progress, -51, 0);
						rtProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, progress);
                        trBreak.gameObject.SetActive(true);
                        trUp.gameObject.SetActive(false);
                        TextMaxAttr.gameObject.SetActive(false);
                    }
                    else
                    {
                        // A broken line shows the max text, and the break config's stats are added
                        // to the totals as well.
                        TextMaxAttr.gameObject.SetActive(true);
                        trBreak.gameObject.SetActive(false);
                        trUp.gameObject.SetActive(false);
                        ObjMax.SetActive(false);
                        attrList = Info.SplitAttr(brCfg.AddStat);
                        lightAtts.AddRange(attrList);
                    }
                }
            }
            else
            {
                TextMaxAttr.gameObject.SetActive(false);
                trBreak.gameObject.SetActive(false);
                trUp.gameObject.SetActive(true);
                // Stars with a lower order than the next star are lit; the star with the same
                // order gets the highlight, level check and cost; the rest stay normal.
                if (cfg.OrderInStar < curStarCfg.OrderInStar)
                {
                    star.SetStatus(EquipStar.EquipStarStatus.Light);
                    lightAtts.AddRange(attrList);
                }
                else
                {
                    if (cfg.OrderInStar == curStarCfg.OrderInStar)
                    {
                        StarLight.localPosition = star.transform.localPosition;
                        UpBtnEnable();
                        StarLight.gameObject.SetActive(true);
                        TextMaxDesc.SetActive(false);
                        ObjMax.SetActive(true);
                        string atts = string.Empty;
                        string attnums = string.Empty;

                        // Parses the next star's cost and refreshes owned counts before the cost
                        // text is drawn.
                        RefreshStarCount(curStarCfg.Cost);

                        foreach (AttrData att in Info.SplitAttr(curStarCfg.AddStat))
                        {
                            atts += att.Name + "\n";
                            attnums += ("+" + att.Attr + "\n");
                        }

                        TextStarAttrKey.text = atts;
                        TextStarAttr.text = attnums;
                    }
                    star.SetStatus(EquipStar.EquipStarStatus.Normal);
                }
            }
        }

        // Lit stat values are summed by attribute name after float.Parse, so two lit stars giving
        // the same attribute 50 and 30 show "+80".
        Dictionary<string, float> allAttrDic = new Dictionary<string, float>();
        foreach (AttrData data in lightAtts)
        {
            if (allAttrDic.ContainsKey(data.Name))
            {
                allAttrDic[data.Name] += float.Parse(data.Attr);
            }
            else
            {
                allAttrDic.Add(data.Name, float.Parse(data.Attr));
            }
        }

        string keys = string.Empty;
        string values = string.Empty;
        foreach (KeyValuePair<string, float> kvp in allAttrDic)
        {
            keys += (kvp.Key + "\n");
            values += ("+" + kvp.Value + "\n");
        }

        // The list grows 32 units per distinct attribute, so three attributes give a height of 96.
        AttrScrollRectTra.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, allAttrDic.Count * 32);
        TextAllAttrKey.text = keys;
        TextAllAttr.text = values;
    }

    private void CalAddPower()
    {
    }

    private int CalPower()
    {
        float power = 0;
        // Overload with no arguments: total power of all lit stars. For each line with a non-zero
        // id, every StarSTR config of that line with StarID up to the id counts; with IDs 101 to
        // 103 and id 102, two stars are added.
        foreach (EquipStarsStatus data in Info.StarsInfos)
        {
            if (data.id != 0)
            {
                foreach (StarImage_config cfg in starCfgList[(int)StarType.StarSTR][data.starLineType])
                {
                    if (cfg.StarID <= data.id)
                    {
                        power += Info.CalAddPower(LJStringToAttr.ToAttr(cfg.AddStat, 1));
                    }
                }
            }
        }
        // Power is summed as float and floored once at the end, so fractions from separate stars
        // can add up to a whole point.
        return Mathf.FloorToInt(power);
    }

    private int GetCurProgress()
    {
        bool full = true;
        int line = 1;
        foreach (EquipStarsStatus data in Info.StarsInfos)
        {
            // The first line not yet broken stops the count, so later lines are never considered.
            if (data.breakValue < 100)
            {
                full = false;
                break;
            }
            if (data.id != 0)
            {
                // Any config on the line with a StarID above the status id means an unlit star
                // remains, and from then on full stays false, so no further line is counted.
                foreach (StarImage_config cfg in starCfgList[(int)StarType.StarSTR][data.starLineType])
                {
                    if (cfg.StarID > data.id)
                    {
                        full = false;
                        break;
                    }
                }
                if (full)
                {
                    line += 1;
                }
            }
        }
        // The result is capped at 18.
        return Mathf.Min(line, 18);
    }

    private void RefreshStarCount(string cost)
    {
        UpdateCost();

        // The cost string is split on '|': for a value A|B|C, B is read as the consume item ID for
        // the icon and C as starUpCost; A is not read. Fewer than three fields or non-numeric
        // parts make the parse throw.
        string[] strs = cost.Split('|');
        starUpCost = int.Parse(strs[2]);

        ConsumeItem_config itemCfg = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(short.Parse(strs[1]));
        // Owned count is red when short of the cost and green otherwise, using rich text color
        // tags.
        string costColor = starUpCost > ownerStarCount ? "<color='#FF0000'>" : "<color='#00FF00'>";
        string ownercount = costColor + ownerStarCount + "</color>";
        TextStarCost.text = STR.Get("UI24189", ownercount, starUpCost.ToString());
        ContainerSys.TexContainer.single.SetSprite(itemCfg.Icon, ImageStone);
    }

    private void UpdateCost()
    {
        int id = 37;
        // For each label the account consumables are searched for StarIds[i]. ownerStarCount is
        // overwritten on every match, so it ends as the count of the last ID found; a label with
        // no match keeps its old text.
        for (int i = 0; i < TextStarArr.Length; i++)
        {
            id = StarIds[i];
            foreach (KeyValuePair<long, JConsumeItemInfo> item in Info.jAccountInfo.m_dictComsumeItem)
            {
                if (item.Value.m_sConsumeItemID == id)
                {
                    ownerStarCount = item.Value.m_nConsumeItemCnt;
                    TextStarArr[i].text = item.Value.m_nConsumeItemCnt.ToString();
                }
            }
        }
        // "n0" formats with group separators and no decimals, for example 12345 as "12,345" in an
        // English culture.
        TextGoldCount.text = Info.jAccountInfo.m_nGold.ToString("n0");
    }

    /// <summary>
    /// 初始化星图配置
    /// </summary>
    private void InitStarsCfg()
    {
        // Built only once; the null check keeps later ChangeStarType calls from regrouping the
        // configs or adding duplicates to firstStarArr.
        if (starCfgList == null)
        {
            starDataList = ConfigMgr.getInstance().getList<FastBuf.StarImage_config>();
            starCfgList = new Dictionary<int, Dictionary<int, List<FastBuf.StarImage_config>>>();
            Dictionary<int, List<FastBuf.StarImage_config>> lvData;

            foreach (StarImage_config itemCfg in starDataList)
            {
                if (starCfgList.ContainsKey(itemCfg.StarType))
                {
                    if (starCfgList[itemCfg.StarType].ContainsKey(itemCfg.StarLineType))
                    {
                        starCfgList[itemCfg.StarType][itemCfg.StarLineType].Add(itemCfg);
                    }
                    else
                    {
                        List<FastBuf.StarImage_config> starItemCfgs = new List<FastBuf.StarImage_config>();
                        starItemCfgs.Add(itemCfg);
                        starCfgList[itemCfg.StarType].Add(itemCfg.StarLineType, starItemCfgs);
                    }
                }
                else
                {
                    lvData = new Dictionary<int, List<FastBuf.StarImage_config>>();
                    List<FastBuf.StarImage_config> starItemCfgs = new List<FastBuf.StarImage_config>();
                    starItemCfgs.Add(itemCfg);
                    lvData.Add(itemCfg.StarLineType, starItemCfgs);
                    starCfgList.Add(itemCfg.StarType, lvData);
                }

                // First stars (OrderInStar 1) are also kept in a flat list, which GetStarData
                // searches for lines with no lit star.
                if (itemCfg.OrderInStar == 1)
                {
                    firstStarArr.Add(itemCfg);
                }
            }
        }
    }

    private void UpBtnEnable()
    {
        // Above the account level the upgrade button and cost are hidden and the required level is
        // shown instead.
        if (curStarCfg.Level > Info.accountLv)
        {
            UpBtn.gameObject.SetActive(false);
            ObjUpCost.SetActive(false);
            TextOpenDesc.text = STR.Get("UI21928", curStarCfg.Level.ToString());
            ObjOpenDesc.gameObject.SetActive(true);
        }
        else
        {
            UpBtn.gameObject.SetActive(true);
            ObjUpCost.SetActive(true);
            ObjOpenDesc.gameObject.SetActive(false);
        }
    }

    public void OpenEquip()
    {
        // Returns early when the equipment tab is already visible, so re-clicking the tab does not
        // send another equipment list request.
        if (equipConObj.activeSelf) return;
        ChangeTabTextColor(0);
        goTeamInfo.SetActive(false);
        equipConObj.SetActive(true);
        JNetClient.Obj.GetEquipList_REQ();
        starsConObj.SetActive(false);        
        jazzConObj.SetActive(false);
        if (stoneConObj != null)
            this.stoneConObj.SetActive(false);
        // The equipment tab reuses tab label 0 for both its highlight and the frame title.
        SetCommonFrameInfo(textTab[0].text, "default", null, true, true);
        // Leaving the team tab clears the hero models of the 3D team view, if that view was
        // created.
        if (_heroCheckAcrion != null)
            _heroCheckAcrion.DestroyGoHeroRank(false);
    }

    public void OpenInfo()
    {
        objStarEff.SetActive(false);        
        if (infoObj != null)
        {
            // Returns early if the info tab is already visible; otherwise account titles are
            // requested and InitInfo rebuilds the panel from local account data.
            if (infoObj.activeSelf) return;
            ChangeTabTextColor(0);
            goTeamInfo.SetActive(false);
            this.starsConObj.SetActive(false);  
            this.jazzConObj.SetActive(false);                   
            this.infoObj.SetActive(true);      
            JNetClient.Obj.RequestAccountTitleGet_REQ();
            SetCommonFrameInfo(textTab[0].text, "default", null, true, true);
            InitInfo();
            // Any leftover GUI effect is destroyed and the reference cleared when switching to
            // this tab.
            if (gui_eff != null)
            {
                Destroy(gui_eff);            
                gui_eff = null;
            }
        }
        if (_heroCheckAcrion != null)
            _heroCheckAcrion.DestroyGoHeroRank(false);
    }

    public void OpenStars()
    {
        objStarEff.SetActive(false);
        // Returns early if the star tab is already open; the request for star status is sent each
        // time the tab is entered.
        if (starsConObj.activeSelf) return;
        ChangeTabTextColor(1);
        goTeamInfo.SetActive(false);
        equipConObj.SetActive(false);
       this.jazzConObj.SetActive(false);
        this.infoObj.SetActive(false);
        this.starsConObj.SetActive(true);
        if (this.stoneConObj != null)
            this.stoneConObj.SetActive(false);

        JNetClient.Obj.EquipStarsInfo_REQ();

        SetCommonFrameInfo(textTab[1].text, "default", null, true, true);
        if (_heroCheckAcrion != null)
            _heroCheckAcrion.DestroyGoHeroRank(false);
    }

    public void OpenTeam()
    {
        // Unlike the other tabs there is no early return, so every call rebuilds the hero list and
        // the 3D team view.
        objStarEff.SetActive(false);
        ChangeTabTextColor(3);
        goTeamInfo.SetActive(true);
        equipConObj.SetActive(false);
        starsConObj.SetActive(false);
        jazzConObj.SetActive(false);
        infoObj.SetActive(false);
        if (stoneConObj != null)
            stoneConObj.SetActive(false);

        SetCommonFrameInfo(textTab[3].text, null, null, true, true);


        InitHeroList();
    }

    public void OpenStone()
    {
        objStarEff.SetActive(false);
        // Only updates the tab color and frame title; ShowStone is what shows the gem container.
        if (stoneConObj != null)
        {
            if (stoneConObj.activeSelf) return;
            ChangeTabTextColor(2);
            SetCommonFrameInfo(textTab[2].text, "default", null, true, true);
        }
   

        if (_heroCheckAcrion != null)
            _heroCheckAcrion.DestroyGoHeroRank(false);
    }

    public void OpenJazz()
    {
        objStarEff.SetActive(false);
        // Nobility data is refreshed before the early return, so selecting the tab again still
        // updates its values.
        this.InitJazz(Info.nobilityInfo);
        if (jazzConObj != null)
        {
            if (jazzConObj.activeSelf) return;
            ChangeTabTextColor(2);
            this.equipConObj.SetActive(false);
            this.starsConObj.SetActive(false);
            this.infoObj.SetActive(false);
            jazzConObj.SetActive(true);
            goTeamInfo.SetActive(false);
            SetCommonFrameInfo(textTab[2].text, "default", null, true, true);
            if (gui_eff != null)
            {
                Destroy(gui_eff);
                gui_eff = null;
            }
        }
        if (_heroCheckAcrion != null)
            _heroCheckAcrion.DestroyGoHeroRank(false);
    }

    private UnityEngine.UI.Text m_txtPKTotalTimes;
    private UnityEngine.UI.Text m_txtPKWinTimes;
    private UnityEngine.UI.Text m_txtPKRate;
    public void SetPKInfo(PKUser_S2C info)
    {
        // A null argument blanks all three labels; Awake calls it this way to start empty.
        if (info == null)
        {
			m_txtPKTotalTimes.text = string.Empty;
			m_txtPKWinTimes.text = string.Empty;
			m_txtPKRate.text = string.Empty; 
        }
		else
		{
			int totalTimes = info.WinTimes + info.LoseTimes;
			m_txtPKTotalTimes.text = STR.Get("UI25531") + totalTimes.ToString();
			m_txtPKWinTimes.text = STR.Get("UI25546") + info.WinTimes.ToString();
			// With no matches the rate shows 100.0%; otherwise wins ÷ total × 100, so 3 wins and 1
			// loss show "75.0%".
			float rate = (totalTimes <= 0) ? 1f : (info.WinTimes * 1f / totalTimes);
            rate *= 100f;
			m_txtPKRate.text = STR.Get("UI23028") + rate.ToString("0.0") + "%";
		}
    }
	
	// gems
	public void ShowStone()
	{
		// Gem slots are refreshed before the container is shown.
		this.RefreshGems();
		this.equipConObj.SetActive(false);
		this.starsConObj.SetActive(false);
		if (this.stoneConObj != null)
		{
			this.stoneConObj.SetActive(true);
		}
	}

    private void ChangeTabTextColor(int type)
    {
        for (int i = 0; i < 4; i++)
        {
            // Exactly one of the four tab labels gets the selected color; any other index clears
            // all highlights.
            textTab[i].color = Info.ToggleTextColor(i == type);
        }
    }

    public void UpdateLvUpEquip(int equipId, int lv)
    {
        foreach (EquipItem item in equipItems)
        {
            // Only the matched item gets the new level and the effect, but every item re-checks
            // its alerts.
            if (item.EInfo.EquipID == equipId)
            {
                item.EInfo.Level = lv;
                item.SetLv();
                Any3D.AddGUIEffect(item.Icon.GetComponent<RectTransform>(), "coolcomplete", "LvUp", 1, false);
            }
            item.AlermLvUp();
            item.AlermRefine();
        }
        // The detail panel is redrawn for the currently shown equipment whether or not it was the
        // one that levelled.
        UpdateState();
        SetRefineAttr();
        SetAllRefineAttr();
    }

    public void AllLevUp(int type)
    {
        bool canLevUp = true;
        List<EquipInfo> infos = Info.EquipsInfo;
        foreach (EquipInfo item in infos)
        {
            // The request is sent only if at least one equipment of the given unit type is below
            // the account level. Example: account level 30 and levels 30, 30, 28 send; 30, 30, 30
            // shows a message instead.
            if (item.UnitType == type && item.Level < Info.accountLv)
            {
                canLevUp = false;
                break;
            }
        }
        if (canLevUp)
        {
            PageMgr.AddSystemMessage("UI0291", string.Empty, string.Empty, string.Empty);
            return;
        }
        // Equipment ID 0 together with a unit type stands for all of that type's equipment in this
        // request.
        FenviDex.JNetClient.Obj.EquipLvUp_REQ(0, type, 0);
    }

    public void ShowLevUpEquip(int index)
    {
        PageEquipmentLevUp pageLvUp = (PageEquipmentLevUp)PageMgr.Add("PopupEquipmentLvUp");
        // The index is one-based, matching EquipID, so 1 opens equipItems[0].
        pageLvUp.ShowLevUpEquip(equipItems[index - 1]);
    }

    public FastBuf.Equip_config GetEquipCfg(JClass.EUnitType type, int index)
    {
        // Throws KeyNotFoundException for a unit type Init did not add; otherwise a linear search
        // by EquipIndex, returning null when none matches. Awake asks for indices 0 to 5.
        List<FastBuf.Equip_config> equips = dicEquip[type];
        foreach (FastBuf.Equip_config e in equips)
        {
            if (e.EquipIndex == index)
            {
                return e;
            }
        }
        return null;
    }

    public void InitEquipData()
    {
        List<EquipInfo> infos = Info.EquipsInfo;
        EquipItem item = null;
        // Equipment with IDs 1 to 6 go into slot EquipID - 1. The loop breaks at the first ID
        // above 6, so such entries must come after the first six.
        foreach (var info in infos)
        {
            //已拥有的神兵-----
            if (info.EquipID > 6)
            {
                break;
            }
            item = equipItems[info.EquipID - 1];
            item.SetEquipInfo(info);
            item.AlermLvUp();
            item.AlermRefine();
        }
        
        ShowCostGold();

        // Equipment 1 is selected by default, which sets CurEvolutionEquipCfg and
        // CurRefineEquipItem for the refine and level-up methods.
        ShowEvalutionEquip(1);     

        SetAllRefineAttr();
    }

    public void ShowCostGold()
    {
        int gold = 0;
        for (int i = 0; i < len; i++)
        {
            gold += equipItems[i].LevCfg.ReqGold;
        }
    }
	private void Init()
    {
        List<FastBuf.Equip_config> powerEquip = new List<FastBuf.Equip_config>();
        List<FastBuf.Equip_config> agileEquip = new List<FastBuf.Equip_config>();
        List<FastBuf.Equip_config> intelligenceEquip = new List<FastBuf.Equip_config>();

        // Only these three unit types get lists, so every Equip_config UnitType must map to one of
        // them or the Add below throws KeyNotFoundException. Calling Init twice would also throw,
        // since Dictionary.Add rejects an existing key.
        dicEquip.Add(JClass.EUnitType.Power, powerEquip);
        dicEquip.Add(JClass.EUnitType.Agile, agileEquip);
        dicEquip.Add(JClass.EUnitType.intelligence, intelligenceEquip);

        ArrayList equips = ConfigMgr.getInstance().getList<FastBuf.Equip_config>();
        foreach (FastBuf.Equip_config item in equips)
        {
            // Enum.Parse accepts the number's string form, so a UnitType of 1 maps to the member
            // whose value is 1.
            JClass.EUnitType type = (JClass.EUnitType)Enum.Parse(typeof(JClass.EUnitType), item.UnitType.ToString());
            dicEquip[type].Add(item);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.SetCommonFrameInfo(STR.Get("UI21924"), "default", null, true, true);

        // Account grade and this account's friend detail are requested once when the page is
        // created.
        FenviDex.JNetClient.Obj.AccountGradeGet_REQ();

        JNetClient.Obj.GetFriendDetail_C2S(Info.jAccountInfo.m_nAccountUID);

		// Init must run before the slot loop below, because GetEquipCfg reads the grouped configs
		// it builds.
		this.Init();
        equipItems = new EquipItem[len * typeCount];
        evalutionItems = new EquipItem[matCout];

        _scrollHeroList = transform.FindChild("obj_team_info/Scroll_Hero").GetComponent<JDRFishEyeScrollControl>();

        this.goTeamInfo = this.transform.FindChild("obj_team_info").gameObject;
        this.equipConObj = this.transform.FindChild("EquipCon").gameObject;
        this.starsConObj = this.transform.FindChild("StarsCon").gameObject;
        this.jazzConObj = this.transform.Find("JazzCon").gameObject;
        this.infoObj = this.transform.Find("InfoCon").gameObject;
        EquipItem item = null;
        // Each Smart.IN is matched by a Smart.OUT, and the CHILD paths in between are written
        // relative to the entered node, so sections must keep their IN and OUT calls balanced.
        Smart.BeginSearch(this);
        Smart.IN("EquipCon");
        // Each of the six slots is bound to the Power equipment config with the same index.
        for (int i = 0; i < len; i++)
        {
            item = equipItems[i] = Smart.CHILD<EquipItem>("STREquip/Equip/EquipItemSlot" + i);
            item.SetEquipCfg(GetEquipCfg(JClass.EUnitType.Power, i));
        }
        Smart.OUT();

        //refine
        Smart.IN("EquipCon/EquipInfo");
        for (int i = 0; i < matCout; i++)
        {
            evalutionItems[i] = Smart.CHILD<EquipItem>("refine/EvolutionItem/EquipItemSlot" + i);
        }
        putAllButton = Smart.CHILD<Transform>("refine/PutAllButton").gameObject;
        evolutionButton = Smart.CHILD<Transform>("refine/EvolutionButton").gameObject;
        maxRefineLev = Smart.CHILD<UnityEngine.UI.Text>("refine/MaxRefineLev");

        trLevelUp = Smart.CHILD<Transform>("leveup");
        trRefine = Smart.CHILD<Transform>("refine");
        Smart.OUT();

        //title
        Smart.IN("TabGroup");
        m_tabInfo = Smart.CHILD<UnityEngine.UI.Toggle>("TabInfo");
        m_tabJazz = Smart.CHILD<UnityEngine.UI.Toggle>("TabJazz");
        m_tabStarts = Smart.CHILD<UnityEngine.UI.Toggle>("TabStars");
        // Label order fixes the tab indices used elsewhere: 0 info, 1 stars, 2 jazz, 3 team.
        textTab[0] = Smart.CHILD<UnityEngine.UI.Text>("TabInfo/Text");
        textTab[1] = Smart.CHILD<UnityEngine.UI.Text>("TabStars/Text");
        textTab[2] = Smart.CHILD<UnityEngine.UI.Text>("TabJazz/Text");
		textTab[3] = Smart.CHILD<UnityEngine.UI.Text>("TabTeam/Text");
        Smart.OUT();

        //Jazz
        Smart.IN("JazzCon");
        Smart.IN("RightGroup");
        Smart.IN("ArenaInfo");
        m_areanDesc = Smart.CHILD<UnityEngine.UI.Text>("TxtDesc");
        m_areanLv = Smart.CHILD<UnityEngine.UI.Text>("TxtLV");
        m_txtAreanPr = Smart.CHILD<UnityEngine.UI.Text>("Progress/TxtProgress");
        m_rtAreanProgress = Smart.CHILD<RectTransform>("Progress/ImgProgress");
        go_arenaProgress = Smart.CHILD<Transform>("Progress").gameObject;
        Smart.OUT();
        Smart.IN("ExerciseInfo");
        m_excrDesc = Smart.CHILD<UnityEngine.UI.Text>("TxtDesc");
        m_excrLv = Smart.CHILD<UnityEngine.UI.Text>("TxtLV");
        m_txtExcrPr = Smart.CHILD<UnityEngine.UI.Text>("Progress/TxtProgress");
        m_rtExcrProgress = Smart.CHILD<RectTransform>("Progress/ImgProgress");
        go_exerProgress = Smart.CHILD<Transform>("Progress").gameObject;
        Smart.OUT();

        Smart.IN("PresentInfo");
        m_presentDesc = Smart.CHILD<UnityEngine.UI.Text>("TxtDesc");
        m_presentLv = Smart.CHILD<UnityEngine.UI.Text>("TxtLV");
        m_txtPrePr = Smart.CHILD<UnityEngine.UI.Text>("Progress/TxtProgress");
        m_rtPresentProgress = Smart.CHILD<RectTransform>("Progress/ImgProgress");
        go_preProgress = Smart.CHILD<Transform>("Progress").gameObject;
        m_goPreInfoButton = Smart.CHILD<UnityEngine.UI.Button>("GoPreInfoButton");
        Smart.OUT();

        Smart.IN("UpInfo");
        m_txtNextJazzName = Smart.CHILD<UnityEngine.UI.Text>("TxtNextJazzName");
        m_txtNeedLV = Smart.CHILD<UnityEngine.UI.Text>("GoNeedLv/TxtNeedLV");
        m_imageUpJazz = Smart.CHILD<UnityEngine.UI.Image>("ImgUpJazz");
        m_btnGoPre = Smart.CHILD<UnityEngine.UI.Button>("GoPreButton");
        m_btnGoPreNo = Smart.CHILD<UnityEngine.UI.Button>("GoPreButtonNo");
        m_goNeedLv = Smart.CHILD<Transform>("GoNeedLv").gameObject;
        m_goUpAdd = Smart.CHILD<Transform>("GoUpAdd").gameObject;
        m_txtUpAdd = Smart.CHILD<UnityEngine.UI.Text>("GoUpAdd/TxtUpAdd");
        // The two rotating effect images are looked up under the upgrade effect object, which
        // UpdateFocus later animates.
        m_goUpEffect = Smart.CHILD("UpEffect").gameObject;
        imgEffects[0] = m_goUpEffect.transform.FindChild("Eff0").GetComponent<UnityEngine.UI.Image>();
        imgEffects[1] = m_goUpEffect.transform.FindChild("Eff1").GetComponent<UnityEngine.UI.Image>();
        m_imageUpJazzEffect = Smart.CHILD<UnityEngine.UI.Image>("UpEffect/ImgUpJazzEffect");
        Smart.OUT();
        Smart.OUT();

        Smart.IN("LeftGroup");
        m_imageJazz = Smart.CHILD<UnityEngine.UI.Image>("ImageJazz");
        m_txtJazzName = Smart.CHILD<UnityEngine.UI.Text>("TxtJazzName");
        m_txtAddtion = Smart.CHILD<UnityEngine.UI.Text>("TxtAddtion");
        m_txtJazzLV = Smart.CHILD<UnityEngine.UI.Text>("TxtJazzLv");
        Smart.OUT();
        Smart.OUT();
        
        //Info  
        Smart.IN("InfoCon");
        textTitle = Smart.CHILD<UnityEngine.UI.Text>("TxtDesc");
        Smart.IN("obj_head");
        slotFace = Smart.CHILD<DynamicSlot>("slot_icon");
        btn_changeHead = Smart.CHILD<UnityEngine.UI.Button>("btn_changehead/obj_common_mid_btn");
        txt_btnChangeHead = Smart.CHILD<UnityEngine.UI.Text>("btn_changehead/obj_common_mid_btn/txt_btn");
        btn_changeBattle = Smart.CHILD<UnityEngine.UI.Button>("btn_changebattle/obj_common_mid_btn");
        Smart.OUT();

        Smart.IN("obj_info");
        textNick = Smart.CHILD<UnityEngine.UI.Text>("txt_nickname");
        textID = Smart.CHILD<UnityEngine.UI.Text>("txt_id/Value");
        textLv = Smart.CHILD<UnityEngine.UI.Text>("txt_lv/Value");
        textLimitUnitLv = Smart.CHILD<UnityEngine.UI.Text>("txt_unitlv/Value");
        textExp = Smart.CHILD<UnityEngine.UI.Text>("txt_barval");
        textGuild = Smart.CHILD<UnityEngine.UI.Text>("txt_guild/Value");
        rtGauge = Smart.CHILD<RectTransform>("bar_framegauge/img_gauge");
        Smart.OUT();

        Smart.IN("obj_evaluation");
        textEvaluation = Smart.CHILD<UnityEngine.UI.Text>("txt_evaluation/Value");
        txt_MaxGrade = Smart.CHILD<UnityEngine.UI.Text>("txt_max_level");
        textCond1 = Smart.CHILD<UnityEngine.UI.Text>("obj_cond/Cond1");
        textCond2 = Smart.CHILD<UnityEngine.UI.Text>("obj_cond/Cond2");
        textGotoCond2 = Smart.CHILD<UnityEngine.UI.Text>("obj_cond/GoToCond2");
        UpgradeEvaluation = Smart.CHILD<UnityEngine.UI.Button>("UpgradeEvaluation");
        GotoFubenButton = Smart.CHILD<UnityEngine.UI.Button>("obj_cond/GoToCond2");
        CondObj = Smart.CHILD("obj_cond").gameObject;

        // Button listeners are attached once here, so repeated InitInfo calls do not stack
        // handlers.
        UpgradeEvaluation.onClick.AddListener(OnUpgradeTeamLevelClick);
        GotoFubenButton.onClick.AddListener(OnGotoFubenClick);
        Smart.OUT();

        trSkillPos = Smart.CHILD("obj_account_skill/SkillPos");

        // 爵位
        Smart.IN("obj_jazz");
        m_txtInfoJazzName = Smart.CHILD<UnityEngine.UI.Text>("TxtNextJazzName");
        m_imageInfoJazz = Smart.CHILD<UnityEngine.UI.Image>("ImgUpJazz");
        m_txtAddDescInfo = Smart.CHILD<UnityEngine.UI.Text>("TxtDesc");
        Smart.OUT();
        Smart.OUT();

        //obj_team_info/obj_exWeapon/
        Smart.IN("obj_team_info/obj_exWeapon");
        // The three team position widgets are mapped to positions 1, 2 and 3, matching the
        // one-based positions used by the team methods.
        TeamHeroDataItem heroDataItem_1 = Smart.CHILD<TeamHeroDataItem>("ex_item_1");
		TeamHeroDataItem heroDataItem_2 = Smart.CHILD<TeamHeroDataItem>("ex_item_2");
		TeamHeroDataItem heroDataItem_3 = Smart.CHILD<TeamHeroDataItem>("ex_item_3");
        posToHeroDataItemDic.Add(1, heroDataItem_1);
        posToHeroDataItemDic.Add(2, heroDataItem_2);
        posToHeroDataItemDic.Add(3, heroDataItem_3);

        m_goSelHero = Smart.CHILD<Transform>("img_sel_hero_icon").gameObject;
        m_imgSelHeroIcon = Smart.CHILD<UnityEngine.UI.Image>(m_goSelHero.name + "/RoundUnitElt/HeadIconR");
        // The selected-hero marker starts hidden.
        m_goSelHero.SetActive(false);

        Smart.OUT();

        this.InitGemWrapper();

        this.RightBtn.onClick.AddListener(RightClick);
        this.LeftBtn.onClick.AddListener(LeftClick);


		// Tabs whose function level from function_limitlevel_config is above the account level are
		// hidden when the page is created; entering those tabs by code is not blocked here.
		if (ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(10).Level > Info.accountLv)
		{
			transform.FindChild("TabGroup/TabStars").gameObject.SetActive(false);
		}
		if (ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(11).Level > Info.accountLv)
		{
			transform.FindChild("TabGroup/TabStone").gameObject.SetActive(false);
		}
		if (ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(18).Level > Info.accountLv)
		{
            transform.FindChild("TabGroup/TabJazz").gameObject.SetActive(false);
		}

		// Both stone images get the tooltip for consume item 37, the first entry of StarIds.
		TooltipCreator.Add(37, this.transform.FindChild("StarsCon/TitleBack/StoneImage"));
		TooltipCreator.Add(37, this.transform.FindChild("StarsCon/StarsAttr/Image/TrUp/Up/ImageStone"));

        m_btnGoPre.onClick.AddListener(() => { ClickGoPre(); });
        btn_changeHead.onClick.AddListener(() => { OnClickBtnChangeHead(); });

        m_txtPKTotalTimes = transform.FindChild("InfoCon/obj_pkInfo/TextTotalTimes").GetComponent<UnityEngine.UI.Text>();
        m_txtPKWinTimes = transform.FindChild("InfoCon/obj_pkInfo/TextWinTimes").GetComponent<UnityEngine.UI.Text>();
        m_txtPKRate = transform.FindChild("InfoCon/obj_pkInfo/TextWinRate").GetComponent<UnityEngine.UI.Text>();
        SetPKInfo(null);

        // The star upgrade effect is only found when StarPanel is assigned in the inspector; it
        // starts hidden so PlaySucEff can toggle it on.
        if (StarPanel != null)
        {
            objStarEff = StarPanel.transform.FindChild("lz_ui_xingtushengji").gameObject;
            objStarEff.SetActive(false);
        }
    }

    public void SetSelHeroInfo(JClass.JUnitInfo unitInfo)
    {
        if (m_imgSelHeroIcon != null)
        {
            FastBuf.Unit_config cfg = ConfigMgrHelper.GetUnitOrMonsterInfo((short)unitInfo.m_sUnitID);
            if (cfg != null)
            {
                // Hero icons use the unit's Icon name with an "_R" suffix.
                ContainerSys.TexContainer.single.SetSprite(cfg.Icon + "_R", m_imgSelHeroIcon);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Restores the gate's head info and cliper, which UpdateFocus hides while this page has
        // focus.
        if (PageGate.obj != null)
        {
            if (!PageGate.obj.IsShowPlayerHeadInfo)
                PageGate.obj.ShowHeadInfo(true);
            if (!PageGate.obj.IsShowCliper)
                PageGate.obj.ShowCliper(true);
        }

        // The 3D team view is a separate instantiated object, so it is destroyed here together
        // with the page.
        if (_heroCheckAcrion != null)
        {
            GameObject.Destroy(_heroCheckAcrion.gameObject);
        }

        if (this == Instance)
        {
            Instance = null;
        }
        //------------------------jazz--
        m_isUpEffect = false;
    }

    protected override void Start()
    {
        base.Start();
        // Opens the info tab by default only if OpenTabByType has not chosen a tab before Start
        // ran.
        if (mInfoType == OpenInfoType.Null)
        {
            OpenInfo();
        }
    }

    private void OnEnable()
    {
        // Set on every enable, so whichever page instance was enabled last becomes Instance.
        Instance = this;
    }

    private GameObject AddPage(string ui_name, Transform t)
    {
        // Local position, scale and anchored position are taken from the fresh prefab instance and
        // written back after SetParent, because SetParent keeps world position by default and
        // would otherwise change these local values.
        GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get(ui_name));
        Vector3 v3 = obj.transform.localPosition;
        Vector3 v33 = obj.transform.localScale;
        Vector2 v2 = obj.GetComponent<RectTransform>().anchoredPosition;
        // The object is named after the prefab so later FindChild calls by that name find this
        // instance.
        obj.name = ui_name;
        obj.transform.SetParent(t);
        obj.transform.localPosition = v3;
        obj.transform.localScale = v33;
        obj.GetComponent<RectTransform>().anchoredPosition = v2;
        return obj;
    }

    #region jazz
    private UnityEngine.UI.Text m_areanDesc;
    private UnityEngine.UI.Text m_areanLv;
    private UnityEngine.UI.Text m_txtAreanPr;
    private RectTransform m_rtAreanProgress;

    private UnityEngine.UI.Text m_excrDesc;
    private UnityEngine.UI.Text m_excrLv;
    private UnityEngine.UI.Text m_txtExcrPr;
    private RectTransform m_rtExcrProgress;

    private UnityEngine.UI.Text m_presentDesc;
    private UnityEngine.UI.Text m_presentLv;
    private UnityEngine.UI.Text m_txtPrePr;
    private RectTransform m_rtPresentProgress;
    private UnityEngine.UI.Text m_txtNextJazzName;
    private UnityEngine.UI.Text m_txtNeedLV;
    private UnityEngine.UI.Image m_imageUpJazz;

    private UnityEngine.UI.Button m_btnGoPre;
    private UnityEngine.UI.Button m_btnGoPreNo;
    private UnityEngine.UI.Button m_goPreInfoButton;
    
    private GameObject m_goNeedLv;
    private GameObject m_goUpAdd;
    private UnityEngine.UI.Text m_txtUpAdd;

    private UnityEngine.UI.Text m_txtJazzName;
    private UnityEngine.UI.Text m_txtJazzLV;
    private UnityEngine.UI.Text m_txtAddtion;
    private UnityEngine.UI.Image m_imageJazz;

    /// <summary>
    /// Current nobility level and target level saved by InitJazz when an upgrade is possible;
    /// ClickGoPre sends exactly these two values.
    /// </summary>
    int m_icurrentLv = 0;
    int m_iUpToLv = 0;

    private UnityEngine.UI.Toggle m_tabInfo;
    private UnityEngine.UI.Toggle m_tabJazz;
    private UnityEngine.UI.Toggle m_tabStarts;
    private UnityEngine.UI.Toggle m_tabTeam;
    
    private GameObject m_goUpEffect;
    /// <summary>
    /// fTime drives the effect's scale and rotation, m_fTimeTotal counts how long the effect has
    /// been shown, and m_isUpEffect switches that animation on in UpdateFocus.
    /// </summary>
    float fTime = 0;
    private UnityEngine.UI.Image m_imageUpJazzEffect;
    float m_fTimeTotal = 0;
    bool m_isUpEffect = false;

    public void InitJazz(LJAccountNobilityInfo info)
    {
        // A null info leaves every nobility widget unchanged.
        if (info != null)
        {
            //设置爵位状态
            ArrayList dataInfo = ConfigMgr.getInstance().getList<FastBuf.Nobility_config>();
            Nobility_config cfgCurLv = dataInfo.Cast<Nobility_config>().ToList()
                                               .Find(n => n.NobilityLv == info.iNobilityLv);

            if (cfgCurLv != null)
            {
                // The upgrade effect plays only when the emblem sprite was set and the update flag
                // Info.b_isUpateJazz is true.
                if( ContainerSys.TexContainer.single.SetSprite(cfgCurLv.Emblem, m_imageJazz) && Info.b_isUpateJazz == true )
                {
                    SetUpEffect(null);

                    ContainerSys.TexContainer.single.SetSprite(cfgCurLv.Emblem, m_imageUpJazzEffect);
                }

                m_txtJazzName.text = STR.Get(cfgCurLv.Name);
                m_txtJazzLV.text = STR.Get("UI25491",info.iNobilityLv.ToString());
                m_txtAddtion.text = STR.Get("UI24213", cfgCurLv.DamageRatio + "%", cfgCurLv.DamagedReduce + "%", cfgCurLv.HpRatio + "%");
                //功名修成
                int nextLv = NextLvCount(info.iRenownFightLv, 1, info.iRenownFight);
                // Each renown track gets its next threshold from NextLvCount; -1 means the track
                // is at its top level, so it shows "MAX" and a full bar.
                float fPr = 0;
                if (nextLv == -1)
                {
                    m_areanLv.text = "MAX";
                    fPr = 1f;
                    m_txtAreanPr.gameObject.SetActive(false);
                }
                else
                {
                    go_arenaProgress.SetActive(true);
                    // Progress is clamped to 1, so amounts above the threshold still show a full
                    // bar.
                    fPr = Mathf.Min((float)info.iRenownFight / (float)nextLv, 1f);
                    m_txtAreanPr.text = info.iRenownFight + "/" + nextLv;
                    m_areanLv.text = STR.Get("UI24216", info.iRenownFightLv.ToString());
                }
                float fWidthTotle = m_rtAreanProgress.parent.GetComponent<RectTransform>().rect.width;
                // The bar width leaves the bar's x offset as margin on both sides. Example: parent
                // width 300, offset 4 and progress 0.5 give 150 - 8 = 142.
                float fWidthCur = fPr * fWidthTotle - m_rtAreanProgress.anchoredPosition.x * 2;
                m_rtAreanProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fWidthCur);

                //修行
                int excrNextLv = NextLvCount(info.iRenownExpLv, 2, info.iRenownExp);
                float fexcrPr = 0;
                if (excrNextLv == -1)
                {
                    m_excrLv.text = "MAX";
                    fexcrPr = 1f;
                    m_txtExcrPr.gameObject.SetActive(false);
                }
                else
                {
                    go_exerProgress.SetActive(true);
                    fexcrPr = Mathf.Min((float)info.iRenownExp / (float)excrNextLv, 1f);
                    m_txtExcrPr.text = info.iRenownExp + "/" + excrNextLv;
                    m_excrLv.text = STR.Get("UI24216", info.iRenownExpLv.ToString());
                }
                float fexWidthTotle = m_rtExcrProgress.parent.GetComponent<RectTransform>().rect.width;
                float fexWidthCur = fexcrPr * fexWidthTotle - m_rtExcrProgress.anchoredPosition.x * 2;
                m_rtExcrProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fexWidthCur);

                //富甲一方
                int iNextLvPr = NextLvCount(info.iRenownWealthLv, 3, info.iRenownWealth);
                float fPrNextLv = 0;
                if (iNextLvPr == -1)
                {
                    m_presentLv.text = "MAX";
                    m_goPreInfoButton.gameObject.SetActive(false);
                    fPrNextLv = 1f;
                    m_txtPrePr.gameObject.SetActive(false);
                }
                else
                {
                    go_preProgress.SetActive(true);
                    m_goPreInfoButton.gameObject.SetActive(true);
                    fPrNextLv = Mathf.Min((float)info.iRenownWealth / (float)iNextLvPr, 1f);
                    m_txtPrePr.text = info.iRenownWealth + "/" + iNextLvPr;
                    m_presentLv.text = STR.Get("UI24216", info.iRenownWealthLv.ToString());
                }
                float fwidthTotle = m_rtPresentProgress.parent.GetComponent<RectTransform>().rect.width;
                float fwidthCur = fPrNextLv * fwidthTotle - m_rtPresentProgress.anchoredPosition.x * 2;
                m_rtPresentProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fwidthCur);

                Nobility_config cfg = null;
                // The three renown levels are summed and compared with the nobility level. Equal
                // means the next level needs more renown; greater means an upgrade is available;
                // less matches neither branch and leaves the next-level widgets unchanged.
                int iCurrenLv = info.iRenownFightLv + info.iRenownExpLv + info.iRenownWealthLv;
                int iNextLv = -1;
                if (iCurrenLv == info.iNobilityLv)
                {
                    m_goNeedLv.SetActive(true);
                    m_goUpAdd.SetActive(false);
                    m_txtNeedLV.text = STR.Get("UI24223", (info.iNobilityLv + 1).ToString());
                    m_btnGoPre.gameObject.SetActive(false);
                    m_btnGoPreNo.gameObject.SetActive(true);
                    cfg = dataInfo.Cast<Nobility_config>().ToList()
                                     .Find(n => n.NobilityLv == info.iNobilityLv + 1);
                    iNextLv = info.iNobilityLv + 1;
                }
                else if (iCurrenLv > info.iNobilityLv)
                {
                    m_goNeedLv.SetActive(false);
                    m_goUpAdd.SetActive(true);
                    // Example: renown levels 3 + 4 + 2 = 9 with nobility 7 show "2%" and target
                    // level 9, or the top configured level if that is lower.
                    m_txtUpAdd.text = (iCurrenLv - info.iNobilityLv).ToString() + "%";
                    m_btnGoPre.gameObject.SetActive(true);
                    m_btnGoPreNo.gameObject.SetActive(false);
                    var topLv = dataInfo.Cast<Nobility_config>().ToList().Max(n => n.NobilityLv);
                    iCurrenLv = iCurrenLv > topLv ? topLv : iCurrenLv;
                    cfg = dataInfo.Cast<Nobility_config>().ToList()
                                     .Find(n => n.NobilityLv == iCurrenLv);
                    m_icurrentLv = info.iNobilityLv;
                    m_iUpToLv = iCurrenLv;
                    iNextLv = iCurrenLv;
                }
                if (cfg != null)
                {
                    // The next nobility name is followed by its level in parentheses.
                    m_txtNextJazzName.text = STR.Get(cfg.Name) + "(" + iNextLv +")";
                    ContainerSys.TexContainer.single.SetSprite(cfg.Emblem, m_imageUpJazz);
                }
            }
        }
    }

    private void SetUpEffect(Sprite spriteIcon)
    {
        // The lifetime counter restarts, so UpdateFocus hides the effect three seconds after this
        // call.
        m_fTimeTotal = 0f;
        m_goUpEffect.gameObject.SetActive(true);
        // A new TweenUIScale component is added on every call and tweens the effect from half to
        // full scale over 0.5 seconds.
        TweenUIScale tui = m_goUpEffect.gameObject.AddComponent<TweenUIScale>();
        tui.scaleFrom = new Vector2(0.5f, 0.5f);
        tui.scaleTo = new Vector2(1f, 1f);
        tui.duration = 0.5f;
        tui.algType = TweenUI.Alg.Faster;
        tui.BeginTween();

        m_isUpEffect = true;
    }

    void ClickGoPre()
    {
        // Uses the levels InitJazz last stored in its upgrade branch; both stay 0 until that
        // branch has run once.
        JNetClient.Obj.RequestAccountNobility_UP_REQ(m_icurrentLv, m_iUpToLv);
    }

    /// <summary>
    /// 下一个要修的功名等级数量
    /// </summary>
    public int NextLvCount(int iLv, int iType, int iNum)
    {
        int nextLv = 0;
        ArrayList dataInfo = ConfigMgr.getInstance().getList<FastBuf.Renown_config>();
        // Only renown configs of the given track are considered; Max throws
        // InvalidOperationException if a track has no configs.
        List<Renown_config> cfgs = dataInfo.Cast<Renown_config>().ToList().Where(rc => rc.RenownType == iType).ToList();
        int iTopLv = cfgs.Max(t => t.RenownLevel);
        Renown_config cfgCur = cfgs.Find(rc => rc.RenownLevel == iLv);
        // Returns -1 only at the top level once the amount has reached its requirement. Example:
        // top level 5 needing 1000 with 1200 gives -1; at level 3 the level-3 RenownNum is
        // returned.
        if (iLv == iTopLv && cfgCur != null && iNum >= cfgCur.RenownNum)
        {
            return -1;
        }
        if (cfgCur != null)
        {
            nextLv = cfgCur.RenownNum;
        }
        // Returns 0 when no config exists for the given level.
        return nextLv;
    }

    public void ClickArenaButton()
    {
        PageJazzGo jazzGo = (PageJazzGo)PageMgr.Add("PopupJazzGo");
        // iType 1 and 2 match the renown track numbers InitJazz passes to NextLvCount for the
        // first two tracks.
        jazzGo.iType = 1;
    }

    public void ClickExceButton()
    {
        PageJazzGo jazzGo = (PageJazzGo)PageMgr.Add("PopupJazzGo");
        jazzGo.iType = 2;
    }
    public void ClickPresentButton()
    {
        PagePresent jazzGo = (PagePresent)PageMgr.Add("PopupPresent");
    }

    /// <summary>
    /// 指定某个页
    /// </summary>
    public void OpenTabByType(OpenInfoType openType)
    {
        // The type is stored first so that Start, if it has not run yet, does not override this
        // tab with the default info tab.
        this.mInfoType = openType;
        switch (openType)
        {
            case OpenInfoType.Info:
                m_tabInfo.isOn = true;
                m_tabJazz.isOn = false;
                m_tabStarts.isOn = false;
                if (null != m_tabTeam)
                    m_tabTeam.isOn = true;
                this.OpenInfo();
                break;
            case OpenInfoType.Jazz:
                m_tabInfo.isOn = false;
                m_tabJazz.isOn = true;
                m_tabStarts.isOn = false;
                if (null != m_tabTeam)
                    m_tabTeam.isOn = true;
                this.OpenJazz();
                break;
            case OpenInfoType.Starts:
                m_tabInfo.isOn = false;
                m_tabJazz.isOn = false;
                m_tabStarts.isOn = true;
                if (null != m_tabTeam)
                    m_tabTeam.isOn = true;
                this.OpenStars();
                break;
            case OpenInfoType.Team:
                m_tabInfo.isOn = false;
                m_tabJazz.isOn = false;
                m_tabStarts.isOn = false;
                if (null != m_tabTeam)
                {
                    m_tabTeam.isOn = true;
                    this.OpenTeam();
                }
                break;
        }
    }

    public override void UpdateFocus()
    {
        base.UpdateFocus();

        // Head info and the cliper are hidden while this page has focus; OnDestroy shows them
        // again.
        if (PageGate.obj != null)
        {
            if (PageGate.obj.IsShowPlayerHeadInfo)
                PageGate.obj.ShowHeadInfo(false);
            if (PageGate.obj.IsShowCliper)
                PageGate.obj.ShowCliper(false);
        }

        if (m_isUpEffect == false)
            return;

        // The effect stays up for just over three seconds, counted with Time.deltaTime across
        // calls.
        m_fTimeTotal += Time.deltaTime;
        if (m_fTimeTotal > 3)
        {
            m_goUpEffect.SetActive(false);
            m_fTimeTotal = 0;
        }

        if (imgEffects[0].IsActive() == false)
            return;

        // The animation clock advances by the fixed timestep on each call, so its speed depends on
        // how often UpdateFocus is called, not on elapsed time.
        fTime += Time.fixedDeltaTime;
        float fSinValue = Mathf.Sin(fTime * 1f);
        // Scale is 1 + sin²(t) × 0.1, which swings between 1.0 and 1.1; at t = π/2 it peaks at
        // 1.1.
        fSinValue = 1f + (fSinValue * fSinValue) * 0.1f;

        float fSinValue1 = Mathf.Sin(fTime * 1f);
        fSinValue1 = 1f + (fSinValue1 * fSinValue1) * 0.1f;

        imgEffects[0].rectTransform.localScale = new Vector3(fSinValue, fSinValue, 1f);
        imgEffects[1].rectTransform.localScale = new Vector3(fSinValue1, fSinValue1, 1f);

        // The two images turn in opposite directions, the second twice as fast, in whole-degree
        // steps from CeilToInt.
        imgEffects[0].rectTransform.eulerAngles = new Vector3(0, 0, -Mathf.CeilToInt(fTime * 4));
        imgEffects[1].rectTransform.eulerAngles = new Vector3(0, 0, Mathf.CeilToInt(fTime * 8));
    }
    #endregion

    public void InitHeroList()
    {
        ArrayList unitArray = ConfigMgr.getInstance().getList<FastBuf.Unit_config>();
        List<JClass.JUnitInfo> orignalHeroList = new List<JClass.JUnitInfo>();

        foreach (FastBuf.Unit_config config in unitArray)
        {
            // Only units whose config has IsShow set and whose unit info exists are listed.
            if (config.IsShow == false) continue;

            JClass.JUnitInfo info = Info.GetUnitInfoByID((short)config.UnitID);
            if (info != null)
            {
                orignalHeroList.Add(info);
            }
        }

        SortHeroList(orignalHeroList);

        bool recreation = true;

        // Tabs are registered with the fish-eye scroll between StartAdd and FinishAdd, and each
        // new one is created through CreatHeroTab.
        _scrollHeroList.StartAdd();
        _heroTabEltList.Clear();      

        int index = 0;
        int targetIndex = -1;

        foreach (JClass.JUnitInfo info in orignalHeroList)
        {
            if (info == null)
            {
                continue;
            }

            RoundUnitElt tab = null;
            if (index < _heroTabEltList.Count)
            {
                tab.SetUnitInfo(info, index);
            }

            if (tab == null)
            {
                tab = CreatHeroTab(index, info);
                _heroTabEltList.Add(tab);
            }

            // Remembers where the hero chosen by ChangeFightTeamSuccess landed after sorting.
            if ((UtilSys.JShort)_targetHeroId == info.m_sUnitID)
            {
                targetIndex = index;
            }
            index++;
        }
        _scrollHeroList.FinishAdd(recreation, true);

        bool isForceEvent = false;
        // A pending target is selected with a forced event and then cleared; with no target the
        // first tab is selected.
        if (_targetHeroId != -1)
        {
            _targetHeroId = -1;
            isForceEvent = true;
        }
        else
        {
            targetIndex = 0;
        }

        _heroTabEltList[targetIndex].OnSelected(true, true, isForceEvent);
        _curHeroTabIndex = targetIndex;
        // The 3D team view is prepared after the list, and InitTeamHeroData builds the team models
        // and position data in it.
        InitHeroCamera();
        InitTeamHeroData();
    }

    private RoundUnitElt CreatHeroTab(int index, JClass.JUnitInfo heroInfo)
    {
        // Each tab is instantiated from the TeamRoundUnitElt prefab, named with its index and
        // added to the scroll before its unit info is set.
        GameObject tabObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("TeamRoundUnitElt"));
        tabObj.name = "RoundUnitElt_" + index;
        RectTransform rectTrans = tabObj.GetComponent<RectTransform>();
        _scrollHeroList.AddScrollElt(rectTrans);
        RoundUnitElt tab = rectTrans.GetComponent<RoundUnitElt>();
        tab.SetUnitInfo(heroInfo, index);

        return tab;
    }

    void OnHeroTabPointerEvent(UnityEngine.EventSystems.PointerEventData eventData)
    {
    }

    private void SortHeroList(List<JClass.JUnitInfo> heroList)
    {
        // Null or empty lists are left as they are.
        if (heroList == null || heroList.Count <= 0)
        {
            return;
        }

        // 排序规则：
        // 1、队伍位置从小到大
        // 2、已招募 > 未招募
        // 3、等级从高到低
        // 4、可探索且已招募 > 可探索且未招募
        heroList.Sort((JClass.JUnitInfo leftInfo, JClass.JUnitInfo rightInfo) =>
        {
            // Order: team position ascending, with heroes outside the team given 100 so they
            // follow every member; then recruited (UID above 0) first; then higher level first;
            // then explorable-and-recruitable first. List.Sort is unstable, so heroes equal on
            // every key can swap places between calls.
            int leftFightTeamIndex = ConfigMgrHelper.HeroInFightTeamIndex(leftInfo.m_nUnitUID);
            int rightFightTeamIndex = ConfigMgrHelper.HeroInFightTeamIndex(rightInfo.m_nUnitUID);
            
            leftFightTeamIndex = leftFightTeamIndex == -1 ? 100 : leftFightTeamIndex;
            rightFightTeamIndex = rightFightTeamIndex == -1 ? 100 : rightFightTeamIndex;

            if (leftFightTeamIndex > rightFightTeamIndex)
            {
                return 1;
            }
            else if (leftFightTeamIndex < rightFightTeamIndex)
            {
                return -1;
            }
            else
            {
                int leftRecruiteed = leftInfo.m_nUnitUID > 0 ? 1 : 0;
                int rightRecruiteed = rightInfo.m_nUnitUID > 0 ? 1 : 0;

                if (leftRecruiteed < rightRecruiteed)
                {
                    return 1;
                }
                else if (leftRecruiteed > rightRecruiteed)
                {
                    return -1;
                }
                else
                {
                    if (ConfigMgrHelper.GetUnitLv((int)leftInfo.m_nUnitExp) < ConfigMgrHelper.GetUnitLv((int)rightInfo.m_nUnitExp))
                    {
                        return 1;
                    }
                    else if (ConfigMgrHelper.GetUnitLv((int)leftInfo.m_nUnitExp) > ConfigMgrHelper.GetUnitLv((int)rightInfo.m_nUnitExp))
                    {
                        return -1;
                    }
                    else
                    {
                        bool leftRecruit = ConfigMgrHelper.GetCanExploreUnit((short)leftInfo.m_sUnitID) == null ? false : ConfigMgrHelper.GetCanExploreUnit((short)leftInfo.m_sUnitID).IsRecruit;
                        int left = leftRecruit ? 1 : 0;

                        bool rightRecruit = ConfigMgrHelper.GetCanExploreUnit((short)rightInfo.m_sUnitID) == null ? false : ConfigMgrHelper.GetCanExploreUnit((short)rightInfo.m_sUnitID).IsRecruit;
                        int right = rightRecruit ? 1 : 0;

                        if (left < right)
                        {
                            return 1;
                        }
                        else if (left > right)
                        {
                            return -1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
            }
        });
    }

    // 设置选中位置光效
    public void SetSelHeroPosHighLight(int index)
    {
        // Negative indices are ignored; otherwise the stage background at that index is
        // highlighted if the 3D view exists.
        if (index < 0)
        {
            return;
        }
        if (_heroCheckAcrion != null)
        {
            _heroCheckAcrion.ShowHeroStageBgHighLight(true, index);
        }
    }

    private HeroCheckCameraAction _heroCheckAcrion;
    private Camera _cameraHeroCheck;
    private Collider _heroCollider;
    private void InitHeroCamera()
    {
        // The 3D team view is instantiated from its prefab only once and reused afterwards; its
        // collider is placed at (3, 1.75, 0).
        if (_heroCheckAcrion == null)
        {
            GameObject orignalHeroCheckObj = UIContainer.single.Get("obj_Hero_Pos_Team");
            GameObject heroCheckObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(orignalHeroCheckObj);
            heroCheckObj.name = "obj_hero_check_team";
            _heroCheckAcrion = heroCheckObj.GetComponent<HeroCheckCameraAction>();
            _cameraHeroCheck = _heroCheckAcrion.CameraCheckHero;
            _heroCollider = heroCheckObj.transform.FindChild("Collider").GetComponent<Collider>();
            _heroCollider.GetComponent<Transform>().localPosition = new Vector3(3, 1.75f, 0);

            if (_heroCheckAcrion == null)
            {
                HeroCheckCameraAction[] actions = FindObjectsOfType<HeroCheckCameraAction>();
                foreach (HeroCheckCameraAction action in actions)
                {
                    if (action.gameObject.name == "obj_hero_Pos_Rank")
                    {
                        _heroCheckAcrion = action;
                        _cameraHeroCheck = action.CameraCheckHero;
                        break;
                    }
                }
            }
        }

        // Hero models from any earlier call are cleared on every call, before InitTeamHeroData
        // adds the current team.
        _heroCheckAcrion.DestroyGoHeroRank(false);
    }

    public void InitTeamHeroData()
    {
        InitHeroCamera();
        // Team slots are positions 1 and up (index + 1); a UID of -1 is an empty slot and gets no
        // model.
        List<Int64> fightTeams = Info.jAccountInfo.FightTeams;
        if (fightTeams.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < fightTeams.Count; i++)
        {
            long heroUID = Info.jAccountInfo.FightTeams[i];
            if (heroUID == -1)
            {
                continue;
            }

            JClass.JUnitInfo unitInfo = Info.GetUnitInfo(heroUID, false);
            if (unitInfo != null)
            {
                PersonalEquip perEquip = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip((short)unitInfo.m_sUnitID);
                // Heroes without personal equipment pass -1 as the equipment ID.
                int perEquipId  = perEquip == null ? -1 : perEquip.EquipID;

                this.RefHeroCamera((short)unitInfo.m_sUnitID, perEquipId, unitInfo.PersonalEquipScore, i + 1, (byte)unitInfo.m_byUnitGrade);
            }
        }

        this.SetTeamHeroShowBaseData();
        _heroCheckAcrion.ShowHeroStageBgInfo(true);
    }

    private void SetTeamHeroShowBaseData()
    {
        // Unlike InitTeamHeroData, empty slots are not skipped here; each position item receives
        // whatever GetUnitInfo returns for that UID. Only positions 1 to 3 have items.
        List<Int64> fightTeams = Info.jAccountInfo.FightTeams;
        if (fightTeams.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < fightTeams.Count; i++)
        {
            long heroUID = fightTeams[i];
            JClass.JUnitInfo unitInfo = Info.GetUnitInfo(heroUID, false);
            TeamHeroDataItem item;

            if (posToHeroDataItemDic.TryGetValue(i + 1, out item))
            {
                item.SetHeroData(unitInfo);
            }
        }
    }

    public void RefHeroCamera(int unitId, int perEquipId, int perEquipScore, int pos, int unitGrade)
    {
        // -1 means no unit and nothing is created; a unit without a RankHeroPos_config keeps the
        // default placement.
        if (unitId != -1)
        {
            GameObject go = _heroCheckAcrion.CreatHeroWithPersonalEquipRank(unitId, perEquipId, perEquipScore, pos, unitGrade, false);
            FastBuf.RankHeroPos_config cfg = ConfigMgr.getInstance().getByEntry<FastBuf.RankHeroPos_config>(unitId);
            if (cfg != null)
            {
                go.transform.localRotation = Quaternion.identity;
                // Position 1 is drawn 1.3 times larger. Example: Scale 1 gives 1.3 at position 1
                // with particle scale 0.845, and 1.0 with 0.65 at positions 2 and 3.
                if (pos == 1)
                {
                    go.transform.localPosition = new Vector3(cfg.x1, cfg.y1, cfg.z1);
                    go.transform.localScale = new Vector3(cfg.Scale * 1.3f, cfg.Scale * 1.3f, cfg.Scale * 1.3f);
                }
                else if (pos == 2)
                {
                    go.transform.localPosition = new Vector3(cfg.x2, cfg.y2, cfg.z2);
                    go.transform.localScale = new Vector3(cfg.Scale, cfg.Scale, cfg.Scale);
                }
                else if (pos == 3)
                {
                    go.transform.localPosition = new Vector3(cfg.x3, cfg.y3, cfg.z3);
                    go.transform.localScale = new Vector3(cfg.Scale, cfg.Scale, cfg.Scale);

                }

                CommonFun.SetUnitRoleParticleScale(go, go.transform.localScale.x * 0.65f);
            }
        }
    }

    public void ChangeFightTeamSuccess(short heroId, short location, bool isChangeEquip)
    {
        JClass.JUnitInfo nowUInfo = Info.GetUnitInfoByID(heroId);
        if (nowUInfo == null)
        {
            return;
        }

        // The hero's previous team index (-1 when not in the team) is needed to swap the displaced
        // hero into it.
        int orignalLocationIndex = ConfigMgrHelper.HeroInFightTeamIndex(nowUInfo.m_nUnitUID);

        // Location -1 removes the hero from the team by writing -1 into its old index.
        if (location == -1)
        {   //移除队伍
            if (orignalLocationIndex != -1 && orignalLocationIndex < Info.jAccountInfo.FightTeams.Count)
            {
                Info.jAccountInfo.FightTeams[orignalLocationIndex] = -1;
            }
        }
        else
        {
            // location 为队伍位置，需减一为index
            location--;

            // Locations are one-based. Example: team [A, B, C] with C moved to location 1 becomes
            // [C, B, A]; if the hero was not in the team, A is simply replaced.
            if (location < Info.jAccountInfo.FightTeams.Count)
            {
                JClass.JUnitInfo oldUInfo = Info.GetUnitInfo(Info.jAccountInfo.FightTeams[location], false);

                Info.jAccountInfo.FightTeams[location] = nowUInfo.m_nUnitUID;
                if (orignalLocationIndex != -1 && orignalLocationIndex < Info.jAccountInfo.FightTeams.Count)
                {
                    long oldUnitUID = oldUInfo != null ? oldUInfo.m_nUnitUID : -1;
                    Info.jAccountInfo.FightTeams[orignalLocationIndex] = oldUnitUID;
                }

                // Equipment is exchanged only when requested and a hero was actually displaced.
                if (isChangeEquip && oldUInfo != null)
                {
                    SwapEquipOnUnit((short)oldUInfo.m_sUnitID, (short)nowUInfo.m_sUnitID);
                }
            }
        }

        PageMgr.AddSystemMessage(STR.Get("UI24309"), string.Empty, string.Empty, string.Empty);

        // The moved hero becomes the selection target, so the rebuilt list re-selects it.
        _targetHeroId = heroId;
        InitHeroList();

        if (null != PageUnlockUnitInfo.obj)
        {
            PageUnlockUnitInfo.obj.RefFightTeamInfo();
        }
    }

    private void SwapEquipOnUnit(short orginId, short curId)
    {
        // orginId is the displaced hero and curId the hero moving in; each receives the other's
        // equipment only if its level is at least the item's Lv.
        JUnitInfo curUInfo = Info.GetUnitInfoByID(curId);
        if (curUInfo == null)
        {
            return;
        }

        JClass.JUnitInfo orignalUInfo = Info.GetUnitInfoByID(orginId);
        if (orignalUInfo != null)
        {
            Dictionary<short, UnitEquipItem> orignalItems = Info.jNewUnitEquipItem.GetUnitEquipedItems((short)orignalUInfo.m_sUnitID);
            Dictionary<short, UnitEquipItem> curItems = Info.jNewUnitEquipItem.GetUnitEquipedItems((short)curUInfo.m_sUnitID);

            int orLv = ConfigMgrHelper.GetUnitLv((int)orignalUInfo.m_nUnitExp);
            int curLv = ConfigMgrHelper.GetUnitLv((int)curUInfo.m_nUnitExp);

            List<UnitEquipItem> rejusters = new List<UnitEquipItem>();
            Dictionary<short, UnitEquipItem> newOrignalItems = new Dictionary<short, UnitEquipItem>();

            if (orignalItems != null)
            {
                foreach (KeyValuePair<short, UnitEquipItem> kvp in orignalItems)
                {
                    // Example: the displaced hero has an item of Lv 35 and the incoming hero is
                    // level 30, so that item goes to the bag instead of moving.
                    if (curLv >= kvp.Value.Lv)
                    {
                        newOrignalItems.Add(kvp.Key, kvp.Value);
                    }
                    else
                    {
                        rejusters.Add(kvp.Value);
                    }
                }
            }

            Dictionary<short, UnitEquipItem> newCurItems = new Dictionary<short, UnitEquipItem>();

            if (curItems != null)
            {
                foreach (KeyValuePair<short, UnitEquipItem> kvp in curItems)
                {
                    if (orLv >= kvp.Value.Lv)
                    {
                        newCurItems.Add(kvp.Key, kvp.Value);
                    }
                    else
                    {
                        rejusters.Add(kvp.Value);
                    }
                }
            }
           
            /// 新替换的武将装备
            if (newOrignalItems.Count <= 0)
            {
                Info.jNewUnitEquipItem.AllUnitEquipedItems.Remove(curId);
            }
            else
            {
                Info.jNewUnitEquipItem.AllUnitEquipedItems[curId] = newOrignalItems;
            }

            //// 交换出来的武将装备
            if (newCurItems.Count <= 0)
            {
                Info.jNewUnitEquipItem.AllUnitEquipedItems.Remove(orginId);
            }
            else
            {
                Info.jNewUnitEquipItem.AllUnitEquipedItems[orginId] = newCurItems;
            }

            // Items neither hero can wear go into the bag list.
            foreach (UnitEquipItem item in rejusters)
            {
                Info.jNewUnitEquipItem.UnitEquipItemsInBag.Add(item);
            }
        }
    }

    public void RefTeamLeaderPic()
    {
        if (slotFace != null)
        {
            slotFace.SetUnitID(Info.jAccountInfo.m_sUnitID, 0, 0);
        }
    }

    public void ChangeLeaderUnit()
    {
        PageMgr.Add("PopupChangeLeaderUnit");
    }

    public void RefreshAccountSkill(short sSkillID)
    {
        byte level = Info.jAccountInfo.GetAccountSkillLevel(sSkillID);
        // Refreshes the single skill element that InitInfo keeps in skillElt.
        skillElt.RefreshInfo(sSkillID, level, true);
    }

    public void InitInfo()
    {
        // The head slot is looked up again on each call and its button turned off, so it only
        // shows the leader unit.
        slotFace = transform.FindChild("InfoCon/obj_head/slot_icon").GetComponent<DynamicSlot>();
        slotFace.SetUnitID(Info.jAccountInfo.m_sUnitID, 0, 0);
        slotFace.SetBtnEnable(false);

        int lvLimit = Info.accountLv;
        textNick.text = Info.jAccountInfo.m_strNick+"";
        textID.text = Info.jAccountInfo.m_nAccountUID.ToString();
        textLv.text = lvLimit.ToString();
        UpdateTitle();
        textGuild.text = string.IsNullOrEmpty(Info.GuildName) ? STR.Get("UI21900") : Info.GuildName;

        textLimitUnitLv.text = lvLimit.ToString();
        int lv;
        int limitExp;
        float expRatio = Info.GetAccountExpRatio(Info.jAccountInfo.m_nExp, out lv, out limitExp);

        // A limit of 0 shows the UI0136 text in place of numbers.
        if (limitExp == 0)
        {
            textExp.text = STR.Get("UI0136");
        }
        else
        {
		// Example: AccountRealExp 500, m_nExp 520 and lv 50 show 30 / limitExp, and with limitExp
		// 100 the ratio is 0.3.
		textExp.text = (Info.AccountRealExp - Info.jAccountInfo.m_nExp + lv) + " / " + limitExp;
		expRatio = (float)(Info.AccountRealExp - Info.jAccountInfo.m_nExp + lv) / limitExp;
        }
        // When AccountRealExp is greater than m_nExp the gauge is drawn full regardless of the
        // ratio above.
        if (Info.AccountRealExp > Info.jAccountInfo.m_nExp)
        {
            expRatio = 1f;
        }

        float widthTotal = rtGauge.parent.GetComponent<RectTransform>().rect.width;
        float width = expRatio * widthTotal - rtGauge.anchoredPosition.x * 2;
        rtGauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);

        // Skill elements from an earlier call are destroyed before new ones are made, so repeated
        // calls do not stack elements.
        foreach (GameObject go in SkillObjs)
        {
            Destroy(go);
        }
        SkillObjs.Clear();
        ArrayList skillConfigs = ConfigMgr.getInstance().getList<FastBuf.AccountSkill_config>();
        foreach (FastBuf.AccountSkill_config config in skillConfigs)
        {
            GameObject eltObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("AccountSkillElt"));
            eltObj.name = "AccountSkillElt";
            RectTransform trans = (RectTransform)eltObj.transform;
            byte level = Info.jAccountInfo.GetAccountSkillLevel((short)config.ID);

            trans.SetParent(trSkillPos);
            JUtil.InitTransform(trans);

            skillElt = eltObj.GetComponent<AccountSkillElt>();
            skillElt.RefreshInfo((short)config.ID, level, false);
            SkillObjs.Add(eltObj);
            // The loop ends after its first pass, so only the first AccountSkill config gets an
            // element, and skillElt refers to it.
            break;
        }

        AdventureGrade_config lvCfg = ConfigMgr.getInstance().getByEntry<FastBuf.AdventureGrade_config>(Info.CurAccountGrade);
        if (lvCfg == null)
        {
            GameDebug.LogWarning("can't find account grade " + Info.CurAccountGrade);
        }
        else
        {
            textEvaluation.text = STR.Get(lvCfg.AdventureName);

            //max level
            if (Info.CurAccountGrade == 5)
            {
                CondObj.SetActive(false);
				UpgradeEvaluation.gameObject.SetActive(false);
				txt_MaxGrade.gameObject.SetActive(true);
            }
            else
            {
                CondObj.SetActive(true);
                UpgradeEvaluation.gameObject.SetActive(true);
				txt_MaxGrade.gameObject.SetActive(false);

                Dungeon_config dungeonCfg = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(lvCfg.ConditionDunID);
                // Each condition is green when met and grey otherwise; the upgrade button is
                // interactable only when both the level and dungeon conditions are met.
                if (Info.accountLv >= lvCfg.LvLimit)
                {
                    textCond1.text = "<color=#00ff00>" + STR.Get("UI1006", lvCfg.LvLimit.ToString()) + "</color>";
                }
                else
                {
                    textCond1.text = "<color=#aaaaaa>" + STR.Get("UI1006", lvCfg.LvLimit.ToString()) + "</color>";
                }
                int dungeonId = Info.GetCurrentDungeon(JDict.EDunType.eDunNomal);
                if (dungeonId >= lvCfg.ConditionDunID)
                {
					textCond2.text = "<color=#00ff00>" + string.Format(STR.Get("UI21957"), dungeonCfg.ChapterID, dungeonCfg.OrderInChapter) + "</color>";
                    GotoFubenButton.gameObject.SetActive(false);
                }
                else
                {
					textCond2.text = "<color=#aaaaaa>" + string.Format(STR.Get("UI21957"), dungeonCfg.ChapterID, dungeonCfg.OrderInChapter) + "</color>";
                    GotoFubenButton.gameObject.SetActive(true);
                }

                if (Info.accountLv < lvCfg.LvLimit || dungeonId < lvCfg.ConditionDunID)
                {
                    UpgradeEvaluation.interactable = false;
                }
                else
                {
                    UpgradeEvaluation.interactable = true;
                }
            }
            
        }
        //爵位
        ArrayList dataInfo = ConfigMgr.getInstance().getList<FastBuf.Nobility_config>();
        // The info tab repeats the current nobility's name, emblem and bonus percentages.
        Nobility_config cfgCurLv = dataInfo.Cast<Nobility_config>().ToList()
                                           .Find(n => n.NobilityLv == Info.jAccountInfo.m_iNobilityLv);
        if (cfgCurLv != null)
        {
            m_txtInfoJazzName.text = STR.Get(cfgCurLv.Name);
            ContainerSys.TexContainer.single.SetSprite(cfgCurLv.Emblem, m_imageInfoJazz);
            m_txtAddDescInfo.text = STR.Get("UI24269", cfgCurLv.DamageRatio + "%", cfgCurLv.DamagedReduce + "%", cfgCurLv.HpRatio + "%");
        }
    }

    /// <summary>
    /// Info tab widgets bound in Awake; slotFace is looked up again by InitInfo, and skillElt
    /// refers to the element InitInfo created.
    /// </summary>
    private RectTransform rtGauge;
    private AccountSkillElt skillElt;
    private DynamicSlot slotFace;
    private UnityEngine.UI.Text textExp;
    private UnityEngine.UI.Text textID;
    private UnityEngine.UI.Text textLimitUnitLv;
    private UnityEngine.UI.Text textLv;
    private UnityEngine.UI.Text textNick;
    private UnityEngine.UI.Text textGuild;
    private UnityEngine.UI.Text textTitle;
    private UnityEngine.UI.Text textEvaluation;
    private UnityEngine.UI.Text textCond1;
    private UnityEngine.UI.Text textCond2;
    private UnityEngine.UI.Text textGotoCond2;
    private UnityEngine.UI.Button UpgradeEvaluation;
    private UnityEngine.UI.Button GotoFubenButton;
    private GameObject CondObj;
    private Transform trSkillPos;
    private UnityEngine.UI.Text txt_HeroName;
    private UnityEngine.UI.Button btn_changeHead;
    private UnityEngine.UI.Button btn_changeBattle;
    private UnityEngine.UI.Text txt_btnChangeHead;
    private UnityEngine.UI.Text txt_MaxGrade;
    private UnityEngine.UI.Text m_txtInfoJazzName;
    private UnityEngine.UI.Image m_imageInfoJazz;
    private UnityEngine.UI.Text m_txtAddDescInfo;
    private HeroCheckCameraAction HeroCheckAcrion;
    private Camera CameraHeroCheck;
    /// <summary>
    /// Skill elements created by InitInfo, kept so the next InitInfo call can destroy them.
    /// </summary>
    private List<GameObject> SkillObjs = new List<GameObject>();

    private GameObject goTeamInfo;

    private void OnClickBtnChangeHead()
    {
        ChangeLeaderUnit();
    }

    private void OnClicnBtnClick()
    {
        // Runs the page's close_page command.
        this.ExcuteCommand("close_page");
    }

    private void OnGotoFubenClick()
    {
        // This page is removed before the dungeon popup opens, after the current normal dungeon is
        // stored in Info.curSelectedDunID.
        PageMgr.RemoveTop();
        Info.curSelectedDunID = Info.GetCurrentDungeon(JDict.EDunType.eDunNomal);
        PageMgr.Add("PopupDunInfo");
    }

    private void OnUpgradeTeamLevelClick()
    {
        // Asks for the account grade upgrade; the button is only interactable once InitInfo finds
        // both conditions met.
        JNetClient.Obj.AccountGradeUp_REQ();
    }

    public void ChangeBattleArray()
    {
        PageMgr.Add("PopupUnitInfo");
    }

    public void ChangeInfoTitle()
    {
        PageMgr.Add("PopupTitletInfo");
    }

    public void UpdateTitle()
    {
        // A RankTitleUsed of 0 or below hides the title. Otherwise the title whose RankType
        // converts to the same number is shown; if none matches, the label stays visible with its
        // old text.
        if (Info.RankTitleUsed > 0)
        {
            textTitle.gameObject.SetActive(true);
            List<AccountTitle_config> infos = ConfigMgr.getInstance().getList<AccountTitle_config>().Cast<AccountTitle_config>().ToList();
            AccountTitle_config cfg = infos.Find(t => Convert.ToInt32(t.RankType) == Info.RankTitleUsed);
            if (cfg != null)
            {
				textTitle.text = STR.Get("UI25672",STR.Get(cfg.InfoTitleText));
            }
        }
        else
        {
            textTitle.gameObject.SetActive(false);
        }
    }
}
