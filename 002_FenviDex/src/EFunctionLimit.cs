/// <summary>The level-limit id of a function; NONE (-1) means the function has no limit.</summary>
public enum EFunctionLimit
{
    NONE = -1,
}
