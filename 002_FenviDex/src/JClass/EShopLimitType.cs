namespace JClass
{
    /// <summary>
    /// JShopInfo.m_limitType values: eNoLimit (the field's default) means the product can be
    /// bought whatever its buy count is.
    /// </summary>
    public static class EShopLimitType
    {
        public const byte eNoLimit = 0;
    }
}
