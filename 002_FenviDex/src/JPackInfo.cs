/*
 * Describes one downloadable pack: its name, the expected CRC string, and the CRC cached in
 * PlayerPrefs under the pack name. isDirty reports when the two differ.
 */
using UnityEngine;

public class JPackInfo
{
  public string addr { get { return Info.PackPathURL + "Pack_" + Info.VolPack + "/" + m_packname; } }
  public uint   crc  { get { return uint.Parse( m_strCRC ); } }
  public bool   isDirty { get { return strCRC != strCRCCache; } }
  public string name { get { return m_packname; } }
  public string strCRC { get { return m_strCRC; } }
  public string strCRCCache { get { return m_strCRCCache; } }
  public JPackInfo( string name, string crc ) {
    m_packname  = name;
    m_strCRC    = crc.Replace("\r", string.Empty);
    // A pack that was never stored reads "-1", so it counts as dirty unless the expected CRC is
    // also "-1".
    m_strCRCCache = PlayerPrefs.GetString( m_packname, "-1" ).Replace("\r", string.Empty);
  }

  string m_packname;
  string m_strCRC;
  string m_strCRCCache;
}
