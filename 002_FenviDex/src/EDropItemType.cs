/// <summary>The kind of a dropped item (SingleItemDetail.Type); the values are EMoneyType's.</summary>
public enum EDropItemType
{
    ConsumeItem = 5,
}
