/*
 * Keeps the client's copy of labyrinth progress: the current and previous labyrinth IDs, the
 * remaining entry count for each of three types, a current-day flag and the one type the player is
 * held to. SetUpdate replaces every field from a server update. SetFieldProg, InitProg, StartFloor
 * and Finish change only the IDs, except that StartFloor also sets the day flag, uses up one entry
 * of the floor's type and hands the ID to PageLabyrinth so that page can remember what was being
 * played.
 */
using UnityEngine;

public class JLabyProgClient
{
	private JDict.ELbyType m_eLbyType;

	private short m_sLastLbyID;

	private short m_sLbyID;

	private bool m_bIsCurDay;

	private byte m_byLbyType0Cnt;

	private byte m_byLbyType1Cnt;

	private byte m_byLbyType2Cnt;

	/// <summary>
	/// Reports eMAX while nothing is selected, otherwise the configured type of the current ID.
	/// </summary>
	public JDict.ELbyType curLbyType => Info.isLbyNotSelected ? JDict.ELbyType.eMAX : ConfigMgrHelper.GetType(m_sLbyID);

	public bool isCurDay => m_bIsCurDay;

	/// <summary>
	/// True when both IDs are last floors, or when the progress is not from the current day.
	/// </summary>
	public bool isNotSelected => (ConfigMgrHelper.isLastFloor(m_sLbyID) && ConfigMgrHelper.isLastFloor(m_sLastLbyID)) || !m_bIsCurDay;

	public short lastLbyID => m_sLastLbyID;

	public short lbyID => m_sLbyID;

	public void Finish(short sLbyID, short sLastLbyID)
	{
		Info.isLbyFloorClear = false;
		// Tests the old ID before it is overwritten below, so the UI is reset when leaving a last
		// floor, not when entering one.
		if (ConfigMgrHelper.isLastFloor(m_sLbyID))
		{
			Info.LabyrinthUIInit();
		}
		m_sLbyID = sLbyID;
		m_sLastLbyID = sLastLbyID;
		Info.lbyFieldProg.m_sLbyID = sLbyID;
		Info.lbyFieldProg.m_sLastLbyID = sLastLbyID;
	}

	/// <summary>
	/// eMAX means no type is locked in, so every type is allowed.
	/// </summary>
	public bool GetEnableType(JDict.ELbyType eType) => m_eLbyType == JDict.ELbyType.eMAX || m_eLbyType == eType;

	public byte GetEnterCnt(JDict.ELbyType eType)
	{
		return eType switch
		{
			JDict.ELbyType.eA_Type => m_byLbyType0Cnt, 
			JDict.ELbyType.eB_Type => m_byLbyType1Cnt, 
			JDict.ELbyType.eC_Type => m_byLbyType2Cnt, 
			_ => 0, 
		};
	}

	public void InitProg()
	{
		m_sLbyID = -1;
		m_sLastLbyID = -1;
	}

	public void SetFieldProg(JClass.JLabyrinthProgInfo infoProg)
	{
		m_sLbyID = infoProg.m_sLbyID;
		m_sLastLbyID = infoProg.m_sLastLbyID;
	}

	public void SetUpdate(JClass.JLabyrinthUpdateInfo infoUpdate)
	{
		m_sLbyID = infoUpdate.m_sLbyID;
		m_sLastLbyID = infoUpdate.m_sLastLbyID;
		m_byLbyType0Cnt = infoUpdate.m_byLbyType0Cnt;
		m_byLbyType1Cnt = infoUpdate.m_byLbyType1Cnt;
		m_byLbyType2Cnt = infoUpdate.m_byLbyType2Cnt;
		m_bIsCurDay = infoUpdate.m_bIsCurDay;
		m_eLbyType = infoUpdate.m_eLbyType;
		GameDebug.Log("<color=#ffffff>PageLabyrinth m_bIsCurDay is " + m_bIsCurDay.ToString() + "</color>");
	}

	public void StartFloor(short sLbyID, short sLastLbyID)
	{
		m_sLbyID = sLbyID;
		m_sLastLbyID = sLastLbyID;
		m_bIsCurDay = true;
		GameDebug.Log("PageLabyrinth m_bIsCurDay " + m_bIsCurDay);
		switch (ConfigMgrHelper.GetType(sLbyID))
		{
		case JDict.ELbyType.eA_Type:
			// The byte is promoted to int before subtracting, so a count of 0 gives Max(0, -1) = 0
			// instead of wrapping to 255.
			m_byLbyType0Cnt = (byte)Mathf.Max(0, m_byLbyType0Cnt - 1);
			break;
		case JDict.ELbyType.eB_Type:
			m_byLbyType1Cnt = (byte)Mathf.Max(0, m_byLbyType1Cnt - 1);
			break;
		case JDict.ELbyType.eC_Type:
			m_byLbyType2Cnt = (byte)Mathf.Max(0, m_byLbyType2Cnt - 1);
			break;
		}
		PageLabyrinth.SetPlayingLbyID(m_sLbyID);
	}
}
