/*
 * Decides whether an attack shape touches a target capsule and gives a hit point and unit
 * direction. IsHit reads the static isSlash flag and then slashAtk or capsuleAtk, so those must be
 * set first. The capsule test finds the closest points of the two core segments. The slash test
 * splits the capsule into two end spheres and a side cylinder, tests each against the slash fan,
 * and keeps the hit nearest the slash origin.
 */
using System;
using System.Collections.Generic;
using CoreMath;

namespace EngineCore
{
    public class Hit
    {
        public static int incBuff = -1;
        public static bool isRange = true;
        public static bool isSlash = true;
        private static float SMALL_NUM = 0.0001f;

        public static Capsule capsuleAtk;
        public static Slash slashAtk;
        public static bool IsHit( Capsule c, out CoreMath.GVector3 posHit, out CoreMath.GVector3 dirHit )
        {
            if ( isSlash ) return IsHitSlashCapsule( slashAtk, c, out posHit, out dirHit );
            else return IsHitCapsules( capsuleAtk, c, out posHit, out dirHit );
        }

        /// <summary>
        /// x/vxCopy and y/vyCopy are the parameters, clamped to [0, 1], of the closest points on
        /// atk.s–atk.e and tar.s–tar.e; the capsules touch when those points are at most atk.r +
        /// tar.r apart. Example: atk (0,0,0)–(2,0,0) and tar (1,-1,1)–(1,1,1) with radii 0.5 give
        /// both parameters 0.5 and a gap (0,0,-1) of length 1, so the hit is at (1,0,0.5) with
        /// direction (0,0,-1).
        /// </summary>
        public static bool IsHitCapsules( Capsule atk, Capsule tar, out CoreMath.GVector3 posHit, out CoreMath.GVector3 dirHit )
        {
            posHit = CoreMath.GVector3.zero;
            dirHit = CoreMath.GVector3.up;

            CoreMath.GVector3 c1 = atk.e - atk.s;
            CoreMath.GVector3 c2 = tar.e - tar.s;
            CoreMath.GVector3 c3 = atk.s - tar.s;
            float quat = CoreMath.GVector3.Dot( c1, c1 );
            float scale = CoreMath.GVector3.Dot( c1, c2 );
            float equal = CoreMath.GVector3.Dot( c2, c2 );
            float px = CoreMath.GVector3.Dot( c1, c3 );
            float py = CoreMath.GVector3.Dot( c2, c3 );
            // Near zero for parallel segments or a zero-length one; then x is pinned to 0 and only
            // the target parameter is solved.
            float vx = quat * equal - scale * scale;
            float x;
            float vxCopy = vx, ppx;
            float y;
            float vyCopy = vx;
            if ( vx < SMALL_NUM )
            {
                x = 0f;
                vxCopy = 1f;
                y = py;
                vyCopy = equal;
            }
            else
            {
                // When x leaves [0, vx] it is clamped and y is recomputed for that attack end,
                // with equal as its denominator.
                x = scale * py - equal * px;
                y = quat * py - scale * px;

                if ( x < 0f )
                {
                    x = 0f;
                    y = py;
                    vyCopy = equal;
                }
                else if ( x > vxCopy )
                {
                    x = vxCopy;
                    y = py + scale;
                    vyCopy = equal;
                }
            }

            // An out-of-range target parameter is clamped, and the attack parameter is solved
            // again for that target end and clamped to the attack segment.
            if ( y < 0d )
            {
                y = 0f;

                if ( -px < 0f ) x = 0;
                else if ( -px > quat ) x = vxCopy;
                else
                {
                    x = -px;
                    vxCopy = quat;
                }
            }
            else if ( y > vyCopy )
            {
                y = vyCopy;

                if ( -px + scale < 0f ) x = 0f;
                else if ( -px + scale > quat ) x = vxCopy;
                else
                {
                    x = -px + scale;
                    vxCopy = quat;
                }
            }

            ppx = Mathf.Abs( x ) < SMALL_NUM ? 0 : x / vxCopy; // t center postion
            float ppy = Mathf.Abs( y ) < SMALL_NUM ? 0 : y / vyCopy; // s center postion

            // Points from the closest target point to the closest attack point; posHit is their
            // midpoint.
            CoreMath.GVector3 dirTo = c3 + ppx * c1 - ppy * c2; // c1 postion - C2 position
            float dist = atk.r + tar.r;

            if ( dirTo.sqrMagnitude > dist * dist ) return false;
            else
            {
                posHit = tar.s + ppy * c2 + dirTo * 0.5f;
                dirHit = dirTo.normalized;
                return true;
            }
        }

        /// <summary>
        /// The comparison is strict, so on equal distances the earlier test wins: bottom sphere,
        /// then top sphere, then cylinder.
        /// </summary>
        public static bool IsHitSlashCapsule( Slash s, Capsule c, out CoreMath.GVector3 posHit, out CoreMath.GVector3 dirHit )
        {
            List<CoreMath.GVector3> posList = new List<CoreMath.GVector3>();
            List<CoreMath.GVector3> dirList = new List<CoreMath.GVector3>();

            CoreMath.GVector3 pCopy = CoreMath.GVector3.zero;
            CoreMath.GVector3 uCopy = CoreMath.GVector3.up;
            if ( IsHitSlashSphere( s, c, true, out pCopy, out uCopy ) )
            {
                posList.Add( pCopy );
                dirList.Add( uCopy );
            }
            if ( IsHitSlashSphere( s, c, false, out pCopy, out uCopy ) )
            {		
                posList.Add( pCopy );
                dirList.Add( uCopy );
            }
            if ( IsHitSlashCylinder( s, c, out pCopy, out uCopy ) )
            {
                posList.Add( pCopy );
                dirList.Add( uCopy );
            }


            if ( posList.Count == 0 )
            {
                posHit = CoreMath.GVector3.zero;
                dirHit = CoreMath.GVector3.up;
                return false;
            }

            float min = float.MaxValue;
            for ( int i = 0; i < posList.Count; i++ )
            {
                float dis = ( posList[i] - s.p ).sqrMagnitude;
                if ( dis < min )
                {
                    min = dis;
                    pCopy = posList[i];
                    uCopy = dirList[i];
                }
            }

            posHit = pCopy;
            dirHit = uCopy;
            return true;
        }

        /// <summary>
        /// With c.u used as the axis direction, the first case handles an axis parallel to the
        /// slash plane, where the plane cuts a straight line along the side. Otherwise the plane
        /// cuts the side in a curve, and the point on it that lies within the fan is found.
        /// </summary>
        public static bool IsHitSlashCylinder( Slash s, Capsule c, out CoreMath.GVector3 posHit, out CoreMath.GVector3 dirHit )
        {
            posHit = CoreMath.GVector3.zero;
            dirHit = CoreMath.GVector3.up;

            float angleDeltaLCopy = 0f;
            CoreMath.GVector3 pTo = c.s - s.p;
            float cos = CoreMath.GVector3.Dot( s.u, c.u );
            CoreMath.GVector3 u = c.u.normalized;

            if ( Mathf.Abs( cos ) < SMALL_NUM )
            {
                CoreMath.GVector3 pTo2 = s.p - c.s;
                float cosLook = CoreMath.GVector3.Dot( s.dirF, pTo2 );
                if ( cosLook >= 0 ) return false;

                // dat is how far the slash plane sits from the axis; at c.r or more the plane
                // misses the side.
                CoreMath.GVector3 n2 = pTo2 - CoreMath.GVector3.Dot( u, pTo2 ) * u;
                float dat = CoreMath.GVector3.Dot( s.u, n2 );
                float l = Mathf.Abs( dat );
                if ( l >= c.r ) return false;

                CoreMath.GVector3 nu = n2 - dat * s.u;
                CoreMath.GVector3 nux = n2 - nu;
                // The plane meets the cross-section circle at half-width sqrt(r² − l²), e.g. r 1
                // and l 0.6 give 0.8. seTo runs from s.p to that surface line and must be within
                // the reach.
                float dist = Mathf.Sqrt( c.r * c.r - l * l );
                CoreMath.GVector3 normal2 = nu.normalized * dist + nux.normalized * l;
                CoreMath.GVector3 seTo = -( n2 - normal2 );
                float disRadio = seTo.magnitude;
                if ( disRadio > s.dirF.magnitude ) return false;

                CoreMath.GVector3 heNormal = c.s + normal2 - s.p;
                CoreMath.GVector3 he = heNormal + c.u;
                if ( CoreMath.GVector3.Dot( CoreMath.GVector3.Cross( c.u, s.u ), s.dirF ) < 0 )
                {
                    CoreMath.GVector3 temp = heNormal;
                    heNormal = he;
                    he = temp;
                }

                float a1 = CoreMath.GVector3.CalculateAngle( s.dirF, heNormal );
                if ( CoreMath.GVector3.Dot( CoreMath.GVector3.Cross( s.dirF, heNormal ), s.u ) < 0 ) a1 = -a1;

                float a2 = CoreMath.GVector3.CalculateAngle( s.dirF, he );
                if ( CoreMath.GVector3.Dot( CoreMath.GVector3.Cross( s.dirF, he ), s.u ) < 0 ) a2 = -a2;

                float sCut = CoreMath.GVector3.CalculateAngle( s.dirF, s.dirL );
                if ( !Any3D.ClampAngleRange( ref a1, ref a2, -sCut, sCut ) ) return false;

                seTo.Normalize();
                // A span that straddles dirF gives angle 0, straight along dirF; otherwise a1 is
                // used when both are positive and a2 when both are negative.
                if ( a1 * a2 > 0 )
                {
                    angleDeltaLCopy = ( a1 > 0 ) ? a1 : a2;
                }

                CoreMath.GQuaternion q = CoreMath.GQuaternion.AxisAngle( angleDeltaLCopy, s.u );
                CoreMath.GVector3 dirTo = s.dirF * q;
                // Scales the rotated ray so that its projection on seTo equals the distance to the
                // surface line, which puts posHit on that line.
                float scale = disRadio / CoreMath.GVector3.Dot( seTo, dirTo );
                posHit = s.p + dirTo * scale;
                dirHit = ( s.p - posHit ).normalized;
                return true;
            }

            // top is the foot of the perpendicular from s.p to the axis line. ±vTop, in degrees,
            // bounds the side's angular range around normal.
            float disDot = -CoreMath.GVector3.Dot( s.u, pTo );
            CoreMath.GVector3 top = c.s + u * CoreMath.GVector3.Dot( u, s.p - c.s );
            CoreMath.GVector3 normal = top - s.p;
            float disTop = normal.magnitude;
            float vTop = Mathf.Asin( c.r * 0.5f / normal.magnitude ) * Mathf.Rad2Deg * 2.0f;
            float angleTopMin = -vTop;
            CoreMath.GVector3 toslashDirL = s.dirL - u * CoreMath.GVector3.Dot( u, s.dirL );
            CoreMath.GVector3 toslashDirR = s.dirR - u * CoreMath.GVector3.Dot( u, s.dirR );
            if ( CoreMath.GVector3.Dot( c.u, s.u ) < 0 )
            {
                CoreMath.GVector3 volume = toslashDirL;
                toslashDirL = toslashDirR;
                toslashDirR = volume;
            }

            float m, n;
            // With s.p within the radius, no clamp is done: the angle comes from the reverse of
            // dirF, and dirHit is flipped at the end.
            bool vStatic = ( disTop < c.r );
            if ( vStatic )
            {
                CoreMath.GVector3 toBF = -s.dirF - u * CoreMath.GVector3.Dot( u, -s.dirF );
                angleDeltaLCopy = CoreMath.GVector3.CalculateAngle( normal, -toBF );
                if ( CoreMath.GVector3.Dot( u, CoreMath.GVector3.Cross( normal, -toBF ) ) < 0 ) angleDeltaLCopy = -angleDeltaLCopy;
            }
            else
            {
                // The chosen angle is dirF's when it lies between edge angles n and m, m when dirF
                // is past m, and n otherwise.
                n = CoreMath.GVector3.CalculateAngle( normal, toslashDirL );
                if ( CoreMath.GVector3.Dot( u, CoreMath.GVector3.Cross( normal, toslashDirL ) ) < 0 ) n = -n;
                m = CoreMath.GVector3.CalculateAngle( normal, toslashDirR );
                if ( CoreMath.GVector3.Dot( u, CoreMath.GVector3.Cross( normal, toslashDirR ) ) < 0 ) m = -m;
                if ( !Any3D.ClampAngleRange( ref angleTopMin, ref vTop, n, m ) ) return false;

                CoreMath.GVector3 toslashDirF = s.dirF - u * CoreMath.GVector3.Dot( u, s.dirF );
                float angleTo = CoreMath.GVector3.CalculateAngle( normal, toslashDirF );
                if ( CoreMath.GVector3.Dot( u, CoreMath.GVector3.Cross( normal, toslashDirF ) ) < 0 ) angleTo = -angleTo;
                if ( Any3D.LEqualAngle( n, angleTo ) && Any3D.GEqualAngle( m, angleTo ) )
                {
                    angleDeltaLCopy = angleTo;
                }
                else if ( Any3D.GreaterAngle( angleTo, m ) )
                {
                    angleDeltaLCopy = m;
                }
                else
                {
                    angleDeltaLCopy = n;
                }
            }

            // Turns the radius vector that points from top toward s.p by an angle taken from the
            // triangle of s.p, top and the surface point. Example: angle 0 gives sin 0 and acos
            // 90, so there is no turn and posHit is the surface point nearest s.p.
            CoreMath.GVector3 top0 = -normal.normalized * c.r;
            float angleDelta = Mathf.Abs( angleDeltaLCopy );
            float sin = Mathf.Sin( angleDelta * Mathf.Deg2Rad );
            sin = Mathf.Clamp( disTop * sin / c.r, 0.0f, 1.0f );
            angleDelta = 90.0f - angleDelta - Mathf.Acos( sin ) * Mathf.Rad2Deg;
            if ( angleDeltaLCopy > 0 ) angleDelta = -angleDelta;
            CoreMath.GQuaternion top0q = CoreMath.GQuaternion.AxisAngle( angleDelta, u );
            posHit = top + top0 * top0q;

            // Slides posHit along the axis by disDot / cos so that it lands in the slash plane; an
            // axis parallel to the plane cannot reach it and fails.
            cos = CoreMath.GVector3.Dot( s.u, u );
            pTo = posHit - s.p;
            disDot = -CoreMath.GVector3.Dot( s.u, pTo );
            if ( Mathf.Abs( cos ) < SMALL_NUM ) return false;
            float capD = disDot / cos;
            posHit = posHit + capD * u;

            if ( CoreMath.GVector3.Distance( posHit, s.p ) > s.d ) return false;
            if ( CoreMath.GVector3.Dot( c.u, posHit - c.s ) < 0 || CoreMath.GVector3.Dot( -c.u, posHit - c.e ) < 0 ) return false;

            dirHit = ( s.p - posHit ).normalized;
            if ( vStatic ) dirHit = -dirHit;

            return true;
        }

        /// <summary>
        /// Tests c.s when isBottom and c.e otherwise. dotUp points into the capsule body, so hits
        /// on that half are rejected.
        /// </summary>
        public static bool IsHitSlashSphere( Slash s, Capsule c, bool isBottom, out CoreMath.GVector3 posHit, out CoreMath.GVector3 dirHit )
        {
            posHit = CoreMath.GVector3.zero;
            dirHit = CoreMath.GVector3.up;

            CoreMath.GVector3 dotC = isBottom ? c.s : c.e;
            CoreMath.GVector3 dotUp = isBottom ? c.u : -c.u;
            CoreMath.GVector3 pTo = dotC - s.p;
            float dotL = pTo.magnitude;
            // From inside the sphere, the hit is where the ray from s.p along −dirF leaves it: the
            // centre's projection dot onto the ray plus the half-chord disUp.
            if ( dotL < c.r ) // in sphere
            {
                dirHit = -s.dirF.normalized;
                float dot = CoreMath.GVector3.Dot( dirHit, pTo );
                CoreMath.GVector3 position = s.p + dot * dirHit;
                float dotDis = CoreMath.GVector3.Distance( position, dotC );
                float disUp = Mathf.Sqrt( c.r * c.r - dotDis * dotDis );
                float posUp = disUp + dot;
                posHit = s.p + dirHit * posUp;
                if ( CoreMath.GVector3.Dot( posHit - dotC, dotUp ) > 0 ) return false;
                return true;
            }

            // posOut is the centre of the circle the slash plane cuts from the sphere, and dot1 is
            // that circle's radius by Pythagoras, e.g. c.r 1 at plane distance 0.6 gives 0.8.
            CoreMath.GVector3 Dou = s.u * CoreMath.GVector3.Dot( s.u, s.p - dotC );
            CoreMath.GVector3 posOut = dotC + Dou;
            pTo = posOut - s.p;
            float dolength = pTo.magnitude;
            if ( s.d < dolength - c.r ) return false;
            float dis = Dou.magnitude;
            Dou.Normalize();
            if ( CoreMath.GVector3.Dot( s.u, Dou ) < 0 ) Dou = -Dou;
            if ( dis >= c.r ) return false;
            float dot1 = Mathf.Sqrt( c.r * c.r - dis * dis );
            // ±disO is the circle's angular range around pTo, clamped to the fan edges' signed
            // angles about s.u.
            float disO = Mathf.Asin( dot1 * 0.5f / pTo.magnitude ) * Mathf.Rad2Deg * 2.0f;
            float disMin = -disO;

            float angleDeltaL = CoreMath.GVector3.CalculateAngle( pTo, s.dirL );
            if ( CoreMath.GVector3.Dot( s.u, CoreMath.GVector3.Cross( pTo, s.dirL ) ) < 0 ) angleDeltaL = -angleDeltaL;
            float angleDeltaR = CoreMath.GVector3.CalculateAngle( pTo, s.dirR );
            if ( CoreMath.GVector3.Dot( s.u, CoreMath.GVector3.Cross( pTo, s.dirR ) ) < 0 ) angleDeltaR = -angleDeltaR;
            if ( !Any3D.ClampAngleRange( ref disMin, ref disO, angleDeltaL, angleDeltaR ) ) return false;

            float angleToDir = CoreMath.GVector3.CalculateAngle( pTo, s.dirF );
            if ( CoreMath.GVector3.Dot( s.u, CoreMath.GVector3.Cross( pTo, s.dirF ) ) < 0 ) angleToDir = -angleToDir;
            float angleDelta;
            if ( Any3D.LEqualAngle( angleDeltaL, angleToDir ) && Any3D.GEqualAngle( angleDeltaR, angleToDir ) ) angleDelta = angleToDir;
            else if ( Any3D.GreaterAngle( angleToDir, angleDeltaR ) ) angleDelta = angleDeltaR;
            else angleDelta = angleDeltaL;
            // The same triangle construction as the cylinder case, on the cut circle around
            // posOut.
            CoreMath.GVector3 dotO = -pTo.normalized * dot1;
            float angle = Mathf.Abs( angleDelta );
            float sin = Mathf.Sin( angle * Mathf.Deg2Rad );
            sin = Mathf.Clamp( dolength * sin / dot1, 0.0f, 1.0f );
            angle = 90.0f - angle - Mathf.Acos( sin ) * Mathf.Rad2Deg;
            if ( angleDelta > 0 ) angle = -angle;
            CoreMath.GQuaternion out1 = CoreMath.GQuaternion.AxisAngle( angle, Dou );
            posHit = posOut + dotO * out1;
            if ( CoreMath.GVector3.Distance( posHit, s.p ) > s.d ) return false;
            dirHit = ( s.p - posHit ).normalized;
            if ( CoreMath.GVector3.Dot( dotUp, posHit - dotC ) > 0 ) return false;

            return true;
        }

        /// <summary>
        /// A flat X–Z test that uses only c.s. Example: s (0,0), r 1, c.s at x 1.5, z 0 and c.r 1
        /// give distance 1.5 &lt; 2, so it is a hit.
        /// </summary>
        public static bool IsHitObstacle( CoreMath.GVector2 s, float r, Capsule c )
        {
            bool show = false;
            float dis = CoreMath.GVector2.Distance( new CoreMath.GVector2(c.s.x,c.s.z), s );
            if ( dis < c.r + r ) show = true;
            return show;
        }
    }
}
