public class PageAdA_Common : Page
{
}
