/*
 * Converts between LJAttrTypeEnum and the narrower stat and ability enums by numeric offset. Base
 * stats share their values, and abilities sit 50 above in the attribute enum. The range checks
 * classify a raw attribute value.
 */
using FastBuf;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public static class EnumExtensions
    {
        public static AbilityType ToAbilityType(this LJAttrTypeEnum type)
        {
            // Attribute 51 maps to ability 1, and ToAttrType below adds the 50 back.
            return (AbilityType)(type - 50);
        }

        public static BaseStatType ToBaseStatType(this LJAttrTypeEnum type)
        {
            return (BaseStatType)type;
        }

        public static LJAttrTypeEnum ToAttrType(this AbilityType type)
        {
            return (LJAttrTypeEnum)(type + 50);
        }

        public static LJAttrTypeEnum ToAttrType(this BaseStatType type)
        {
            return (LJAttrTypeEnum)type;
        }

        public static LJAttrTypeEnum ToMagicType(this BaseStatType type)
        {
            switch (type)
            {
                case BaseStatType.STR:
                    return LJAttrTypeEnum.STR;

                case BaseStatType.DEX:
                    return LJAttrTypeEnum.DEX;

                case BaseStatType.DUR:
                    return LJAttrTypeEnum.DUR;

                case BaseStatType.WIS:
                    return LJAttrTypeEnum.WIS;
            }
            // Any other stat falls through to ClientMax instead of throwing.
            return LJAttrTypeEnum.ClientMax;
        }

        public static bool IsBaseStat(this LJAttrTypeEnum type)
        {
            // Every value at or below 4, negatives included, counts as a base stat.
            if ((int)type <= 4)
                return true;
            return false;
        }

        public static bool IsAbilityType(this LJAttrTypeEnum type)
        {
            if ((int)type >= 51 && (int)type <= 97)
                return true;
            return false;
        }
    }
}
