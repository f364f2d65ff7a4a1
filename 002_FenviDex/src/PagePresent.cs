/*
 * Runs a donation page where the player gives gold, or a count of consumable item 3216, toward
 * nobility renown, and previews the result before a request is sent. Awake binds the UI by path,
 * and Start reads the minimum gold step from static config and then calls InitData. InitData draws
 * current renown and donation progress, picks the next donation tier, and fills the reward list.
 * Button and slider handlers change a pending amount, and each change redraws the input bar and
 * calls SetGreenValue to overlay the projected progress. m_issliderChangeValueFormUi stops slider
 * writes made by code from looping back into the slider handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FastBuf;
using JClass;
using FenviDex;
using UtilSys;
using System.Linq;
using System;

public class PagePresent : PageTiny
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only when it still points at this object, so a
    /// newer enabled page is not cleared by an older one being destroyed.
    /// </summary>
    public static PagePresent Instance;
    /// <summary>
    /// Index 0 is the basic tab label and index 1 the special tab label, matching the type argument
    /// of ChangeTabTextColor.
    /// </summary>
    private Text[] textTab = new Text[2];

    //左侧
    private Text m_txtContent;
    private Image m_imgJazz;
    [HideInInspector]
    public int iCurrentLv;
    public int iWealthDonate;

    /// <summary>
    /// The top pair of bars shows renown progress: the plain bar shows the current value and the
    /// green bar, drawn over it, shows the projection made by SetGreenValue.
    /// </summary>
    private RectTransform m_rcPrePross;
    private RectTransform m_rcPreProssGreen;

    /// <summary>
    /// The bottom pair shows donation progress toward m_nextItem.Num, with the green bar again
    /// holding the projection.
    /// </summary>
    private RectTransform m_rcTotalPross;
    private RectTransform m_rcTotalProssGreen;

    private Text m_txtLv;//Renown
    private Text m_txtTopPrecent;
    private Text m_txtBottowPrecent;

    //右侧
    private Text m_txtTotalGold;
    private Text m_txtPreGold;
    private RectTransform m_rcImgProgressBasic;
    private Text m_txtPrecentBasic;
    private GameObject m_goImageBackBottow;

    private GameObject m_goImageBackBottowSpecial;

    private Toggle m_togTabBasic;
    private Image m_imgTdoweBasic;
    private Image m_imgTdownSpecial;
    private DynamicSlot m_slot;
    private Text m_txtUserNum;
    private Text m_txtPreNumS;
    private RectTransform m_rcImgProgressSpecial;
    private Text m_txtPrecentSpecial;
    private Text m_txtPreNumGold;
    /// <summary>
    /// Sums Time.deltaTime across UpdateFocus calls, so that m_goImageBack is hidden once the total
    /// passes 10.
    /// </summary>
    private float m_fTimeTotal;
    private GameObject m_goImageBack;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The reference is compared before clearing, because OnEnable of another instance may
        // already have replaced it.
        if (this == Instance)
        {
            Instance = null;
        }
    }
    void OnEnable()
    {
        Instance = this;
    }
    protected override void Start()
    {
        base.Start();
        // Start runs after Awake, so m_goImageBackBottowSpecial is already bound here.
        Transform trItem = m_goImageBackBottowSpecial.transform.FindChild("slot_item");
        m_slot = trItem.GetComponent<DynamicSlot>();

        // Only the first static_var_config entry is read. If the cast fails, m_donateMinGold stays
        // 0, and the later integer divisions by it would throw.
        var list = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        if (list != null)
        {
            m_donateMinGold = list.DonateMinGold;
        }
        SetCommonFrameInfo(STR.Get("UI24221"), "default", null, true, true);
        // InitData needs m_donateMinGold and m_slot, which are both set just above.
        InitData();
    }
    public override void UpdateFocus()
    {
        base.UpdateFocus();

        m_fTimeTotal += Time.deltaTime;
        // With the timer reset after each hide, the hide is repeated about every 10 seconds of
        // accumulated delta time.
        if (m_fTimeTotal > 10f)
        {
            m_goImageBack.SetActive(false);
            m_fTimeTotal = 0f;
        }

        // Looks up the slot again if it was lost, so that InitDataSpecial and the tab switch have
        // a slot to fill.
        if (m_slot == null)
        {
            m_slot = m_goImageBackBottowSpecial.transform.FindChild("slot_item").GetComponent<DynamicSlot>();
        }
    }
    protected override void Awake()
    {
        base.Awake();

        // Smart keeps a current search root: IN descends into a child, OUT goes back up one level,
        // and CHILD paths are resolved relative to that root. Each IN must be matched by an OUT
        // for the later paths to resolve from the right place.
        Smart.BeginSearch(this);
        Smart.IN("TabGroup");
        m_togTabBasic = Smart.CHILD<Toggle>("TabBasic");
        m_imgTdoweBasic = Smart.CHILD<Image>("TabBasic/GroupOn/Tdown");
        m_imgTdownSpecial = Smart.CHILD<Image>("TabSpecial/GroupOn/Tdown");
        textTab[0] = Smart.CHILD<Text>("TabBasic/Text");
        textTab[1] = Smart.CHILD<Text>("TabSpecial/Text");
        Smart.OUT();
        Smart.IN("Info");
        Smart.IN("LeftGroup");
        m_goImageBack = Smart.CHILD<Transform>("ImageBack").gameObject;
        m_txtContent = Smart.CHILD<Text>("ImageBack/TxtContent");
        m_imgJazz = Smart.CHILD<Image>("ImageJazz");

        contentScrollRect = Smart.CHILD<RectTransform>("Scroll_contents/Viewport/Content");
        m_goScrollContents = Smart.CHILD("Scroll_contents").gameObject;
        m_btnPreReward = Smart.CHILD<Button>("BtnPresentReward");
        Smart.OUT();
        Smart.IN("RightGroup");
        m_goImageBackBottow = Smart.CHILD<Transform>("ImageBackBottow").gameObject;
        m_goImageBackBottowSpecial = Smart.CHILD<Transform>("ImageBackBottowSpecial").gameObject;
        Smart.IN("ImageBackTop");
        Smart.IN("GoTop");
        m_rcPrePross = Smart.CHILD<RectTransform>("Progress/ImgProgress");
        m_rcPreProssGreen = Smart.CHILD<RectTransform>("Progress/ImgProgressGreen");
        m_txtLv = Smart.CHILD<Text>("TxtLv");
        m_txtTopPrecent = Smart.CHILD<Text>("TxtPrecent");
        Smart.OUT();

        Smart.IN("GoBottow");
        m_rcTotalPross = Smart.CHILD<RectTransform>("Progress/ImgProgress");
        m_rcTotalProssGreen = Smart.CHILD<RectTransform>("Progress/ImgProgressGreen");
        m_txtBottowPrecent = Smart.CHILD<Text>("TxtPrecent");

        Smart.OUT();
        Smart.OUT();
        Smart.IN("ImageBackBottow");

        m_txtTotalGold = Smart.CHILD<Text>("TxtTotalGold");
        m_txtPreGold = Smart.CHILD<Text>("TxtPreGold");
        m_rcImgProgressBasic = Smart.CHILD<RectTransform>("ProgressGroup/Progress/ImgProgress");
        m_txtPrecentBasic = Smart.CHILD<Text>("ProgressGroup/TxtPrecent");
        m_sliderBasic = Smart.CHILD<Slider>("ProgressGroup/SliderBasic");
        Smart.OUT();

        Smart.IN("ImageBackBottowSpecial");
        m_txtUserNum = Smart.CHILD<Text>("TxtUserNum");
        m_rcImgProgressSpecial = Smart.CHILD<RectTransform>("ProgressGroup/Progress/ImgProgress");
        m_txtPrecentSpecial = Smart.CHILD<Text>("ProgressGroup/TxtPrecent");
        m_txtPreNumGold = Smart.CHILD<Text>("TxtPreNumS");
        m_sliderSpecial = Smart.CHILD<Slider>("ProgressGroup/SliderSpecial");
        Smart.OUT();

        Smart.OUT();
        Smart.OUT();
        // Only the basic toggle has a listener; turning it off is what selects the special tab.
        m_togTabBasic.onValueChanged.AddListener((bool t) =>
        {
            TogValueChanged(t);
        });
        m_btnPreReward.onClick.AddListener(RewardList);
    }
    void ChangeTabTextColor(int type)
    {
        // The selected tab label turns yellow (1,1,0) and the other turns white.
        for (int i = 0; i < 2; i++)
        {
            textTab[i].color = i == type ? new Color(1, 1, 0) : new Color(1, 1, 1);
        }
    }
    public void TogValueChanged(bool isSelect)
    {
        // Both branches throw away the pending amount of the other tab. The bar and slider are
        // reset only when something was pending, and SetGreenValue(0) then redraws the projection
        // from the donated total alone.
        if (isSelect)
        {
            m_imgTdoweBasic.gameObject.SetActive(true);
            m_imgTdownSpecial.gameObject.SetActive(false);
            m_goImageBackBottow.SetActive(true);
            m_goImageBackBottowSpecial.SetActive(false);

            if (m_iPresentTotalGold > 0)
            {
                SetGreenValue(0);
                m_rcImgProgressBasic.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, -1);
                m_sliderBasic.value = 0;
            }
            m_iPresentTotalGold = 0;
            m_iPreItem = 0;

            ChangeTabTextColor(0);
        }
        else
        {
            m_imgTdoweBasic.gameObject.SetActive(false);
            m_imgTdownSpecial.gameObject.SetActive(true);
            m_goImageBackBottow.SetActive(false);
            m_goImageBackBottowSpecial.SetActive(true);

            // Reads the current item count again on each switch, so the slot shows a count that is
            // up to date.
            int amount = Info.jAccountInfo.GetAmount(EMoneyType.eConsumeItem, 3216);
            m_slot = m_goImageBackBottowSpecial.transform.FindChild("slot_item").GetComponent<DynamicSlot>();
            if (m_slot != null)
            {
                m_slot.slotType = DynamicSlot.ESlotType.ConsumeItemInven;
                m_slot.SetConsumeItemID(3216, amount, -1, DynamicSlot.ESlotType.ConsumeItemInven);
                TooltipCreator.Add(m_slot, false);
            }

            if (m_iPresentTotalGold > 0)
            {
                SetGreenValue(0);
                m_rcImgProgressSpecial.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, -1);
                m_sliderSpecial.value = 0;
            }
            m_iPresentTotalGold = 0;
            m_iPreItem = 0;

            ChangeTabTextColor(1);
        }
    }
    public void InitData()
    {
        var listConfig = ConfigMgr.getInstance().getList<Nobility_config>();
        // Finds the Nobility_config entry whose level matches the player's, to show its text and
        // NPC sprite.
        var data = listConfig.Cast<Nobility_config>().ToList().Find((Nobility_config n) =>
        {
            return n.NobilityLv == Info.nobilityInfo.iNobilityLv;
        });
        if (data != null)
        {
            m_txtContent.text = STR.Get(data.String);

            ContainerSys.TexContainer.single.SetSprite(data.NPC, m_imgJazz);
        }
        // A return of -1 is handled as the maximum renown level. Otherwise the value is the renown
        // needed for the next level, and later divisions use it as the denominator.
        pRenownNum = PageEquipment.Instance.NextLvCount(Info.nobilityInfo.iRenownWealthLv, 3, Info.nobilityInfo.iRenownWealth);
        float Axis;
        if (pRenownNum == -1)
        {
            m_txtTopPrecent.text = string.Empty;
            m_txtLv.text = "MAX";

            Axis = 1f;
            m_bIsMax = true;
        }
        else
        {
            // For example, 150 renown out of 200 gives Axis 0.75, capped at 1.
            Axis = Mathf.Min((float)Info.nobilityInfo.iRenownWealth / pRenownNum, 1.0f);
            m_txtTopPrecent.text = Info.nobilityInfo.iRenownWealth + "/" + pRenownNum;
            m_txtLv.text = STR.Get("UI24216", Info.nobilityInfo.iRenownWealthLv.ToString());
        }
        // Bar width is the fraction of the parent width minus the left inset counted on both
        // sides. For example, 0.75 × 400 − 2 × 5 gives 290.
        float fDelSizeTop = Axis * m_rcPrePross.parent.GetComponent<RectTransform>().rect.width - m_rcPrePross.anchoredPosition.x * 2;
        m_rcPrePross.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fDelSizeTop);
        m_rcPreProssGreen.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fDelSizeTop);

        // At maximum level the donation setup below is skipped, which leaves m_nextItem null and
        // the right panel in the state Awake left it.
        if (m_bIsMax) return;

        var listDonateConfig = ConfigMgr.getInstance().getList<Donate_config>();
        var donateConfigList = listDonateConfig.Cast<Donate_config>().ToList();
        if (donateConfigList.Count <= 0)
        {
            return;
        }

        // FindLast returns the last entry in list order whose Num is at or below the donated
        // total. Its ID + 1 is taken as the next tier. For example, with IDs 1 to 4, Nums 100 to
        // 400 and 250 donated, entry 2 is found, the next ID is 3, and the bar reads 250/300.
        var tempItem = donateConfigList.FindLast(d =>
        {
            return Info.nobilityInfo.iWealthDonate >= d.Num;
        });

        // When no tier has been reached yet, nextID stays 0, so an entry with ID 0 is needed for a
        // next tier to be found.
        int nextID = 0;
        if (tempItem != null)
        {
            nextID = tempItem.ID + 1;
        }
        m_nextItem = donateConfigList.Find(d =>
        {
            return d.ID == nextID;

        });
        // Without a next tier, the return skips the panel setup, the reward list and the slider
        // enabling below.
        if (m_nextItem == null)
        {
            return;
        }

        float temp = Mathf.Min((float)Info.nobilityInfo.iWealthDonate / m_nextItem.Num, 1.0f);
        float fDelSize = temp * m_rcTotalPross.parent.GetComponent<RectTransform>().rect.width - m_rcTotalPross.anchoredPosition.x * 2;
        m_rcTotalPross.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fDelSize);
        m_rcTotalProssGreen.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fDelSize);
        m_txtBottowPrecent.text = Info.nobilityInfo.iWealthDonate + "/" + m_nextItem.Num;




        m_txtTotalGold.text = Info.jAccountInfo.m_nGold.ToString();
        m_txtPreGold.text = "0";
        m_txtBottowPrecent.color = Color.yellow;
        // The right-hand figure is gold rounded down to a multiple of the step. For example, 1250
        // gold with a step of 100 gives 1200.
        m_txtPrecentBasic.text = "0" + "/" + (Info.jAccountInfo.m_nGold / m_donateMinGold) * m_donateMinGold;
        m_rcImgProgressBasic.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, -1);
        // Clears any pending amounts before InitDataSpecial shows them, so the special panel
        // starts at 0.
        ResetVlaue();

        InitDataSpecial();

        InitRewardList();

        // The basic slider can be used only if at least one whole step of gold is held, and the
        // special slider only if at least one item is held.
        m_sliderBasic.interactable = (Info.jAccountInfo.m_nGold / m_donateMinGold) > 0;
        m_sliderSpecial.interactable = Info.jAccountInfo.GetAmount(EMoneyType.eConsumeItem, 3216) > 0;
    }

    /// <summary>
    /// 特殊捐赠
    /// </summary>
    public void InitDataSpecial()
    {
        // Fills the special panel from the current item count. The texts show the pending count,
        // its gold equivalent field and count/held.
        int amount = Info.jAccountInfo.GetAmount(EMoneyType.eConsumeItem, 3216);
        if (m_slot != null)
        {
            m_slot.slotType = DynamicSlot.ESlotType.ConsumeItemInven;
            m_slot.SetConsumeItemID(3216, amount, -1, DynamicSlot.ESlotType.ConsumeItemInven);
            TooltipCreator.Add(m_slot, false);
        }
        m_txtUserNum.text = m_iPreItem.ToString();
        m_txtPreNumGold.text = m_iPreItemToGold.ToString();
        m_txtPrecentSpecial.text = m_iPreItem + "/" + amount;
    }

    /// <summary>
    /// Steps the pending gold up by one m_donateMinGold (type 0).
    /// </summary>
    public void ClickBtnAdd()
    {
        BasicAdd(1, 0);
    }

    public void ClickBtnSub()
    {
        // These guards come before the subtraction, so the method does nothing without enough gold
        // or when renown is at maximum.
        if (Info.jAccountInfo.m_nGold <= 0)
        {
            return;
        }

        if (m_bIsMax)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24242"), string.Empty, string.Empty, string.Empty);
            return;
        }

        if (Info.jAccountInfo.m_nGold < m_donateMinGold)
        {
            return;
        }

        // Decreases the pending gold by one step but does not go below 0. For example, 300 with a
        // step of 100 becomes 200.
        if (m_iPresentTotalGold <= 0)
        {
            m_iPresentTotalGold = 0;
        }
        else
        {
            m_iPresentTotalGold -= m_donateMinGold;

        }

        m_txtPreGold.text = m_iPresentTotalGold.ToString();
        m_txtPrecentBasic.text = m_iPresentTotalGold + "/" + (Info.jAccountInfo.m_nGold / m_donateMinGold) * m_donateMinGold;

        // The fraction is pending gold over the rounded-down maximum. For example, 200 out of 1200
        // gives about 0.167, which is then written to both the slider and the bar.
        float temp = Mathf.Min((float)m_iPresentTotalGold / ((Info.jAccountInfo.m_nGold / m_donateMinGold) * m_donateMinGold), 1.0f);
        // The flag is raised around the slider write, so the slider handlers return early instead
        // of calling BasicAdd again with a slider-derived amount.
        m_issliderChangeValueFormUi = true;
        m_sliderBasic.value = temp;

        float fDelSize = temp * m_rcImgProgressBasic.parent.GetComponent<RectTransform>().rect.width - m_rcImgProgressBasic.anchoredPosition.x * 2;
        m_rcImgProgressBasic.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fDelSize);
        m_issliderChangeValueFormUi = false;

        // The projection always follows the new pending amount, so the green bars match the input.
        SetGreenValue(m_iPresentTotalGold);
    }

    /// <summary>
    /// 普通捐赠增南
    /// </summary>
    private void BasicAdd(float fPre, int iType)
    {
        // Integer division: with less than one step of gold, the slider is reset and nothing
        // changes.
        if ((Info.jAccountInfo.m_nGold / m_donateMinGold) <= 0)
        {
            m_sliderBasic.value = 0.0f;
            return;
        }

        if (m_bIsMax)
        {
            m_sliderBasic.value = 0.0f;
            PageMgr.AddSystemMessage(STR.Get("UI24242"), string.Empty, string.Empty, string.Empty);
            return;
        }

        // Type 0 steps the amount by one unit up to the rounded-down maximum. For example, with
        // 1250 gold and a step of 100 it stops at 1200.
        if (iType == 0)
        {
            if (Info.jAccountInfo.m_nGold < m_donateMinGold)
            {
                return;
            }

            if (m_iPresentTotalGold >= (Info.jAccountInfo.m_nGold / m_donateMinGold) * m_donateMinGold)
            {
                m_iPresentTotalGold = (Info.jAccountInfo.m_nGold / m_donateMinGold) * m_donateMinGold;
            }
            else
            {
                m_iPresentTotalGold += m_donateMinGold;
            }
        }
        else
        {
            // Type 1 takes a slider fraction of the held gold and rounds it down to the step. For
            // example, 0.5 × 1250 gives 625, which becomes 600.
            int iTemp = (int)(Info.jAccountInfo.m_nGold * fPre);
            iTemp = ((iTemp / m_donateMinGold) * m_donateMinGold);

            m_iPresentTotalGold = iTemp;
        }

        m_txtPreGold.text = m_iPresentTotalGold.ToString();
        m_txtPrecentBasic.text = m_iPresentTotalGold + "/" + (Info.jAccountInfo.m_nGold / m_donateMinGold) * m_donateMinGold;

        float temp = Mathf.Min((float)m_iPresentTotalGold / ((Info.jAccountInfo.m_nGold / m_donateMinGold) * m_donateMinGold), 1.0f);
        m_issliderChangeValueFormUi = true;
        m_sliderBasic.value = temp;

        float fDelSize = temp * m_rcImgProgressBasic.parent.GetComponent<RectTransform>().rect.width - m_rcImgProgressBasic.anchoredPosition.x * 2;
        m_rcImgProgressBasic.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fDelSize);
        m_issliderChangeValueFormUi = false;

        SetGreenValue(m_iPresentTotalGold);
    }

    /// <summary>
    /// Holds the pending gold on the basic tab. On the special tab it holds the gold equivalent of
    /// m_iPreItem items. The donate requests send it and SetGreenValue previews it.
    /// </summary>
    private int m_iPresentTotalGold;
    /// <summary>
    /// The gold step taken from static_var_config in Start. It is used as a divisor throughout, so
    /// a value of 0 would throw.
    /// </summary>
    private int m_donateMinGold;
    private void SetGreenValue(int presentTotalGold)
    {
        // The projected donation total is the amount already donated plus the pending gold.
        int renowm = Info.nobilityInfo.iWealthDonate;

        renowm = renowm + presentTotalGold;

        var staticVarConfig = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;

        if (m_nextItem == null)
        {
            return;
        }

        // With nothing donated and nothing pending, the projection falls back to the full
        // next-tier Num. The second branch does the same when the tier's RewardValue equals
        // NotifyRenownValue and m_iPreItemToGold has reached that Num.
        if (renowm <= 0)
        {
            renowm = m_nextItem.Num;
        }
        else if (m_nextItem.RewardValue == staticVarConfig.NotifyRenownValue && m_iPreItemToGold >= m_nextItem.Num)
        {
            renowm = m_nextItem.Num;
        }
        // Renown is counted in whole steps of DonateMinGold from static config. For example, 900
        // gold with a step of 100 gives 9.
        int addRenownTemp = renowm / staticVarConfig.DonateMinGold;

        var listRenownConfig = ConfigMgr.getInstance().getList<Renown_config>().Cast<Renown_config>().ToList();
        var item = listRenownConfig.Where((Renown_config r) => { return (r.RenownType == 3); }).ToList();

        // Takes the first renown entry of type 3, in list order, whose RenownNum is at least the
        // projected renown. If there is none, the method returns and the bars and texts keep their
        // previous state.
        var tempITm = item.Find(r => { return (ulong)addRenownTemp <= (ulong)r.RenownNum; });
        if (tempITm == null)
        {
            return;
        }


        // The bottom green bar is sized from the projected total over the next tier's Num and
        // capped at 1. For example, 900/1000 gives 0.9.
        float temp = Mathf.Min((float)renowm / m_nextItem.Num, 1.0f);
        float fDelSize = temp * m_rcTotalProssGreen.parent.GetComponent<RectTransform>().rect.width - m_rcTotalProssGreen.anchoredPosition.x * 2;
        m_rcTotalProssGreen.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fDelSize);

        // The number turns green while an amount is pending and stays gold-coloured otherwise,
        // using rich-text color tags in the Text.
        string strColor = presentTotalGold > 0 ? "#08E30FFF" : "#FFCC00FF";
        m_txtBottowPrecent.text = " <color=" + strColor + ">" + renowm + "</color>" + "/" + m_nextItem.Num;

        // The top green bar and texts show projected renown against pRenownNum, and the level text
        // shows RenownLevel of the matched entry.
        float temp2 = Mathf.Min((float)addRenownTemp / (float)pRenownNum, 1.0f);
        float fDelSizePro = temp2 * m_rcPrePross.parent.GetComponent<RectTransform>().rect.width - m_rcPreProssGreen.anchoredPosition.x * 2;
        m_rcPreProssGreen.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fDelSizePro);

        m_txtTopPrecent.text = " <color=" + strColor + ">" + addRenownTemp + "</color>" + "/" + pRenownNum;
        m_txtLv.text = STR.Get("UI24216", " <color=" + strColor + ">" + tempITm.RenownLevel + "</color>");
    }

    #region ===========特殊捐献

    /// <summary>
    /// Adds one item to the pending count (type 0), limited to the number held.
    /// </summary>
    public void ClickBtnAddSpecial()
    {
        SpecialAdd(1.0f, 0);
    }

    public void ClickBtnSubSpecial()
    {
        int itemCount = Info.jAccountInfo.GetAmount(EMoneyType.eConsumeItem, 3216);
        if (itemCount <= 0)
        {
            m_sliderSpecial.value = 0;
            return;
        }

        if (m_bIsMax)
        {
            m_sliderSpecial.value = 0;
            PageMgr.AddSystemMessage(STR.Get("UI24242"), string.Empty, string.Empty, string.Empty);
            return;
        }

        // The gold value of one item comes from ConsumeItem_config entry 3216, and the method
        // stops if that entry is missing.
        var configData = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(3216);
        if (configData == null)
        {
            return;
        }

        // Decreases the pending item count by one but does not go below 0.
        if (m_iPreItem <= 0)
        {
            m_iPreItem = 0;
        }
        else
        {
            m_iPreItem -= 1;
        }

        m_txtUserNum.text = m_iPreItem.ToString();
        m_txtPrecentSpecial.text = m_iPreItem + "/" + itemCount;

        float temp = Mathf.Min((float)m_iPreItem / itemCount, 1.0f);

        m_issliderChangeValueFormUi = true;
        m_sliderSpecial.value = temp;

        float fDelSize = temp * m_rcImgProgressSpecial.parent.GetComponent<RectTransform>().rect.width - m_rcImgProgressSpecial.anchoredPosition.x * 2;
        m_rcImgProgressSpecial.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fDelSize);

        // The gold equivalent is count × Value. For example, 3 items worth 50 each give 150. It is
        // stored in m_iPresentTotalGold so that SetGreenValue and the special donate request both
        // use it.
        m_iPresentTotalGold = m_iPreItem * configData.Value;
        m_txtPreNumGold.text = (m_iPreItem * configData.Value).ToString();

        m_issliderChangeValueFormUi = false;

        SetGreenValue(m_iPresentTotalGold);
    }


    /// <summary>
    /// The pending item count on the special tab.
    /// </summary>
    private int m_iPreItem;
    private int m_iPreItemToGold;
    /// <summary>
    /// Set by InitData when renown is at maximum. Every add, subtract and donate path checks it and
    /// posts system message UI24242 instead.
    /// </summary>
    private bool m_bIsMax;

    private void SpecialAdd(float fPre, int iType)
    {
        int itemCount = Info.jAccountInfo.GetAmount(EMoneyType.eConsumeItem, 3216);
        if (itemCount <= 0)
        {
            m_sliderSpecial.value = 0;
            return;
        }

        if (m_bIsMax)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24242"), string.Empty, string.Empty, string.Empty);
            return;
        }

        var configData = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(3216);

        // Type 0 steps by one item up to the count held. Type 1 truncates count × fraction. For
        // example, 7 items at 0.5 gives 3.
        if (iType == 0)
        {
            if (m_iPreItem >= itemCount)
            {
                m_iPreItem = itemCount;
            }
            else
            {
                m_iPreItem += 1;
            }
        }
        else
        {
            int iTemp = (int)(itemCount * fPre);

            m_iPreItem = iTemp;
        }



        m_txtUserNum.text = m_iPreItem.ToString();
        m_txtPrecentSpecial.text = m_iPreItem + "/" + itemCount;

        float temp = Mathf.Min((float)m_iPreItem / itemCount, 1.0f);

        m_issliderChangeValueFormUi = true;
        m_sliderSpecial.value = temp;

        float fDelSize = temp * m_rcImgProgressSpecial.parent.GetComponent<RectTransform>().rect.width - m_rcImgProgressSpecial.anchoredPosition.x * 2;
        m_rcImgProgressSpecial.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fDelSize);

        m_iPresentTotalGold = m_iPreItem * configData.Value;
        m_txtPreNumGold.text = (m_iPreItem * configData.Value).ToString();

        m_issliderChangeValueFormUi = false;

        SetGreenValue(m_iPresentTotalGold);
    }

    #endregion

    /// <summary>
    /// Requires a positive pending amount and renown below maximum, then sends donation type 1 with
    /// the gold amount and zero for the item fields.
    /// </summary>
    public void ClickBasicBtnPre()
    {
        if (m_iPresentTotalGold <= 0)
        {
            PageMgr.AddSystemMessage(STR.Get("UI25433"), string.Empty, string.Empty, string.Empty);
            return;
        }

        if (m_bIsMax)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24242"), string.Empty, string.Empty, string.Empty);
            return;
        }

        JNetClient.Obj.RequestAccountNobilityDonate_REQ(1, m_iPresentTotalGold, 0, 0);
    }

    public void ClickSpecialBtnPre()
    {
        if (m_iPreItem <= 0)
        {
            PageMgr.AddSystemMessage(STR.Get("UI25433"), string.Empty, string.Empty, string.Empty);
            return;
        }

        if (m_bIsMax)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24242"), string.Empty, string.Empty, string.Empty);
            return;
        }

        // Sends donation type 2 with the gold equivalent, item ID 3216 and the pending count.
        JNetClient.Obj.RequestAccountNobilityDonate_REQ(2, m_iPresentTotalGold, 3216, m_iPreItem);
    }

    /// <summary>
    /// Zeroes both pending amounts, the special gold value and both sliders. A width of -1
    /// collapses both input bars.
    /// </summary>
    public void ResetVlaue()
    {
        m_iPresentTotalGold = 0;
        m_iPreItem = 0;
        m_iPreItemToGold = 0;
        m_sliderBasic.value = 0f;
        m_sliderSpecial.value = 0f;
        m_rcImgProgressBasic.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, -1);
        m_rcImgProgressSpecial.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, -1);
    }

    public void DropTips(JDropInfo jDropInfo, List<JMoneyInfo> listMoney)
    {
        // Passes the received drop and money lists to JCommonFunctions.SetReward with fixed
        // arguments false, -1 and 0.
        JCommonFunctions.Instance.SetReward(jDropInfo, listMoney, false, -1, 0);
    }

    /// <summary>
    /// 滑动条当前进度
    /// </summary>
    public void SliderChangeValueBasic()
    {
        // Returns while code is writing the slider value, so only a change made while the flag is
        // down reaches BasicAdd, as a fraction (type 1).
        if (m_issliderChangeValueFormUi)
        {
            return;
        }

        BasicAdd(m_sliderBasic.value, 1);
    }

    /// <summary>
    /// 滑动条当前进度
    /// </summary>
    public void SliderChangeValueSpecial()
    {
        // Same guard for the special slider, which passes its fraction to SpecialAdd as type 1.
        if (m_issliderChangeValueFormUi)
        {
            return;
        }

        SpecialAdd(m_sliderSpecial.value, 1);
    }

    private Slider m_sliderBasic;
    private Slider m_sliderSpecial;
    /// <summary>
    /// Raised only around code writes to either slider value in BasicAdd, ClickBtnSub, SpecialAdd
    /// and ClickBtnSubSpecial.
    /// </summary>
    bool m_issliderChangeValueFormUi;


    private GameObject m_goScrollContents;
    private RectTransform contentScrollRect;

    /// <summary>
    /// Counts presses of the reward button: even counts show the list and odd counts hide it, so
    /// the first press shows it.
    /// </summary>
    private int m_iClickNum;
    private Button m_btnPreReward;

    public void RewardList()
    {
        if (m_iClickNum % 2 == 0)
        {
            m_goScrollContents.SetActive(true);
        }
        else
        {
            m_goScrollContents.SetActive(false);
        }

        m_iClickNum++;
    }

    private void InitRewardList()
    {
        //清理来那边滚动区域
        foreach (Transform child in contentScrollRect.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        int index = 1;

        var listConfig = ConfigMgr.getInstance().getList<Donate_config>();

        var donateConfigList = listConfig.Cast<Donate_config>().ToList();
        if (donateConfigList.Count <= 0)
        {
            m_btnPreReward.gameObject.SetActive(false);
            m_goScrollContents.SetActive(false);
        }

        List<Donate_config> listTemp = new List<Donate_config>();
        // Starts with the last tier in list order whose Num is strictly below the donated total,
        // as the most recently passed tier, and then adds every tier with Num at or above it. For
        // example, Nums 100 to 400 with 250 donated give 200, 300 and 400.
        var item = donateConfigList.FindLast(
            (Donate_config d) =>
            {
                return Info.nobilityInfo.iWealthDonate > d.Num;
            });

        if (item != null)
        {
            listTemp.Add(item);
        }

        var listNext = donateConfigList.Where((Donate_config d) => { return d.Num >= Info.nobilityInfo.iWealthDonate; }).ToList();

        listTemp.AddRange(listNext);

        foreach (var val in listTemp)
        {
            // Only the first five rows of the combined list are created, and index numbers them
            // from 1.
            if (index > 5)
            {
                return;
            }
            CreatePresentRewardItem(index, val);

            index++;
        }
    }

    private Donate_config m_nextItem;
    private void CreatePresentRewardItem(int index, Donate_config item)
    {
        string g_ActorPath = "PresentRewardItem";
        GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get(g_ActorPath));
        go.name = g_ActorPath + index;

        RectTransform tr = go.GetComponent<RectTransform>();
        tr.SetParent(contentScrollRect.transform);
        JUtil.InitTransform(tr);

        // Rows are stacked 105 units apart going down. For example, index 3 is placed at y = -210.
        Vector2 vec = new Vector2(0, (index - 1) * -105);
        tr.anchoredPosition = vec;

        // The scroll content grows to index × 105, so the last row stays inside it, and it is
        // never shrunk here.
        if ((index * 105) > contentScrollRect.rect.height)
        {
            contentScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, index * 105);
        }
        PagePresentRewardItem rewardItem = tr.GetComponent<PagePresentRewardItem>();
        if (rewardItem != null)
        {
            // RewardString is split on '|' into three fields parsed as a byte and two ints.
            // Convert throws if a field is missing or not numeric.
            string[] strTemp = item.RewardString.Split('|');
            JRewardInfo rewardInfo = new JRewardInfo(Convert.ToByte(strTemp[0]), Convert.ToInt32(strTemp[1]), Convert.ToInt32(strTemp[2]));

            // The flag is true only for the first row, and only when renown wealth has reached
            // that tier's Num.
            rewardItem.InitData(rewardInfo, item.Num, index == 1 && !(Info.nobilityInfo.iRenownWealth < item.Num));
        }
    }

    /// <summary>
    /// The renown needed for the next level, or -1 at maximum. It is set in InitData and used as
    /// the divisor for the top bar in SetGreenValue.
    /// </summary>
    int pRenownNum;
}
