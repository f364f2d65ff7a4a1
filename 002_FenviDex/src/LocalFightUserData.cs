/*
 * Holds one fighter's setup for a local fight: camp, controller, unit list, two byte-to-byte skill
 * maps, names, account ID, level and fight value. The constructor creates the empty collections,
 * so none start null.
 */
using System.Collections.Generic;

public class LocalFightUserData
{
    public byte CampType;
    public byte ControlBy;
    public List<JClass.JUnitInfo> unitsInfo;
    public Dictionary<byte, byte> guildSkillInfo;
    public Dictionary<byte, byte> dictAccountSkill;
    public string NickName = string.Empty;
    public string BloodLeagueName = string.Empty;

    public LocalFightUserData()
    {
        unitsInfo = new List<JClass.JUnitInfo>();
        guildSkillInfo = new Dictionary<byte, byte>();
        dictAccountSkill = new Dictionary<byte, byte>();
    }

    public long AccountID { get; set; }

    public byte AccountLv { get; set; }

    public int FightValue { get; set; }
}
