/*
 * Shows the compose popup for the item whose ID PageInven.UseItem stores in
 * Info.curSelViewComposeItemID: the pieces required and owned, the resulting item, and the gold
 * cost. Start runs Init, which reads Item_config and fills the controls. Compose checks pieces and
 * gold before sending the request, and RefreshInfo redraws the popup and passes the new piece
 * count on to the inventory page.
 */
using ContainerSys;
using FastBuf;
using FenviDex;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class PageItemCompose : PageTiny
{
    public static PageItemCompose obj;

    private DynamicSlot afterSlot;

    /// <summary>
    /// Gold cost and required piece count are copied from Item_config by Init; both stay 0 if no
    /// config is found.
    /// </summary>
    private int nCost;

    private int nReqAmount;

    private DynamicSlot prevSlot;

    private Text textAfterItemAmount;

    private Text textAfterItemName;

    private TextFit textCost;

    private Text textPrevItemAmount;

    private Text textPrevItemName;

    /// <summary>
    /// Checks in order: enough pieces (otherwise message UI0045), enough gold, then the
    /// maximum-amount check for one more item. The request is sent only when
    /// Info.CheckMoneyMaxAmount returns false and an item is selected.
    /// </summary>
    public void Compose()
    {
        if (this.nReqAmount > Info.jAccountInfo.GetAmount(JClass.EMoneyType.eItemPiece, Info.curSelViewComposeItemID))
        {
            PageMgr.AddSystemMessage("UI0045", string.Empty, string.Empty, string.Empty);
        }
        else if (this.nCost > Info.jAccountInfo.m_nGold)
        {
            PageMgr.AddNotEnoughGold();
        }
        else if (!Info.CheckMoneyMaxAmount(JClass.EMoneyType.eItem, Info.curSelViewComposeItemID, 1) && Info.curSelViewComposeItemID != -1)
        {
            JNetClient client = JNetClient.Obj;
            short curSelViewComposeItemID = Info.curSelViewComposeItemID;
            client.ItemCompose_REQ(curSelViewComposeItemID);
        }
    }

    /// <summary>
    /// Called with the updated piece entry; Init re-reads the owned counts. Type code 4, the value
    /// PageItemSell treats as a piece type, passes the count to PageInven.obj, which rebuilds its
    /// list if the count reached 0.
    /// </summary>
    public void RefreshInfo(JClass.JItemPieceInfo jInfo)
    {
        this.Init();
        PageInven.obj.RefreshItemList(4, jInfo.m_sItemPieceID, jInfo.m_nItemPieceCnt);
    }

    public void ShowEffect()
    {
        this.afterSlot.AddEffect("RewardIcon", "Reward", false, 1f);
    }

    protected override void Awake()
    {
        base.Awake();
        Smart.BeginSearch(this);
        Smart.IN("Board");
        Smart.IN("ItemInfo");
        this.textPrevItemName = Smart.CHILD<Text>("Name");
        this.textPrevItemAmount = Smart.CHILD<Text>("Amount");
        this.prevSlot = Smart.CHILD<DynamicSlot>("DynamicSlot");
        Smart.OUT();
        Smart.IN("ComposeInfo");
        this.textAfterItemName = Smart.CHILD<Text>("Name");
        this.textAfterItemAmount = Smart.CHILD<Text>("Amount");
        this.afterSlot = Smart.CHILD<DynamicSlot>("DynamicSlot");
        Smart.OUT();
        this.textCost = Smart.CHILD<TextFit>("ComposeCost/Cost");
        Smart.OUT();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (PageItemCompose.obj == this)
        {
            PageItemCompose.obj = null;
        }
    }

    protected override void Start()
    {
        base.Start();
        this.Init();
    }

    private void Init()
    {
        // Reads the shared selection when called, so Info.curSelViewComposeItemID has to be set
        // before the popup starts.
        Item_config byEntry = ConfigMgr.getInstance().getByEntry<Item_config>((int)Info.curSelViewComposeItemID);
        if (byEntry == null)
        {
            return;
        }
        this.nReqAmount = byEntry.CompReqPieceCnt;
        this.nCost = byEntry.CompReqGold;
        Text str = this.textPrevItemName;
        str.text = string.Concat(STR.Get("UI0044"), STR.Get(byEntry.Name));
        this.textPrevItemAmount.text = STR.Get("UI0035", Info.jAccountInfo.GetAmount(JClass.EMoneyType.eItemPiece, (short)byEntry.ItemID).ToString());
        this.textAfterItemName.text = STR.Get(byEntry.Name);
        this.textAfterItemAmount.text = STR.Get("UI0035", Info.jAccountInfo.GetAmount(JClass.EMoneyType.eItem, (short)byEntry.ItemID).ToString());
        TextFit textFit = this.textCost;
        int reqGold = byEntry.CompReqGold;
        textFit.SetText(reqGold.ToString());
        // The left slot shows the piece view with the required count, and the right slot shows one
        // finished item.
        this.prevSlot.showPiece = true;
        this.prevSlot.SetBtnEnable(false);
        this.prevSlot.SetItemID((short)byEntry.ItemID, byEntry.CompReqPieceCnt);
        this.afterSlot.SetBtnEnable(false);
        this.afterSlot.SetItemID((short)byEntry.ItemID, 1);
    }

    private void OnEnable()
    {
        PageItemCompose.obj = this;
    }
}
