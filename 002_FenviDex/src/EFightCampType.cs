/// <summary>
/// Side of a fight tour camp.
/// </summary>
public enum EFightCampType
{
    FightCamp_Left = 0,
    FightCamp_RIGHT = 1,
}
