/// <summary>
/// Side of a fight tour camp: the key of its fighters in the camp data LocalGate.OnInit reads (1 the
/// player's side, 2 the enemies).
/// </summary>
public enum EFightCampType
{
    FightCamp_Left = 1,
    FightCamp_RIGHT = 2,
}
