/*
 * Popup shown after a promotion. The next slot shows the selected unit as it is now, and the
 * previous slot shows a Clone with the grade lowered by one. Four stat rows are filled from base
 * stats rounded up to whole numbers. Awake caches the slots, makes the close button remove the top
 * page, and refreshes.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Linq.Expressions;
using System.Security.Cryptography;
using JDict;
using JClass;

using UnityEngine.UI;
using UtilSys;

using FastBuf;
using FenviDex;
using ContainerSys;
using EffectSys;
public class UnitPromotionSuccess : PageTiny
{
    private DynamicSlot _dynamicSlotPre;
    private DynamicSlot _dynamicSlotNext;


    private Button _btnClose;
    protected override void Awake()
    {
        base.Awake();
        _dynamicSlotPre = base.transform.FindChild("ImageTop/DynamicSlotPre").GetComponent<DynamicSlot>();
        _dynamicSlotNext = base.transform.FindChild("ImageTop/DynamicSlotNext").GetComponent<DynamicSlot>();
        _btnClose = base.transform.FindChild("obj_common_page_small_2_frame/btn_close").GetComponent<Button>();

        _btnClose.onClick.AddListener(() => {
            OnClose();
        });
        RefreshPromotion();
    }
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
    }
    public void RefreshPromotion()
    {

        _dynamicSlotNext.SetUnitUID(Info.curSelViewUnitUID);    
        UnitGrade_config gradeInfotemp = ConfigMgr.getInstance().getByEntry<UnitGrade_config>(Info.GetUnitInfo(Info.curSelViewUnitUID).m_byUnitGrade);
        if (gradeInfotemp == null)
            return;
        JClass.JUnitInfo nextUnitInfo = Info.GetUnitInfo(Info.curSelViewUnitUID).Clone();
        // The grade is cast back to byte after subtracting one, e.g. grade 4 previews grade 3.
        nextUnitInfo.m_byUnitGrade = (byte)(nextUnitInfo.m_byUnitGrade-1);
        _dynamicSlotPre.SetUnitInfo(nextUnitInfo);
        // Rows 1 to 4 use the same paths as the promotion page and map i to BaseStatType.
        for (int i = 1; i < 5; i++)
        {
            Text AttributeName = base.transform.FindChild("ImageBotttom/Attrributes/Atrribute" + i + "/TextAtrribute").GetComponent<Text>();
            Text AttributeNameNumber = base.transform.FindChild("ImageBotttom/Attrributes/Atrribute" + i + "/TextNumber").GetComponent<Text>();
            Text AttributeAdd = base.transform.FindChild("ImageBotttom/Attrributes/Atrribute" + i + "/TextAdd").GetComponent<Text>();
            BaseStatType bs = (BaseStatType)i;
            AttributeName.text = Info.GetBaseStatName((BaseStatType)i);
            // Base stats are rounded up to integers, e.g. 12.1 becomes 13.
            int baseAttribute = Mathf.CeilToInt(ConfigMgrHelper.GetUnitBaseStat(Info.GetUnitInfo(Info.curSelViewUnitUID), bs));
            AttributeNameNumber.text = baseAttribute.ToString();
            int nextBaseAttribute = Mathf.CeilToInt(ConfigMgrHelper.GetUnitBaseStat(nextUnitInfo, bs));
            AttributeNameNumber.text = nextBaseAttribute.ToString();
            AttributeAdd.text = baseAttribute.ToString();
        }
         
    }

    /// <summary>
    /// Closes this popup by removing the top page from PageMgr.
    /// </summary>
    private void OnClose()
    {
        PageMgr.RemoveTop();
    }
}
