/// <summary>
/// Drop table of a fight tour stage by its difficulty, as the int codes the tower data carries.
/// </summary>
public static class FightTourDropType
{
    public const int FightTour_Easy = 1;
    public const int FightTour_Hard = 2;
    public const int FightTour_Boss = 3;
}
