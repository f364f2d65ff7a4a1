namespace JDict
{
    /// <summary>
    /// Attack motion numbers as World.ProcessHit reads them (an effect's creating clip,
    /// UnitBase.AniCat): ATTACK starts the six basic attack slots (Atk0..Atk5), ATTACK_1 the nine
    /// skill slots (Atk00 = Spc0..Spc8); the back and rotate attacks follow. The two slot ranges
    /// must not overlap.
    /// </summary>
    public enum MOTION
    {
        ATTACK = UnitBase.AniCat.Atk0,
        ATTACK_1 = UnitBase.AniCat.Atk00,
        ATTACK_BACK = ATTACK_1 + 10,
        ATTACK_ROTATE,
    }
}
