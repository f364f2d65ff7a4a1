/// <summary>
/// Prefab names of the popups the bag item panels open through PageMgr.Add.
/// </summary>
public static class ePage
{
    public const string PopupItemSell = PageName.PopupItemSell;
    public const string PopupAuctionDeal = PageName.PopupAuctionDeal;
}
