/*
 * Produces a repeatable pseudo-random sequence from a 32-bit linear congruential step. Each draw
 * advances the stored seed, so the same seed and the same order of calls give the same values, and
 * setting Seed restarts the sequence.
 */
using System;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public class CustomRandom
    {
        #region private var

        public const uint RAND_FACTOR_A = 1103515245;
        public const uint RAND_FACTOR_C = 12345;

        public const ulong ONE_HUNDRED_PCT_VALUE = 10000;

        private uint m_rand_seed = 0;
        private uint m_rand_index = 0;

        #endregion private var

        #region 构造和析构

        public CustomRandom(uint seed)
        {
            m_rand_seed = seed;
        }

        #endregion 构造和析构

        #region 属性

        public uint Seed
        {
            get { return m_rand_seed; }
            set { m_rand_seed = value; }
        }

        #endregion 属性

        /// <summary>
        /// 返回一个>=0 且小于10000的随机数
        /// </summary>
        public Int32 GetRandNext()
        {
            // uint multiplication wraps modulo 2^32 in the default unchecked context, so from seed
            // 1 the next seed is 1103527590.
            Seed = ((RAND_FACTOR_A * Seed) + RAND_FACTOR_C) & UInt32.MaxValue;
            // Widening to ulong keeps seed × 10000 from overflowing; seed 1103527590 gives 2569.
            UInt32 val = (UInt32)((ulong)Seed * ONE_HUNDRED_PCT_VALUE / uint.MaxValue);

            return (int)val;
        }

        /// <summary>
        /// 返回一个0-1之间的浮点随机数
        /// </summary>
        public double RandDouble()
        {
            int val = GetRandNext();
            return val / (double)ONE_HUNDRED_PCT_VALUE;
        }

        /// <summary>
        /// minVal和maxVal之间的浮点随机数
        /// </summary>
        public double RandDouble(double minValue, double maxValue)
        {
            int val = GetRandNext();
            // Example: min 2, max 4 and a draw of 2569 give 2 + 0.2569 × 2 = 2.5138.
            return minValue + (val / (double)ONE_HUNDRED_PCT_VALUE) * (maxValue - minValue);
        }

        /// <summary>
        /// 获取随机结束
        /// </summary>
        public void End()
        {
        }
    }
}
