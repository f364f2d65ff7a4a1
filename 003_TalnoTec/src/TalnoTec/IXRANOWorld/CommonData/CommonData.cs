/*
 * Holds a guild record and two value types that keep a number in memory as two differently masked
 * copies. The copies are checked against each other whenever the value is read. JInt and JShort
 * each take a random static key once per process. SetValue writes both masked copies. get()
 * unmasks both and returns the value only when they agree, and returns -1 otherwise.
 */
using System;
using System.Collections.Generic;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public class JGuildSkillInfo
    {
        public Dictionary<byte, byte> SkillInfos;
        public int m_nGuildUID;
        public string m_nGuildName;
        public JGuildSkillInfo()
        {
            Reset();
        }
        /// <summary>
        /// Replaces the dictionary rather than clearing it, so any reference held to the old one
        /// keeps its entries; -1 and an empty name are the reset values.
        /// </summary>
        public void Reset()
        {
            SkillInfos = new Dictionary<byte, byte>();
            m_nGuildUID = -1;
            m_nGuildName = string.Empty;
        }
    }

    public struct JInt
    {
        private static Random cRan = new Random();
        /// <summary>
        /// Random.Next() is never negative, so the key is between 0 and int.MaxValue - 1, and r
        /// below always falls in 8..31.
        /// </summary>
        private static int m_nKey = cRan.Next();
        private int m_nOriValue;
        private int m_nOriValueEx;
        public JInt(int value)
        {
            m_nOriValue = 0;
            m_nOriValueEx = 0;
            this.SetValue(value);
        }
        public override string ToString()
        {
            return this.GetOriExValue().ToString();
        }
        public static bool operator ==(JInt x, JInt y)
        {
            return x.get() == y.get();
        }
        public static bool operator !=(JInt x, JInt y)
        {
            return !(x == y);
        }
        public static JInt operator ++(JInt x)
        {
            return new JInt(x.get() + 1);
        }
        public override bool Equals(object obj)
        {
            return obj is JInt && this == (JInt)obj;
        }
        public override int GetHashCode()
        {
            return this.get().GetHashCode();
        }
        public static implicit operator JInt(int value)
        {
            return new JInt(value);
        }
        public static implicit operator int(JInt value)
        {
            return value.get();
        }
        public int get()
        {
            // A default JInt has both fields zero and reads as 0 without the check.
            if (this.m_nOriValue == 0 && this.m_nOriValueEx == 0)
            {
                return 0;
            }
            int tReturn = -1;
            if (!this.CheckSafeValue(ref tReturn))
            {
                // When the two copies disagree, -1 is returned, which cannot be told apart from a
                // stored -1.
                return -1;
            }
            return tReturn;
        }
        public void SetValue(int tValue)
        {
            int r = m_nKey % 24 + 8;
            // Addition binds tighter than ^, so the value is XORed with the sum of two shifts of
            // the key. Example with key 100: r = 100 % 24 + 8 = 12, and the mask is (100 >> 12) +
            // (100 << 20) = 104857600.
            m_nOriValue = tValue ^ (m_nKey >> r) + (m_nKey << (32 - r));
            // With key 100, storing 5 gives 5 ^ 100 = 97; GetOriExValue XORs 97 with 100 to get 5
            // back.
            m_nOriValueEx = tValue ^ m_nKey;
        }
        public bool CheckSafeValue(ref int nOriEx)
        {
            nOriEx = this.GetOriExValue();
            if (!(this.GetOriValue() == nOriEx))
            {
                return false;
            }
            return true;
        }
        public int GetOriValue()
        {
            int r = m_nKey % 24 + 8;
            return m_nOriValue ^ (m_nKey >> r) + (m_nKey << (32 - r));
        }
        public int GetOriExValue()
        {
            return m_nOriValueEx ^ m_nKey;
        }
    }
    public struct JShort
    {
        private static Random cRan = new Random();
        private static int m_nKey = cRan.Next();
        private short m_sOriValue;
        private short m_sOriValueEx;
        public JShort(short value)
        {
            m_sOriValue = 0;
            m_sOriValueEx = 0;
            this.SetValue(value);
        }
        /// <summary>
        /// Reads the second copy directly, skipping the agreement check that get() applies.
        /// </summary>
        public override string ToString()
        {
            return this.GetOriExValue().ToString();
        }
        public string ToString(string format)
        {
            return this.GetOriExValue().ToString(format);
        }
        public static bool operator ==(JShort x, JShort y)
        {
            return x.get() == y.get();
        }
        public static bool operator !=(JShort x, JShort y)
        {
            return !(x == y);
        }
        public override bool Equals(object obj)
        {
            return obj is JShort && this == (JShort)obj;
        }
        public override int GetHashCode()
        {
            return this.get().GetHashCode();
        }
        public static implicit operator JShort(short value)
        {
            return new JShort(value);
        }
        public static implicit operator short(JShort value)
        {
            return value.get();
        }
        /// <summary>
        /// Follows the same rules as JInt.get(): both fields zero reads as 0, and a mismatch reads
        /// as -1.
        /// </summary>
        public short get()
        {
            if (this.m_sOriValue == 0 && this.m_sOriValueEx == 0)
            {
                return 0;
            }
            short tReturn = -1;
            if (!this.CheckSafeValue(ref tReturn))
            {
                return -1;
            }
            return tReturn;
        }
        public void SetValue(short tValue)
        {
            // tr always falls in 4..15 because the key is never negative, so 16 - tr stays
            // positive.
            int tr = m_nKey % 12 + 4;
            m_sOriValue = (short)(tValue ^ (m_nKey >> tr) + (m_nKey << (16 - tr)));
            // The cast keeps only the low 16 bits; in GetOriExValue the XOR with the full key
            // followed by the cast cancels those same bits and restores the value.
            m_sOriValueEx = (short)(tValue ^ m_nKey);
        }
        public bool CheckSafeValue(ref short sOriEx)
        {
            sOriEx = this.GetOriExValue();
            if (!(this.GetOriValue() == sOriEx))
            {
                return false;
            }
            return true;
        }
        public short GetOriValue()
        {
            int tr = m_nKey % 12 + 4;
            return (short)(m_sOriValue ^ (m_nKey >> tr) + (m_nKey << (16 - tr)));
        }
        public short GetOriExValue()
        {
            return (short)(m_sOriValueEx ^ m_nKey);
        }
    }
}
