/// <summary>
/// Function of a clickable town NPC, as its config names it.
/// </summary>
public enum NpcFuncType
{
    eDungeon = 1,
    eForge = 2,
    eShop = 3,
    eCrux = 4,
    eLenus = 5,
    eGuild = 6,
}
