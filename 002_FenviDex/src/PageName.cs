/// <summary>
/// Prefab names of the pages opened through PageMgr.Add.
/// </summary>
public static class PageName
{
    public const string SuitComfirmBox = "SuitComfirmBox";
    public const string PopupComposeGiftBox = "PopupComposeGiftBox";
    public const string PopupCompose = "PopupCompose";
    public const string PopupItemSell = "PopupItemSell";
    public const string PopupAuctionDeal = "PopupAuctionDeal";
}
