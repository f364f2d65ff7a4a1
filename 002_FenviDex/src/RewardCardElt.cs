/*
 * A two-sided reward card: the back shows a price and, when clicked, asks the raid page to buy the
 * flip; the front shows the item won. Awake finds the child objects by fixed paths, Start sets the
 * flip angles, and SetRewardInfo fills the front and then either animates the flip or shows the
 * front at once. A flip runs in two halves: one face rotates away to its target angle, then the
 * other face rotates in from its start angle to zero. The isTurningToFront and isTurningToBack
 * flags let OnDisable snap an interrupted flip to its finished state.
 */
using UnityEngine;

using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using JClass;

using JDict;

using FastBuf;



public class RewardCardElt : MonoBehaviour
{

    protected TurnRoundAnim m_animCardBack;
    protected GameObject m_objPrice;
    protected Text m_txtPrice;
    protected Image m_imgPriceType;

    protected TurnRoundAnim m_animCardFront;
    protected DynamicSlot m_slotItem;
    protected Text m_txtItemName;
    protected Text m_txtItemDesc;



    protected JResultRandomBoxInfo m_rewardInfo;
    protected int m_nCost;
    protected int m_nCostMoneyType;

    protected int m_nIndex = -1;

    public PersonalEquip curPe;

    public bool isTurningToBack;
    public bool isTurningToFront;

    public bool isTurnToFrontAniming;
    public bool isTurToBackAniming;


    /// <summary>
    /// True once reward info has been set; SetCost then hides the price plate.
    /// </summary>
    public bool Opened
    {
        get { return (null == m_rewardInfo) ? false : true; }
    }
    public int CardIndex
    {
        get { return m_nIndex; }
        set { m_nIndex = value; }
    }

    /// <summary>
    /// Info is stored before the null check, so passing null marks the card unopened and leaves its
    /// faces as they are.
    /// </summary>
    public void SetRewardInfo(JResultRandomBoxInfo info, bool animated = false, PersonalEquip pe = null)
    {
        m_rewardInfo = info;
        if (info == null)
        {
            return;
        }
        bool result = true;
        curPe = pe;
        switch ((ERandomBoxRewardType)info.m_byRewardType)
        {
            case ERandomBoxRewardType.ePersonEquip:
                // The config is looked up by the reward ID; a missing config makes SetEquipInfo
                // return false, which logs an error and skips showing the front.
                PerEquip_config per_config = ConfigMgr.getInstance().getByEntry<PerEquip_config>(info.m_sRewardID);
                result = SetEquipInfo(per_config);
                if (curPe != null)
                {
                    // When a concrete piece of equipment is passed, clicking the slot opens the
                    // raid page's effect panel, and the tooltip component is removed so only this
                    // click handler remains.
                    m_slotItem.GetComponent<Button>().onClick.AddListener(() => { OnClickPersonalEquipIcon(curPe); });

                    TooltipCreator tt = m_slotItem.GetComponent<TooltipCreator>();
                    if (tt != null)
                        GameObject.DestroyImmediate(tt);
                }
                break;
            case ERandomBoxRewardType.eConsumeItem:
                result = SetConsumeItemInfo(info);
                // Consumable and all other reward types get a tooltip on the slot instead of a
                // click handler.
                TooltipCreator.Add(m_slotItem, false);

                break;
            default:
                TooltipCreator.Add(m_slotItem, false);
                break;
        }
        if (!result)
        {
            GameDebug.LogError("Invalid Reward Type | " + info.m_byRewardType.ToString() + " | Reward ID | " + info.m_sRewardID.ToString());
            return;

        }
        if (animated)
        {
            // A 2-second flip spends 1 second on each half.
            TurnToFront(2f);
        }
        else
        {
            m_animCardFront.gameObject.SetActive(true);
            m_animCardBack.gameObject.SetActive(false);
        }
    }
    public void OnClickPersonalEquipIcon(PersonalEquip _pe)
    {
        if (PageTeamRaidFightCount.obj != null)
        {
            PageTeamRaidFightCount.obj.ShowEffectPanel(_pe);
        }
    }
    /// <summary>
    /// Does nothing when only the front is already showing; otherwise shows only the back so the
    /// animation always starts from the back face.
    /// </summary>
    public void TurnToFront(float time)
    {
        if ((m_animCardFront.gameObject.activeSelf) && (!m_animCardBack.gameObject.activeSelf))
        {
            return;
        }
        isTurningToFront = true;

        m_animCardFront.gameObject.SetActive(false);
        m_animCardBack.gameObject.SetActive(true);

        StartCoroutine(TurnToFrontAnim(time));
    }

    /// <summary>
    /// Mirror of TurnToFront: returns when only the back is showing, else starts from the front
    /// face.
    /// </summary>
    public void TurnToBack(float time)
    {
        if ((!m_animCardFront.gameObject.activeSelf) && (m_animCardBack.gameObject.activeSelf))
        {
            return;
        }
        isTurningToBack = true;

        m_animCardFront.gameObject.SetActive(true);
        m_animCardBack.gameObject.SetActive(false);
        StartCoroutine(TurnToBackAnim(time));
    }
    public bool SetEquipInfo(PerEquip_config cfg)
    {
        if (cfg == null)
        {
            return false;
        }
        // Only EquipID is set on a fresh PersonalEquip, so the slot shows the base item rather
        // than any owned instance.
        PersonalEquip peEquip = new PersonalEquip();
        peEquip.EquipID = cfg.EquipID;
        m_slotItem.SetPersonalItemID(peEquip, 0);

        m_txtItemName.text = STR.Get(cfg.Name);
        string ccc = string.Empty;
        switch (cfg.EquipIndex)
        {
            case 0:
                ccc = "UI23047";
                break;
            case 1:
                ccc = "UI23047";
                break;
        }
        m_txtItemDesc.text = STR.Get(ccc);



        m_txtItemDesc.gameObject.SetActive(true);


        return true;
    }
    public bool SetConsumeItemInfo(JResultRandomBoxInfo info)
    {
        ConsumeItem_config item_config = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(info.m_sRewardID);
        if (item_config == null)
        {
            return false;
        }
        m_slotItem.SetConsumeItemID(info.m_sRewardID, info.m_nCount, -1, DynamicSlot.ESlotType.ConsumeItemInven);
        m_txtItemName.text = STR.Get(item_config.Name);
        m_txtItemDesc.gameObject.SetActive(false);

        return true;
    }
    public void SetCost(int nCost, int moneyType)
    {
        m_nCostMoneyType = moneyType;
        // The money type is always stored, but the cost only when the plate is shown; when hidden,
        // m_nCost keeps whatever value it had before.
        if (Opened || (nCost <= 0))
        {
            m_objPrice.SetActive(false);
            return;
        }

        m_nCost = nCost;
        m_objPrice.SetActive(true);
        m_txtPrice.text = nCost.ToString();

        string icon = MoneyInfo.GetIconName((EMoneyType)moneyType);
        ContainerSys.TexContainer.single.SetSprite(icon, m_imgPriceType);
    }

    /// <summary>
    /// With the angles from Start this makes the back turn from 0 to 90 and the front from -90 to
    /// 0, the pairing the next TurnToFrontAnim uses after a flip to the back.
    /// </summary>
    public void ReverseCardRotationSet()
    {
        Vector3 temp = m_animCardBack.startRotation;
        m_animCardBack.startRotation = new Vector3(0, 0, 0);
        m_animCardBack.targetRotation = m_animCardFront.targetRotation;

        m_animCardFront.startRotation = temp;
        m_animCardFront.targetRotation = new Vector3(0, 0, 0);
    }
    public void SetTutoTag(int nAllEltsCount)
    {
        // The tag name ends with the count passed in, e.g. 3 gives "RewardCardElt3".
        m_animCardBack.gameObject.AddComponent<TutorialTag>().SetTag("RewardCardElt" + nAllEltsCount.ToString());
    }

    protected IEnumerator TurnToFrontAnim(float totalTime)
    {
        // The back's button stays disabled for the whole flip so the card cannot be bought again
        // mid-animation.
        m_animCardBack.GetComponent<Button>().enabled = false;
        m_animCardBack.TurnToTargetRotation(totalTime / 2f, false);
        yield return new WaitForSeconds(totalTime / 2f);

        m_animCardBack.gameObject.SetActive(false);
        // The front is snapped to its start angle before it rotates to zero, so it always enters
        // from the same side.
        m_animCardFront.TurnToStartRotation();
        m_animCardFront.gameObject.SetActive(true);
        m_animCardFront.TurnToRotation(new Vector3(0, 0, 0), totalTime / 2f, false);
        yield return new WaitForSeconds(totalTime / 2f);
        m_animCardBack.GetComponent<Button>().enabled = true;

        isTurningToFront = false;
    }
    protected IEnumerator TurnToBackAnim(float totalTime)
    {

        m_animCardBack.GetComponent<Button>().enabled = false;
        m_animCardFront.TurnToTargetRotation(totalTime / 2f, false);
        yield return new WaitForSeconds(totalTime / 2f);

        m_animCardFront.gameObject.SetActive(false);
        m_animCardBack.TurnToStartRotation();
        m_animCardBack.gameObject.SetActive(true);
        m_animCardBack.TurnToRotation(new Vector3(0, 0, 0), totalTime / 2f, false);
        yield return new WaitForSeconds(totalTime / 2f);
        // Resets the angles after turning to the back so a later flip to the front plays
        // correctly.
        ReverseCardRotationSet();
        m_animCardBack.GetComponent<Button>().enabled = true;

        isTurningToBack = false;

    }

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
        // Unity stops coroutines when the object is disabled, so an interrupted flip is completed
        // here by hand: faces set to their final state, rotation zeroed, the TurnRoundAnim
        // disabled and the button enabled again.
        if (isTurningToBack)
        {

            StopAllCoroutines();
            m_animCardBack.GetComponent<Button>().enabled = false;

            m_animCardFront.gameObject.SetActive(false);
            m_animCardBack.gameObject.SetActive(true);
            m_animCardBack.enabled = false;
            m_animCardBack.GetComponent<Button>().enabled = true;

            m_animCardBack.transform.localRotation = Quaternion.Euler(Vector3.zero);
            isTurningToBack = false;
        }
        if (isTurningToFront)
        {
            StopAllCoroutines();
            m_animCardBack.GetComponent<Button>().enabled = true;
            m_animCardBack.gameObject.SetActive(false);
            m_animCardFront.gameObject.SetActive(true);
            m_animCardFront.enabled = false;
            m_animCardBack.GetComponent<Button>().enabled = true;

            m_animCardFront.transform.localRotation = Quaternion.Euler(Vector3.zero);
            isTurningToFront = false;
        }
    }



    protected void TurnCard()
    {
        // The balance is checked locally before any request; if it is short, a localized message
        // naming the currency is shown and nothing is sent.
        if (Info.jAccountInfo.GetAmount((EMoneyType)m_nCostMoneyType, -1) < m_nCost)
        {
            string str = STR.Get("UI25522");
            str = STR.Get(str, MoneyInfo.GetTypeName((EMoneyType)m_nCostMoneyType));
            PageMgr.AddSystemMessage(str);
            return;
        }
        // The card does not flip itself here; it only asks the raid page to send the purchase with
        // its index, cost and currency.
        if (null != PageTeamRaidFightCount.obj)
        {
            PageTeamRaidFightCount.obj.TurnCardReq(CardIndex, m_nCost, m_nCostMoneyType);
        }
    }


    protected void Start()
    {
        Camera cam = PageMgr.GetUICam();


        float angLeft = 0;
        // angLeft is 0, so the back starts at -90 and ends at 0, and the front starts at 0 and
        // ends at 90.
        m_animCardBack.startRotation = new Vector3(0, -(90 - angLeft * Mathf.Rad2Deg), 0);
        m_animCardBack.targetRotation = new Vector3(0, 0, 0);


        m_animCardFront.startRotation = new Vector3(0, (0 - angLeft * Mathf.Rad2Deg), 0);
        m_animCardFront.targetRotation = new Vector3(0, 90 + angLeft * Mathf.Rad2Deg, 0);

        // Reapplies any reward set before Start, without animation, so such a card shows its front
        // face.
        if (m_rewardInfo != null)
        {
            SetRewardInfo(m_rewardInfo, false, curPe);
        }
    }

    protected void Awake()
    {
        // Child paths are fixed; a missing child makes the chained GetComponent call fail.
        m_animCardBack = transform.FindChild("CardBack").GetComponent<TurnRoundAnim>();
        m_objPrice = transform.FindChild("CardBack/PricePlate").gameObject;
        m_txtPrice = transform.FindChild("CardBack/PricePlate/Price").GetComponent<Text>();
        m_imgPriceType = transform.FindChild("CardBack/PricePlate/Cubic").GetComponent<Image>();

        m_animCardFront = transform.FindChild("CardFront").GetComponent<TurnRoundAnim>();
        m_slotItem = transform.FindChild("CardFront/slotItem").GetComponent<DynamicSlot>();
        m_txtItemName = transform.FindChild("CardFront/itemName").GetComponent<Text>();
        m_txtItemDesc = transform.FindChild("CardFront/itemDesc").GetComponent<Text>();

        // Clicking the back face is the only way a purchase starts.
        m_animCardBack.GetComponent<Button>().onClick.AddListener(() => { TurnCard(); });

    }

}
