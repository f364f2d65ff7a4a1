namespace FastBuf
{
    /// <summary>
    /// The leagues of the Lenus arena, as RewardLenus_config numbers them (its LenusID): lbg1 is
    /// league 1 ... lbg14 league 14.
    /// </summary>
    public enum LEAUGE
    {
        lbg1 = 1,
        lbg2 = 2,
        lbg3 = 3,
        lbg4 = 4,
        lbg5 = 5,
        lbg6 = 6,
        lbg7 = 7,
        lbg8 = 8,
        lbg9 = 9,
        lbg10 = 10,
        lbg11 = 11,
        lbg12 = 12,
        lbg13 = 13,
        lbg14 = 14,
    }
}
