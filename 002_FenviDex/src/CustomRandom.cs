/*
 * Deterministic pseudo-random generator: each call advances a 32-bit linear congruential seed and
 * scales it to 0–10000, so equal seeds give equal sequences.
 */
using System;

/// <summary>
/// 自定义随机类
/// </summary>
public class CustomRandom
{
    public const uint RAND_FACTOR_A = 1103515245;
    public const uint RAND_FACTOR_C = 12345;
    public const UInt64 ONE_HUNDRED_PCT_VALUE = 10000;

    private UInt32 m_rand_seed; //rand随机数seed
    private UInt32 m_rand_index;    //随机数生成索引

    public CustomRandom(UInt32 seed)
    {
        this.m_rand_seed = seed;
    }
    public UInt32 Seed
    {
        set
        {
            m_rand_seed = value;
        }
        get
        {
            return m_rand_seed;
        }
    }

    /// <summary>
    /// The new seed is seed*1103515245+12345 mod 2^32, and the result is seed*10000/0xffffffff.
    /// From seed 0 this gives seed 12345 and result 0.
    /// </summary>
    public int GetRandNext()
    {
        Seed = (RAND_FACTOR_A * Seed + RAND_FACTOR_C) & 0xffffffff;
        UInt32 r = (uint)((((ulong)Seed) * ONE_HUNDRED_PCT_VALUE) / 0xffffffffL);
        return (int)r;
    }

    /// <summary>
    /// A multiple of 0.0001 within [0, 1].
    /// </summary>
    public Double RandDouble()
    {
        int r = GetRandNext();
        return (r / Convert.ToDouble(ONE_HUNDRED_PCT_VALUE));
    }

    public Double RandDouble(double minValue, double maxValue)
    {
        int r = GetRandNext();
        return minValue + (r / Convert.ToDouble(ONE_HUNDRED_PCT_VALUE)) * (maxValue - minValue);
    }

    public void End()
    {
    }
};
