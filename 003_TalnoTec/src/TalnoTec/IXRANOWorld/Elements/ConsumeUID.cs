/*
 * Stores an owner index with the time it began; IsTimeOver is true only once the gap exceeds 1, so
 * start 2.0 and stamp 3.0 give false.
 */
namespace TalnoTec.IXRANOWorld.Elements
{
    public class ConsumeUID
    {
        public float timeToStart;

        public int index;
        static float TIME_LIMIT = 1f;
        public ConsumeUID(int ownerIndex, float startTime)
        {
            index = ownerIndex;
            timeToStart = startTime;
        }

        public bool IsTimeOver(float timeStamp)
        {
            return (timeStamp - timeToStart) > TIME_LIMIT;
        }
    }
}
