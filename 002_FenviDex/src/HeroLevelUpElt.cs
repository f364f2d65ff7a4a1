/*
 * Represents one experience-potion entry on the hero info page. Holding the pointer down spends
 * the potion locally, one use at a time, and previews the resulting level and progress; releasing
 * sends one request with the total spent. Awake records the colours of the entry's graphics so
 * RefExpItemCount can grey them out and lock the entry when none are owned, then restore them
 * later. SetItem binds the config and owned count and must run before any press, since RefExp
 * reads itemInfo and expItemID. Results go through PageUnitInfo.obj, which supplies the current
 * hero and receives selection and level-up previews.
 */
using System;
using System.Collections.Generic;
using FastBuf;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class HeroLevelUpElt : MonoBehaviour,
    IPointerClickHandler, IPointerDownHandler,
    IPointerUpHandler, IPointerExitHandler
{
    private Button buttonBuy;
    private short expItemID;
    private ConsumeItem_config itemInfo;
    private DynamicSlot slot;
    private Text textDesc;
    private Text textName;
    private Image imgBg;
    private Image imgSelected;
    private bool isPressDown = false;
    private float LastInvokeTime = 0f;
    /// <summary>
    /// Minimum seconds between potion uses while held; at most one use happens per frame, so the
    /// real rate also depends on frame time.
    /// </summary>
    private const float interval = 0.03f;
    private int itemIndex;
    private short configId;

    private int usedExpItemCount = 0;       //在按钮按下到抬起的事件中使用的道具计数

    /// <summary>
    /// Set by RefExpItemCount when the owned count is zero or less; a press then only shows the
    /// shortage hint.
    /// </summary>
    private bool lockPoint = false;
    private List<MaskableGraphic> graphics = new List<MaskableGraphic>();
    /// <summary>
    /// Parallel to graphics: index i holds the colour graphics[i] had when Awake ran.
    /// </summary>
    private List<Color> originalCol = new List<Color>();

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (lockPoint)
        {
            ShowLackOfExpItem(expItemID);
            return;
        }

        isPressDown = true;
        LastInvokeTime = Time.time;
        int itemCount = Info.jAccountInfo.GetAmount(JClass.EMoneyType.eConsumeItem, expItemID);
        if (itemCount > 0)
        {
            SelectedElt(true);
            if (PageUnitInfo.obj != null)
            {
                PageUnitInfo.obj.SelectedExpItem(itemIndex);
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // All uses made during the hold are sent together here and the counter resets; a hold with
        // no uses sends nothing.
        isPressDown = false;
        var currentHeroInfo = PageUnitInfo.obj.CurrentHeroInfo;
        if(currentHeroInfo != null && usedExpItemCount > 0)
        { 
            FenviDex.JNetClient.Obj.UnitExpPotion_REQ(currentHeroInfo.m_nUnitUID, configId, usedExpItemCount);
        }
        usedExpItemCount = 0;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the element stops further uses but neither sends nor clears the counter; that
        // waits for the pointer-up.
        isPressDown = false;
    }

    private void UpdateLogic()
    {
        if (isPressDown)
        {
            var currentTime = Time.time;
            // The first use comes only after more than 0.03 s of holding, and no use happens while
            // the page runs its exp animation.
            if (currentTime - LastInvokeTime > interval)
            {
                LastInvokeTime = Time.time;
                if (PageUnitInfo.obj != null && !PageUnitInfo.obj.RunExpAnimation)
                {
                    RefExp();
                }
            }
        }
    }
    public void SelectedElt(bool isSelect)
    {
        imgSelected.gameObject.SetActive(isSelect);
        imgBg.gameObject.SetActive(!isSelect);
    }

    public void Buy()
    {
        // Below the required account level the purchase dialog is not opened, and the message is
        // given the required level.
        if (Info.accountLv < itemInfo.CubicBuyReqLevel)
        {
            PageMgr.AddSystemMessage("UI0841", itemInfo.CubicBuyReqLevel.ToString(), "", "");
            return;
        }

        PageMgr.AddBuyConsumeItem((short)itemInfo.ConsumeItemID, 10, 50);
    }

    public void AddTutoTag(int index)
    {

    }

    private void RefExp()
    {
        int itemCount = Info.jAccountInfo.GetAmount(JClass.EMoneyType.eConsumeItem, expItemID);
        // usedExpItemCount holds uses not yet sent, so it is compared against the owned amount.
        if (usedExpItemCount < itemCount)
        {
            if (PageUnitInfo.obj != null)
            {
                JClass.JUnitInfo curHero = PageUnitInfo.obj.CurrentHeroInfo;
                var maxExp = ConfigMgrHelper.GetUnitMaxExp(Info.accountLv);
                // A negative cap means the account level has no entry, so the previous level's cap
                // is used instead.
                if(maxExp < 0)
                {
                    maxExp = ConfigMgrHelper.GetUnitMaxExp(Info.accountLv - 1);
                }
                int addedExp = Mathf.Min((int)curHero.m_nUnitExp + itemInfo.Value, maxExp);

                int formerUnitLv = ConfigMgrHelper.GetUnitLv((int)curHero.m_nUnitExp);

                int currentUnitLv = ConfigMgrHelper.GetUnitLv((int)addedExp);
                if ((int)curHero.m_nUnitExp < maxExp)
                {
                    // Progress inside the reached level: if GetUnitMaxExp(2) is 100,
                    // GetUnitMaxExp(3) is 250 and addedExp is 160 at level 3, curSlp is 60 of a
                    // 150 span, so factor is 0.4; negative values clamp to 0.
                    int curLvMaxExp = ConfigMgrHelper.GetUnitMaxExp(currentUnitLv - 1);
                    int nextLvMaxExp = ConfigMgrHelper.GetUnitMaxExp(currentUnitLv) - curLvMaxExp;
                    int curSlp = addedExp - curLvMaxExp;
                    float factor = Mathf.Max(0.0f, curSlp / (float)nextLvMaxExp);

                    usedExpItemCount++;
                    slot.SetAmount(itemCount - usedExpItemCount);
                    if (PageUnitInfo.obj != null)
                    {
                        PageUnitInfo.obj.HeroLvUpCallBack((currentUnitLv - formerUnitLv), factor, addedExp);
                    }
                }
                else
                {
                    // The hero is already at the cap: report no level gain and a full bar, show
                    // the cap message, and spend nothing.
                    if (PageUnitInfo.obj != null)
                    {
                        PageUnitInfo.obj.HeroLvUpCallBack(0, 1f, maxExp);
                    }
                    PageMgr.AddSystemMessage(STR.Get("UI21487"), "", "", "");
                }
            }
        }
        else
        {
            // Every owned potion has been counted as used, so the entry is greyed out and locked
            // and the player is told.
            RefExpItemCount(0);
            PageMgr.AddSystemMessage("UI0126", "", "", "");
        }
    }
    public void SetItem(ConsumeItem_config info, int index)
    {
        configId = (short)info.ConsumeItemID;
        itemIndex = index;
        itemInfo = info;
        textName.text = STR.Get(itemInfo.Name);
        textDesc.text = STR.Get("UI0929", itemInfo.Value.ToString());

        expItemID = (short)itemInfo.ConsumeItemID;
        int itemCount = Info.jAccountInfo.GetAmount(JClass.EMoneyType.eConsumeItem, expItemID);

        slot.slotType = DynamicSlot.ESlotType.ConsumeItemInven;
        slot.SetConsumeItemID(expItemID, itemCount,-1L,DynamicSlot.ESlotType.ConsumeItemInven);
        slot.SetBtnEnable(false);

        // Slot graphics are appended after Awake recorded colours, so entries past the end of
        // originalCol are restored to white.
        graphics.AddRange(slot.GetComponentsInChildren<MaskableGraphic>());

        RefExpItemCount(itemCount);
    }
    public void RefItemInfo()
    {
        if (slot != null)
        {
            int itemCount = Info.jAccountInfo.GetAmount(JClass.EMoneyType.eConsumeItem, expItemID);
            slot.SetConsumeItemID(expItemID, itemCount,-1L,DynamicSlot.ESlotType.ConsumeItemInven);
            RefExpItemCount(itemCount);
        }
    }

    private void RefExpItemCount(int count)
    {
        // Walks backwards so RemoveAt does not skip items; destroyed graphics and their stored
        // colours are dropped together to keep both lists aligned.
        for (int i = graphics.Count - 1; i >= 0; i--)
        {
            if(graphics[i] == null)
            {
                graphics.RemoveAt(i);
                if (i < originalCol.Count)
                {
                    originalCol.RemoveAt(i);
                }
                continue;
            }
            Color colOriginal = i < originalCol.Count ? originalCol[i] : Color.white;
            graphics[i].color = count > 0 
                ? colOriginal
                : Color.gray;
        }
        lockPoint = count <= 0;
    }

    void Awake()
    {
        Smart.BeginSearch(this);
        textName = Smart.CHILD<Text>("Name");
        textDesc = Smart.CHILD<Text>("Desc");
        slot = Smart.CHILD<DynamicSlot>("Slot");
        buttonBuy = Smart.CHILD<Button>("BtnBuy");
        imgBg = Smart.CHILD<Image>("Img_Bg");
        imgSelected = Smart.CHILD<Image>("Img_Selected");

        graphics.AddRange(GetComponentsInChildren<MaskableGraphic>());
        // Buy button graphics are excluded so the button never turns grey with the rest.
        var btnGraphics = buttonBuy.GetComponentsInChildren<MaskableGraphic>();
        for (int i = 0; i < btnGraphics.Length; i++)
        {
            graphics.Remove(btnGraphics[i]);
        }

        for (int i = 0; i < graphics.Count; i++)
        {
            originalCol.Add(graphics[i].color);
        }
    }

    void Update()
    {
        UpdateLogic();
    }

    void ShowLackOfExpItem(short expItemId)
    {
        string hintKey = null;
        switch (expItemId)
        {
            // Items 2 and 3 share one hint; ids not listed here show no message.
            case 2:
            case 3:
                hintKey = "UI25465";
                break;
            case 4:
                hintKey = "UI25466";
                break;
            case 5:
                hintKey = "UI25467";
                break;
        }

        if(hintKey != null)
            PageMgr.AddSystemMessage(STR.Get(hintKey), "", "", "");
    }
}
