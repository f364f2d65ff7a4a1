/// <summary>
/// Reward type bytes as JMoneyInfo.m_byRewardType and JAccountInfo.InsertMoney(byte, ...) take
/// them; the values are the EMoneyType ones.
/// </summary>
public static class EREWARD_TYPE
{
    public const byte eGOLD = (byte)JClass.EMoneyType.eGold;
    public const byte eGOGI = (byte)JClass.EMoneyType.eGogi;
}
