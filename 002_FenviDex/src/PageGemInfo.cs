public class PageGemInfo : PageTiny
{
}
