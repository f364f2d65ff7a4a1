/// <summary>
/// Talk types of the battle bubbles (BattleHubble_config.TalkType) that PageMgr.ShowBattleBubble
/// picks by: the dungeon's opening talk is type 1; the others pass their numbers directly
/// (2 a hero down, 3 a zone entered, 4 a unit appearing, 5 a skill used).
/// </summary>
public static class BubbleType
{
    public const int Dun = 1;
}
