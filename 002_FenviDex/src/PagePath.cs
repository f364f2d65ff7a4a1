/// <summary>
/// Prefab names of the result and reward popups the game server's replies open through
/// PageMgr.Add (the names the other screens open them by).
/// </summary>
public static class PagePath
{
    public const string PopupBattleTitle = "PopupBattleTitle";
    public const string PopupBattleTitleNew = "PopupBattleTitleNew";
    public const string PopupBattleResultNew = "PopupBattleResultNew";
    public const string PopupArenaBestRecord = "PopupArenaBestRecord";
    public const string PopupDwarvenMine = "PopupDwarvenMine";
    public const string PopupMultipleReward = "PopupMultipleReward";
}
