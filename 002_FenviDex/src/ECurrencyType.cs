/// <summary>
/// Bag categories as DynamicSlot.GetItemTypeToMoneyType reports them: the JClass.EMoneyType code of
/// the slot, or 0 when the slot holds nothing that can be sold.
/// </summary>
public enum ECurrencyType
{
    Fail = 0,
    ConsumeItemInven = (int)JClass.EMoneyType.eConsumeItem,
}
