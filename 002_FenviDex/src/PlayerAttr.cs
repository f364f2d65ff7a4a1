/// <summary>The player points a purchase refills; the value is the count bought.</summary>
public enum PlayerAttr
{
    Gogi = 1,
}
