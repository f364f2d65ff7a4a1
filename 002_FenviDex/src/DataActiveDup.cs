public class DataActiveDup
{
}
