/// <summary>
/// Item kinds used by shop rows and battle rewards; the codes follow JClass.EMoneyType, and
/// eItem_Revive is the consumable kind of the revive item.
/// </summary>
public enum EItemType
{
    eEQUIP = (int)JClass.EMoneyType.eItem,
    eITEM_PIECE = (int)JClass.EMoneyType.eItemPiece,
    eUNIT_PIECE = (int)JClass.EMoneyType.eUnitPiece,
    eCONSUME = (int)JClass.EMoneyType.eConsumeItem,
    eItem_Revive = 20,
}
