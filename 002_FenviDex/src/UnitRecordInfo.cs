/*
 * Snapshot of a unit for replays. One constructor captures it from a live UnitBattle, and another
 * reads it from a JEventBuff. ToStream writes the fields in the same order, and CreateUnit
 * rebuilds a replay-controlled unit in the world. Reads and writes must match field for field, or
 * every later field shifts.
 */
using System.Collections.Generic;
using UtilSys;
using JClass;
using Proto;
using FastBuf;
using UnityEngine;

public class UnitRecordInfo
{
	public string nameToDebug = string.Empty;
	public short uid;
	long AccountUID = -1L;
	
	private bool existUnitInfo;
	JUnitInfo unitInfo = new JUnitInfo();
	
	private bool friendly;
	private short idUnit;
	private byte[] skillLv;
	private long uidForDebug;
	private byte upg_step;
	private float x;
	private float y;
	private float euler_y;

	public bool deactive_after_start;
	private short idCostume = -1;
	
	/// <summary>
	/// The live-unit constructor leaves this empty; only the stream constructor fills it.
	/// </summary>
	private Dictionary<int, long> m_attrData = new Dictionary<int, long>();

	public UnitRecordInfo(JEvtSys.JEventBuff buff)
	{
		Dictionary<int, long> dic = new Dictionary<int, long>();
		// Each Get returns the buffer so reads chain; the order must mirror ToStream.
		buff.Get(ref uid).Get(ref AccountUID).Get(ref idUnit).Get(ref friendly).Get(ref deactive_after_start).Get(ref x).Get(ref y).Get(ref euler_y)
			.Get(ref existUnitInfo).Get(ref unitInfo).Get(ref dic);

		m_attrData = dic;

		if (existUnitInfo) {
			buff.Get (ref upg_step).Get (ref uidForDebug);
		}

		// Only records with RecordInfo.version 1 or later carry idCostume; older ones keep -1.
		if (existUnitInfo && RecordInfo.version >= 1 ) {
			buff.Get (ref idCostume);
		}
		 
		// A zero count leaves skillLv null, matching how ToStream writes a null array as count 0.
		byte skill_lv_count = 0;
		buff.Get (ref skill_lv_count);
		if (skill_lv_count > 0) {
			skillLv = new byte[skill_lv_count];
			for ( int i = 0 ;  i < skill_lv_count ; ++i )
				buff.Get(ref skillLv[i]);
		}
	}

	public UnitRecordInfo(UnitBattle unit)
	{
		nameToDebug = unit.name;
		uid = (short)unit.uid;
		AccountUID = unit.AccountUID;
		unitInfo = unit.unitInfo;
		idUnit = (short)unit.info.UnitID;
		friendly = unit.friendly;
		// An inactive unit is recorded so its replay copy deactivates after starting.
		deactive_after_start = unit.gameObject.activeSelf == false;

		x = unit.transform.localPosition.x;
		// Ground position is stored as x and world z; CreateUnit restores it with height 0.
		y = unit.transform.localPosition.z;
		euler_y = unit.transform.localEulerAngles.y;

		var info = unit.unitInfo;
		if (info != null)
		{
			existUnitInfo = true;
			upg_step = (byte)info.m_byUpgStep;
			uidForDebug = info.m_nUnitUID;
			idCostume = (short)info.m_sCostumeID;

			var list = new List<byte>();
			foreach (UtilSys.JByte skill in info.m_listSkillLv)
				list.Add((byte)skill);

			// An empty list leaves skillLv null, which streams as count 0.
			if (list.Count > 0)
				skillLv = list.ToArray();
		}
	}
	public void ToStream(JEvtSys.JEventBuff buff)
	{
		buff.Put(uid).Put(AccountUID).Put(idUnit).Put(friendly).Put(deactive_after_start).Put(x).Put(y).Put(euler_y).Put(existUnitInfo).Put(unitInfo).Put(m_attrData);
		// idCostume is written unconditionally here, which the reader expects only for version 1
		// or later.
		if (existUnitInfo)
			buff.Put(upg_step).Put(uidForDebug).Put(idCostume);

		if (skillLv == null)
			buff.Put((byte)0);
		else
		{
			buff.Put((byte)skillLv.Length);
			foreach (byte lv in skillLv)
				buff.Put(lv);
		}
	}

	public UnitBattle CreateUnit() {
		// A temporary transform carries the recorded pose into AddUnit and is destroyed once the
		// unit exists.
		GameObject tempGo = new GameObject("_TransformUnit");
		tempGo.transform.localPosition = new Vector3(x, 0, y);
		tempGo.transform.localEulerAngles = new Vector3(0, euler_y, 0);

		JUnitInfo unitInfo;
		if (existUnitInfo)
		{
			// Units with info are rebuilt at fixed exp 4000000 and grade 25, with the recorded
			// upgrade step, ids and skill levels; attributes start empty.
			unitInfo = new JUnitInfo(new JUnitMinInfo {
				m_nUnitExp = (JInt)4000000,
				m_byUnitGrade = (JByte)(byte)25,
				m_byUpgStep = (JByte)upg_step, m_nUnitUID = uidForDebug, m_sUnitID = (JShort)idUnit});
			if (skillLv != null) {
				unitInfo.m_listSkillLv = new List<byte> ();
				foreach (byte b in skillLv)
					unitInfo.m_listSkillLv.Add (b);
			}
			unitInfo.Attrs = new Dictionary<int, long>();
		}
		else
		{
			// Without info the unit is rebuilt at grade 1, upgrade step 1, exp 1000, with five
			// skill levels of 1.
			unitInfo = new JUnitInfo();
			unitInfo.m_sUnitID = (JShort)idUnit;
			unitInfo.m_nUnitUID = uidForDebug;
			unitInfo.m_nUnitExp = (JInt)1000;
			unitInfo.m_byUnitGrade = (JByte)(byte)1;
			unitInfo.m_byUpgStep= (JByte)(byte)1;
			for (int i = 0; i < 5; i++)
				unitInfo.m_listSkillLv.Add ((byte)1);
		}
		
		// Guild skill and both dictionaries are passed null, and all five multipliers are 1.0.
		UnitBattle ret = World.single.AddUnit(AccountUID, unitInfo, tempGo.transform, friendly,
		                           UnitBattle.ControlBy.Replay, (JGuildSkillInfo)null, (Dictionary<short, byte>)null, (Dictionary<short, float>)null, 
		                           1.0f, 1.0f, 1.0f, 1.0f, 1.0f);
		// The recorded uid replaces the one AddUnit assigned, keeping ids consistent with the
		// stream.
		ret.uid = uid;
		ret.deactive_after_start = deactive_after_start;
		
		GameObject.Destroy(tempGo);
		return ret;
	}
}
