/*
 * Keeps a float as its 32-bit pattern in two int fields, each XORed with a different mask from one
 * random key shared by all instances, and yields the value only when both decodings agree.
 * SetValue turns the float's bits into an int before masking. The two Get methods unmask and turn
 * the bits back into a float. Equality and the float conversion go through @get and
 * CheckSafeValue's comparison.
 */
using System;
namespace TalnoTec.IXRANOWorld.CommonData
{
    public struct JFloat
    {
        private int m_nOriValue;
        private int m_nOriValueEx;
        public JFloat(float value)
        {
            this.m_nOriValue = 0;
            this.m_nOriValueEx = 0;
            this.SetValue(value);
        }
        public override string ToString()
        {
            return this.GetOriExValue().ToString();
        }
        public string ToString(string format)
        {
            return this.GetOriExValue().ToString(format);
        }
        public override bool Equals(object obj)
        {
            return obj is JFloat && this == (JFloat)obj;
        }
        public override int GetHashCode()
        {
            return this.@get().GetHashCode();
        }
        public static bool operator == (JFloat x, JFloat y)
        {
            return x.@get() == y.@get();
        }
        public static bool operator != (JFloat x, JFloat y)
        {
            return !(x == y);
        }
        public static implicit operator JFloat(float value)
        {
            return new JFloat(value);
        }
        public static implicit operator float(JFloat value)
        {
            return value.@get();
        }
        public float @get()
        {
            // Zero in both fields means a default JFloat, which reads as 0f.
            if (this.m_nOriValue == 0 && this.m_nOriValueEx == 0)
            {
                return 0f;
            }
            float result = -1f;
            if (!this.CheckSafeValue(ref result))
            {
                // Disagreeing copies read as -1f, the same as a stored -1f; a stored NaN also ends
                // here, since NaN never equals itself.
                return -1f;
            }
            return result;
        }
        public void SetValue(float tValue)
        {
            // Both directions use BitConverter with the same byte order, so the bit pattern comes
            // back exactly; 1.0f becomes the int 0x3F800000.
            byte[] bytes = BitConverter.GetBytes(tValue);
            int bits = BitConverter.ToInt32(bytes, 0);
            // The key is never negative, so this ranges 8..31 and 32 - shift ranges 1..24; key 100
            // gives 12 and 20.
            int shift = JFloat.m_nKey % 24 + 8;
            // The mask is the sum of the two shifted keys, since + binds tighter than ^, and
            // GetOriValue applies the same sum to restore the bits.
            this.m_nOriValue = (bits ^ (JFloat.m_nKey >> shift) + (JFloat.m_nKey << 32 - shift));
            this.m_nOriValueEx = (bits ^ JFloat.m_nKey);
        }
        public bool CheckSafeValue(ref float fOriEx)
        {
            fOriEx = this.GetOriExValue();
            // Compares decoded floats, not raw bits, so 0f and -0f pass as equal.
            return this.GetOriValue() == fOriEx;
        }
        public float GetOriValue()
        {
            int shift = JFloat.m_nKey % 24 + 8;
            int value = this.m_nOriValue ^ (JFloat.m_nKey >> shift) + (JFloat.m_nKey << 32 - shift);
            byte[] bytes = BitConverter.GetBytes(value);
            return BitConverter.ToSingle(bytes, 0);
        }
        public float GetOriExValue()
        {
            int value = this.m_nOriValueEx ^ JFloat.m_nKey;
            byte[] bytes = BitConverter.GetBytes(value);
            return BitConverter.ToSingle(bytes, 0);
        }
        private static Random cRan = new Random();
        /// <summary>
        /// Needs cRan initialized first, which its earlier declaration ensures; the key stays the
        /// same for the run.
        /// </summary>
        private static int m_nKey = JFloat.cRan.Next();
    }
}
