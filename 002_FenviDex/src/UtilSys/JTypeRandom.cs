/*
 * Value types that keep an int, short, float or byte as two separately encoded copies instead of
 * the plain value. SetValue encodes both copies with a per-type key that is chosen at random when
 * the type is initialized. get decodes both copies and compares them, returning the decoded value
 * only when they agree and a fixed fallback when they do not. An all-zero struct reads as 0.
 * Implicit conversions, equality and hashing all go through get, so callers handle plain numbers
 * and the encoded bits differ from run to run.
 */
using System;

namespace UtilSys
{
    #region JInt 随机型数值
    public struct JInt
    {
        /// <summary>
        /// A struct constructor must assign every field before it can call an instance method, so
        /// both fields are zeroed before SetValue runs.
        /// </summary>
        public JInt(int value)
        {
            m_nOriValue = 0;
            m_nOriValueEx = 0;
            SetValue(value);
        }

        /// <summary>
        /// Prints the decoded second copy directly, without the comparison that get performs.
        /// </summary>
        public override string ToString()
        {
            return GetOriExValue().ToString();
        }
        /// <summary>
        /// Compares decoded values, so two instances holding the same number are equal even though
        /// their stored bits differ.
        /// </summary>
        public static bool operator ==(JInt x, JInt y)
        {
            return x.get() == y.get();
        }
        public static bool operator !=(JInt x, JInt y)
        {
            return !(x == y);
        }
        /// <summary>
        /// Returns a new instance encoding get()+1; for example, a mismatched value reads -1 and
        /// increments to 0.
        /// </summary>
        public static JInt operator ++(JInt x)
        {
            return new JInt(x.get() + 1);
        }
        public override bool Equals(object obj)
        {
            return this == (JInt)obj;
        }
        public override Int32 GetHashCode()
        {
            return get().GetHashCode();
        }
        public static implicit operator JInt(int value)
        {
            return new JInt(value);
        }
        public static implicit operator int(JInt value)
        {
            return value.get();
        }

        //===========================以下为strust漏洞安全
        // 取数值，如果不相等则返回-1
        public int get()
        {
            // A default-constructed JInt has both fields zero and reads as 0 without running the
            // check.
            if (m_nOriValue == 0 && m_nOriValueEx == 0)
            {
                return 0;	// 没有初始化不合法，也不报错
            }
            int nOriEx = -1;
            if (!CheckSafeValue(ref nOriEx))
            {
                // A stored -1 and a failed comparison return the same value.
                return -1;	// 错误，数值不等
            }
            return nOriEx;
        }
        ///<summary>  
        ///对参数进行二次值
        ///</summary>  
        public void SetValue(int tValue)
        {
            // m_nKey is non-negative, so nOriKey is in 8..31 and the second shift is in 1..24; for
            // example, m_nKey % 24 == 5 gives shifts of 13 and 19. Because + binds tighter than ^,
            // the value is XORed with the sum of the two shifted keys.
            int nOriKey = m_nKey % 24 + 8;
            m_nOriValue = (tValue ^ (m_nKey >> nOriKey) + (m_nKey << (32 - nOriKey)));
            // The second copy uses a plain XOR with the key; XORing again with the same key
            // restores the value.
            m_nOriValueEx = (tValue ^ m_nKey);
        }

        ///<summary>  
        ///检查是否被修改过
        ///</summary>  
        public bool CheckSafeValue(ref int nOriEx)
        {
            // Both copies must decode to the same number; changing one without the other makes
            // them differ.
            nOriEx = GetOriExValue();
            if (GetOriValue() != nOriEx)
            {
                // 修改
                return false;
            }
            return true;
        }
        ///<summary>  
        ///取得加密数
        ///</summary>  
        public int GetOriValue()
        {
            // Must use exactly the same mask as SetValue, because XORing with it a second time
            // undoes the first.
            int nOriKey = m_nKey % 24 + 8;
            return (m_nOriValue ^ (m_nKey >> nOriKey) + (m_nKey << (32 - nOriKey)));
        }
        public int GetOriExValue()
        {
            return (m_nOriValueEx ^ m_nKey);
        }

        static System.Random cRan = new System.Random();
        /// <summary>
        /// Static initializers run in text order, so cRan exists before m_nKey is drawn. Each
        /// struct type has its own key, fixed for the life of the process, and Random.Next never
        /// returns a negative number.
        /// </summary>
        static Int32 m_nKey = cRan.Next();
        private Int32 m_nOriValue;
        private Int32 m_nOriValueEx;
    }
    #endregion

    #region JShort
    /// <summary>
    /// Same two-copy scheme as JInt, sized for 16 bits.
    /// </summary>
    public struct JShort
    {
        public JShort(short value)
        {
            m_sOriValue = 0;
            m_sOriValueEx = 0;
            SetValue(value);
        }

        public override string ToString()
        {
            return GetOriExValue().ToString();
        }
        public string ToString(string format)
        {
            return GetOriExValue().ToString(format);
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
            return this == (JShort)obj;
        }

        public override Int32 GetHashCode()
        {
            return get().GetHashCode();
        }
        public static implicit operator JShort(short value)
        {
            return new JShort(value);
        }
        public static implicit operator short(JShort value)
        {
            return value.get();
        }

        //===========================以下为strust漏洞安全
        // 取数值，
        public short get()
        {
            if (m_sOriValue == 0 && m_sOriValueEx == 0)
            {
                return 0;	// 没有初始化还不合法，也不报错
            }
            short nOriEx = -1;
            if (!CheckSafeValue(ref nOriEx))
            {
                return -1;	// 错误，数值不等
            }
            return nOriEx;
        }
        ///<summary>  
        ///对参数进行二次值
        ///</summary>  
        public void SetValue(short tValue)
        {
            // tValue 二次加密一个整数   
            int nOriKey = m_nKey % 12 + 4;
            // The mask is computed in int and then cast to short. Only the low 16 bits survive the
            // cast, and XOR works bit by bit, so GetOriValue's identical mask and cast still
            // recover the value. nOriKey is in 4..15, giving a second shift of 1..12.
            m_sOriValue = (short)(tValue ^ (m_nKey >> nOriKey) + (m_nKey << (16 - nOriKey)));
            m_sOriValueEx = (short)(tValue ^ m_nKey);
        }

        ///<summary>  
        ///检查是否被修改过
        ///</summary>  
        public bool CheckSafeValue(ref short sOriEx)
        {
            sOriEx = GetOriExValue();
            if (GetOriValue() != sOriEx)
            {
                // 修改
                return false;
            }
            return true;
        }
        ///<summary>  
        ///取得加密数
        ///</summary>  
        public short GetOriValue()
        {
            int nOriKey = m_nKey % 12 + 4;
            return (short)(m_sOriValue ^ (m_nKey >> nOriKey) + (m_nKey << (16 - nOriKey)));
        }
        public short GetOriExValue()
        {
            return (short)(m_sOriValueEx ^ m_nKey);
        }

        static System.Random cRan = new System.Random();
        static Int32 m_nKey = cRan.Next();
        private short m_sOriValue;
        private short m_sOriValueEx;
    }
    #endregion

    #region JFloat
    /// <summary>
    /// Stores the float's raw 32 bits through the same integer encoding as JInt.
    /// </summary>
    public struct JFloat
    {
        public JFloat(float value)
        {
            m_nOriValue = 0;
            m_nOriValueEx = 0;
            SetValue(value);
        }

        public override string ToString()
        {
            return GetOriExValue().ToString();
        }
        public string ToString(string format)
        {
            return GetOriExValue().ToString(format);
        }

        public override bool Equals(object obj)
        {
            return this == (JFloat)obj;
        }
        public override Int32 GetHashCode()
        {
            return get().GetHashCode();
        }
        public static bool operator ==(JFloat x, JFloat y)
        {
            return x.get() == y.get();
        }
        public static bool operator !=(JFloat x, JFloat y)
        {
            return !(x == y);
        }

        public static implicit operator JFloat(float value)
        {
            return new JFloat(value);
        }
        public static implicit operator float(JFloat value)
        {
            return value.get();
        }

        //===========================以下为strust漏洞安全
        // 取数值，
        public float get()
        {
            if (m_nOriValue == 0 && m_nOriValueEx == 0)
            {
                return 0;	// 没有初始化还不合法，也不报错
            }
            float fOriEx = -1;
            if (!CheckSafeValue(ref fOriEx))
            {
                return -1;	// 错误，数值不等
            }
            return fOriEx;
        }
        ///<summary>  
        ///对参数进行二次值
        ///</summary>  
        public unsafe void SetValue(float tValue)
        {
            // tValue 二次加密一个整数   
            Int32 nValue = 0;
            // Reinterprets the float's bits as an Int32 without converting the number; this needs
            // the assembly to allow unsafe code.
            nValue = *(Int32*)&tValue;

            int nOriKey = m_nKey % 24 + 8;
            m_nOriValue = (nValue ^ (m_nKey >> nOriKey) + (m_nKey << (32 - nOriKey)));
            m_nOriValueEx = (nValue ^ m_nKey);
        }

        ///<summary>  
        ///检查是否被修改过
        ///</summary>  
        public bool CheckSafeValue(ref float fOriEx)
        {
            // Both copies are turned back into floats and compared as float values.
            fOriEx = GetOriExValue();
            if (GetOriValue() != fOriEx)
            {
                // 修改
                return false;
            }
            return true;
        }
        ///<summary>  
        ///取得加密数
        ///</summary>  
        public unsafe float GetOriValue()
        {
            int nOriKey = m_nKey % 24 + 8;
            int nValue = (m_nOriValue ^ (m_nKey >> nOriKey) + (m_nKey << (32 - nOriKey)));
            float fValue = 0;
            // Turns the decoded int bits back into a float by the same pointer reinterpretation.
            fValue = *(float*)& nValue;
            return fValue;
        }
        public unsafe float GetOriExValue()
        {
            int nValue = (m_nOriValueEx ^ m_nKey);
            float fValue = 0;
            fValue = *(float*)&nValue;
            return fValue;
        }

        static System.Random cRan = new System.Random();
        static Int32 m_nKey = cRan.Next();
        private Int32 m_nOriValue;
        private Int32 m_nOriValueEx;
    }
    #endregion

    #region JByte
	/// <summary>
	/// Same scheme for a single byte.
	/// </summary>
	public struct JByte
    {
        public JByte(byte value)
        {
            m_byOriValue = 0;
            m_byOriValueEx = 0;
            SetValue(value);
        }

        public override string ToString()
        {
            return GetOriExValue().ToString();
        }
        public static bool operator ==(JByte x, JByte y)
        {
            return x.get() == y.get();
        }
        public static bool operator !=(JByte x, JByte y)
        {
            return !(x == y);
        }
        public static JByte operator ++(JByte x)
        {
            // The increment is cast back to byte, so 255 wraps to 0.
            return new JByte((byte)(x.get() + 1));
        }
        public override bool Equals(object obj)
        {
            return this == (JByte)obj;
        }
        public override Int32 GetHashCode()
        {
            return get().GetHashCode();
        }
        public static implicit operator JByte(byte value)
        {
            return new JByte(value);
        }
        public static implicit operator byte(JByte value)
        {
            return value.get();
        }

        //===========================以下为strust漏洞安全
        // 取数值，
        public byte get()
        {
            if (m_byOriValue == 0 && m_byOriValueEx == 0)
            {
                return 0;	// 没有初始化还不合法，也不报错
            }
            byte byOriEx = 0;
            if (!CheckSafeValue(ref byOriEx))
            {
                // A byte cannot hold -1, so a mismatch returns 0, the same value as a stored 0.
                return 0;	// 错误，数值不等
            }
            return byOriEx;
        }
        ///<summary>  
        ///对参数进行二次值
        ///</summary>   
        public void SetValue(byte tValue)
        {
            // nOriKey is in 2..7 and the second shift is in 1..6; the cast keeps only the low 8
            // bits of the mask, and GetOriValue uses the same mask to decode.
            int nOriKey = m_nKey % 6 + 2;
            m_byOriValue = (byte)(tValue ^ (m_nKey >> nOriKey) + (m_nKey << (8 - nOriKey)));
            m_byOriValueEx = (byte)(tValue ^ m_nKey);
        }

        ///<summary>  
        ///检查是否被修改过
        ///</summary>  
        public bool CheckSafeValue(ref byte byOriEx)
        {
            byOriEx = GetOriExValue();
            if (GetOriValue() != byOriEx)
            {
                // 修改
                return false;
            }
            return true;
        }
        ///<summary>  
        ///取得加密数
        ///</summary>  
        public byte GetOriValue()
        {
            int nOriKey = m_nKey % 6 + 2;
            return (byte)(m_byOriValue ^ (m_nKey >> nOriKey) + (m_nKey << (8 - nOriKey)));
        }
        public byte GetOriExValue()
        {
            return (byte)(m_byOriValueEx ^ m_nKey);
        }

        static System.Random cRan = new System.Random();
        static Int32 m_nKey = cRan.Next();
        private byte m_byOriValue;
        private byte m_byOriValueEx;
    }
    #endregion
}
