/*
 * Shows the three guild-war buffs with donation gauges for the own and the enemy guild. On enable
 * it shows a blocking panel, hides the buff panels and requests the donation list. SetInfo then
 * receives the six totals, unhides the panels, fills icons, text and gauges from each buff's
 * config and rebinds the buttons. The confirm button opens the donor-list popup. The upgrade
 * button first checks PageGuildWar's state and join flag before opening the donation popup. Buff
 * indices run from 1 to 3, while the arrays are 0-based.
 */
using UnityEngine;
using UnityEngine.UI;
using UtilSys;
using ContainerSys;
using FastBuf;
using JClass;

public class PageGuildWarBuff : PageTiny
{
    public static PageGuildWarBuff obj;       

    /// <summary>
    /// Own donations per buff, null until SetInfo runs; it is read at byBuffIdx-1.
    /// </summary>
    private int[] guild_donate = null;
    private Button[] btnConfirm = new Button[3];
    private Button[] btnUpgrade = new Button[3];
    private GameObject objPanelBlock;
    private Image[] imgIcon = new Image[3];
    private GameObject[] objPanelBuff = new GameObject[3];
    private RectTransform[] rtGauge = new RectTransform[3];
    private RectTransform[] rtGauge_Enemy = new RectTransform[3];
    private Text[] textBuffDesc = new Text[3];
    private Text[] textBuffName = new Text[3];
    private Text[] textUpgradeVal = new Text[3];
    private Text[] textUpgradeVal_Enemy = new Text[3];
    
    public void PopupGuildWarBuffConfirm(byte byBuffIdx)
    {
        PageGuildWarBuffConfirm confirm = (PageGuildWarBuffConfirm)PageMgr.Add("PopupGuildWarBuffConfirm");
        confirm.SendREQ(byBuffIdx);
    }
    /// <summary>
    /// The checks run in order: the just-before-start latch, then the prepare state, then the join
    /// flag. If no PageGuildWar exists, all checks are skipped.
    /// </summary>
    public void PopupGuildWarBuffUpgrade(byte byBuffIdx)
    {
        if (PageGuildWar.obj)
        {
            if (PageGuildWar.obj.CheckJustBeforeStart())
                return;
            if(PageGuildWar.obj.GetCurState() != JDict.EGWarstate.ePrepareWar)
            {
                PageMgr.AddSystemMessage("UI1090", string.Empty, string.Empty, string.Empty);
                return;
            }
            if(!PageGuildWar.obj.IsJoinState())
            {
                PageMgr.AddSystemMessage("UI1091", string.Empty, string.Empty, string.Empty);
                return;
            }
        }

        PageGuildWarBuffUpgrade upgrade = (PageGuildWarBuffUpgrade)PageMgr.Add("PopupGuildWarBuffUpgrade");
        upgrade.SetInfo(byBuffIdx, guild_donate[byBuffIdx - 1]);
    }
    public void SetInfo(int nBuffDonate1, int nBuffDonate2, int nBuffDonate3, int nOtherBuffDonate1, int nOtherBuffDonate2, int nOtherBuffDonate3)
    {
        objPanelBlock.SetActive(false);
        // Opens the panels hidden by OnEnable and lifts the block now that data has arrived.
        for (int i = 0; i < objPanelBuff.Length; ++i)
        {
            objPanelBuff[i].SetActive(true);
        }        
        guild_donate = new int[] { nBuffDonate1, nBuffDonate2, nBuffDonate3 };
        int[] arrOtherBuffDonate = { nOtherBuffDonate1, nOtherBuffDonate2, nOtherBuffDonate3 };

        for (int i = 0; i < 3; ++i)
        {
            byte byBuffIdx = (byte)(i + 1);
            GuildWarBuff_config winner_config = ConfigMgrHelper.GetGuildWarBuffConfigInfo((byte)byBuffIdx);
            // A buff with no config keeps its old content, and its buttons are not rebound.
            if (null == winner_config)
                continue;

            TexContainer.single.SetSprite(winner_config.BuffIcon, imgIcon[i]);
            textBuffName[i].text = winner_config.Name;
            textBuffDesc[i].text = winner_config.Desc;
                        
            // Fill is the donation over MaxDonate, clamped to 1; 250 out of 1000 gives 0.25. The
            // width formula matches the remain-time gauge on PageGuildWar.
            float fWholeSize = Mathf.Min((float)guild_donate[i] / (float)winner_config.MaxDonate, 1f);
            float fGaugeSize = (fWholeSize * ((RectTransform)rtGauge[i].parent).rect.width) - (rtGauge[i].anchoredPosition.x * 2f);
            rtGauge[i].SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fGaugeSize);
            textUpgradeVal[i].text = guild_donate[i].ToString() + " / " + winner_config.MaxDonate.ToString();

            // 상대 길드 버프 게이지
            fWholeSize = Mathf.Min((float)arrOtherBuffDonate[i] / (float)winner_config.MaxDonate, 1f);
            fGaugeSize = (fWholeSize * ((RectTransform)rtGauge_Enemy[i].parent).rect.width) - (rtGauge_Enemy[i].anchoredPosition.x * 2f);
            rtGauge_Enemy[i].SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fGaugeSize);
            textUpgradeVal_Enemy[i].text = arrOtherBuffDonate[i].ToString() + " / " + winner_config.MaxDonate.ToString();

            // 버프 레벨
            byte byBuffLevel = (byte)(i + 1);

            // 모아보기(버프레벨 == 아이템 종류)
            btnConfirm[i].onClick.RemoveAllListeners();
            // byBuffLevel is declared inside the loop, so each lambda captures its own value, 1 to
            // 3, instead of the shared counter. Listeners are removed first so repeated SetInfo
            // calls don't stack handlers.
            btnConfirm[i].onClick.AddListener(() => { PopupGuildWarBuffConfirm((byte)byBuffLevel); });

            // 기부하기(버프레벨 == 아이템 종류)
            btnUpgrade[i].onClick.RemoveAllListeners();
            btnUpgrade[i].onClick.AddListener(() => { PopupGuildWarBuffUpgrade((byte)byBuffLevel); });
        }
    }
    
    protected override void Awake()
    {
        base.Awake();

        // The walk descends with IN and climbs with OUT, and CHILD looks under the current node,
        // so each IN needs a matching OUT. The loop runs once for each of the three buffs, under
        // Board/Buff_i.
        Smart.BeginSearch(this);
        Smart.IN("Board");
        for (int i = 0; i < btnConfirm.Length; ++i)
        {
            {
                objPanelBuff[i] = Smart.IN("Buff_" + i.ToString()).gameObject;
                imgIcon[i] = Smart.CHILD<Image>("Icon");
                textBuffName[i] = Smart.CHILD<Text>("Name");
                textBuffDesc[i] = Smart.CHILD<Text>("Desc");
                Smart.IN("UpGrade");
                {
                    textUpgradeVal[i] = Smart.CHILD<Text>("Val");
                    rtGauge[i] = Smart.CHILD<RectTransform>("Gauge");
                }
                Smart.OUT();
                Smart.IN("UpGrade_Enemy");
                {
                    textUpgradeVal_Enemy[i] = Smart.CHILD<Text>("Val");
                    rtGauge_Enemy[i] = Smart.CHILD<RectTransform>("Gauge");
                }
                Smart.OUT();
                btnConfirm[i] = Smart.CHILD<Button>("BtnConfirm");
                btnUpgrade[i] = Smart.CHILD<Button>("BtnUpgrade");
            }
            Smart.OUT();
        }
        objPanelBlock = Smart.CHILD("PanelBlock").gameObject;
        Smart.OUT();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    private void OnEnable()
    {
        // Claims the static handle only if it is free.
        if (obj == null)
            obj = this;

        if (objPanelBlock != null && objPanelBlock.activeSelf == false)
            objPanelBlock.SetActive(true);

        for (int i = 0; i < objPanelBuff.Length; ++i)
        {
            if (objPanelBuff[i] != null && objPanelBuff[i].activeSelf == true)
                objPanelBuff[i].SetActive(false);
        }

        // Each enable resets to the blocked view and asks for a fresh list.
        FenviDex.JGuildClient.Obj.GWarBuffDonateList_REQ();
    }
}
