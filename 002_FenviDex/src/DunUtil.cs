/// <summary>
/// Dungeon helpers. The adventure's top dungeon id is STAGE_MASK_ADV plus the step the player
/// reached in the tutorial adventure.
/// </summary>
public static class DunUtil
{
    public enum EAdvTopStepSetting
    {
        BattleStart = 1,
        TalkEnd = 2,
        BattleEnd = 3,
    }
}
