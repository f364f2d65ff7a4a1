/*
 * Holds the state of one labyrinth encounter. SetEncountInfo records the slot index, dungeon id,
 * monster unit id and the user and monster positions. BattleStart, Cancel and SetResult mark
 * progress, and the read-only properties expose that state.
 */
using UnityEngine;

public class JLabyrinthBattle
{
	internal const byte LBY_MIDBOSS_IDX = 10;
	internal const byte LBY_BOSS_IDX = 11;
	public byte curIdx { get { return m_byIdx; } }
    public short encountDunID { get { return m_sDunID; } }
    public short encountMonID { get { return m_sMonID; } }
    /// <summary>
    /// True while the stored user position is the zero vector, as after Init.
    /// </summary>
    public bool firstField { get { return m_posUser == Vector3.zero; } }
    public bool isBoss { get { return m_byIdx == LBY_BOSS_IDX; } }
    public bool isMidBoss { get { return m_byIdx == LBY_MIDBOSS_IDX; } }
    public bool isStart { get { return m_bStart; } }
    /// <summary>
    /// m_nResult is -1 when unset or cancelled, 0 on defeat and 1 on victory; SetEncountInfo and
    /// Cancel set it back to -1.
    /// </summary>
    public bool isVictory { get { return m_nResult == 1; } }
    public Vector3 curMonOrigin { get { return m_posMonOrigin; } }
    public Vector3 curUserPos { get { return m_posUser; } }

    public void BattleStart()
    {
        m_bStart = true;
    }

    public void Cancel()
    {
        m_nResult = -1;
    }

    /// <summary>
    /// Init leaves the index, monster id and result untouched.
    /// </summary>
    public void Init()
    {
        m_bStart = false;
        m_sDunID = -1;
        m_posUser = Vector3.zero;
        m_posMonOrigin = Vector3.zero;
    }
    
    public void SetEncountInfo(byte idx, short sDunID, UnitBattle user, UnitBattle mon)
    {
        m_byIdx = idx;
        m_sDunID = sDunID;
        // The unit id is narrowed to short.
        m_sMonID = (short)mon.info.UnitID;
        m_posUser = user.transform.localPosition;
        m_posMonOrigin = mon.transform.localPosition;
        m_nResult = -1;
    }

    public void SetResult(bool victory)
    {
        m_nResult = (victory) ? 1 : 0;
    }

    private byte m_byIdx = 0;
    private bool m_bStart = false;
    private int m_nResult = -1;
    private Vector3 m_posMonOrigin = Vector3.zero;
    private Vector3 m_posUser = Vector3.zero;
    private short m_sDunID = -1;
    private short m_sMonID = -1;
}
