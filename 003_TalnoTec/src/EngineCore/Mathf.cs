/*
 * Float math helpers over System.Math, packers that scale, round and clamp floats into bytes or
 * ushorts, and random helpers sharing one static System.Random. Each Compress method rounds with
 * RoundToInt or CeilToInt, then clamps.
 */
using System;

namespace EngineCore
{
	public class Mathf
	{
		public const float Deg2Rad = 0.017453292f;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float PI = 3.1415927f;
		public const float Rad2Deg = 57.29578f;
		private static System.Random _random = new System.Random();

		public static float Clamp(float inVal, float minVal, float maxVal)
		{
			// Reversed bounds are swapped, so Clamp(5, 10, 0) still returns 5.
			if (minVal > maxVal)
			{
				float oldMin = minVal;
				minVal = maxVal;
				maxVal = oldMin;
			}
			if (inVal > maxVal)
			{
				return maxVal;
			}
			if (inVal < minVal)
			{
				return minVal;
			}
			return inVal;
		}
		public static float Min(float a, float b)
		{
			return System.Math.Min(a, b);
		}
		public static float Max(float a, float b)
		{
			return System.Math.Max(a, b);
		}
		public static int Max(int a, int b)
		{
			return System.Math.Max(a, b);
		}
		public static float Lerp(float from, float to, float rate) {
			return from + (to - from) * rate;
		}
		public static float Sin(float a)
		{
			return (float)System.Math.Sin((double)a);
		}
		public static float Asin(float a)
		{
			return (float)System.Math.Asin((double)a);
		}
		public static float Cos(float a)
		{
			return (float)System.Math.Cos((double)a);
		}
		public static float Acos(float a)
		{
			return (float)System.Math.Acos((double)a);
		}
		public static float Abs(float a)
		{
			return (float)System.Math.Abs(a);
		}
		public static float Pow(float x, float y)
		{
			return (float)System.Math.Pow((double)x, (double)y);
		}
		public static float Sqrt(float a)
		{
			return (float)System.Math.Sqrt((double)a);
		}
		public static float Repeat(float a, float sec)
		{
			if (System.Math.Abs(sec) < 0.00001)
			{
				return a;
			}
			// The cast truncates toward zero, keeping the sign of a: Repeat(7, 5) is 2, Repeat(-7,
			// 5) is -2.
			int wholePeriods = (int)(a / sec);
			return a - sec * (float)wholePeriods;
		}
		public static int RoundToInt(float val)
		{
			// Adds 0.5 and truncates toward zero, so 2.5 gives 3 and 2.4 gives 2.
			return (int)(val + 0.5);
		}
		public static int CeilToInt(float val)
		{
			return (int)System.Math.Ceiling((double)val);
		}
		public static byte CompressAngle(float angle)
        {
            // Only one 360 shift is applied before the clamp; after +180 the range 0..360 times
            // 0.65 spans 0..234, e.g. 90 gives 175.5, rounded to 176.
            if (angle < -180f)
            {
                angle += 360f;
            }
            else if (angle > 180f)
            {
                angle -= 360f;
            }
			return (byte)Mathf.RoundToInt(Mathf.Clamp(angle + 180f, 0f, 360f) * 0.65f);
		}
		public static byte CompressDir(float dir)
		{
			// Stores dir in hundredths offset by 100, range 0..200: 0.5 gives 50 + 100 = 150.
			return (byte)(Mathf.Clamp((float)Mathf.RoundToInt(dir * 100f), -100f, 100f) + 100f);
		}
		public static ushort CompressHeight(float height)
		{
			// The 30000 offset lets heights down to -30 fit: 1.5 gives 1500 + 30000 = 31500.
			return (ushort)Mathf.Clamp((float)(Mathf.RoundToInt(height * 1000f) + 30000), 0f, 65535f);
		}
		public static byte CompressHPRate(float rate)
		{
			// Ceiling keeps any positive rate above 0: 0.001 * 255 = 0.255 becomes 1.
			return (byte)Mathf.Clamp((float)Mathf.CeilToInt(rate * 255f), 0f, 255f);
		}
		public static ushort CompressPos(float pos)
		{
			// Steps of 1/200, so negative positions clamp to 0 and the top is 65535 / 200 =
			// 327.675.
			return (ushort)Mathf.Clamp((float)Mathf.RoundToInt(pos * 200f), 0f, 65535f);
		}
		public static byte CompressPush(float push)
		{
			return (byte)(Mathf.Clamp((float)Mathf.RoundToInt(push * 10f), -100f, 100f) + 100f);
		}
		public static byte CompressQuake(float quake)
		{
			return (byte)Mathf.Clamp((float)Mathf.RoundToInt(quake * 10f), 0f, 255f);
		}
		public static byte CompressRate(float rate)
		{
			return (byte)Mathf.Clamp((float)Mathf.RoundToInt(rate * 255f), 0f, 255f);
		}

		public static float ExtractRate(byte rate)
		{
			return (float)rate / 255f;
		}

		internal static float AngleFormat(double angle)
		{
			// C# % keeps the dividend's sign, so -90 stays -90 and is shifted to 270; 720 gives 0.
			angle %= 360;
			if (angle < -0.000001)
				angle = 360 + angle;

			if (System.Math.Abs(360 - angle) < 0.000001)
				return 0;
			else
				return (float)angle;
		}

        internal static int Range(int min, int max)
		{
			// Next excludes max, so Range(0, 10) yields 0..9.
			return _random.Next(min, max);
		}

		internal static float Range(float min, float max)
		{
			return (float)(min + (max - min) * _random.NextDouble());
		}

		internal static byte[] RandByteArray(int nCount, bool randStart)
		{
            if (!(nCount > 0))
            {
                nCount = 1;
            }
            byte[] bytes = new byte[nCount];
			byte b = 0;
			if (randStart)
			{
				b = (byte)Mathf.Range(0, 10);
			}

			for (int i = 0; i < nCount; i++)
			{
				// Consecutive values from start b: b = 3 and nCount 4 give 3, 4, 5, 6 before
				// shuffling.
				bytes[i] = (byte)(i + (int)b);
			}
			int unshuffledCount = (int)nCount;
			for (int j = (int)(nCount - 1); j >= 0; j--)
			{
				// Fisher-Yates: unshuffledCount equals j + 1 here, so slot j swaps with a random
				// index in 0..j.
				int swapIndex = Mathf.Range(0, unshuffledCount);
				byte b2 = bytes[j];
				bytes[j] = bytes[swapIndex];
				bytes[swapIndex] = b2;
				unshuffledCount--;
			}
			return bytes;
		}
	}
}
