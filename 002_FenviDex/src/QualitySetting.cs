/// <summary>The engine quality levels the options switch between.</summary>
public enum QualitySetting
{
    eLow = 0,
    eHigh = 2,
}
