/*
 * Static helpers that convert between stored and real numbers: buff values are scaled by 10000,
 * attribute values by LJUnitData.ExpDouble (1000).
 */
using EngineCore;
using TalnoTec;
using System;
using System.Collections.Generic;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public class BattleBuffUtil
    {
        private const int ACCURACYMUL = 10000;
        private static Dictionary<LJAttrTypeEnum, LJAttrTypeEnum> _dictData2Ratio = new Dictionary<LJAttrTypeEnum, LJAttrTypeEnum>();      
        /// <summary>
        /// Divides a stored buff value by 10000; for example, 2500 becomes 0.25.
        /// </summary>
        public static float RealBuffVal(float val)
        {
            return val / ACCURACYMUL;
        }
        /// <summary>
        /// Divides by 1000; for example, 12345 becomes 12.345. ExpAttrVal is the inverse.
        /// </summary>
        public static float RealAttrVal(float val)
        {
            return val / LJUnitData.ExpDouble;
        }
        public static float ExpAttrVal(float val)
        {
            return val * LJUnitData.ExpDouble;
        }
        /// <summary>
        /// Maps r = Mathf.Range(0, 1) onto 1 - val + 2·val·r, so r = 0 gives 1 - val and r = 1
        /// gives 1 + val; val 0.05 spans 0.95 to 1.05.
        /// </summary>
        public static float PercentRevise(float val)
        {
            return 1 - val + 2 * val * Mathf.Range(0, 1);
        }
    }
}
