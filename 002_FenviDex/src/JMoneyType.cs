/// <summary>
/// Money kinds by their plain names, with the EMoneyType values.
/// </summary>
public enum JMoneyType
{
    Gold = (int)JClass.EMoneyType.eGold,
}
