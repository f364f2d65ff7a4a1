namespace JDefine
{
    /// <summary>
    /// How an equipment attribute value is shown (the int ShowType of an attribute): as a fixed
    /// number or as a percentage.
    /// </summary>
    public static class EAttrShowType
    {
        public const int eAttrFixible = 0;
        public const int eAttrPercent = 1;
    }
}
