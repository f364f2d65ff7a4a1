/*
 * Shows the details of one personal equip. Awake looks up the panel's widgets once, by fixed paths
 * under go_objBoard, and caches them. InitData then reads the equip's config and its owning unit's
 * config from ConfigMgr, fills the name, owner and score texts, and passes the equip to
 * SetCurPersonWeaponAttrs and SetPersonalEquipSkillSolts to fill the attribute labels and skill
 * slots. Awake must run before InitData, because InitData writes only into the widgets and lists
 * that Awake cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using JClass;
using FastBuf;

/// <summary>
/// 装备排行
/// </summary>
public class PageExWeaponRank : PageTiny
{
    /// <summary>
    /// Static handle to the page. OnEnable sets it and OnDestroy clears it, so it points at the
    /// last page that was enabled.
    /// </summary>
    public static PageExWeaponRank Obj = null;

    /// <summary>
    /// Not assigned in this class. Awake dereferences it for every lookup, so it must be set before
    /// Awake runs.
    /// </summary>
    public GameObject go_objBoard;

    private GameObject trAtts;
    private GameObject trSkills;
    /// <summary>
    /// Attribute labels Attr0 to Attr4, filled in Awake. Label i shows entry i of
    /// PersonalEquip.Attrs.
    /// </summary>
    private List<Text> attsTextList = new List<Text>();
    /// <summary>
    /// Skill slot objects SkillElt0 to SkillElt7. Slot i is matched by index to entry i of
    /// PersonalEquip.Skills.
    /// </summary>
    private List<GameObject> skillObjList = new List<GameObject>();
    private Text txt_empty_desc;
    private Transform trDescTitle;
    private Transform trLine;
    

    private Image imgQualityFrame;
    private Image imgIcon;
    private Transform trQualityFrame;
    private Text txtLv;
    private Text txtName;
    private Text txtForWhoDsc;
    private Text txtForWhoValue;
    private Text txtPowerDsc;
    private Text txtPowerValue;

    DynamicSlot m_slotItem;
    protected override void Start()
    {
        base.Start();
    }
    void OnEnable()
    {
        PageExWeaponRank.Obj = this;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (PageExWeaponRank.Obj != null)
        {
            PageExWeaponRank.Obj = null;
        }
    }
    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        trLine = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/line");
        trDescTitle = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc");
        txtName = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc/Name").GetComponent<Text>();

        txtForWhoDsc = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc/ForWho").GetComponent<Text>();
        txtForWhoValue = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc/ForWho/value").GetComponent<Text>();

        txtPowerDsc = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc/Power").GetComponent<Text>();
        txtPowerValue = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc/Power/value").GetComponent<Text>();
        txt_empty_desc = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/txt_empty_desc").GetComponent<Text>();


        trQualityFrame = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/QualityFrame");
        imgIcon = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/QualityFrame/Icon").GetComponent<Image>();
        txtLv = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/QualityFrame/Icon/txtLv").GetComponent<Text>();
        imgQualityFrame = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/QualityFrame").GetComponent<Image>();
        trAtts = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/TrAtts").gameObject;
		m_slotItem = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/slot_head").GetComponent<DynamicSlot>();
        trSkills = go_objBoard.transform.Find("BuildWeaponInfo/MainWeapon/TrSkills").gameObject;

        // The bound of 5 caps the number of labels. SetCurPersonWeaponAttrs loops over the labels,
        // so attributes past the fifth are never shown.
        for (int i = 0; i < 5; i++)
        {
            Text text = trAtts.transform.Find("Attr" + i).GetComponent<Text>();
            if (text != null)
            {
                attsTextList.Add(text);
            }

          
        }

        // The bound of 8 caps the number of skill slots. A skill or free slot beyond the eighth
        // has nowhere to appear.
        for (int i = 0; i < 8; i++)
        {
            GameObject go_skill = trSkills.transform.Find("SkillElt" + i).gameObject;
            if (go_skill != null)
            {
                skillObjList.Add(go_skill);
            }

           
        }
    }


	/// <summary>
	/// The lookups are chained: the equip config supplies EquipEvo and UnitID, which key the
	/// color-info lookup and the owning-unit lookup.
	/// </summary>
	public void InitData(PersonalEquip curPersonalEquip)
	{ 
		FastBuf.PerEquip_config curEquipConfig = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(curPersonalEquip.EquipID);
		FastBuf.PerEquipColorInfo_config curEquipColorConfig = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquipColorInfo_config>(curEquipConfig.EquipEvo);
		FastBuf.Unit_config curEquipBelongsHero = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(curEquipConfig.UnitID);
       
		// The slot is re-initialised and switched to personal-item mode before the equip is
		// assigned, so one slot can be reused for a different equip.
		m_slotItem.Init();
		m_slotItem.slotType = DynamicSlot.ESlotType.personnalItem;
        m_slotItem.showPiece = false;
        if (curPersonalEquip != null)
        {
			m_slotItem.SetPersonalItemID(curPersonalEquip, 0);
        }
        txtName.text = STR.Get(curEquipConfig.Name);
        txtForWhoDsc.text = STR.Get("UI21962");
        txtForWhoValue.text = STR.Get(curEquipBelongsHero.Prefixes);
        txtPowerDsc.text = STR.Get("UI24212");
        // The power shown is a total computed from the equip by Info.Dict, with 0 as the second
        // argument, rather than a value stored on the config.
        int curEquipscore = Info.Dict.GetUnitPersonalTotalEquipScore(curPersonalEquip, 0);
        txtPowerValue.text = curEquipscore.ToString();

        SetCurPersonWeaponAttrs(curPersonalEquip, attsTextList);
        SetPersonalEquipSkillSolts(curPersonalEquip, skillObjList);
    }


    /// <summary>
    /// Loops over the labels, not the attributes. Label i shows the localized attribute name, "+"
    /// and the value, then is made visible. Labels past pe.Attrs.Count are hidden. Example: 3
    /// attributes and 5 labels fill labels 0 to 2 and hide 3 and 4. A null equip returns at once
    /// and leaves the earlier texts in place.
    /// </summary>
    public void SetCurPersonWeaponAttrs(PersonalEquip pe, List<Text> txts)
    {
        if (pe == null)
        {
            return;
        }
        int curequipcount = pe.Attrs.Count;
        for (int i = 0; i < txts.Count; i++)
        {
            if (i < curequipcount)
            {
				txts[i].text = STR.Get(ConfigMgrHelper.GetPersonalEquipAbilityName((LJAttrTypeEnum)(pe.Attrs[i].id))) + "+" + pe.Attrs[i].value;
                txts[i].gameObject.SetActive(true);
            }
            else
            {
                txts[i].gameObject.SetActive(false);
            }

        }


    }

    /// <summary>
    /// Each slot index falls into one of three bands. Below the skill count, the slot shows the
    /// skill's icon, a frame chosen from the skill's value and a tooltip. From the skill count up
    /// to MaxSkillCount, it shows an empty frame and loses its tooltip. At or above MaxSkillCount,
    /// it is hidden and loses its tooltip. Example: 2 skills, MaxSkillCount 4 and 8 slots give
    /// filled slots 0 and 1, empty slots 2 and 3, and hidden slots 4 to 7.
    /// </summary>
    public void SetPersonalEquipSkillSolts(PersonalEquip pe, List<GameObject> soltList)
    {
        if ((pe == null) || (soltList == null || (soltList.Count <= 0)))
        {
            GameDebug.LogError("SetPersonalEquipSkillSolts  pe is null");
            return;
        }

        int cursolts = pe.Skills.Count;
        byte maxsoltcount = pe.MaxSkillCount;

        for (int i = 0; i < soltList.Count; i++)
        {
            if (i < cursolts)
            {
                PersonalEquipSikll curskill = pe.Skills[i];
               
                UnitSkill_config unitskillconfig = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(curskill.id);
                // A skill with no config entry skips its slot completely, so that slot keeps
                // whatever it showed after an earlier call.
                if (unitskillconfig == null)
                {
                    GameDebug.LogError("skill id" + curskill.id + "can not found");

                    continue;
                }

                TooltipCreator tipcreate = TooltipCreator.Add(soltList[i].gameObject);
                tipcreate.SetPersonalEquipSkillTipInfo(soltList[i], TooltipCreator.ToolTipType.TypePersonalEquipSkill, curskill, Tooltip.AttachDir.Right);
                Image icon = soltList[i].transform.Find("SkillIcon").GetComponent<Image>();
                ContainerSys.TexContainer.single.SetSprite(unitskillconfig.Icon, icon);

                icon.gameObject.SetActive(true);

                // The frame sprite is picked from the skill's value. The empty band passes -1 and
                // true instead.
                CommonFun.SetPersonalSkillFrameSp(curskill.value, soltList[i].transform.Find("boxbg").GetComponent<Image>(), false);
                soltList[i].transform.Find("boxbg").GetComponent<Image>().gameObject.SetActive(true);

			
                soltList[i].gameObject.SetActive(true);
            }
            else if (i >= cursolts && i < maxsoltcount)
            {
                //当前数量不足最大数
                soltList[i].transform.Find("SkillIcon").GetComponent<Image>().gameObject.SetActive(false);
                CommonFun.SetPersonalSkillFrameSp(-1, soltList[i].transform.Find("boxbg").GetComponent<Image>(), true);
              
                soltList[i].gameObject.SetActive(true);
                // The tooltip component is removed at once, so a slot that held a skill on an
                // earlier call no longer offers that skill's tooltip.
                TooltipCreator tipcreate = soltList[i].transform.GetComponent<TooltipCreator>();
                if (tipcreate != null)
                {
                    GameObject.DestroyImmediate(tipcreate);
                }
            }
            else
            {
                soltList[i].SetActive(false);
                TooltipCreator tipcreate = soltList[i].transform.GetComponent<TooltipCreator>();
                if (tipcreate != null)
                {
                    GameObject.DestroyImmediate(tipcreate);
                }

            }


        }

    }




}
