/// <summary>
/// What a bag change entry (BagItemInfo.Type) changed: an item, an item box, an equipment, a star
/// or a unit.
/// </summary>
public enum TYPE
{
    FT_CHANGE_ITEM = 1,
    FT_CHANGE_ITEMBOX = 2,
    FT_CHANGE_EQUIP = 3,
    FT_CHANGE_STAR = 4,
    FT_CHANGE_UNIT = 5,
}
