/*
 * Keeps client-side account state for four features: guild data, personal exclusive equipment,
 * daily tasks, and items worn by units. Each class is filled from server or config data and then
 * queried for display. JGuildInterface wraps a JGuildInfo that may be null and copies donate
 * points and guild skills onto Info.jAccountInfo when the guild or its skills change.
 * JExclusiveBagInfo keeps a flat equipment list and, after each change, rebuilds per-hero lookups
 * of worn and unworn pieces from PerEquip_config. NewDailyTaskInfo builds tasks from
 * DailyTask_config and drops expired time windows using server time, while NewUnitEquipItemInfo
 * stores worn items per unit and location and averages their Gem_config values.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JClass;
using Proto;
using FastBuf;

/// <summary>
/// Getters that check m_infoGuild for null return a fallback (0, -1, an empty string, or 1 for
/// joinReqCnt, maxUserCnt and userCnt) when no guild is loaded; members without that check need
/// SetGuildInfo to have been given a guild first.
/// </summary>
public class JGuildInterface
{
	internal JGuildInfo m_infoGuild;
	internal List<JGuildRecommendInfo> m_listGuildRecommend;
	private bool _isHadPostRewardData;
	private List<LJGuildTaskMemberInfo> postRewardMemberInfos;
	private List<LJGuildTaskTeamInfo> postRewardTeamList;
	/// <summary>
	/// Created up front, so the sign properties can read and write it before any guild is loaded.
	/// </summary>
	internal GuildSignData m_guildSignData = new GuildSignData();

	public byte blacksmithLv { get { return m_infoGuild != null ? m_infoGuild.m_byGongbangLv : (byte)0; } }

	public byte curSkill
	{
		get { return m_infoGuild != null ? m_infoGuild.m_bySelGuildSkillIdx : (byte)0; }
		// Ignored while no guild or account is loaded; otherwise the index is stored and
		// _sync_guildskill pushes the guild's skill data to the account.
		set
		{
			if (m_infoGuild == null || Info.jAccountInfo == null)
				return;
			m_infoGuild.m_bySelGuildSkillIdx = value;
			_sync_guildskill();
		}
	}

	public Dictionary<long, JGuildUserInfo> dicUser
	{
		// With no guild, each read returns a new empty dictionary, so anything added to it is
		// lost.
		get { return m_infoGuild != null ? m_infoGuild.m_dictGuildUserInfo : new Dictionary<long, JGuildUserInfo>(); }
	}

	public byte guildLv { get { return m_infoGuild != null ? m_infoGuild.m_byGuildLv : (byte)0; } }

	public string guildName { get { return m_infoGuild != null ? m_infoGuild.m_strGuildName : string.Empty; } }

	public string guildNotice
	{
		get { return m_infoGuild != null ? m_infoGuild.m_strNotice : string.Empty; }
		set
		{
			if (m_infoGuild != null)
				m_infoGuild.m_strNotice = value;
		}
	}

	public int guildPt
	{
		get { return m_infoGuild != null ? m_infoGuild.m_nDonatePoint : -1; }
		set
		{
			if (m_infoGuild != null)
				m_infoGuild.m_nDonatePoint = value;
		}
	}

	public int guildUID { get { return m_infoGuild != null ? m_infoGuild.m_nGuildUID : -1; } }

	/// <summary>
	/// True only when a guild is loaded and its m_byGrade is 1; isVoiceChairman below tests for 3
	/// the same way.
	/// </summary>
	public bool isMaster { get { return m_infoGuild != null ? m_infoGuild.m_byGrade == 1 : false; } }

	public bool isVoiceChairman { get { return m_infoGuild != null ? m_infoGuild.m_byGrade == 3 : false; } }

	public byte joinReqCnt
	{
		get { return m_infoGuild != null ? m_infoGuild.m_byReqCnt : (byte)1; }
		set
		{
			if (m_infoGuild != null)
				m_infoGuild.m_byReqCnt = value;
		}
	}

	public string joinTypeStr
	{
		get { return m_infoGuild.m_jSetting.m_bAllJoin ? STR.Get("UI0234") : STR.Get("UI0235"); }
	}

	public byte limitLv { get { return m_infoGuild != null ? m_infoGuild.m_jSetting.m_byLimitLv : (byte)0; } }

	public List<JGuildRecommendInfo> listRecommends
	{
		// Reads null and ignores writes while no guild is loaded, even if m_listGuildRecommend
		// still holds a list.
		get { return m_infoGuild == null ? null : m_listGuildRecommend; }
		set
		{
			if (m_infoGuild != null)
				m_listGuildRecommend = value;
		}
	}

	public byte maxUserCnt { get { return m_infoGuild != null ? m_infoGuild.m_byUserMaxCnt : (byte)1; } }

	public JGuildSetting setting
	{
		get { return m_infoGuild.m_jSetting; }
		set { m_infoGuild.m_jSetting = value; }
	}

	/// <summary>
	/// Fixed at 1 whenever a guild is loaded; no level is read from the guild data.
	/// </summary>
	public byte shopLv { get { return m_infoGuild != null ? (byte)1 : (byte)0; } }

	public List<byte> skillIdxs
	{
		get
		{
			List<byte> idxs = new List<byte>();
			// Returns a new list of the skill indices present in the level dictionary, so callers
			// can change it without touching the guild data.
			idxs.AddRange(m_infoGuild.m_dictGuildSkillLv.Keys);
			return idxs;
		}
	}

	public int todayDonatePt
	{
		get { return m_infoGuild != null ? m_infoGuild.m_nTodayMyDonatePoint : -1; }
		set
		{
			if (m_infoGuild != null)
				m_infoGuild.m_nTodayMyDonatePoint = value;
		}
	}

	/// <summary>
	/// Both counts use the member dictionary size cast to byte; with no guild userCnt gives 1 and
	/// useOnLineCnt gives 0.
	/// </summary>
	public byte userCnt { get { return m_infoGuild != null ? (byte)m_infoGuild.m_dictGuildUserInfo.Count : (byte)1; } }

	public byte useOnLineCnt { get { return m_infoGuild != null ? (byte)m_infoGuild.m_dictGuildUserInfo.Count : (byte)0; } }

	public bool isHadPostRewardData
	{
		get
		{
			// Reads the flag that SetGuildPostRewardData stores on the guild data; a guild UID of
			// -1 yields false.
			if (m_infoGuild.m_nGuildUID != -1)
				return m_infoGuild.isHadPostRewardData;
			return false;
		}
		set { _isHadPostRewardData = value; }
	}

	public List<LJGuildTaskMemberInfo> PostRewardMemberInfos
	{
		get { return postRewardMemberInfos; }
		set { postRewardMemberInfos = value; }
	}

	public LJGuildTaskMemberInfo GetMyTaskMemeberInfo()
	{
		LJGuildTaskMemberInfo myInfo = null;
		// Scans for the entry whose AccountId matches the logged-in account and returns null when
		// none does; PostRewardMemberInfos must be assigned before this runs.
		foreach (LJGuildTaskMemberInfo memberInfo in PostRewardMemberInfos)
		{
			if (memberInfo.AccountId == Info.jAccountInfo.m_nAccountUID)
			{
				myInfo = memberInfo;
				break;
			}
		}
		return myInfo;
	}

	public LJGuildTaskMemberInfo GetCreateTaskMemeberInfo()
	{
		LJGuildTaskMemberInfo captainInfo = null;
		// Returns the first member flagged IsCaptain, or null if there is none.
		foreach (LJGuildTaskMemberInfo memberInfo in PostRewardMemberInfos)
		{
			if (memberInfo.IsCaptain)
			{
				captainInfo = memberInfo;
				break;
			}
		}
		return captainInfo;
	}

	public List<LJGuildTaskTeamInfo> PostRewardTeamList
	{
		get { return postRewardTeamList; }
		set { postRewardTeamList = value; }
	}

	public long PostRewardTeamId
	{
		get
		{
			LJGuildTaskMemberInfo myInfo = GetMyTaskMemeberInfo();
			// -1 means the current account is not in the post-reward member list.
			if (myInfo == null)
				return -1L;
			return myInfo.TeamId;
		}
	}

	public int signType { get { return m_guildSignData.m_signType; } }

	public int signMsg
	{
		get { return m_guildSignData.m_signMsg; }
		set { m_guildSignData.m_signMsg = value; }
	}

	public int signAward
	{
		get { return m_guildSignData.m_signAwardType; }
		set { m_guildSignData.m_signAwardType = value; }
	}

	public byte GetGuildSkillLv(byte idx)
	{
		byte lv;
		// Indices missing from the level dictionary read as level 0.
		return m_infoGuild.m_dictGuildSkillLv.TryGetValue(idx, out lv) ? lv : (byte)0;
	}

	/// <summary>
	/// Raises m_byGongbangLv by exactly one and replaces the donate point total with the value
	/// passed in.
	/// </summary>
	public void GongbangLevelup(int nCurGuildPoint)
	{
		m_infoGuild.m_byGongbangLv++;
		m_infoGuild.m_nDonatePoint = nCurGuildPoint;
	}

	public bool GongbangSkillLvup(byte bySkillIdx)
	{
		byte lv;
		// Only skills already in the dictionary can level up; an unknown index returns false with
		// no sync and no message. On success the byte cast wraps 255 to 0, then _sync_guildskill
		// runs and message UI0341 is queued.
		if (!m_infoGuild.m_dictGuildSkillLv.TryGetValue(bySkillIdx, out lv))
			return false;
		m_infoGuild.m_dictGuildSkillLv[bySkillIdx] = (byte)(lv + 1);
		_sync_guildskill();
		PageMgr.AddSystemMessage("UI0341", string.Empty, string.Empty, string.Empty);
		return true;
	}

	public void GuildLevelup(int nCurGuildPoint, byte byCurUserMaxCnt)
	{
		m_infoGuild.m_byGuildLv++;
		m_infoGuild.m_nDonatePoint = nCurGuildPoint;
		m_infoGuild.m_byUserMaxCnt = byCurUserMaxCnt;
	}

	public void JoinUser(JGuildUserInfo jJoinUserInfo)
	{
		// Dictionary.Add throws ArgumentException if a member with the same account UID is already
		// present.
		m_infoGuild.m_dictGuildUserInfo.Add(jJoinUserInfo.m_nAccountUID, jJoinUserInfo);
	}

	public void SetGuildInfo(JGuildInfo infoGuild)
	{
		// infoGuild must not be null: its personal donate points and war points are copied
		// straight onto the account before the skills are synced.
		m_infoGuild = infoGuild;
		Info.jAccountInfo.m_nUserDonatePoint = infoGuild.m_nMyDonatePoint;
		Info.jAccountInfo.m_nGuildWarPoint = infoGuild.m_nGuildWarPoint;
		_sync_guildskill();
	}

	public void SetGuildPostRewardData(bool isHad)
	{
		m_infoGuild.isHadPostRewardData = isHad;
	}

	private void _sync_guildskill()
	{
		// With no guild, the account's guild skill info is reset instead of copied.
		if (m_infoGuild == null)
		{
			Info.jAccountInfo.m_jGuildSkillInfo.Reset();
			return;
		}
		Info.jAccountInfo.m_jGuildSkillInfo.m_nGuildUID = m_infoGuild.m_nGuildUID;
		Info.jAccountInfo.m_jGuildSkillInfo.SkillInfos = m_infoGuild.m_dictGuildSkillLv;
		Info.jAccountInfo.m_jGuildSkillInfo.m_nGuildName = m_infoGuild.m_strGuildName;
	}
}

public class JExclusiveBagInfo
{
	private List<PersonalEquip> m_EquipBag = new List<PersonalEquip>(); // 个人专属装备栏
	/// <summary>
	/// Rebuilt by Regroup from m_EquipBag. It is keyed by the hero each piece is configured for
	/// (PerEquip_config.UnitID) and holds only pieces nobody wears.
	/// </summary>
	private Dictionary<int, List<PersonalEquip>> m_HeroBag = new Dictionary<int, List<PersonalEquip>>();
	/// <summary>
	/// Also rebuilt by Regroup: for each configured hero, the worn pieces keyed by the slot from
	/// PerEquip_config.EquipIndex.
	/// </summary>
	private Dictionary<int, Dictionary<ExclusiveWeaponType, PersonalEquip>> m_HeroEquipingWeapon = new Dictionary<int, Dictionary<ExclusiveWeaponType, PersonalEquip>>();

	public void Init(List<PersonalEquip> equips)
	{
		// Copies the incoming list so later changes to the caller's list do not alter the bag,
		// then builds the lookups.
		m_EquipBag = new List<PersonalEquip>(equips);
		Regroup();
	}

	public void UpgradeEquipAddAttr(long id ,Dictionary<int, int> attr ,Dictionary<int, int> evo)
	{
	}

	public void RemoveEquips(List<long> ids)
	{
		// Ids that are not found are skipped; Regroup runs once after all removals.
		foreach (long id in ids)
		{
			PersonalEquip pe = FindEquip(id);
			if (pe != null)
			{
				m_EquipBag.Remove(pe);
			}
		}
		Regroup();
	}

	public void RemoveEquip(long id)
	{
		PersonalEquip pe = FindEquip(id);
		if (pe != null)
		{
			m_EquipBag.Remove(pe);
		}
		Regroup();
	}

	public void AddNewEquip(PersonalEquip pe)
	{
		// A duplicate Id is rejected with a log entry and leaves the bag unchanged.
		PersonalEquip hasPe = FindEquip(pe.Id);
		if (hasPe != null)
		{
			GameDebug.LogError("Add Exist ExlusiveEquip " + pe.Id);
			return;
		}

		m_EquipBag.Add(pe);
		// The capacity warning is checked against the new count before the lookups are rebuilt.
		CheckEquipNum();
		Regroup();
	}

	public void RefreshPersonalEquip(PersonalEquip personalEquip)
	{
		// Replaces the first entry with the same Id; if none matches, the bag is unchanged but
		// still regrouped.
		for(int i=0; i < m_EquipBag.Count; i++)
		{
			if(m_EquipBag[i].Id == personalEquip.Id)
			{
				m_EquipBag[i] = personalEquip ;
				break;
			}
		}
		Regroup();
	}

	public void RefreshNewEquip(long equip_uid, long take_off_uid, int unit_id)
	{
		PersonalEquip personal_equip = FindEquip(equip_uid);
		PersonalEquip take_off_equip = FindEquip(take_off_uid);

        // Both lookups must succeed before anything changes, so a missing id leaves both pieces
        // and the lookups as they were.
        if (take_off_equip == null)
		{
			GameDebug.LogError("Can't find take off exclusive equip " + take_off_uid);
			return;
		}

        if (personal_equip == null)
        {
            GameDebug.LogError("Can't find equip exclusive equip " + equip_uid);
            return;
        }

        // The new piece takes the unit and the old one is set to 0, meaning unworn. Regroup then
        // moves each piece between the worn and unworn lookups, and the bag page redraws if it is
        // open.
        personal_equip.UnitID = unit_id;

		take_off_equip.UnitID = 0 ;
		Regroup();
		if(PageExclusiveWeaponBag.obj != null)
		{
            PageExclusiveWeaponBag.obj.Refresh();
		}
	}

    public PersonalEquip FindEquip(long uid)
	{
		foreach (PersonalEquip pe in m_EquipBag)
		{
			if (pe.Id == uid)
				return pe;
		}
		return null;
	}

	public PersonalEquip GetUnitPersonalEquip(int unit_id)
	{
		PersonalEquip equip = null;
		// The m_HeroBag check only confirms that some piece is configured for this hero; the scan
		// then returns the first bag entry actually worn by unit_id.
		if (!m_HeroBag.ContainsKey(unit_id))
			return equip;

		foreach (PersonalEquip item in m_EquipBag)
		{
			if(item.UnitID > 0 && item.UnitID == unit_id)
			{
				equip = item;
				break;
			}
		}
		return equip;
	}

	// 取背包中的ID
	public List<PersonalEquip> GetUnitPersonalEquipInBag(int unit_id, bool exclude_equiped = true)
	{
		List<PersonalEquip> ret = new List<PersonalEquip>();
		foreach (PersonalEquip pe in m_EquipBag)
		{
			// By default, pieces worn by any unit are skipped; the rest must be configured for
			// unit_id, and pieces with no config are dropped.
			if (exclude_equiped && pe.UnitID > 0)
			{
				continue;
			}

			PerEquip_config perEquip = ConfigMgr.getInstance().getByEntry<PerEquip_config>(pe.EquipID);
			if (perEquip == null)
				continue;

			if (perEquip.UnitID != unit_id)
				continue;

			ret.Add(pe);
		}
		ret.Sort(CommonFun.SortPersonalWeapon);
		return ret;
	}

	// 取全部
	public List<PersonalEquip> GetAll(bool exclude_equiped = true)
	{
		List<PersonalEquip> ret = new List<PersonalEquip>();
		foreach (PersonalEquip pe in m_EquipBag)
		{
			if (exclude_equiped && pe.UnitID > 0)
			{
				continue;
			}	
			ret.Add(pe);
		}
		ret.Sort(CommonFun.SortPersonalWeapon);
		return ret ;
	}

	// 可出售
	public List<PersonalEquip> GetAllForSale(bool exclude_equiped = true)
	{
		List<PersonalEquip> ret = new List<PersonalEquip>();
		foreach (PersonalEquip pe in m_EquipBag)
		{
			if (exclude_equiped && pe.UnitID > 0)
			{
				continue;
			}
			
			// Unlike the other lists, this one is not sorted; pieces without a config are left
			// out.
			PerEquip_config perEquip = ConfigMgr.getInstance().getByEntry<PerEquip_config>(pe.EquipID);
			if (perEquip != null)
			{
				ret.Add(pe);
			}
		}
		return ret ;
	}
	
    public List<PersonalEquip> GetUnitUnEquipWeapons(int unit_id, ExclusiveWeaponType type)
	{
		List<PersonalEquip> weapons = new List<PersonalEquip>();
		if (!m_HeroBag.ContainsKey(unit_id))
			return weapons;

        // m_HeroBag holds only the unworn pieces for this hero; they are filtered here to the
        // requested slot type.
        foreach (PersonalEquip pe in m_HeroBag[unit_id])
		{
			PerEquip_config perEquip = ConfigMgr.getInstance().getByEntry<PerEquip_config>(pe.EquipID);
			if (perEquip.EquipIndex == (int)type &&
				pe.UnitID <= 0)
			{
				weapons.Add(pe);
			}
		}
		return weapons;
	}

    public PersonalEquip GetUnitEquipWeapon(int unit_id, ExclusiveWeaponType type)
	{
		// Returns null when the hero wears nothing at all or nothing in that slot.
		if (!m_HeroEquipingWeapon.ContainsKey(unit_id))
			return null;

		if (!m_HeroEquipingWeapon[unit_id].ContainsKey(type))
			return null;

		return m_HeroEquipingWeapon[unit_id][type];
	}

	// 是否有威力大于当前装备的武器
	public bool HasMorePowerfulWeapon(int nTableID)
	{
		// Looks up the account's bag through Info.jAccountInfo rather than this instance, and
		// returns false when the hero wears nothing or has no unit info.
		PersonalEquip equiped = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip(nTableID);
		if (equiped == null)
			return false;
		JUnitInfo jUnitInfo = Info.GetUnitInfoByID((short)nTableID);
		if (jUnitInfo == null)
		{
			return false;
		}
		// Scores use the unit's PersonalEquipControlLv. A higher-scoring unworn piece counts only
		// if its config Lv is at most the unit level derived from experience: against a worn score
		// of 120, a piece scoring 150 with Lv 40 counts for a level 45 unit but not for a level 35
		// one.
		int nLv = ConfigMgrHelper.GetUnitLv((int)jUnitInfo.m_nUnitExp);
		int score = Info.Dict.GetUnitPersonalEquipAttrsScore(equiped ,jUnitInfo.PersonalEquipControlLv);
		List<PersonalEquip> pes = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquipInBag(nTableID);
		if (pes != null)
		{
			foreach (PersonalEquip item in pes)
			{
				if (Info.Dict.GetUnitPersonalEquipAttrsScore(item ,jUnitInfo.PersonalEquipControlLv) > score)
				{
					PerEquip_config config = ConfigMgr.getInstance().getByEntry<PerEquip_config>(item.EquipID);
					if (config != null && config.Lv <= nLv)
					{
						return true ;
					}	
				}
			}
		}
		return false;
	}


	// 得到一个武器的评分
	public int GetUnitPersonalEquipScore(PersonalEquip pe)
	{
		int result = 0;
		return result;
	}

	public int GetUnitPersonalEquipPower(PersonalEquip pe)
	{
		int result = 0;
		return result;
	}

	private void CheckEquipNum()
	{
		// Reads the first static_var_config row. With PerBackpackMax 100, message UI21640 appears
		// on each add once the bag holds 97 or more pieces.
		var cfg = (static_var_config)ConfigMgr.getInstance().getList<static_var_config>()[0];
		if (m_EquipBag.Count >= cfg.PerBackpackMax- 3)
		{
			PageMgr.AddSystemMessage("UI21640",string.Empty , string.Empty, string.Empty);
		}
	}

	// 将列表中的装备进行分组
	private void Regroup()
	{
		// Both lookups are rebuilt from scratch, so each change to m_EquipBag needs a call here
		// before the lookups reflect it.
		m_HeroBag = new Dictionary<int, List<PersonalEquip>>();
		m_HeroEquipingWeapon = new Dictionary<int, Dictionary<ExclusiveWeaponType, PersonalEquip>>();

		foreach (PersonalEquip pe in m_EquipBag)
		{
			PerEquip_config perEquip = ConfigMgr.getInstance().getByEntry<PerEquip_config>(pe.EquipID);

			if (perEquip == null)
			{
				// A piece with no config is left out of both lookups but stays in m_EquipBag.
				GameDebug.LogError("Can't find exclusive config " + pe.EquipID);
				continue;
			}

			if (!m_HeroBag.ContainsKey(perEquip.UnitID))
			{
				// Every configured hero gets an entry, even when all its pieces are worn, so
				// ContainsKey on m_HeroBag means the hero has any piece, not necessarily an unworn
				// one.
				m_HeroBag[perEquip.UnitID] = new List<PersonalEquip>();
			}

			// Any nonzero UnitID counts as worn. Grouping is by the configured hero, and a later
			// piece in the same slot replaces an earlier one.
			if (pe.UnitID != 0)
			{
				if (!m_HeroEquipingWeapon.ContainsKey(perEquip.UnitID))
				{
					m_HeroEquipingWeapon[perEquip.UnitID] = new Dictionary<ExclusiveWeaponType, PersonalEquip>();
				}
				ExclusiveWeaponType equip_pos = (ExclusiveWeaponType)perEquip.EquipIndex;
				m_HeroEquipingWeapon[perEquip.UnitID][equip_pos] = pe;
			}
			else
			{
				m_HeroBag[perEquip.UnitID].Add(pe);
			}
		}
	}
}

public class NewDailyTaskInfo
{
    /// <summary>
    /// This task is scored all-or-nothing in RefTaskList and gets Liveness only once when the table
    /// is built.
    /// </summary>
    public const short InvestDailyTaskId = 13;
    private Dictionary<short, DailyTaskInfo> dailyTaskDic;
    private int curActivePoint = 0;
    private List<int> awardList = new List<int>();

    public void ClearDailyTaskInfoData()
    {
        // Setting dailyTaskDic to null makes the next RefTaskList or RefDailyTaskList rebuild it
        // from config. awardList is cleared in place, and because InitTaskActiveReward stores the
        // caller's list, that list is emptied too.
        if (dailyTaskDic != null) dailyTaskDic.Clear(); dailyTaskDic = null;
        if (awardList != null) awardList.Clear(); ;
        curActivePoint = 0;
    }

    public List<int> DailyTaskAwardList
    {
        get { return awardList; }
    }

    public int DailyTaskAwardPoint
    {
        get { return curActivePoint; }
    }

    public Dictionary<short, DailyTaskInfo> DailyTaskList
    {
        get { return dailyTaskDic; }
    }

    public void RefTaskList(List<LJDailyTaskInfo> taskInfos)
    {
        // Builds the task table on first use. Server entries whose TaskId has no local entry, such
        // as locked tasks, are ignored.
        if (dailyTaskDic == null) InitTaskList();
        if (taskInfos != null)
        {
            foreach (LJDailyTaskInfo ljInfo in taskInfos)
            {
                short configID = (short)ljInfo.TaskId;
                DailyTaskInfo info = null;
                if (dailyTaskDic.TryGetValue(configID, out info))
                {
                    info.step = ljInfo.CurValue;
                    info.isAchieve = info.step == info.totalStep;
                    // A task counts as achieved only when step equals totalStep exactly. With
                    // Liveness 5 and Conditoin 4, totalVibrantPoint is 20, and step 3 gives 20 / 4
                    // * 3 = 15. The invest task gives its full total once achieved and 0 before
                    // that.
                    info.curVibrantPoint = configID == InvestDailyTaskId ? info.isAchieve ? info.totalVibrantPoint : 0 : info.totalVibrantPoint / info.totalStep * info.step;   
                }
            }
        }
    }



    public void InitTaskActiveReward(int activePoint,List<int>AlreadyAwardList)
    {
        curActivePoint = activePoint;
        // Keeps the caller's list itself, not a copy.
        awardList = AlreadyAwardList;
    }  

    //true 为有改变显示不同的状态   false为没有改变显示原状态
    public bool ChangeTaskState(short configId)
    {
        if (dailyTaskDic != null)
        {
            DailyTaskInfo daily = null;
            if (dailyTaskDic.TryGetValue(configId, out daily))
            {
                // The state is recomputed from config and server time; only a changed value is
                // written back and reported as true.
                int resultState = InitTaskState(daily.configID);
                if (daily.state != resultState)
                {
                    daily.state = resultState;
                    return true;
                }
            }
        }
        return false;
     
        
    }

    //判断当前的任务列表里面是否有未完成并且开始的任务
    public bool RefDailyTaskAlarm()
    {
        foreach(DailyTaskInfo info in dailyTaskDic.Values)
        {
            if (!info.isAchieve)
            {
                // InitTaskState gives 1 when a task has no open time and 2 when its first
                // remaining window has started; an unfinished task in either state raises the
                // alarm.
                if (info.state == 1 || info.state == 2)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void RefDailyTaskList()
    {
        // A missing or empty table is rebuilt in full. Otherwise only newly unlocked tasks are
        // added, and existing entries keep their progress, state and time list.
        if (dailyTaskDic == null || dailyTaskDic.Count <= 0) { InitTaskList(); return; }
        ArrayList list = ConfigMgr.getInstance().getList<DailyTask_config>();
        foreach (DailyTask_config config in list)
        {
            bool isAddTask = ConfigMgrHelper.IsFunctionOpenByLimitedLvId(config.LevelLimitID);
            // Tasks with LevelLimitID -1 are always included; others are added only once their
            // level limit is open.
            if (config.LevelLimitID != -1 && !isAddTask)
            {
                continue;
            }
            DailyTaskInfo info = null;
            if (!dailyTaskDic.TryGetValue((short)config.TaskId, out info))
            {
                info = new DailyTaskInfo();
                info.configID = config.TaskId;
                info.step = 0;
                info.totalStep = config.Conditoin;
                info.isAchieve = false;
                info.curVibrantPoint = 0;
                // Built the same way as in InitTaskList: Liveness per step times the step count,
                // except the invest task, which gets Liveness once.
                info.totalVibrantPoint = config.TaskId == InvestDailyTaskId ? config.Liveness : config.Liveness * info.totalStep;
                info.state = InitTaskState(config.TaskId);
                info.timeList = ClearOverDateTime(ConfigMgrHelper.GetDailyTaskTime(config.TaskId));
                dailyTaskDic.Add((short)info.configID, info);
            }
        }
    }

    private void InitTaskList()
    {
        // Replaces the whole table; it is used for the first build and whenever the table is
        // empty.
        dailyTaskDic = new Dictionary<short, DailyTaskInfo>();
        ArrayList list = ConfigMgr.getInstance().getList<DailyTask_config>();
        foreach (DailyTask_config config in list)
        {
            //判断db等级是否解锁
            bool isAddTask = ConfigMgrHelper.IsFunctionOpenByLimitedLvId(config.LevelLimitID);
            if (config.LevelLimitID != -1 && !isAddTask)
            {
                continue;
            }
            DailyTaskInfo info = new DailyTaskInfo();

            info.configID = config.TaskId;
            info.step = 0;
            info.totalStep = config.Conditoin;
            info.isAchieve = false;
            info.curVibrantPoint = 0;
            //投资计划特殊例子 只有一个条件 不显示完成的进度 
            info.totalVibrantPoint = config.TaskId == InvestDailyTaskId ? config.Liveness : config.Liveness * info.totalStep;
            info.state = InitTaskState(config.TaskId);
            info.timeList = ClearOverDateTime(ConfigMgrHelper.GetDailyTaskTime(config.TaskId));
            dailyTaskDic.Add((short)info.configID, info);
        }
    }

    //初始化任务的开放时间
    private int InitTaskState(int taskId)
    {
        DailyTask_config taskConfig = ConfigMgr.getInstance().getByEntry<DailyTask_config>(taskId);
        // Traced results: -1 for a missing config or missing time data, 1 when OpenTime is empty,
        // 3 when no window remains, 4 when the next window starts later, and 2 when it has begun.
        if (taskConfig == null) return -1;
        function_limitlevel_config functionConfig = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(taskConfig.LevelLimitID);
        if (functionConfig == null) return -1;
        if (string.IsNullOrEmpty(functionConfig.OpenTime)) return 1;

        List<DailyTaskTime> originList = ConfigMgrHelper.AnalysisDailyTaskTime(functionConfig.OpenTime,functionConfig.OpenDay);
        List<DailyTaskTime> resultList = ClearOverDateTime(originList);
        if (resultList == null) return -1;
        //为空就关闭
        if (resultList.Count == 0) return 3;
        //当前任务列表第一个任务时间结束才完成
        if (GetTotalSeconds(resultList[0].startTime) > 0) return 4;
        return 2;
    }

    private List<DailyTaskTime> ClearOverDateTime(List<DailyTaskTime> list)
    {
        if (list == null) return null;
        List<DailyTaskTime> backList = new List<DailyTaskTime>();
        int index = 0;
        foreach(DailyTaskTime time in list)
        {
            // Stops at the first window that has not started yet; among the windows before it,
            // those that have already ended are counted.
            if (GetTotalSeconds(time.startTime) >= 0) break;
            if (GetTotalSeconds(time.endTime) <= 0)
            {
                index += 1;
            }
        }
        // That many windows are dropped from the front. For example, [ended, ended, running,
        // future] gives index 2 and returns [running, future]. When nothing has ended, the
        // original list itself is returned.
        if (index == 0) return list;
        for(int i = index; i < list.Count; i++)
        {
            backList.Add(list[i]);
        }
        return backList;
    }

    private double GetTotalSeconds(System.DateTime time)
    {
       // Positive when time is after the server's current time, and negative once it has passed.
       return (time - TimeMgr.getInstance().ServerDateTime).TotalSeconds;
    }
}




public class NewUnitEquipItemInfo
{
    public const int EquipItemLocation = 100;
    
    //key1代表unitID,key2 代表locationId,value 代表装备配置
    private Dictionary<short, Dictionary<short, UnitEquipItem>> allUnitEquipedItems = new Dictionary<short,Dictionary<short,UnitEquipItem>>();
    /// <summary>
    /// Holds unworn items only; GetEquipItemByLUid searches just this list.
    /// </summary>
    private List<UnitEquipItem> unitEquipItemsInBag = new List<UnitEquipItem>();

    public void ClearUnitEqpipInfoData()
    {
        // Clears the contents but keeps the containers, so references obtained through the
        // properties stay valid and become empty.
        if (allUnitEquipedItems != null) allUnitEquipedItems.Clear();
        if (unitEquipItemsInBag != null) unitEquipItemsInBag.Clear();
    }

    public Dictionary<short, Dictionary<short, UnitEquipItem>> AllUnitEquipedItems
    {
        get { return allUnitEquipedItems; }
        set { allUnitEquipedItems = value; }
    }
    public List<UnitEquipItem> UnitEquipItemsInBag
    {
        get { return unitEquipItemsInBag; }
        set { unitEquipItemsInBag = value; }
    }

    //通过LUID获取背包的装备
    public UnitEquipItem GetEquipItemByLUid(long lUid)
    {
        UnitEquipItem equipItem = null;
        foreach (UnitEquipItem item in unitEquipItemsInBag)
        {
            if (item.UnioId == lUid)
            {
                equipItem = item;
                break;
            }
        }
        return equipItem;
    }
    // 得到一个英雄穿戴装备上的总评分
    public float GetEquipOnHeroScore(short heroId)
    {
        //取英雄勋章已装备列表
        Dictionary<short, UnitEquipItem> items = GetUnitEquipedItems(heroId);
        if (items != null)
        {
            float sumScore = 0;
            Gem_config config = null;
            foreach (UnitEquipItem item in items.Values)
            {
                if (item != null)
                {
                    config = ConfigMgr.getInstance().getByEntry<Gem_config>(item.ConfigId);
                    // Sums GemEvo over worn items and divides by a fixed 6 whatever the item
                    // count, so GemEvo 4, 5 and 6 give 15 / 6 = 2.5. A hero with no entry scores
                    // 0.
                    sumScore += config.GemEvo;
                }
            }
            sumScore /= 6f;
            return sumScore;
        }
        return 0;
    }
    // 得到一个英雄穿戴装备上的总品质
    public float GetEquipOnHeroTotalQuality(short heroId)
    {
        //取英雄勋章已装备列表
        Dictionary<short, UnitEquipItem> items = GetUnitEquipedItems(heroId);
        if (items != null)
        {
            float sumQuality = 0;
            foreach (UnitEquipItem item in items.Values)
            {
                if (item != null)
                {
                    // Same average as GetEquipOnHeroScore, except that items whose config is
                    // missing are skipped.
                    Gem_config config = ConfigMgr.getInstance().getByEntry<Gem_config>(item.ConfigId);
                    if (config != null)
                    {
                        sumQuality += config.GemEvo;
                    }
                }
            }
            sumQuality /= 6f;
            return sumQuality;
        }
        return 0;
    }

    public Dictionary<short, UnitEquipItem> GetUnitEquipedItems(short unitId)
    {
        Dictionary<short, UnitEquipItem> allItems = null;
        // Null when the unit has never had an item placed.
        allUnitEquipedItems.TryGetValue(unitId, out allItems);
        return allItems;
    }

    //将英雄身上对应装备卸载
    public bool RemoveEquipItemOnUnit(short unitId, short locationId, UnitEquipItem equipItem)
    {
        // A null item or a -1 id is rejected. The slot is cleared only if it holds an item with
        // the same UnioId, and the unit's inner dictionary stays even when it becomes empty.
        if (equipItem == null || locationId == -1 || unitId == -1) { return false; }
        Dictionary<short, UnitEquipItem> allItems = null;
        //unitId对应的装备列表
        if (allUnitEquipedItems.TryGetValue(unitId, out allItems))
        {
            UnitEquipItem item = null;
            //location对应分类
            if (allItems.TryGetValue(locationId, out item))
            {
                if (item.UnioId == equipItem.UnioId)
                {
                    allItems.Remove(locationId);
                    return true;
                }
            }
        }
        return false;
    }

    //将装备存放在英雄的对应位置
    public bool AddEquipItemOnUnit(short unitId, short locationId, UnitEquipItem equipItem)
    {
        // Places the item in the slot, overwriting any item already there, and creates the unit's
        // dictionary on first use; the bag list is left unchanged.
        if (equipItem == null || locationId == -1 || unitId == -1) { return false; }
        //unitId对应的装备列表
        Dictionary<short, UnitEquipItem> allItems = null;
        if (allUnitEquipedItems.TryGetValue(unitId, out allItems))
        {
            UnitEquipItem item = null;
            if (allItems.TryGetValue(locationId, out item))
            {
                allItems[locationId] = equipItem;
            }
            else
            {
                allItems.Add(locationId, equipItem);
            }
        }
        else
        {
            allItems = new Dictionary<short, UnitEquipItem>();
            allItems.Add(locationId, equipItem);
            allUnitEquipedItems.Add(unitId, allItems);
        }
        return true;
    }


    // 得到单件装备的强化评分 (英雄上的装备评分)
    public float GetUnitEquipItemScore(UnitEquipItem item)
    {
        float result = 0;
        if (item != null)
        {
            // A null item scores 0; otherwise all of the item's gem properties are gathered and
            // turned into a power value by Info.CalAddPower.
            result += Info.CalAddPower(ConfigMgrHelper.GetGemsAllProperty( item));
        }
        return result;
    }
}
