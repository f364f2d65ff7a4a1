public class PageAuctionDeal : PageTiny
{
}
