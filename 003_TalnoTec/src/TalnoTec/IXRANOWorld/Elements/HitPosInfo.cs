using CoreMath;

namespace TalnoTec.IXRANOWorld.Elements
{
    /// <summary>
    /// Where a hit met a target: the contact point and the direction from it toward the attack.
    /// </summary>
    public class HitPosInfo
    {
        public GVector3 pos;
        public GVector3 dir;

        public HitPosInfo(GVector3 pos, GVector3 dir)
        {
            this.pos = pos;
            this.dir = dir;
        }
    }
}
