/*
 * Static helpers that turn stored fixed-point battle values into floats and back, and pick a
 * random multiplier around 1.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using FastBuf;
using JClass;
using System;

public class BattleBuffUtil
{
    private static Dictionary<LJAttrTypeEnum, LJAttrTypeEnum> _dictData2Ratio = new Dictionary<LJAttrTypeEnum, LJAttrTypeEnum>();

    private const int ACCURACYMUL = 10000;

    //计算buff值
    public static float RealBuffVal(float val)
    {
        return (float)val / (BattleBuffUtil.ACCURACYMUL);
    }

    public static float RealAttrVal(float val)
    {
        return val / 1000;
    }

    public static float ExpAttrVal(float val)
    {
        return val * 1000;
    }

    //计算(1-val)到(1+val)之间的随机值，输入参数为0-1的float。
    public static float PercentRevise(float val)
    {
        // Example: val 0.1 gives 0.9 plus 0.2 times a random 0..1, so a result from 0.9 to 1.1;
        // val 0 always gives exactly 1.
        return (1 - val) + (2 * val * UnityEngine.Random.Range(0, 1.0f));
    }
}
