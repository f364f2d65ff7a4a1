/*
 * A field-only class with no behavior, holding the identifiers, parameters, text, sound name and
 * tooltip attach direction for one talk entry.
 */
using UnityEngine;
using ContainerSys;
using FastBuf;

public class JTalkInfo
{
	public bool m_bTutorial;
	public byte m_byActionType;
	public byte m_byEmotion;
	public byte m_byLimitLv;
	public float m_fParam;
	public short m_sGroupID;
	public short m_sIndex;
	public short m_sOrder;
	public short m_sPrevGroupID;
	public short m_sTalkDunID;
	public string m_strParam;
    public string m_dynamicParam;
    public bool m_isCanReplay;
    public string m_stringTalk;
    public string m_soundName;
    public Tooltip.AttachDir m_attachDir;
}
