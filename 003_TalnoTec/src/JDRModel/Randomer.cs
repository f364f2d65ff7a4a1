/*
 * Wraps one shared static Random for integer, float, boolean and element picks. The float and
 * element picks are built on the integer Range. Every member is static, so the instance
 * constructor creates an object with no state.
 */
using System;
using System.Collections.Generic;

namespace JDRModel
{
    public sealed class Randomer
    {
        private static Random _random = new Random();

        private const float DIVISOR = 10000.0f;

        public Randomer()
        {
        }

        public static int Range(int min, int max)
        {
            // The upper bound is exclusive: Range(3, 7) returns 3 to 6. When min > max, as in
            // Range(7, 3), the result is 7. Equal bounds also return min.
            return min > max ? min : _random.Next(min, max);
        }

        public static float Range(float minVal, float maxVal)
        {
            // v runs from 0 to 9999, so the result steps by a ten-thousandth of the span and never
            // reaches maxVal. For example, Range(0f, 2f) gives values from 0 to 1.9998 in steps of
            // 0.0002.
            int v = Range(0, 10000);
            return minVal + (maxVal - minVal) * (v / DIVISOR);
        }

        public static bool RandomTorF()
        {
            return _random.Next(0, 2) == 1;
        }

        public static T RandArray<T>(T[] arr)
        {
            // An empty array gives Range(0, 0) == 0, and indexing it throws
            // IndexOutOfRangeException. An empty list in RandList throws
            // ArgumentOutOfRangeException.
            return arr[Range(0, arr.Length)];
        }

        public static T RandList<T>(List<T> list)
        {
            return list[Range(0, list.Count)];
        }
    }
}
