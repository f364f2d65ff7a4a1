using System;
using CoreMath;

namespace EngineCore
{
    /// <summary>
    /// Segment from s to e swept by radius r; u is the axis e - s. A capsule with s equal to e is
    /// a sphere.
    /// </summary>
    public class Capsule
    {
        public GVector3 s;
        public GVector3 e;
        public GVector3 u;
        public float r;

        static public Action<Capsule, string> OnDebugDraw;

        public Capsule() { }

        public Capsule(GVector3 sTo, GVector3 eTo, float rTo)
        {
            SetValue(sTo, eTo, rTo);
        }

        /// <summary>
        /// A sphere at center.
        /// </summary>
        public void SetValue(GVector3 center, float rTo)
        {
            SetValue(center, center, rTo);
        }

        public void SetValue(GVector3 sTo, GVector3 eTo, float rTo)
        {
            s = sTo;
            e = eTo;
            u = eTo - sTo;
            r = rTo;
        }
    }
}
