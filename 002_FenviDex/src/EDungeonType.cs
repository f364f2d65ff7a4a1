/// <summary>
/// Kind of a fight tour dungeon: a plain stage or a PK conflict stage.
/// </summary>
public enum EDungeonType
{
    DungeonSimple = 0,
    DungeonConfictPK = 1,
}
