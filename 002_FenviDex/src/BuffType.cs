/// <summary>
/// The guild war buffs a member donates to; the values are the 1-based buff index the server
/// and GuildWarBuff_config use (index 1 is the first donation field, m_nGWarDonate1).
/// </summary>
public enum BuffType
{
    AtkDmg = 1,
    DefDmg = 2,
    SkillDmg = 3,
}
