/*
 * Converts between the combined attribute enum and the base-stat and ability enums, and classifies
 * combined attribute values. Base stats share their numbers with the combined enum, while
 * abilities sit 50 higher in it.
 */
using JDict;

namespace JClass
{
    public static class EnumExtensions
    {
        /// <summary>
        /// 总属性的type转换为属性类型枚举
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static AbilityType ToAbilityType(this LJAttrTypeEnum type)
        {
            // Inverse of ToAttrType(AbilityType): attribute 53 becomes ability 3, and
            // IsAbilityType's range 51..97 maps to abilities 1..47.
            return (JDict.AbilityType)((int)type - 50);
        }

        public static BaseStatType ToBaseStatType(this LJAttrTypeEnum type)
        {
            return (JDict.BaseStatType)type;
        }

        public static LJAttrTypeEnum ToAttrType(this AbilityType type)
        {
            return (LJAttrTypeEnum)((int)type + 50);
        }

        public static LJAttrTypeEnum ToAttrType(this BaseStatType type)
        {
            return (LJAttrTypeEnum)type;
        }

        /// <summary>
        /// Only STR, DEX, DUR and WIS map to their same-named attributes; any other stat yields
        /// ClientMax.
        /// </summary>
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
                default:
                    return LJAttrTypeEnum.ClientMax;
            }
        }
        
        public static bool IsBaseStat(this LJAttrTypeEnum type)
        {
            // Counts every value up to 4, zero included, as a base stat.
            return (int)type <= 4;
        }

        public static bool IsAbilityType(this LJAttrTypeEnum type)
        {
            return (int)type >= 51 && (int)type <= 97;
        }

        public static string DescKey(this ExclusiveWeaponType type)
        {
            // Value 0 and SecondHand each have a text key; any other type gets an empty string.
            return (int)type == 0 ? "UI21361" : (type == ExclusiveWeaponType.SecondHand ? "UI21362" : string.Empty);
        }
    }
}
