/// <summary>
/// Bag kinds handed to PageItemSell.SetItemID; the codes are the JClass.EMoneyType values.
/// </summary>
public static class eBag
{
    public const byte eConsume = (byte)JClass.EMoneyType.eConsumeItem;
}
