/// <summary>The stars a cleared dungeon got (three is the best clear).</summary>
public enum EDunStar
{
    eZeroStar = 0,
    eThreeStar = 3,
}
