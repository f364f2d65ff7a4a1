namespace JDict
{
    /// <summary>
    /// Attack motion numbers as World.ProcessHit reads them: ATTACK starts the six basic attack
    /// slots (ATTACK..ATTACK+5), ATTACK_1 the nine skill slots (ATTACK_1..ATTACK_1+8); the back
    /// and rotate attacks follow. The two slot ranges must not overlap.
    /// </summary>
    public enum MOTION
    {
        ATTACK = 0,
        ATTACK_1 = ATTACK + 6,
        ATTACK_BACK = ATTACK_1 + 9,
        ATTACK_ROTATE,
    }
}
