/*
 * Pairs a fire type with an integer parameter that defaults to 1.
 */
namespace JDRModel.AITree
{
    public class EventFireMode
    {
        public EventFireType eType;
        public int eventParams = 1;
    }
}
