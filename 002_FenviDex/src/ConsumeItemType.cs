/// <summary>
/// Kinds of consumable item, compared against ConsumeItem_config.Type. Only the kinds the bag
/// screens branch on are named.
/// </summary>
public enum ConsumeItemType
{
    GiftBox = 1,
    SuitLevel = 2,
    Card = 3,
    ReSetPoint = 4,
}
