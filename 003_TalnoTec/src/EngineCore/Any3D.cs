/*
 * Degree-based angle comparisons that treat a gap of more than 180 as wrapping round the circle, a
 * range clamp built on them, and two projections that keep or remove a vector's part along a
 * normal.
 */
using CoreMath;

namespace EngineCore
{
    public static class Any3D
    {
        /// <summary>
        /// Narrows [min, max] in place to [minClip, maxClip]. It returns false when the range lies
        /// wholly outside, and by then min may already have been changed. Example: [-30, 30]
        /// clipped by [-10, 50] becomes [-10, 30].
        /// </summary>
        public static bool ClampAngleRange( ref float min, ref float max, float minClip, float maxClip )
        {
            if ( GreaterAngle( minClip, min ) )
            {
                if( GreaterAngle( minClip, max ) ) return false;
                min = minClip;
            }
            if ( LessAngle( maxClip, max ) )
            {
                if( LessAngle( maxClip, min ) ) return false;
                max = maxClip;
            }

            return true;
        }

        public static bool GEqualAngle( float current, float compare )
        {
            if ( current <= compare - 180f ) compare -= 360f;
            return current >= compare;
        }

        /// <summary>
        /// When compare is more than 180 ahead, it is moved back one turn, so -170 counts as
        /// greater than 170 (against -190).
        /// </summary>
        public static bool GreaterAngle( float current, float compare )
        {
            if ( current < compare - 180f ) compare -= 360f;
            return current > compare;
        }

        /// <summary>
        /// Subtracts the part of origin along the normal; the result is a plane projection only
        /// when the normal has unit length.
        /// </summary>
        public static CoreMath.GVector3 InvalideVector3( CoreMath.GVector3 origin, CoreMath.GVector3 norInvalide )
        {
            float quat = CoreMath.GVector3.Dot( norInvalide, origin );
            return origin - norInvalide * quat;
        }

        public static bool LEqualAngle( float current, float compare )
        {
            if ( current >= compare + 180f ) compare += 360f;
            return current <= compare;
        }

        public static bool LessAngle( float current, float compare )
        {
            if ( current > compare + 180f ) compare += 360f;
            return current < compare;
        }

        public static CoreMath.GVector3 ValideVector3( CoreMath.GVector3 origin, CoreMath.GVector3 norValide )
        {
            float scale = CoreMath.GVector3.Dot( norValide, origin );
            return norValide * scale;
        }

        
    }
}
