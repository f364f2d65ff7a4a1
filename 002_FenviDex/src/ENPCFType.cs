/// <summary>
/// Function of the NPC a main-line quest points at (Npcbase FuncType), as the quest panel reads it:
/// a dungeon NPC opens the quest's dungeon, a talk NPC has no function of its own and only starts
/// the quest talk.
/// </summary>
public enum ENPCFType
{
    EXIT = 0,
    eDungeon = NpcFuncType.eDungeon,
}
