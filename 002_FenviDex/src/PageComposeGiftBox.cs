/*
 * Runs a dialog for making an item from a foundry recipe. SetComposeGiftBoxInfo stores the recipe
 * id, fills up to three slots with the player's owned amount of each material, and keeps those
 * amounts in itemCount. The add and subtract buttons change how many to make, never below 1, and
 * write it into the input field. Confirm works out how many material units are short. With no
 * shortfall it sends the make request and closes; otherwise it opens a message box quoting the
 * price of the shortfall, with the same request as its Yes command.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JClass;
using FastBuf;
using FenviDex;
using XNet.Libs.Utility;

public class PageComposeGiftBox : PageTiny
{
    #region [Variable]
    public static PageComposeGiftBox obj;

    private Button m_btnCancel;
    private Button m_btnConfirm;

    private Text m_txtBtnCancel;
    private Text m_txtBtnConfirm;
    private Text m_txtOwnTag;

    private CommonFrameMini m_commonFrameMini;
    private JRewardInfo m_jRewardInfo;

    private Text m_txtExchangeCount;
    private InputField m_inputExchange;
    private Button m_btnAdd;
    private Button m_btnUnAdd;

    /// <summary>
    /// This stays 0 until SetComposeGiftBoxInfo gets a positive id, and Confirm does nothing while
    /// it is not positive.
    /// </summary>
    private int m_nFoundryId;
    private DynamicSlot[] m_slotPieces = new DynamicSlot[3];
    private int m_nWillFoundryCnt = 1;
    /// <summary>
    /// Holds the owned amount of each recipe material, in slot order.
    /// </summary>
    private List<int> itemCount = new List<int>();
    #endregion

    #region [Unity Function]
    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        Smart.BeginSearch(this);
        m_commonFrameMini = Smart.CHILD<CommonFrameMini>("obj_common_frame_mini");
        Smart.IN("obj_board");
        Smart.IN("obj_mid_info");
        
        Smart.IN("obj_box_pieceinfo");
        m_txtOwnTag = Smart.CHILD<Text>("txt_own_tag");
		m_slotPieces[0] = Smart.CHILD<DynamicSlot>("obj_piece_container/obj_piece_0");
		m_slotPieces[1] = Smart.CHILD<DynamicSlot>("obj_piece_container/obj_piece_1");
		m_slotPieces[2] = Smart.CHILD<DynamicSlot>("obj_piece_container/obj_piece_2");
        Smart.OUT();
        
        Smart.IN("obj_exchangeinfo");
        m_txtExchangeCount = Smart.CHILD<Text>("txt_exchange_count");
        m_inputExchange = Smart.CHILD<InputField>("intput_exchange");
        m_btnAdd = Smart.CHILD<Button>("btn_add");
        m_btnUnAdd = Smart.CHILD<Button>("btn_unadd");
        Smart.OUT();
        
        // IN and OUT calls are paired, and this OUT closes obj_mid_info, so obj_down_info is
        // looked up under obj_board.
        Smart.OUT();
        
        Smart.IN("obj_down_info");
        m_btnCancel = Smart.CHILD<Button>("btn_cancel");
        m_btnConfirm = Smart.CHILD<Button>("btn_confirm");
        m_txtBtnCancel = Smart.CHILD<Text>("btn_cancel/txt_cancel");
        m_txtBtnConfirm = Smart.CHILD<Text>("btn_confirm/txt_confirm");
        Smart.OUT();
        Smart.OUT();
        InitEvent();
        // The count starts at 1 and is shown, matching the lower limit in OnClickBtnUnAdd.
        m_nWillFoundryCnt = 1;
        m_inputExchange.text = m_nWillFoundryCnt.ToString();
        m_commonFrameMini.SetFrameTitle(STR.Get("UI25517"), this, true);
    }

    protected override void Start()
    {
        base.Start();
    }
    #endregion

    #region [Custome Function]
    private void InitEvent()
    {
        m_btnUnAdd.onClick.AddListener(() => 
          {
              OnClickBtnUnAdd();
          }
        );
        
        m_btnAdd.onClick.AddListener(() => 
            {
                OnClickBtnAdd();
            }
        );
        
        m_btnCancel.onClick.AddListener(() =>
            {
                OnClickBtnCancel();
            }
        );
        
        m_btnConfirm.onClick.AddListener(() => 
            {
                OnClickBtnConfirm();
            }
        );
    }
    
    private void OnClickBtnUnAdd()
    {
        // The count stays at least 1; at 1 a message is shown instead.
        if (m_nWillFoundryCnt >= 2)
        {
            m_nWillFoundryCnt--;
            m_inputExchange.text = m_nWillFoundryCnt.ToString();
        }
        else
        {
            PageMgr.AddSystemMessage(STR.Get("UI25519"));
        }
    }
    
    private void OnClickBtnAdd()
    {
        // There is no upper limit here, and Confirm charges for any amount beyond what is owned.
        m_nWillFoundryCnt++;
        m_inputExchange.text = m_nWillFoundryCnt.ToString();
    }
    
    private void OnClickBtnCancel()
    {
        ExcuteCommand("close_page");
    }
    
    private void OnClickBtnConfirm()
    {
        // This needs a network client and a recipe set by SetComposeGiftBoxInfo; otherwise nothing
        // happens.
        if (JNetClient.Obj != null && m_nFoundryId > 0)
        {
            if (m_nWillFoundryCnt > 0)
            {
                System.Int32 SurplusCnt = 0;
                System.Int32 tempSurplus;
                // The shortfall sums, for each material, how far the count exceeds the owned
                // amount: making 5 with owned amounts 3, 6 and 0 gives 2 + 0 + 5 = 7.
                foreach (int n in itemCount)
                {
                    tempSurplus = m_nWillFoundryCnt - n;
                    if (tempSurplus > 0)
                        SurplusCnt += tempSurplus;
                }
                if (SurplusCnt > 0)
                {
                    static_var_config sConfig = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
                    // The quoted price is the shortfall times SyntheticBoxPrice from the first
                    // static_var_config entry.
                    System.String displayStr = STR.Get("UI25845", (SurplusCnt * sConfig.SyntheticBoxPrice).ToString());
                    PageMsgBox MsgBoxPage = PageMgr.AddMsgBox();
                    MsgBoxPage.SetTitle("UI0000");
                    MsgBoxPage.SetText(displayStr);
                    // Yes carries the request as a comma-separated command such as
                    // ItemMake_C2S,101,5, and No closes the box.
                    MsgBoxPage.SetBtnYes(STR.Get("UI21327"), "ItemMake_C2S," + m_nFoundryId + "," + m_nWillFoundryCnt);
                    MsgBoxPage.SetBtnNo("UI0118", "close_page");
                }
                else
                {
                    JNetClient.Obj.ItemMake_C2S(m_nFoundryId, m_nWillFoundryCnt);
                    OnClickBtnCancel();
                }
            }
            else
            {
                PageMgr.AddSystemMessage(STR.Get("UI25518"));
            }
        }
    }
	
    public void SetComposeGiftBoxInfo(int foundryId)
    {
        // A non-positive id only logs an error and leaves the previous recipe in place.
        if (foundryId > 0)
        {
            m_nFoundryId = foundryId;
            Foundry_config config = ConfigMgr.getInstance().getByEntry<Foundry_config>(foundryId);
            if (config != null)
            {
                List<JRewardInfo> foundryMaterialInfo = new List<JRewardInfo>();
                foundryMaterialInfo = ConfigMgrHelper.GetRewardFromString(config.Material);
                // A recipe with more than three materials leaves the slots and itemCount as they
                // were.
                if (foundryMaterialInfo.Count <= m_slotPieces.Length)
                {
                    itemCount.Clear();
                    for (int i = 0; i < m_slotPieces.Length; i++)
					{
                        DynamicSlot slot = m_slotPieces[i];
                        if (slot != null)
                        {
                            if (i < foundryMaterialInfo.Count)
                            {
                                JRewardInfo jRewardInfo = foundryMaterialInfo[i];
                                // The reward value is replaced by the owned amount, so the slot
                                // displays what the player has.
                                jRewardInfo.m_nRewardValue = Info.jAccountInfo.GetAmount(jRewardInfo.m_eMoneyType, jRewardInfo.m_sRewardID);
                                // itemCount is rebuilt on each call, holding one owned amount
                                // per material for the surplus check.
                                itemCount.Add(jRewardInfo.m_nRewardValue);
                                slot.SetRewardInfo(jRewardInfo, false);
                            }
                            else
                            {
                                // Slots beyond the material count are reset.
                                slot.Init();
                            }
                        }
                    }
                }
            }
        }
        else
        {
            GameDebug.LogError("SetComposeGiftBoxInfo 's foundryId is error!___: " + foundryId);
        }
    }
    #endregion

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
            obj = null;
    }

    /// <summary>
    /// obj tracks the most recently enabled instance, and OnDestroy clears it only if it still
    /// points here.
    /// </summary>
    private void OnEnable()
    {
        obj = this;
    }
}
