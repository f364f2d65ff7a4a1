/*
 * An integer setting that is either fixed or drawn between min and max on each read. Every read
 * stores its result for GetLastValue. Conversion from int gives a fixed value with min equal to
 * max. Conversion to int, the operators, MilToSecond and CMToM all call GetValue, so a random
 * field draws again on each use.
 */
using System;
using JDRModel.EditorAttributes;
using TalnoTec;

namespace JDRModel.AITree
{
    public class ValueField
    {
        public enum ValueType
        {
            Fixed = 0,
            RandomMinAndMax = 1,
        }
        public ValueType type;

        public int min;
        public int max;

        public static implicit operator ValueField(int v)
        {
            return new ValueField() { type = ValueType.Fixed, max = v, min = v, };
        }

        public static implicit operator int(ValueField v)
        {
            return v.GetValue();
        }

        public static float operator /(ValueField v, float r)
        {
            int value = v.GetValue();
            return value / r;
        }

        public static float operator *(ValueField v, float r)
        {
            int value = v.GetValue();
            return value * r;
        }

        /// <summary>
        /// Example: 1500 gives 1.5.
        /// </summary>
        public float MilToSecond()
        {
            return GetValue() / 1000f;
        }

        public float CMToM()
        {
            return GetValue() / 100f;
        }

        public int GetValue()
        {
            // Fixed yields min, and a type outside the switch also falls back to min.
            int value = min;
            switch (type)
            {
                case ValueType.Fixed:
                    value = min;
                    break;
                case ValueType.RandomMinAndMax:
                    value = Randomer.Range(min, max);
                    break;
            }
            lastValue = value;
            return value;
        }

        public int GetLastValue()
        {
            return lastValue;
        }
        int lastValue = 0;
    }
}
