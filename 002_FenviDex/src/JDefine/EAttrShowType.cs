namespace JDefine
{
    /// <summary>
    /// How an equipment attribute value is shown: as a fixed number or as a percentage.
    /// </summary>
    public enum EAttrShowType
    {
        eAttrFixible = 0,
        eAttrPercent = 1,
    }
}
