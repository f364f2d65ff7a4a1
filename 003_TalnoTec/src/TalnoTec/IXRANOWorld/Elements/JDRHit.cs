/*
 * Declares the animation enums: the property an animation track drives (position, scale, rotation,
 * alpha, texture and so on) and the curve algorithm applied to it.
 */
using Proto;

namespace TalnoTec.IXRANOWorld.Elements
{
	public enum AnimationType
    {
        Skill = 0,
    }

    public enum AniType
    {
        Pos,
        PosX,
        PosY,
        PosZ,
        Scale,
        ScaleX,
        ScaleY,
        ScaleZ,
        Rot,
        Euler,
        Rate,
        Arrive,
        Alpha,

		UV,
        TexScale,
        TexOffset,
        Active,
		Event,
        /// <summary>
        /// Members number from zero with no gaps, so Max equals 18, the count of kinds above it.
        /// </summary>
        Max,
    }

	public enum Alg
	{
		Lin,
		Inc,
		Dec,
		Bnc,
		Dex,
		DexA,
		Set,
	}
}
