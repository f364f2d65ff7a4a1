/// <summary>
/// Reward kinds of a dimension dice cell; the codes follow JClass.EMoneyType.
/// </summary>
public enum E_ItemType
{
    eUnit = (int)JClass.EMoneyType.eUnit,
    eItem = (int)JClass.EMoneyType.eItem,
    eItemPiece = (int)JClass.EMoneyType.eItemPiece,
    eConsumeItem = (int)JClass.EMoneyType.eConsumeItem,
}
