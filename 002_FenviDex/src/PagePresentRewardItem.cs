/*
 * Fills one reward row: the reward's slot icon, its name chosen by reward type, a formatted count,
 * and an optional "received" mark. Awake resolves the text and image widgets, so it must run
 * before InitData.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using JClass;

public class PagePresentRewardItem : MonoBehaviour
{
    DynamicSlot m_slot; //슬롯 아이템

    Text m_txtName;        //이름
    Text m_txtPreCount;    //수량
    Image m_imageGet;      //획득 체크 이미지

    void Start()
    {
    }

    void Update()
    {
    }

    void Awake()
    {
        Smart.BeginSearch(this);            //Awake 영역 : 계층구조

        m_txtName = Smart.CHILD<Text>("txt_name");
        m_txtPreCount = Smart.CHILD<Text>("txt_preTotalTitle/txt_preValue");
        m_imageGet = Smart.CHILD<Image>("img_get");
    }

    /// <summary>
    /// The slot is looked up under slot_item on each call; strValue is converted through
    /// CommonFun.ChangeToNewShowValue before display.
    /// </summary>
    public void InitData(JRewardInfo reward, int strValue, bool isShowGet = false)
    {
        //보상이벤트 리워드 아이템
        m_slot = transform.FindChild("slot_item").GetComponent<DynamicSlot>();
        if(m_slot != null)
        {
            m_slot.SetRewardInfo(reward);        
        }

        SetRewardInfoName(reward);
        m_txtPreCount.text = CommonFun.ChangeToNewShowValue(strValue).ToString();

        // The received mark is hidden unless isShowGet is true.
        m_imageGet.gameObject.SetActive(isShowGet);
    }

    /// <summary>
    /// Picks the config table by reward type. Units and unit pieces share the unit or monster
    /// lookup, items and item pieces share Item_config, and gold, dragon coin and gem crystal use
    /// fixed string keys. Unknown types or missing configs leave the previous name unchanged.
    /// </summary>
    void SetRewardInfoName(JRewardInfo jRewardInfo)
    {
        switch (jRewardInfo.m_byRewardType)
        {
            case (byte)EMoneyType.eMinItem:  //기사단원
                Unit_config unitInfo = ConfigMgrHelper.GetUnitOrMonsterInfo(jRewardInfo.m_sRewardID);
                if (unitInfo != null)
                {
                    m_txtName.text = STR.Get(unitInfo.Name);
                }
                break;
            case (byte)EMoneyType.eUnitPiece:  //기사단원유닛 조각
                Unit_config unitPieceInfo = ConfigMgrHelper.GetUnitOrMonsterInfo(jRewardInfo.m_sRewardID);
                if (unitPieceInfo != null)
                {
                    m_txtName.text = STR.Get(unitPieceInfo.Name);
                }
                break;
            case (byte)EMoneyType.eItem: //기사단원스킬,유니크, 골드 아이템
            case (byte)EMoneyType.eItemPiece: //아이템 조각
                Item_config itemInfo = ConfigMgr.getInstance().getByEntry<Item_config>(jRewardInfo.m_sRewardID);
                if (itemInfo != null)
                {
                    m_txtName.text = STR.Get(itemInfo.Name);
                }
                break;
            case (byte)EMoneyType.eConsumeItem: //소비 아이템
                ConsumeItem_config consumeInfo = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(jRewardInfo.m_sRewardID);

                if (consumeInfo != null)
                {
                    m_txtName.text = STR.Get(consumeInfo.Name);
                }
                break;
            case (byte)EMoneyType.eGemstone:  //보석
                Gem_config gem_config = ConfigMgr.getInstance().getByEntry<Gem_config>(jRewardInfo.m_sRewardID);
                if (gem_config != null)
                {
                    m_txtName.text = STR.Get(gem_config.GemName);
                }
                break;
            case (byte)EMoneyType.ePersonEquip:  //장비 아이템
                PerEquip_config equip_config = ConfigMgr.getInstance().getByEntry<PerEquip_config>(jRewardInfo.m_sRewardID);
                if (equip_config != null)
                {
                    m_txtName.text = STR.Get(equip_config.Name);
                }
                break;
            case (byte)EMoneyType.eGold:
                m_txtName.text = STR.Get("UI0101");
                break;
            case (byte)EMoneyType.eDragonCoin:// 드래곤코인
                m_txtName.text = STR.Get("UI24270");
                break;
            case (byte)EMoneyType.eGemCrystal:// 보석결정
                m_txtName.text = STR.Get("UI25335");
                break;
        }
    }
}
