/*
 * Builds a small board that previews the items the player can sell and their total price, then
 * sells them one request at a time when the sell button is pressed. Awake looks up the child
 * widgets and calls SetSellList, which gets the items and total from Info.GetSellItems, lays out
 * at most MAX_REWARD_COUNT slots and shows the price. The sell button goes through OnSellAllItem,
 * which starts the SellAllItem coroutine only if none is running. The coroutine sends one sell
 * request per item and waits for sendNext before moving on. When every item is done, it closes the
 * page and posts a system message with gainGold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenviDex;
using JClass;
using ContainerSys;
using UtilSys;
using Proto;

public class PageMultipleSell : PageTiny
{
    /// <summary>
    /// Pause in seconds after each acknowledged request before the next one is sent.
    /// </summary>
    const float         SEND_NEXT_GAP   = 0.2f;

    public static PageMultipleSell    obj;

    /// <summary>
    /// Reset to 0 when selling starts and shown in the closing message; this class never adds to it
    /// itself.
    /// </summary>
    public int          gainGold;
    /// <summary>
    /// Set false before each sell request; SellAllItem moves to the next item only once it becomes
    /// true, and this class never sets it true itself.
    /// </summary>
    public bool         sendNext;

    private RectTransform   m_rtBoard;
    private RectTransform   m_rtItemList;

    private TextFit         m_textPrice;
    private Text            m_txtTitleName;
    private Button          m_btnClose;
    private Button          m_btnSell;
    private Text            m_txtBtnSell;

    /// <summary>
    /// Non-null while SellAllItem runs, and used as the guard against starting a second sell pass.
    /// </summary>
    private Coroutine       m_coSell;

    public void OnSellAllItem()
    {
        if (m_coSell != null)
            return;
        m_coSell = StartCoroutine(SellAllItem());
    }


    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        Smart.BeginSearch(this);
        m_rtBoard       = Smart.CHILD<RectTransform>("obj_board");
        m_rtItemList    = Smart.CHILD<RectTransform>("obj_board/list_item");

        m_textPrice     = Smart.CHILD<TextFit>("obj_board/obj_resultgold_info/txt_totleprice");

        m_txtTitleName  = Smart.CHILD<Text>("obj_board/obj_common_frame_mini/txt_title");
        m_btnClose      = Smart.CHILD<Button>("obj_board/obj_common_frame_mini/btn_close");
        m_btnSell       = Smart.CHILD<Button>("obj_board/btn_sell/obj_comon_btn");
        m_txtBtnSell    = Smart.CHILD<Text>("obj_board/btn_sell/obj_comon_btn/txt_btn");

        /* instantiates the items to sell and the total price on the board. */
        SetSellList();

        m_txtTitleName.text   = STR.Get("UI0032");
        m_txtBtnSell.text     = STR.Get("UI0032");

        m_btnClose.onClick.AddListener(() => { OnClickBtnClose(); });
        m_btnSell.onClick.AddListener(() => { OnClickBtnSell(); });
    }

    void OnClickBtnSell()
    {
        OnSellAllItem();
    }

    void OnClickBtnClose()
    {
        ExcuteCommand("close_page");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
            obj = null;
    }

    void OnEnable()
    {
        // Unity stops a component's coroutines when its object is disabled, so a handle left by an
        // interrupted sell is cleared here; otherwise OnSellAllItem would refuse to start again.
        m_coSell = null;
        obj = this;
    }

    IEnumerator SellAllItem()
    {
        gainGold = 0;

        List<JRewardInfo> listSellItem = new List<JRewardInfo>();
        // Fetches the list again rather than reusing the one SetSellList displayed.
        Info.GetSellItems(ref listSellItem);
        for ( int i = 0 ; i < listSellItem.Count ; ++i )
        {
            sendNext = false;
            JNetClient.Obj.ItemSell_REQ
                (
                listSellItem[i].m_sRewardID,
                listSellItem[i].m_byRewardType,
                listSellItem[i].m_nRewardValue
                );

            // Polls once per frame until sendNext is true.
            while(!sendNext)
            {
                yield return null;
            }

            yield return new WaitForSeconds(SEND_NEXT_GAP);
        }

        m_coSell = null;
        PageMgr.RemoveTop(this);

        /* display message that gain items and maney */
        PageMgr.AddSystemMessage("UI0503", gainGold.ToString(), string.Empty, string.Empty);
    }

    void SetSellList()
    {
        List<JRewardInfo> rewards   = new List<JRewardInfo>();
        int totalMoney              = Info.GetSellItems(ref rewards);

        int extraCount              = 0;

        // Keeps at most MAX_REWARD_COUNT items for display, while the price still comes from the
        // total that GetSellItems returned for the full list.
        int clipped                 = Mathf.Min(MAX_REWARD_COUNT, rewards.Count);
        rewards                     = rewards.GetRange(0, clipped);
        if(clipped > 3)
        {
            // Two-row layout where the top row takes the larger half: for 5 items, clipped becomes
            // 3 and extraCount becomes 2.
            clipped                 = rewards.Count / 2 + rewards.Count % 2;
            extraCount              = rewards.Count / 2;
            // The board gets 128 width per top-row slot plus a 90 margin, and 132 extra height for
            // the second row.
            m_rtBoard.sizeDelta     = new Vector2(90 + clipped * 128, m_rtBoard.rect.height + 128 + 4);
            m_rtItemList.sizeDelta  = new Vector2(-52, 336);
        }
        else
        {
            // A single row is sized for at least three slots, so 1 item and 3 items both give a
            // width of 90 + 3 * 128 = 474.
            m_rtBoard.sizeDelta     = new Vector2(90 + Mathf.Max(3, clipped) * 128, m_rtBoard.rect.height);
        }

        // These offsets centre a row on x = 0: with 3 slots xBasePos is -1, so the slots land at
        // -width, 0 and +width.
        float xBasePos = (clipped - 1) * -0.5f;
        float xExtraPos = (extraCount - 1) * -0.5f;

        for (int i = 0; i < rewards.Count; ++i)
        {
            if (i >= MAX_REWARD_COUNT)
                break;

            GameObject obj              = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            RectTransform objRect       = (RectTransform)obj.transform;
            objRect.sizeDelta           = new Vector2(150, 150);
            obj.name                    = "Reward_" + i.ToString();

            RectTransform rtRewardSlot  = (RectTransform)obj.transform;
            // The step between slots is the slot width plus an 8 unit gap.
            float width                 = rtRewardSlot.rect.width + 8;
            float x;
            float y;
            if (extraCount > 0)
            {
                if (clipped <= i)
                {
                    x = (xExtraPos + i % extraCount) * width;
                    y = -83;
                }
                else
                {
                    x = (xBasePos + i % clipped) * width;
                    y = 83;      
                }
            }
            else
            {
                x = (xBasePos + i) * width;
                y = 0;
            }
            // Every row is shifted up by 24 after its row offset of 83, -83 or 0 is applied.
            y += 24;
            rtRewardSlot.SetParent(m_rtItemList);
            rtRewardSlot.InitTransform();
            rtRewardSlot.anchoredPosition = new Vector2(x, y);
            rtRewardSlot.localScale = new Vector3(0.7f, 0.7f, 0.7f);

            DynamicSlot rewardSlot      = rtRewardSlot.GetComponent<DynamicSlot>();
            rewardSlot.SetRewardInfo(rewards[i], false);

            // The slots are display only, so their buttons are disabled.
            rewardSlot.slotType = DynamicSlot.ESlotType.RewardShow;
            rewardSlot.SetBtnEnable(false);
        }
        m_textPrice.SetText(totalMoney.ToString());
    }

    static int MAX_REWARD_COUNT = 3;
}
