/// <summary>
/// Kind of a fight tour dungeon: a plain stage or a PK conflict stage. PageFightTourInfo starts its
/// LocalGate on the value as a Dungeon_config id, so each is the id of that stage's Dungeon row.
/// </summary>
public enum EDungeonType
{
    DungeonSimple = 9001,
    DungeonConfictPK = 9002,
}
