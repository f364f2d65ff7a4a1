/// <summary>
/// The kind of a unit skill (UnitSkill_config.Type) as the account-creation page sorts them: its
/// caller shows types 1 and 2.
/// </summary>
public enum SKILL_TYPE
{
    ACTIVE = 1,
    PASSIVE = 2,
}
