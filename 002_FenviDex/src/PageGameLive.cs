public class PageGameLive : Page
{
}
