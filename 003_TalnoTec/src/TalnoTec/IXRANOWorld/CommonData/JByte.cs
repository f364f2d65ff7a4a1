/*
 * Keeps a byte in two fields, each XORed with a different mask made from one random key that all
 * instances share, and gives the value back only when both decodings agree. SetValue writes both
 * fields, GetOriValue and GetOriExValue each undo one mask, and CheckSafeValue compares them. The
 * byte conversion and the operators go through @get.
 */
using System;
namespace TalnoTec.IXRANOWorld.CommonData
{
    public struct JByte
    {
        /// <summary>
        /// Copy under the mask built from two shifts of the key.
        /// </summary>
        private byte m_byOriValue;
        /// <summary>
        /// Copy under the key itself; only the key's low eight bits matter after the cast.
        /// </summary>
        private byte m_byOriValueEx;
        public JByte(byte value)
        {
            this.m_byOriValue = 0;
            this.m_byOriValueEx = 0;
            this.SetValue(value);
        }
        public override string ToString()
        {
            return this.GetOriExValue().ToString();
        }
        public static bool operator == (JByte x, JByte y)
        {
            return x.@get() == y.@get();
        }
        public static bool operator != (JByte x, JByte y)
        {
            return !(x == y);
        }
        public static JByte operator ++(JByte x)
        {
            // The byte cast wraps, so 255 steps to 0.
            return new JByte((byte)(x.@get() + 1));
        }
        public override bool Equals(object obj)
        {
            return obj is JByte && this == (JByte)obj;
        }
        public override int GetHashCode()
        {
            return this.@get().GetHashCode();
        }
        public static implicit operator JByte(byte value)
        {
            return new JByte(value);
        }
        public static implicit operator byte(JByte value)
        {
            return value.@get();
        }
        public byte @get()
        {
            // A default JByte has both fields zero and reads as 0 rather than failing the check.
            if (this.m_byOriValue == 0 && this.m_byOriValueEx == 0)
            {
                return 0;
            }
            byte result = 0;
            if (!this.CheckSafeValue(ref result))
            {
                return 0;
            }
            return result;
        }
        public void SetValue(byte tValue)
        {
            // This ranges 2..7 and 8 - shift ranges 1..6; key 100 gives 6 and 2. Only the low eight
            // bits survive the cast.
            int shift = JByte.m_nKey % 6 + 2;
            // + binds tighter than ^, so the mask is the sum of both shifted keys; XOR undoes
            // itself, so GetOriValue reapplies the same sum.
            this.m_byOriValue = (byte)((int)tValue ^ (JByte.m_nKey >> shift) + (JByte.m_nKey << 8 - shift));
            this.m_byOriValueEx = (byte)((int)tValue ^ JByte.m_nKey);
        }
        public bool CheckSafeValue(ref byte byOriEx)
        {
            // byOriEx receives the key-masked copy even when the check fails.
            byOriEx = this.GetOriExValue();
            return this.GetOriValue() == byOriEx;
        }
        public byte GetOriValue()
        {
            int shift = JByte.m_nKey % 6 + 2;
            return (byte)((int)this.m_byOriValue ^ (JByte.m_nKey >> shift) + (JByte.m_nKey << 8 - shift));
        }
        public byte GetOriExValue()
        {
            return (byte)((int)this.m_byOriValueEx ^ JByte.m_nKey);
        }
        private static Random cRan = new Random();
        /// <summary>
        /// Initializers run in textual order, so cRan must stay declared above this line; the key
        /// is a non-negative int fixed for the whole run.
        /// </summary>
        private static int m_nKey = JByte.cRan.Next();
    }
}
