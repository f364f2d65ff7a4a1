namespace EffectSys
{
    /// <summary>
    /// Named type Value of Int
    /// </summary>
    public enum AniType
    {
        /// <summary>
        /// Members are numbered from 0 in order, so the order must stay fixed for anything stored
        /// by number.
        /// </summary>
        Pos = 0,					// Pos of Trans
        PosX,
        PosY,
        PosZ,
        Scale,						// Scale of Trans
        ScaleX,
        ScaleY,
        ScaleZ,
        Rot,						// Rotation of Trans
        Euler,						// Euler rot of Trans
        Rate,						// Playback Rate
        Arrive,                     // Arrive functioin
        Alpha,						// Render Alpha
        UV,							// UV
        TexScale,					// Texture Scale
        TexOffset,					// Texture Offset
        Active,						// Activation
        Event,						// Event Manager for CallEvnt
        /// <summary>
        /// Max marks the end and counts the real members; new types must go above it.
        /// </summary>
        Max,						// End Mark
    }

}
