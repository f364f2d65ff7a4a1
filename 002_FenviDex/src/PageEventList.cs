public class PageEventList : Page
{
}
