/// <summary>
/// Drop table of a fight tour stage by its difficulty.
/// </summary>
public enum FightTourDropType
{
    FightTour_Easy = 1,
    FightTour_Hard = 2,
    FightTour_Boss = 3,
}
