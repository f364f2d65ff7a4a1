namespace JClass
{
    /// <summary>
    /// Shop kinds a shop row (JShopInfo.m_byShopType) is told apart by beside JDict.EShopType:
    /// a Special shop marks its cash goods and inventory items as on sale. No table gives its
    /// number.
    /// </summary>
    public enum ShopType
    {
        Special,
    }
}
