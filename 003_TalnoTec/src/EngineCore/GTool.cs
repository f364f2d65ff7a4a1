using System;
using System.Globalization;
using CoreMath;


namespace EngineCore
{
    public class GTool
    {
        /// <summary>
        /// Parses "x,y,z" with float.Parse under the invariant culture. Missing parts stay 0, and
        /// more than three parts throws.
        /// </summary>
        public static CoreMath.GVector3 ReadStrVec3(string strPos)
        {
            char[] c = new char[] { ',' };
            string[] arr = strPos.Split(c);
            float[] vec = new float[3];

            for(int i = 0;i < arr.Length;i++)
            {
                vec[i] = float.Parse(arr[i], CultureInfo.InvariantCulture);
            }

            return new CoreMath.GVector3(vec[0],vec[1],vec[2]);
        }
    }
}
