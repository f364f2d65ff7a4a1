/// <summary>The kind of a bag item (SingleItemDetail.ItemType); 8 is a gem, see JAccountInfo.InsertItem.</summary>
public enum ItemKind
{
    Gem = 8,
}
