/// <summary>
/// What a shop row sells: a resource (money kind) or an item.
/// </summary>
public enum EShopProductType
{
    T_RESOURCE = 0,
    T_ITEM = 1,
}
