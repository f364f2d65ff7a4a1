/*
 * Plain record for one labyrinth buff: its ID, a magic effect ID and three resource strings.
 */
using UtilSys;

namespace JDict
{
    /// <summary>
    /// 라비린스 버프 정보
    /// </summary>
    public class JDictLbyBuffInfo
    {
        public JShort   m_sLbyBuffID;
        public JShort   m_sMagicEffID;

        public string   m_strFieldEff;
        public string   m_strGetEff;
        public string   m_strIcon;
    }
}
