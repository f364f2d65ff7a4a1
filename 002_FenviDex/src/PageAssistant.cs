/*
 * Shows a growth overview for one hero of the account's fight team. It compares eight of the
 * hero's stats against target values from Statistics_config for the hero's level and draws the
 * ratios as a radar chart. On enable, UpdateHead fills up to three head portraits and picks the
 * current hero, then UpdateData recomputes the texts and the pross array. UpdateGraphic turns each
 * ratio into an "up" or "max" marker and passes the array to ImageGraphic. The buttons open the
 * matching upgrade page, or the PopupAssistantGoTo popup for the weapon and equip items. A static
 * obj field points to the live instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using JClass;
using FastBuf;
using Proto;

public class PageAssistant : PageTiny
{
    // 区块颜色
    private Color[] colors = new Color[] { new Color(1, 0.59f, 0), new Color(1, 0.91f, 0.118f) };

    private ImageGraphic graphic;
    /// <summary>
    /// Index meaning, shared with btnFunUps, btnFunMaxs and the chart vertices: 0 weapon quality, 1
    /// strengthen, 2 skill, 3 jazz, 4 star, 5 equip score, 6 equip, 7 weapon skill. Ratios above 1
    /// are possible; the chart caps them.
    /// </summary>
    private float[] pross = new float[8];

    private JUnitInfo[] units = new JUnitInfo[3];
    private Image[] imgHeadIcons = new Image[3];
    private UUISpriteSelector[] imgHeadQualitys = new UUISpriteSelector[3];
    private JUnitInfo curUnitInfo;

    private Text txtLv;
    private Button btnTxtLvUp;
    private Button btnLvUp;
    private Text txtPower;
    private Text txtSkillLv;
    private Text txtStrenth;
    private Text txtWeaponQuality;
    private Text txtWeaponSkill;
    private Text txtEquip;
    private Text txtEquipScore;
    private Text txtStar;
    private Text txtJazz;

    private Button btnSkillLv;
    private Button btnStrenth;
    private Button btnWeaponQuality;
    private Button btnWeaponSkill;
    private Button btnEquip;
    private Button btnEquipScore;
    private Button btnStar;
    private Button btnJazz;

    private GameObject[] btnFunUps;
    private GameObject[] btnFunMaxs;

    public static PageAssistant obj;

    // 更新图形
    private void UpdateGraphic()
    {
        // The loop runs over all eight markers. A ratio of 1 or more counts as done, so the max
        // marker shows and the up marker hides.
        var finish = false;
        for (int i = 0; i < btnFunUps.Length; i++)
        {
            finish = pross[i] >= 1;
            btnFunUps[i].SetActive(!finish);
            btnFunMaxs[i].SetActive(finish);
        }
        graphic.UpdateGraphic(pross);
    }

    public void SwitchHero(int index)
    {
        // Indices past the last slot fall back to the first hero.
        if (index >= units.Length) index = 0;

        curUnitInfo = units[index];

        UpdateData();
    }

    private void UpdateData()
    {
        //五维
        var unitLv = ConfigMgrHelper.GetUnitLv((int)curUnitInfo.m_nUnitExp);
        var unitCfg = ConfigMgr.getInstance().getByEntry<Unit_config>((short)curUnitInfo.m_sUnitID);

        txtLv.text = string.Concat(STR.Get(unitCfg.Name), "  ", STR.Get("UI21355"), unitLv);
        // The level-up arrow shows only while the hero's level is below the account level.
        btnLvUp.gameObject.SetActive(unitLv < Info.accountLv);

        var power = Info.Dict.GetUnitBattleScore(curUnitInfo);
        txtPower.text = power.ToString();

        // Every target below comes from this one config row, looked up by the hero's level.
        var statisticsCfg = ConfigMgr.getInstance().getByEntry<Statistics_config>(unitLv);

        //英雄技能
        txtSkillLv.text = statisticsCfg.HeroSkillLv.ToString();
        var skillLv = 0;
        for (int i = 0; i < curUnitInfo.m_listSkillLv.Count; i++)
        {
            skillLv += curUnitInfo.m_listSkillLv[i];
        }
        // The skill ratio is the sum of all skill levels divided by the target. For example,
        // levels 10, 12 and 8 sum to 30, and 30 against a target of 60 gives 0.5.
        pross[2] = (float)skillLv / (float)statisticsCfg.HeroSkillLv;

        //武器强化
        pross[1] = (float)curUnitInfo.PersonalEquipControlLv / (float)statisticsCfg.WeaponEnhanceLv;

        //武器品质
        var personaEquip = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip((short)curUnitInfo.m_sUnitID);
        // Integer division keeps the hundreds part of the equip ID as the quality. For example,
        // EquipID 305 gives quality 3.
        var quality = personaEquip.EquipID / 100;
        pross[0] = (float)quality / (float)statisticsCfg.WeaponEvo;

        txtStrenth.text = statisticsCfg.WeaponEnhanceLv.ToString();
        txtWeaponQuality.text = ConfigMgrHelper.GetQualityByIndex(statisticsCfg.WeaponEvo);
        txtWeaponSkill.text = statisticsCfg.WeaponSkillCount.ToString();

        //武器技能
        pross[7] = (float)personaEquip.Skills.Count / (float)statisticsCfg.WeaponSkillCount;

        txtEquip.text = statisticsCfg.EquipSuitCount.ToString();

        //装备套装
        var haveSH = 0;
        Dictionary<short, UnitEquipItem> useritem = null;
        // A unit with no equipped-item entry keeps haveSH at 0. Otherwise haveSH counts items
        // whose Gem_config has a SuitID other than -1.
        if (Info.jNewUnitEquipItem.AllUnitEquipedItems.TryGetValue((short)curUnitInfo.m_sUnitID, out useritem))
        {
            foreach (var item in useritem)
            {   
                int configId = item.Value.ConfigId;
                Gem_config ges = ConfigMgr.getInstance().getByEntry<Gem_config>(configId); 
                if (ges != null &&  ges.SuitID != -1) haveSH += 1;
            }
           
        }
        pross[6] = (float)haveSH / (float)statisticsCfg.EquipSuitCount;

        txtEquipScore.text = statisticsCfg.EquipGS.ToString();

        //装备评分
        pross[5]= (float)Info.GetEquipedItemOnUnitScore((short)curUnitInfo.m_sUnitID)/(float)statisticsCfg.EquipGS;

        //升星
        var nstarline = statisticsCfg.StarImageLv / 100;
        var nstarOrder = statisticsCfg.StarImageLv % 100;
        foreach(StarImage_config item in ConfigMgr.getInstance().getList<StarImage_config>())
        {
            if(item.StarLineType == nstarline && item.OrderInStar == nstarOrder)
            {
                txtStar.text = STR.Get(item.StarName);
                break;
            }
        }
        // Entries with id 0 are skipped. The first entry with breakValue below 100 decides the
        // ratio and ends the loop; entries at 100 or above set it to 1 and the loop goes on. If
        // nothing is assigned, pross[4] keeps the value from the previous hero or call.
        foreach(var item in Info.StarsInfos)
        {
            if (item.id == 0)
                continue;

            if(item.breakValue<100)//未破限
            {
                if (nstarline > item.starLineType)
                {
                    pross[4] = (float)item.starLineType / (float)nstarline;
                    break;
                }
                else if (nstarline == item.starLineType)
                {
                    if (nstarOrder > item.id % 100)
                    {
                        pross[4] = ((float)nstarline - 0.5f) / item.starLineType;
                    }
                    else
                    {
                        pross[4] = 1;
                    }
                    break;
                }
                else
                {
                    pross[4] = 1;
                    break;
                }
            }
            else
            {
                pross[4] = 1;
            }
        }

        //爵位
        var nobility_config = ConfigMgr.getInstance().getByEntry<Nobility_config>(statisticsCfg.NobilityLv);
        txtJazz.text = STR.Get(nobility_config.Name);

        // The nobility level belongs to the account, not the hero, so this ratio is the same for
        // every hero.
        pross[3] = (float)Info.nobilityInfo.iNobilityLv / (float)statisticsCfg.NobilityLv;

        UpdateGraphic();
    }

    private void UpdateHead()
    {
        Unit_config unitConfig = null;
        // All three slots are cleared and hidden first, so a smaller team leaves the trailing
        // slots null and hidden.
        for (int i = 0; i < units.Length; i++)
        {
            units[i] = null;
            imgHeadIcons[i].transform.parent.gameObject.SetActive(false);
        }
        // Only as many slots as the fight team has are filled; slots beyond it are cleared and
        // hidden.
        for (int i = 0; i < Info.jAccountInfo.FightTeams.Count; i++)
        {
            JUnitInfo unitInfo;
            if (Info.jAccountInfo.m_dictUnit.TryGetValue(Info.jAccountInfo.FightTeams[i], out unitInfo))
            {
                units[i] = unitInfo;

                imgHeadIcons[i].transform.parent.gameObject.SetActive(true);

                unitConfig = ConfigMgr.getInstance().getByEntry<Unit_config>((short)units[i].m_sUnitID);
                ContainerSys.TexContainer.single.SetSprite(unitConfig.Icon +"_R",
                    imgHeadIcons[i]);
                // The grade is 1-based and the sprite index is 0-based, so grade 1 selects index
                // 0.
                imgHeadQualitys[i].SetIndex((byte)units[i].m_byUnitGrade - 1);

                // If no hero is chosen yet, the first one found becomes current. If the current
                // hero is still in the team, it is swapped for the fresh instance with the same
                // unit ID, so UpdateData reads current data. Otherwise curUnitInfo stays as it
                // was.
                if (curUnitInfo == null) curUnitInfo = units[i];
                else if (curUnitInfo.m_sUnitID == units[i].m_sUnitID) curUnitInfo = units[i];
            }
        }
    }

    private void OpenFunction(EFunType type)
    {
        // Four items open the hero page at tabs 1 to 4. Jazz and star open their modules. The
        // three weapon and equip items share one popup, which shows only the block for the chosen
        // type. Any other type does nothing.
        switch (type)
        {
            case EFunType.eLvUp:
                PageUnitInfo.OpenHeroPageByTab(curUnitInfo.m_nUnitUID, -1, 1);
                break;
            case EFunType.eEquipScore:
                PageUnitInfo.OpenHeroPageByTab(curUnitInfo.m_nUnitUID, -1, 3);
                break;
            case EFunType.eJazz:
                CommonFun.OpenModuleByType(LJFunType.Nobility);
                break;
            case EFunType.eSkillLv:
                PageUnitInfo.OpenHeroPageByTab(curUnitInfo.m_nUnitUID, -1, 2);
                break;
            case EFunType.eStar:
                CommonFun.OpenModuleByType(LJFunType.EquipStar);
                break;
            case EFunType.eStrenth:
                PageUnitInfo.OpenHeroPageByTab(curUnitInfo.m_nUnitUID, -1, 4);
                break;
            case EFunType.eWeaponQuality:
            case EFunType.eWeaponSkill:
            case EFunType.eEquip:
                var page = (PageAssistantGoTo)PageMgr.Add("PopupAssistantGoTo");
                page.TableSwitch(type);
                break;
            default:
                break;
        }
    }

    private void InitHero()
    {
        for (int i = 0; i < imgHeadIcons.Length; i++)
        {
            // Slots 0 to 2 map to Toggle_0 to Toggle_2, and the quality frame is the Background
            // sibling of each head image.
            imgHeadIcons[i] = transform.FindChild("Panel/obj_left/Toggle/Toggle_" + i + "/ImageHead").GetComponent<Image>();
            imgHeadQualitys[i] = transform.FindChild("Panel/obj_left/Toggle/Toggle_" + i + "/Background").GetComponent<UUISpriteSelector>();
        }
    }

    private void InitUI()
    {
        Smart.BeginSearch(this);

        Smart.IN("LeftTop");
        txtLv = Smart.CHILD<Text>("Text");

        // The level text node also holds a Button, so clicking either the text or its arrow image
        // opens the level-up tab.
        btnTxtLvUp = Smart.CHILD<Button>("Text");
        btnTxtLvUp.onClick.AddListener(() => { OpenFunction(EFunType.eLvUp); });

        btnLvUp = Smart.CHILD<Button>("Text/Image");
        btnLvUp.onClick.AddListener(() => { OpenFunction(EFunType.eLvUp); });
        Smart.OUT();


        Smart.IN("Panel/obj_left");

        txtPower = Smart.CHILD<Text>("Power/txt_power");

        txtSkillLv = Smart.CHILD<Text>("txt_skillLv");
        txtStrenth = Smart.CHILD<Text>("txt_strenth");
        txtWeaponQuality = Smart.CHILD<Text>("txt_weaponQuality");
        txtWeaponSkill = Smart.CHILD<Text>("txt_weaponSkill");
        txtEquip = Smart.CHILD<Text>("txt_equip");
        txtEquipScore = Smart.CHILD<Text>("txt_equipScore");
        txtStar = Smart.CHILD<Text>("txt_star");
        txtJazz = Smart.CHILD<Text>("txt_jazz");

        Smart.OUT();


        Smart.IN("Panel/obj_right");

        btnSkillLv = Smart.CHILD<Button>("btn_skillLv");
        btnSkillLv.onClick.AddListener(() => { OpenFunction(EFunType.eSkillLv); });

        btnStrenth = Smart.CHILD<Button>("btn_strenth");
        btnStrenth.onClick.AddListener(() => { OpenFunction(EFunType.eStrenth); });

        btnWeaponQuality = Smart.CHILD<Button>("btn_weaponQuality");
        btnWeaponQuality.onClick.AddListener(() => { OpenFunction(EFunType.eWeaponQuality); });

        btnWeaponSkill = Smart.CHILD<Button>("btn_weaponSkill");
        btnWeaponSkill.onClick.AddListener(() => { OpenFunction(EFunType.eWeaponSkill); });

        btnEquip = Smart.CHILD<Button>("btn_equip");
        btnEquip.onClick.AddListener(() => { OpenFunction(EFunType.eEquip); });

        btnEquipScore = Smart.CHILD<Button>("btn_equipScore");
        btnEquipScore.onClick.AddListener(() => { OpenFunction(EFunType.eEquipScore); });

        btnStar = Smart.CHILD<Button>("btn_star");
        btnStar.onClick.AddListener(() => { OpenFunction(EFunType.eStar); });

        btnJazz = Smart.CHILD<Button>("btn_jazz");
        btnJazz.onClick.AddListener(() => { OpenFunction(EFunType.eJazz); });

        // The order of this list must match the pross indices set in UpdateData. UpdateGraphic
        // pairs btnFunUps[i] and btnFunMaxs[i] with pross[i].
        btnFunUps = new GameObject[]
        {
            btnWeaponQuality.transform.FindChild("img_up").gameObject,
            btnStrenth.transform.FindChild("img_up").gameObject,
            btnSkillLv.transform.FindChild("img_up").gameObject,
            btnJazz.transform.FindChild("img_up").gameObject,
            btnStar.transform.FindChild("img_up").gameObject,
            btnEquipScore.transform.FindChild("img_up").gameObject,
            btnEquip.transform.FindChild("img_up").gameObject,
            btnWeaponSkill.transform.FindChild("img_up").gameObject
        };

        btnFunMaxs = new GameObject[]
        {
            btnWeaponQuality.transform.FindChild("img_max").gameObject,
            btnStrenth.transform.FindChild("img_max").gameObject,
            btnSkillLv.transform.FindChild("img_max").gameObject,
            btnJazz.transform.FindChild("img_max").gameObject,
            btnStar.transform.FindChild("img_max").gameObject,
            btnEquipScore.transform.FindChild("img_max").gameObject,
            btnEquip.transform.FindChild("img_max").gameObject,
            btnWeaponSkill.transform.FindChild("img_max").gameObject,
        };

        graphic = Smart.CHILD<ImageGraphic>("imgGraphic/graphic");
        Smart.OUT();
    }

    protected override void Awake()
    {
        // InitUI must run before the sibling reorder below, because it is what assigns txtLv.
        base.Awake();
        SetCommonFrameInfo(string.Empty, "Dynamic_MainBg_Hero");
        InitUI();
        InitHero();

        //左上角文本层次
        txtLv.transform.parent.SetAsLastSibling();

        obj = this;
    }

    void OnEnable()
    {
        UpdateHead();
        UpdateData();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The static field is cleared only if it still points to this instance, so a newer page is
        // not unset.
        if (obj == this) obj = null;
    }
}
