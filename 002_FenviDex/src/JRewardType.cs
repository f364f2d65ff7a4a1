/// <summary>
/// Reward kinds shown in the reward popup; guild contribution is the user donate point.
/// </summary>
public enum JRewardType
{
    TypeGuildContribution = (int)JClass.EMoneyType.eUserDonatePoint,
}
