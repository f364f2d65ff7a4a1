/// <summary>
/// Item kinds of a dropped item (Item.Type) as the reward lists tell them apart.
/// </summary>
public enum ItemType
{
    Piece = 1,
    Material = 2,
    MaterialPiece = 3,
    Consume = 4,
    Stone = 5,
}
