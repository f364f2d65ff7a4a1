/*
 * Confirms a level-up of a hero's bond. After Awake, SetRelationshipInfo stores the hero, bond and
 * level, then fills the current and next attribute, the levels and the cost from config. The Up
 * button re-reads the cost for the next level, checks the player's balance of that resource type
 * and sends the request with the stored ids. Close runs the close_page command.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using FenviDex;

public class PageLoveLevelUp : PageTiny
{
    public static PageLoveLevelUp obj;

    int heroId = -1;
    int destinyId = -1;
    DynamicSlot curSlot;
    Text curLevel;
    Text curAttr;
    Text nextLevel;
    Text nextAttr;
    Text textCost;
    Button btnClose;
    Button btnYes;
    /// <summary>
    /// Current bond level; cost lookups use level + 1 as the key.
    /// </summary>
    int level;

    public PageLoveLevelUp()
        : base()
    {}

    protected override void Awake()
    {
        base.Awake();

        SetCommonFrameInfo(STR.Get("UI21370"), "Dynamic_MainBg_Guild");

        curSlot = Any.CHILD<DynamicSlot>(base.transform, "Board/DynamicSlot");
        curLevel = Any.CHILD<Text>(base.transform, "Board/CurInfo/Level");
        curAttr = Any.CHILD<Text>(base.transform, "Board/CurInfo/Attr");
        nextLevel = Any.CHILD<Text>(base.transform, "Board/NextInfo/Level");
        nextAttr = Any.CHILD<Text>(base.transform, "Board/NextInfo/Attr");
        textCost = Any.CHILD<Text>(base.transform, "Board/Cost/Value");
        btnYes = Any.CHILD<Button>(base.transform, "Board/BtnUp");
        btnClose = Any.CHILD<Button>(base.transform, "Board/BtnClose");

        btnClose.onClick.AddListener(() => ExcuteCommand("close_page"));
        btnYes.onClick.AddListener(() => OnClickLevelUp());
    }

    // 인연 정보를 넣는다
    public void SetRelationshipInfo(int heroId, int destinyId, int level)
    {
        this.heroId = heroId;

        this.destinyId = destinyId;

        this.level = level;

        FastBuf.Fetters_config fetter = ConfigMgr.getInstance().getByEntry<FastBuf.Fetters_config>(destinyId);
        if (fetter == null)
        {
            return;
        }
        // Star1 to Star5 hold the attribute for each level; the current one uses index level - 1
        // and the next uses index level, so level must be 1 to 4.
        string[] Allattr = new string[] { fetter.Star1, fetter.Star2, fetter.Star3, fetter.Star4, fetter.Star5 };

        string[] curInfo = Allattr[level - 1].Split('|');
        string[] nextInfo = Allattr[level].Split('|');

        // 현재 속성		
        int attrType = 0;
        // Each entry is split on '|': field 0 is the attribute type and field 2 the value, shown
        // times 100 as a percentage, so 0.05 displays as 5%. A field that fails to parse becomes
        // 0.
        System.Int32.TryParse(curInfo[0], out attrType);
        float attrValue = 0.0f;
        System.Single.TryParse(curInfo[2], out attrValue);
        attrValue = attrValue * 100;
        curAttr.text = Info.GetAttrName((LJAttrTypeEnum)attrType) + " " + attrValue + "%";

        // 다음 속성		
        System.Int32.TryParse(nextInfo[0], out attrType);
        System.Single.TryParse(nextInfo[2], out attrValue);
        attrValue = attrValue * 100;
        nextAttr.text = Info.GetAttrName((LJAttrTypeEnum)attrType) + " " + attrValue + "%";


        // The unit is looked up by fetter.HeroID, not by the heroId parameter. If the unit or its
        // grade config is missing, the attribute texts are already set but the slot, levels and
        // cost stay unchanged.
        JUnitInfo unitInfo = Info.GetUnitInfoByID((short)fetter.HeroID);
        if (unitInfo == null)
        {
            return;
        }
        FastBuf.UnitGrade_config unitGradeConfig = ConfigMgr.getInstance().getByEntry<FastBuf.UnitGrade_config>((byte)unitInfo.m_byUnitGrade);
        if (unitGradeConfig == null)
        {
            return;
        }

        curSlot.SetUnitInfo(unitInfo);

        curLevel.text = STR.Get("UI21371") + " " + level;
        nextLevel.text = STR.Get("UI21371") + " " + (level + 1);

        FastBuf.FettersUp_config cost = ConfigMgr.getInstance().getByEntry<FastBuf.FettersUp_config>(this.level + 1);
        if (cost == null)
        {
            return;
        }
        textCost.text = cost.Number + string.Empty;
    }

    // 레벨업 버튼
    void OnClickLevelUp()
    {
        FastBuf.FettersUp_config cost = ConfigMgr.getInstance().getByEntry<FastBuf.FettersUp_config>(this.level + 1);
        if (cost == null)
        {
            return;
        }
        // Compares the cost with the balance of the config's resource type; if it is short, a
        // not-enough notice is shown and no request is sent.
        if (cost.Number > Info.jAccountInfo.GetMoneyVal((EMoneyType)cost.ResType))
        {
            PageMgr.AddNotEnoughGold();
            return;
        }
        JNetClient.Obj.HeroDestiniyUpLevel_REQ(heroId, destinyId);
    }
} // end of class PageLoveLevelUp

/////////////////////////////////////////////
