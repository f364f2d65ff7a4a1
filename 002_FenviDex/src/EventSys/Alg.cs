namespace EventSys
{
    /// <summary>
    /// 表示本工程中的数值变化方式的定义。
    /// </summary>
    public enum Alg
    {
        /// <summary>
        /// Values are implicit from 0, so inserting a member shifts every later one.
        /// </summary>
        Lin = 0,			// linear 线性
        Inc,				// Increase  增加
        Dec,				// Decrease 减少
        Bnc,				// Bounce 反弹
        Dex,				// Decelarate Exponent 减速  指数计算
        DexA,				// Decelarate Exponent Auto 自动减速 指数计算
        Set,				// Set Value Directly 直接设置数据
    }
}
