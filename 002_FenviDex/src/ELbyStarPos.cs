/// <summary>The star marks of a labyrinth difficulty; three stars open the next one.</summary>
public enum ELbyStarPos
{
    e3Star = 3,
}
