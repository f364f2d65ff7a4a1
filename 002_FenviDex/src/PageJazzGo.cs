public class PageJazzGo : PageTiny
{
}
