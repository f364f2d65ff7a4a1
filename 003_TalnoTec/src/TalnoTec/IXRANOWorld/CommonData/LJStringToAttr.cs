/*
 * Parses an attribute string into a dictionary of attribute type to value, scaled by ratio.
 */
using System;
using System.Collections.Generic;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public static class LJStringToAttr
    {
        /// <summary>
        /// 转换具体属性
        /// </summary>
        public static Dictionary<LJAttrTypeEnum, float> ToAttr(this string str, float ratio = 1)
        {
            if (string.IsNullOrEmpty(str))
            {
                // Null or empty input gives null, not an empty dictionary.
                return null;
            }
            Dictionary<LJAttrTypeEnum, float> dict = new
                Dictionary<LJAttrTypeEnum, float>();
            // Entries are split on '_' and fields on '|'. "type|flag|value" puts a non-"0" flag at
            // type + 1000, the offset LJUnitData.GetRatio reads. "type|value" keys the type
            // directly. Other field counts are skipped. Example: "5|1|20_7|3" with ratio 2 gives
            // {1005: 40, 7: 6}.
            string[] lines = str.Split('_');
            foreach (string line in lines)
            {
                string[] parts = line.Split('|');
                if (parts.Length == 3)
                {
                    // Malformed numbers make Parse throw, float.Parse follows the current culture,
                    // and a repeated key makes Add throw.
                    int temp = int.Parse(parts[0]);
                    float con = float.Parse(parts[2]) * ratio;
                    if (parts[1] == "0")
                    {
                        dict.Add((LJAttrTypeEnum)temp, con);
                    }
                    else
                    {
                        dict.Add((LJAttrTypeEnum)(temp + 1000), con);
                    }
                }
                else if (parts.Length == 2)
                {
                    int temp = int.Parse(parts[0]);
                    float con = float.Parse(parts[1]) * ratio;
                    dict.Add((LJAttrTypeEnum)temp, con);
                }
            }
            return dict;
        }
    }
}
