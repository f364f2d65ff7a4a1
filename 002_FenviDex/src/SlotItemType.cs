/// <summary>
/// Kind of a single dropped entry in a sweep result (SingleItems[].ItemType).
/// </summary>
public enum SlotItemType
{
    eNone = 0,
    eStone = 1,
}
