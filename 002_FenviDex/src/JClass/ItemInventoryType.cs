namespace JClass
{
    /// <summary>
    /// Where a consumable (ConsumeItem_config.Type) is kept: Inventory items in a Special shop
    /// show the sale mark. No table gives its number.
    /// </summary>
    public enum ItemInventoryType
    {
        Inventory,
    }
}
