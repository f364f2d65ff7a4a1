/*
 * A Slash is a fan in the plane normal to u: it starts at p, its reach d is the length of dirF,
 * and its edges dirL and dirR are dirF turned by −a and +a about u. a is in degrees, as Hit uses
 * it. Set or the constructor must be used so these derived fields stay consistent.
 */
using System;
using CoreMath;

namespace EngineCore
{
    public class Slash
    {
        public CoreMath.GVector3 p;
        public CoreMath.GVector3 u;
        public CoreMath.GVector3 dirF;
        public CoreMath.GVector3 dirL;
        public CoreMath.GVector3 dirR;
        public float a;
        public float d;
        static public System.Action<Slash, string> OnDebugDraw;

        public Slash( CoreMath.GVector3 pTo, CoreMath.GVector3 uTo, CoreMath.GVector3 fTo, float aTo )
        {
            this.Set( pTo, uTo, fTo, aTo );
        }
        public Slash() { }

        /// <summary>
        /// Must run after dirF, u and a are set.
        /// </summary>
        void _init()
        {
            this.d = dirF.magnitude;
            dirL = dirF * CoreMath.GQuaternion.AxisAngle( -a, u );
            dirR = dirF * CoreMath.GQuaternion.AxisAngle( a, u );
        }

        public void Set( CoreMath.GVector3 pTo, CoreMath.GVector3 uTo, CoreMath.GVector3 fTo, float aTo )
        {
            this.p.Set( ref pTo );
            this.u = uTo.normalized;
            this.dirF.Set( ref fTo );
            this.a = aTo;

            _init();
        }

        /// <summary>
        /// Zeroes u as well, so the slash needs Set again before any hit test.
        /// </summary>
        public void ClearData()
        {
            a = d = 0;
            dirF.Init(); dirL.Init(); dirR.Init();
            p.Init(); u.Init();
        }
    }
}
