/*
 * Holds client-side player state for several game systems, each in its own class. JGemBagInfo
 * keeps the gem bag and the gems placed in tattoo slots, and calls AlarmIcon._CheckAlarm_Gem
 * whenever either collection is replaced. JStoryHistory records which talk groups have played in
 * three account fields and sends all three to the server after each change. JRandomLoadingTip
 * builds a level-filtered pool of loading tips and walks through it in shuffled order. The
 * remaining classes are plain data holders or lookup tables for blood-team membership, tower
 * counters, equipment attributes and hero relationships.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using XNet.Libs.Utility;
using TalnoTec;

/// <summary>
/// Tracks the gem bag, the gems equipped per tattoo slot, and a fixed table of six tattoos with
/// three gem entries each; the alarm check compares equipped gems with the best bag gem of the same
/// type.
/// </summary>
public class JGemBagInfo
{
    //LJGemstoneInfo
    private List<LJGemstoneInfo> GemstoneBagInfos =
        new List<LJGemstoneInfo>();
    //纹身与宝石槽位对应关系
    private Dictionary<Int16, List<int>> TattooGemEquipInfos =
        new Dictionary<Int16, List<int>>();

    //玩家已经穿戴中宝石对应关系
    private Dictionary<Int16, LJGemstoneInfo> equipedGemsInTattoo = new Dictionary<Int16, LJGemstoneInfo>();
    /// <summary>
    /// Sets how many gem entries each tattoo gets in TattooGemEquipInfos (three), and so the length
    /// of each list GetEquipedGemInfo(1, index) returns.
    /// </summary>
    public const int CompoundNum = 3;

    /// <summary>
    /// Seeds tattoo keys 1 to 6, each with CompoundNum entries of -1, so every key
    /// GetEquipedGemInfo(1, index) can use exists from the start.
    /// </summary>
    public JGemBagInfo()
    {
        for (Int16 i = 1; i <= 6; i++)
        {
            if (!TattooGemEquipInfos.ContainsKey(i))
            {
                TattooGemEquipInfos[i] = new List<int>();
                for (int j = 0; j < CompoundNum; ++j)
                {
                    TattooGemEquipInfos[i].Add(-1);
                }
            }
        }
    }

    /// <summary>
    /// The getter hands out a shallow copy, so callers can't add or remove slots, but the setter
    /// keeps the given dictionary itself and then re-runs the gem alarm.
    /// </summary>
    public Dictionary<Int16, LJGemstoneInfo> EquipedGemsInTattoo
    {
        get { return new Dictionary<short, LJGemstoneInfo>(equipedGemsInTattoo); }
        set 
        { 
            equipedGemsInTattoo = value;
            AlarmIcon._CheckAlarm_Gem();
        }
    }

    /// <summary>
    /// Keeps the passed list as the bag (no copy) and re-runs the gem alarm against it.
    /// </summary>
    public void SetBagInfo(List<LJGemstoneInfo> bag)
    {
        GemstoneBagInfos = bag;
        AlarmIcon._CheckAlarm_Gem();
    }

    /// <summary>
    /// Returns a new list with the same gem objects, so callers may reorder or trim it without
    /// touching the bag.
    /// </summary>
    public List<LJGemstoneInfo> GetBag()
    {
        return new List<LJGemstoneInfo>(GemstoneBagInfos);
    }

    /// <summary>
    /// Returns null for a null item; otherwise id, type and level come from the gem config looked
    /// up by ConfigId, while the sale cooldown and extra attributes come from the item.
    /// </summary>
    public UnitEquipItem SetSingleItemDetailToEquipInfo(SingleItemDetail item)
    {
        UnitEquipItem itemEquipInfo = null;
        if (item != null)
        {
            var config = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(item.ConfigId);
            itemEquipInfo = new UnitEquipItem(item.ItemId,
                                   (Int16)config.GemID,
                                   item.SaleCoolTime,
                                   ConfigMgrHelper.GetGemsMainPropertyToList(config.GemID),
                                   JDict.LJStringToAttr.ToAttrList(item.AddAttrs, 1),
                                   (UnitEquipItemType)config.GemType,
                                   (Int16)config.GemLv);
        }
        return itemEquipInfo;
    }

    //返回背包里某一类型宝石列表
    public List<LJGemstoneInfo> GetGemInfoInBagByType(int gemType)
    {
        List<LJGemstoneInfo> gemes = new List<LJGemstoneInfo>();
        // A gemType of 0 or less yields an empty list; bag gems whose config can't be found are
        // left out.
        if (gemType > 0)
        {
            foreach (var gem in GemstoneBagInfos)
            {
                var itemConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(gem.ConfigId);
                if (itemConfig != null)
                {
                    if (gemType == itemConfig.GemType)
                    {
                        gemes.Add(gem);
                    }
                }
            }
        }

        // Sorts by GetGemScroe in descending order (the comparer returns -1 when left scores
        // higher), so index 0 is the highest-scoring gem of the type.
        gemes.Sort((left,right) =>
        {
            float leftScroe = GetGemScroe(left);
            float rightScroe = GetGemScroe(right);
            if (leftScroe > rightScroe)
            {
                return -1;
            }
            else if(leftScroe == rightScroe)
            {
                return 0;
            }
            return 1;
        }
        );
        return gemes;
    }

    //检查宝石警报
    public bool GemAlarmCheck()
    {
        // Maps each equip's EquipID to its level; Dictionary.Add throws if two equips share an
        // EquipID.
        Dictionary<Int32, Int32> equipLv = new Dictionary<int, int>();
        foreach (var equip in Info.EquipsInfo)
        {
            if (equip != null)
            {
                equipLv.Add(equip.EquipID, equip.Level);
            }
        }

        //遍历纹身宝石配置表
        ArrayList tattooStonePosAllConfig =ConfigMgr.getInstance().getList<FastBuf.MagicLinesStone_config>();

        foreach (FastBuf.MagicLinesStone_config tattooStoneConfig in tattooStonePosAllConfig)
        {
            int tattooingLv = -1;
            // For a missing tattoo type TryGetValue writes 0, not -1, so such a slot is only
            // skipped when its OpenLv is above 0.
            equipLv.TryGetValue(tattooStoneConfig.TattooingType, out tattooingLv);

            //装备没有开启，或等级不足的话跳过对比
            if (tattooingLv == -1 || tattooingLv < tattooStoneConfig.OpenLv)
            {
                continue;
            }

            //获取已经装备的宝石
            LJGemstoneInfo equipedGem = null;
            // Equipped gems are keyed by the config's GemSlotID, cast to short, matching the keys
            // used by GetEquipedGemInfo(int).
            equipedGemsInTattoo.TryGetValue((short)tattooStoneConfig.GemSlotID, out equipedGem);

            //尝试在背包中寻找
            var gemsList = GetGemInfoInBagByType(tattooStoneConfig.GemType);

            // Returns true at the first open slot where a bag gem would help: either it outscores
            // the equipped gem, or the slot is empty and the bag holds any gem of the slot's type.
            if (equipedGem != null)
            {
                if (gemsList != null && gemsList.Count > 0)
                {
                    float oldScroe = GetGemScroe(equipedGem);
                    float newScroe = GetGemScroe(gemsList[0]);
                    if (oldScroe < newScroe)
                    {
                        return true;
                    }
                }
            }
            else//宝石空位
            {
                if (gemsList != null && gemsList.Count > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
    //返回宝石的纹身信息
    public List<int> GetEquipedGemInfo(int func,int index)
    {
        // Only func 1 is handled; an index outside 1 to 6 has no key and the indexer throws
        // KeyNotFoundException.
        if (func == 1)
        {
            return new List<int>(TattooGemEquipInfos[(Int16)index]);
        }
        else
        {
            return null;
        }
    }

    //返回宝石的纹身信息
    public LJGemstoneInfo GetEquipedGemInfo(int gemRabbetID)
    {
        LJGemstoneInfo ret = null;
        // Slot ids of 0 or less, and ids with nothing equipped, return null.
        if (gemRabbetID > 0)
        {
            equipedGemsInTattoo.TryGetValue((Int16)gemRabbetID, out ret);
        }
        return ret;
    }
    //计算宝石的得分
    public float GetGemScroe(LJGemstoneInfo gemInfo)
    {
        // Starts at 0, which is also the result for a null gem.
        float score = 0.0f;
        if (gemInfo != null)
        {
            
        }
        return score;
    }
}

/// <summary>
/// Holds the local player's blood-team data; the isTalkNpc and isUpdateData flags are only stored
/// here.
/// </summary>
public class JBloodBrotherInfo
{
    public LJBloodTeamInfo mySelfBloodTeamInfo = new LJBloodTeamInfo();
    public bool isTalkNpc = false;
    public bool isUpdateData = false;
    public JBloodBrotherInfo()
    {

    }
    /// <summary>
    /// 设置血盟数据
    /// </summary>
    /// <param name="teamInfo"></param>
    public void SetBloodTeamData(LJBloodTeamInfo teamInfo)
    {
        if (teamInfo == null)
        {
            ClearBloodBrotherData();
        }
        else
        {
            // Copies fields into the existing mySelfBloodTeamInfo rather than replacing it, so
            // references to that object stay valid, and mirrors the team id onto the account.
            mySelfBloodTeamInfo.teamId = teamInfo.teamId;
            mySelfBloodTeamInfo.TeamName = teamInfo.TeamName;
            mySelfBloodTeamInfo.NumberInfos = teamInfo.NumberInfos;
            Info.jAccountInfo.BloodTeamId = teamInfo.teamId;
        }
    }
    /// <summary>
    /// 检查正在判定玩家是否在自己血盟队伍中
    /// </summary>
    /// <param name="teamId">血盟ID</param>
    /// <returns>true表示在自己血盟队伍中,false不在</returns>
    public bool JudgeSelIsInBloodBrotherTeam(int teamId)
    {
        // The result is true only when the local account appears in NumberInfos and teamId equals
        // the stored team id; a matching team id alone is not enough.
        bool result = false;
        if (mySelfBloodTeamInfo == null)
            result = false;
        else
        {
            foreach (var memberInfo in mySelfBloodTeamInfo.NumberInfos)
            {
                if (memberInfo.AccountId == Info.jAccountInfo.m_nAccountUID)
                {
                    result = true;
                    break;
                }
            }
            if(teamId==mySelfBloodTeamInfo.teamId&&result==true)
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }
        return result;
    }
    /// <summary>
    /// 检查玩家是否是队伍创建者
    /// </summary>
    /// <returns></returns>
    public bool JudgeSelfIsCreater()
    {
        bool result = false;

        // True only when the local account's own member entry has IsCaptain set; another member
        // being captain doesn't count.
        foreach (var memberInfo in mySelfBloodTeamInfo.NumberInfos)
        {
            if (memberInfo.AccountId == Info.jAccountInfo.m_nAccountUID && memberInfo.IsCaptain == true)
            {
                result = true;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// 清空血盟信息
    /// </summary>
    public void ClearBloodBrotherData()
    {
        //清空玩家血盟数据
        mySelfBloodTeamInfo.TeamName = string.Empty;
        // -1 marks "no team" on both the team info and the account, the same value
        // SetBloodTeamData(null) produces.
        mySelfBloodTeamInfo.teamId = -1;
        Info.jAccountInfo.BloodTeamId = -1;
        mySelfBloodTeamInfo.NumberInfos.Clear();
    }
}

#region StoryCompte
/// <summary>
/// Records talk playback in three account fields: m_nStoryHistory0 and m_nStoryHistory64 hold one
/// bit per tutorial group, and m_nStoryHistory128 holds the last completed non-tutorial group id.
/// </summary>
public class JStoryHistory
{
    public JStoryHistory()
    { 
    }

    /// <summary>
    /// 这段对话已经播放过
    /// </summary>
    /// <returns>true已经播放,false没有播放</returns>
    public bool AlreadyDone(short groupID, bool checkTutorialGraduate = true)
    {
        JTalkInfo info = TalkBoxMgr.single.GetTalkInfo(groupID);
        // Replayable talks always count as not yet played, whichever kind they are, and Complete
        // never records them.
        if (info.m_bTutorial == true)
        {
            //这些不能跳过的关键剧情，都可以跳过
            if (info.m_isCanReplay == true)
            {
                return false;
            }
            else
            {
                // Group ids are 1-based, and the bit index is id mod 64. For example, group 70
                // gives id 69, which is bit 5 of m_nStoryHistory64. Group 64 and group 128 use
                // bit 63, the sign bit.
                short id = (short)(groupID - 1);
                long check = 1L << (id % 64);
                // Group ids above 128 or below 1 fall outside both fields; GetTutorialHistory logs
                // an error and returns 0, so such a talk reads as not played.
                long logNumber = GetTutorialHistory(id);
                return !((logNumber & check) == 0);
            }
        }
        else
        {
            if(info.m_isCanReplay == true)
            {
                return false;
            }
            // Non-tutorial progress is linear: a talk counts as played when its m_sOrder is at or
            // below the order of the last completed group. For example, if that group's order is
            // 5, a talk with order 3 is played and one with order 6 is not. A stored id of 0 means
            // nothing has played yet; a stored id with no talk info counts everything as played.
            short lastGoupID = GetStoryHistory();
            if (lastGoupID == 0)
            {
                return false;
            }
            JTalkInfo lastInfo = TalkBoxMgr.single.GetTalkInfo(lastGoupID);
            if (lastInfo == null)
            {
                return true;
            }

            return info.m_sOrder <= lastInfo.m_sOrder;
        }
    }

    //对话完成,把播放历史写入
    public void Complete(short groupID)
    {
        // Nothing is recorded while the world is running a tutorial.
        if (World.single && World.single.isTutorial)
            return;
        
        JTalkInfo info = TalkBoxMgr.single.GetTalkInfo(groupID);
        if (info.m_bTutorial)
        {
            if (info.m_isCanReplay == false)
            {
                // Same bit mapping as AlreadyDone, so a group marked here reads back as played
                // there.
                short id = (short)(groupID - 1);
                long check = 1L << (id % 64);
                SetTutorialHistory(id, check);
            }
        }
        else
        {
            if (info.m_isCanReplay == false)
            {
                SetStoryHistory(groupID);
            }
        }
    }

    //清除玩家pref
    public void DeletePlayerPrefs()
    {
        Info.partyList.DeleteAllPlayerPrefs();
        PlayerSettingAccount.DeleteKey("is_auto_normal");
        PlayerSettingAccount.DeleteKey("is_auto_dungeon");
        PlayerSettingAccount.DeleteKey("is_auto_maze");
        PlayerSettingAccount.DeleteKey("is_auto_abyss");
    }

    //取得玩家对话播放记录
    public short GetStoryHistory()
    {
        return (short)Info.jAccountInfo.m_nStoryHistory128;
    }

    //是不是一个新玩家
    public bool IsNewUser()
    {
        // A new player has nothing recorded in any of the three history fields.
        return (Info.jAccountInfo.m_nStoryHistory0 == 0
         && Info.jAccountInfo.m_nStoryHistory64 == 0
         && Info.jAccountInfo.m_nStoryHistory128 == 0);
    }

    //清零
    public void Reset()
    {
        Info.jAccountInfo.m_nStoryHistory0 = 0;
        Info.jAccountInfo.m_nStoryHistory64 = 0;
        Info.jAccountInfo.m_nStoryHistory128 = 0;
        // Sends all three fields at once, as every history write in this class does.
        FenviDex.JNetClient.Obj.Story_Update_REQ(Info.jAccountInfo.m_nStoryHistory0, Info.jAccountInfo.m_nStoryHistory64, Info.jAccountInfo.m_nStoryHistory128);
        DeletePlayerPrefs();
        GameDebug.Log("<color='#ffffff'>Reset Tutorial</color>");
    }

    #region Internal Function
    //读取关键剧情播放记录
    private long GetTutorialHistory(short id)
    {
        if(Info.jAccountInfo == null)
        {
            GameDebug.Log("<color='#ffff00'>[Warnning]</color> Info.jAccountInfo is null!");
            return 0;
        }

        // Ids 0 to 63 read the first field and 64 to 127 the second; anything else falls through
        // to the error below.
        if (id >= 0)
        {
            if (id < 64)
            {
                return Info.jAccountInfo.m_nStoryHistory0;
            }
            else if (id < 128)
            {
                return Info.jAccountInfo.m_nStoryHistory64;
            }
        }

        GameDebug.LogError("Tutorial Talkbox GroupID is overflow! (<=128) : " + (id + 1).ToString());
        return 0;
    }

    //写播放记录
    private void SetStoryHistory(short groupID)
    {
        // Overwrites rather than accumulates; only the latest non-tutorial group is kept, which is
        // all the order comparison in AlreadyDone needs.
        Info.jAccountInfo.m_nStoryHistory128 = groupID;
        FenviDex.JNetClient.Obj.Story_Update_REQ(Info.jAccountInfo.m_nStoryHistory0, Info.jAccountInfo.m_nStoryHistory64, Info.jAccountInfo.m_nStoryHistory128);
    }

    //写关键剧情的播放历史
    private void SetTutorialHistory(short id, long check)
    {
        bool overflow = false;

        if (id >= 0)
        {
            if (id < 64)
            {
                // OR sets this group's bit and leaves bits already set by other groups as they
                // are.
                Info.jAccountInfo.m_nStoryHistory0 = Info.jAccountInfo.m_nStoryHistory0 | check;
            }
            else if (id < 128)
            {
                Info.jAccountInfo.m_nStoryHistory64 = Info.jAccountInfo.m_nStoryHistory64 | check;
            }
            else
            {
                overflow = true;
            }
        }
        else
        {
            overflow = true;                
        }

        // An out-of-range id logs an error and returns before anything is sent, so the server is
        // not updated.
        if (overflow)
        {
            GameDebug.LogError("Tutorial Talkbox GroupID is overflow! (<=128) : " + (id + 1).ToString());
            return;
        }

        FenviDex.JNetClient.Obj.Story_Update_REQ(Info.jAccountInfo.m_nStoryHistory0, Info.jAccountInfo.m_nStoryHistory64, Info.jAccountInfo.m_nStoryHistory128);
    }

    #endregion
}
#endregion

#region FightTowerInfo
/// <summary>
/// MaxTourId starts at -1 and both daily counters at 0 until real values are assigned.
/// </summary>
public class JFightTowerInfo
{
    /// <summary>
    /// 神塔本服最高层
    /// </summary>
    public short MaxTourId;
    /// <summary>
    /// 当天已扫荡次数
    /// </summary>
    public short CurSweapNum;
    /// <summary>
    /// 当天已挑战次数
    /// </summary>
    public short CurChallengeNum;
    public JFightTowerInfo()
    {
        MaxTourId = -1;
        CurChallengeNum = 0;
        CurSweapNum = 0;
    }
}
#endregion

#region EquipData
/// <summary>
/// 装备属性配置表数据
/// </summary>
public class EquipAttrCfg
{
    /// <summary>
    /// 属性类型
    /// </summary>
    public int AttrKey;
    /// <summary>
    /// 属性显示方式
    /// </summary>
    public int ShowType;
    /// <summary>
    /// 属性数值
    /// </summary>
    public float AttrValue;

    public EquipAttrCfg()
    { }
}
/// <summary>
/// 装备界面属性数据
/// </summary>
public class AttrData
{
    /// <summary>
    /// 属性名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 属性数值
    /// </summary>
    public string Attr;

    public AttrData()
    { }
}
/// <summary>
/// 装备升星属性
/// </summary>
public class StarAttrData
{
    public int AttrKey;
    public int Attr;

    public StarAttrData()
    { }
}
#endregion

public class JHeroRelationship
{
    /// <summary>
    /// Maps hero id to that hero's relationship info; reached through the static instance from
    /// getInstance.
    /// </summary>
    Dictionary<int, JRelationshipInfo> dictRelationship = new Dictionary<int, JRelationshipInfo>();

    static JHeroRelationship single = new JHeroRelationship();
    public static JHeroRelationship getInstance()
    {
        return single;
    }
    public JRelationshipInfo GetUnitRelationshipInfo(int heroId)
    {
        if (dictRelationship.ContainsKey(heroId))
        {
            JRelationshipInfo info = null;
            dictRelationship.TryGetValue(heroId,out info);
            return info;
        }
        return null;
    }

    public void SetUnitRelationshipInfo(int heroId,JRelationshipInfo info)
    {
        if (dictRelationship.ContainsKey(heroId))
        {
            dictRelationship[heroId] = info;
        }
        else
        {
            dictRelationship.Add(heroId, info);
        }
    }

    /// <summary>
    /// Only updates heroes already registered; for an unknown heroId the call does nothing. For a
    /// known hero the indexer adds destiniyId if it is missing.
    /// </summary>
    public void SetUnitRelationshipInfo(int heroId, int destiniyId, int level)
    {
        if (dictRelationship.ContainsKey(heroId))
        {
            dictRelationship[heroId].dictRelationship[destiniyId] = level;
        }
    }
}

public class JRelationshipInfo
{
    public int heroId = -1;
    /// <summary>
    /// Keys are destiny ids and values their levels, as written by SetUnitRelationshipInfo(heroId,
    /// destiniyId, level).
    /// </summary>
    public Dictionary<int, int> dictRelationship = new Dictionary<int, int>();
}

/// <summary>
/// Hands out loading tips and background names so that each one is used once per shuffled cycle
/// before any repeats.
/// </summary>
public class JRandomLoadingTip
{
    /// <summary>
    /// Position of the next tip in m_tipIDs; reset to 0 by ShuffleTip.
    /// </summary>
    private int idxTip = 0;

    //所有的场景背景名称
    private string[] _loading_backgrounds = new string[] 
        {   "LoadingBackground0",
            "LoadingBackground1",
            "LoadingBackground2",
            "LoadingBackground3",
            "LoadingBackground4",
            "LoadingBackground5",
            "LoadingBackground6",
            "LoadingBackground7",
            "LoadingBackground8",
            "LoadingBackground9",
            "LoadingBackground10",
            "LoadingBackground11",
        };

    //背景列表
    private List<string> m_backgrounds = new List<string>();

    //tipID列表
    private List<short> m_tipIDs = new List<short>();

    //上一次获取TipID时玩家的等级
    private int m_tipLevel = -1;

    public JRandomLoadingTip()
    {

    }

    public string GetRandomTip()
    {
        //玩家发生了升级
        if ((m_tipIDs.Count <= 0) || (m_tipLevel != Info.accountLv))
        {
            // The pool is rebuilt when it is empty or the account level has changed since the last
            // build.
            m_tipLevel = Info.accountLv;
            m_tipIDs.Clear();

            foreach (var dicLoadingTipLv in TalkBoxMgr.single.m_dicTipIDGroupByLv)
            {
                //跳过更高等级的tips
                if (m_tipLevel != -1)
                {
                    // Outer keys above the current level are skipped. For example, at level 20 a
                    // group keyed 30 is left out and one keyed 15 is kept.
                    if (m_tipLevel < dicLoadingTipLv.Key)
                    {
                        continue;
                    }
                }

                foreach (var viptips in dicLoadingTipLv.Value)
                {
                    //跳过更低VIP等级的tips
                    //Tips的设计会向只有高VIP的玩家和玩家通知该vip所享有的特权
                    //故加此处检查
                    if (m_tipLevel != -1)
                    {
                        // Inner keys are compared with the same account level and must be at least
                        // that level; at level 20 an inner key of 10 is skipped and 25 is kept.
                        // With a level of -1 both filters are off and every tip is taken.
                        if (m_tipLevel > viptips.Key)
                        {
                            continue;
                        }
                    }

                    m_tipIDs.AddRange(viptips.Value);
                }
            }

            ShuffleTip();
        }

        if (m_tipIDs.Count == 0)
        {
            return string.Empty;
        }

        // Once every tip has been shown the pool is reshuffled and started again from the
        // beginning.
        if (idxTip >= m_tipIDs.Count)
        {
            ShuffleTip();
        }

        var tipConfig = ConfigMgr.getInstance().getByEntry<FastBuf.LoadingTip_config>(m_tipIDs[idxTip]);
        // The index advances even when the config lookup below fails, so a missing tip costs one
        // empty string and does not block the next call.
        idxTip++;

        if (tipConfig == null)
        {
            return string.Empty;
        }
        return STR.Get(tipConfig.TipDesc);
    }

    public string GetTipBgName()
    {
        //随机背景
        if (m_backgrounds.Count <= 0)
        {
            m_backgrounds.AddRange(_loading_backgrounds);
            // Refills with all twelve names in random order only once the previous cycle is used
            // up.
            m_backgrounds = UtilSys.JUtil.Shuffle(m_backgrounds);
        }

        if (m_backgrounds.Count == 0)
        {
            return null;
        }

        // Takes the first name and removes it, so no name repeats until the list has emptied and
        // been refilled.
        string bgName = m_backgrounds[0];
        m_backgrounds.RemoveAt(0);
        return bgName;
    }

    public void ShuffleTip()
    {
        // Shuffle returns a list that replaces m_tipIDs, and the index restarts at its start.
        idxTip = 0;
        m_tipIDs = UtilSys.JUtil.Shuffle(m_tipIDs);
    }
}
