/*
 * Builds lookup tables for dialogue groups, colour tags, loading tips and auto-start triggers from
 * config lists, and answers queries on them. The lazily created single instance runs LoadData in
 * its constructor. Talk rows from three config tables pass through _Load_Talkbox into
 * m_dicTalkGroup, keyed by group and then by index. A second pass then indexes each group's
 * index-1 entry by auto-start type. AddColorTag rewrites text using m_dicColorTag, while the Get
 * methods only read the tables. ClearData resets only the battle-tutorial counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class TalkBoxMgr
{
    private static TalkBoxMgr _single;
    public static TalkBoxMgr single
    {
        get
        {
            // The first access builds the instance, which loads every config table, so ConfigMgr
            // must already hold them.
            if (_single == null)
            {
                _single = new TalkBoxMgr();
            }
            return _single;
        }
    }

    /// <summary>
    /// Each value list holds the other tag words contained inside the key. AddColorTag treats those
    /// words as already handled once the key matches.
    /// </summary>
    public Dictionary<string, KeyValuePair<string,List<string>>> m_dicColorTag = new Dictionary<string, KeyValuePair<string,List<string>>>();//k色卡替换串 v(颜色值，特殊颜色使用词数组)
    /// <summary>
    /// 对话组 k组号 v(对话序号，对话信息)
    /// </summary>
    public Dictionary<short, Dictionary<short, JTalkInfo>> m_dicTalkGroup = new Dictionary<short, Dictionary<short, JTalkInfo>>();
    /// <summary>
    /// k挑战副本ID v前置对白索引
    /// </summary>
    public Dictionary<int, short> m_dicContChecker = new Dictionary<int, short>();
    /// <summary>
    /// k自动开启类型 v组索引数组
    /// </summary>
    public Dictionary<EAutoStartType, List<short>> m_dicGroupByAutoStartType = new Dictionary<EAutoStartType, List<short>>();
    /// <summary>
    /// k上次出现的等级组 v(k当前等级 vTIP的ID数组)
    /// </summary>
    public Dictionary<byte, Dictionary<byte, List<short>>> m_dicTipIDGroupByLv = new Dictionary<byte, Dictionary<byte, List<short>>>();
    /// <summary>
    /// 先替换普通颜色，再替换自己颜色
    /// </summary>
    List<string> seperator = new List<string>();

    /// <summary>
    /// Maps a dungeon ID to the action type of the last loaded row that named that dungeon, since
    /// later rows overwrite earlier ones.
    /// </summary>
    public Dictionary<short, int> dicTalkDun = new Dictionary<short, int>();
    public bool FinishBattle = true;
    /// <summary>
    /// This field and the counters below are restored to these starting values by ClearData.
    /// </summary>
    public int TutorialIndex = 1;

    public Dictionary<byte, List<short>> dicAssistByActionType = new Dictionary<byte, List<short>>();
    public bool BackToInit;

    public readonly int AtkCheckCount = 2;
    public int LastAtkCount = 5;
    public int AtkCount=0;
   
    public System.Action PauseAction;

    public TalkBoxMgr()
    {
        LoadData();
    }

    /// <summary>
    /// Always returns false.
    /// </summary>
    public bool NoInput()
    {
        return false;
    }

    public const short BATTLE_TUTORIAL_GRADUATE_GROUP_ID = 5;

    #region 颜色标签添加
    public void AddColorTag(ref string talk)
    {
        // The separators are built on the first call and cover both casings of the opening and
        // closing colour tags.
        if (seperator.Count == 0)
        {
            seperator.Add("<color=#");
            seperator.Add("<Color=#");
            seperator.Add("</color>");
            seperator.Add("</Color>");
        }
        if (string.IsNullOrEmpty(talk))
            return;
        // For well-formed input, even pieces are plain text and odd pieces are the inside of an
        // existing tag. For example, "ab<color=#f00>x</color>cd" splits into "ab", "f00>x" and
        // "cd".
        string[] arrStr = talk.Split(seperator.ToArray(), StringSplitOptions.None);
        string str = string.Empty;
        for (int i = 0; i < arrStr.Length; ++i)
        {
            if (i % 2 == 1)
            {
                // Existing tags are rewrapped unchanged except that their casing becomes
                // lowercase, and no new colour is applied inside them.
                str += "<color=#" + arrStr[i] + "</color>";
                continue;
            }
            string curStr = arrStr[i];
            List<string> arrContainedKey = new List<string>();
            var enumerator = m_dicColorTag.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var current = enumerator.Current;
                
                // Matches against the original piece, not curStr, so tags inserted earlier in this
                // loop cannot create new matches.
                if (!arrStr[i].Contains(current.Key))
                    continue;
                if (arrContainedKey.Contains(current.Key))
                    continue;
                arrContainedKey.Add(current.Key);
                // Records the matched key and the words contained in it. If "fireball" is visited
                // before "fire", then "fire" is skipped for this piece and is not coloured twice
                // inside it.
                arrContainedKey.AddRange(current.Value.Value);//互斥词
                // Replace colours every occurrence of the word in the piece.
                curStr = curStr.Replace(current.Key, "<Color=#" + current.Value.Key + ">" + current.Key + "</Color>");
            }
            str += curStr;
        }
        talk = str;
    }
    #endregion

    /// <summary>
    /// 获取下一句主角相关对话的表情
    /// </summary>
    /// <param name="groupID"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public byte GetNearNextEmotion(short groupID,short index,short unitID)
    {
        // Looks only at entry index+1 of the same group; for index 3 it reads entry 4. Returns 0
        // if that entry is missing, is not a dialog, or its m_fParam truncated to short differs
        // from unitID.
        if (!m_dicTalkGroup.ContainsKey(groupID))
            return 0;
        if (!m_dicTalkGroup[groupID].ContainsKey((short)(index + 1)))
            return 0;
        JTalkInfo cur = m_dicTalkGroup[groupID][(short)(index + 1)];
        if(cur.m_byActionType !=(byte)ETalkBoxAction.eDialog)
            return 0;
        if((short)cur.m_fParam!=unitID)
            return 0;
        return cur.m_byEmotion;
    }
    public ETalkBoxAction GetNextActionType(short groupID, short index)
    {
        // Returns eNone when the group has no entry index+1.
        if (!m_dicTalkGroup.ContainsKey(groupID))
            return ETalkBoxAction.eNone;
        if (!m_dicTalkGroup[groupID].ContainsKey((short)(index + 1)))
            return ETalkBoxAction.eNone;
        return (ETalkBoxAction)m_dicTalkGroup[groupID][(short)(index + 1)].m_byActionType;
    }

    public JTalkInfo GetTalkInfo(short groupID, short index = 1)
    {
        Dictionary<short, JTalkInfo> talkGroup;
        JTalkInfo info;
        // Returns null if either the group or the index is missing. Index 1 is the entry that
        // LoadData treats as carrying the group's trigger data.
        if (m_dicTalkGroup.TryGetValue(groupID, out talkGroup) && talkGroup.TryGetValue(index, out info))
        {
            return info;
        }
        return null;
    }
    /// <summary>
    /// 获得帮助对话ID，获取不到返回空数组
    /// </summary>
    /// <returns></returns>
    public List<JTalkInfo> GetAssistIDs(byte checkType, string checkParam,string curDunID)
    {
        List<JTalkInfo> retlist = new List<JTalkInfo>();
        // An empty or null checkParam yields an empty list.
        if (string.IsNullOrEmpty(checkParam))
            return retlist;
        if (dicAssistByActionType.ContainsKey(checkType))
        {
            for (int i = 0; i < dicAssistByActionType[checkType].Count; ++i)
            {
                JTalkInfo info = GetTalkInfo(dicAssistByActionType[checkType][i], 1);
                // A group passes if its first entry's parameter equals checkParam exactly, or is a
                // comma list whose first item equals checkParam and has a second item. For
                // example, "Shop" or "Shop,3" matches "Shop". The second item is not compared
                // here.
                if (checkParam != string.Empty &&info.m_strParam != checkParam)
                {
                    if (string.IsNullOrEmpty(info.m_strParam))
                        continue;
                    var param = info.m_strParam.Split(',');
                    if (param[0] != checkParam)
                        continue;
                    if (param.Length <= 1)
                        continue;
                }
                retlist.Add(info);
            }
        }
        return retlist;
    }
    public List<JTalkInfo> GetTalkList(EAutoStartType checkType, string checkParam,string curDunID,string dailyQuest)
    {
        List<JTalkInfo> retlist = new List<JTalkInfo>();
        // An empty or null checkParam yields an empty list.
        if (string.IsNullOrEmpty(checkParam))
            return retlist;
        // The group lists come from LoadData, which files each group under its first entry's
        // m_fParam.
        if (m_dicGroupByAutoStartType.ContainsKey(checkType))
        {
            for (int i = 0; i < m_dicGroupByAutoStartType[checkType].Count; ++i)
            {
                JTalkInfo info = GetTalkInfo(m_dicGroupByAutoStartType[checkType][i], 1);
                if (checkParam != string.Empty &&info.m_strParam != checkParam)
                {
                    if (string.IsNullOrEmpty(info.m_strParam))
                        continue;
                    var param = info.m_strParam.Split(',');
                    if (param[0] != checkParam)
                        continue;
                    if (param.Length <= 1)
                        continue;
                    bool pass = false;
                    // A comma list must also match on its second item: the dungeon ID for the two
                    // page keys, or dailyQuest for PageQuestList. For example, "PageDunInfo,105"
                    // passes only when curDunID is "105". Any other first item leaves pass false,
                    // so only an exact match admits it.
                    switch (param[0])
                    {
                        case "PageSetParty":
                        case "PageDunInfo":
                            pass = param[1] == curDunID;
                            break;
                        case "PageQuestList":
                            {
                                pass = param[1] == dailyQuest;
                            }break;
                    }
                    if (!pass)
                        continue;
                }
                retlist.Add(info);
            }
        }
        return retlist;
    }

    public short GetUnlockedCheckerID(int contType)
    {
        short ret;
        // Returns -1 when no group is registered for the key.
        if (!m_dicContChecker.TryGetValue(contType,out ret))
            ret = -1;
        return ret;
    }
    /// <summary>
    /// return 剧情ID
    /// </summary>
    /// <param name="cfg"></param>
    /// <returns></returns>
    public List<int> GetTalkGroupIDList(FastBuf.TalkBoxReplay_config cfg)
    {
        List<int> cfgs = new List<int>();
        // Collects StoryID1 through StoryID11 in slot order. A negative value marks an empty slot,
        // and duplicates are kept.
        if (cfg.StoryID1 >= 0)
        {
            cfgs.Add(cfg.StoryID1);
        }
        if (cfg.StoryID2 >= 0)
        {
            cfgs.Add(cfg.StoryID2);
        }
        if (cfg.StoryID3 >= 0)
        {
            cfgs.Add(cfg.StoryID3);
        }
        if (cfg.StoryID4 >= 0)
        {
            cfgs.Add(cfg.StoryID4);
        }
        if (cfg.StoryID5 >= 0)
        {
            cfgs.Add(cfg.StoryID5);
        }
        if (cfg.StoryID6 >= 0)
        {
            cfgs.Add(cfg.StoryID6);
        }
        if (cfg.StoryID7 >= 0)
        {
            cfgs.Add(cfg.StoryID7);
        }
        if (cfg.StoryID8 >= 0)
        {
            cfgs.Add(cfg.StoryID8);
        }
        if (cfg.StoryID9 >= 0)
        {
            cfgs.Add(cfg.StoryID9);
        }
        if (cfg.StoryID10 >= 0)
        {
            cfgs.Add(cfg.StoryID10);
        }
        if (cfg.StoryID11 >= 0)
        {
            cfgs.Add(cfg.StoryID11);
        }
        return cfgs;
    }
    public int GetEnableTalkCount(FastBuf.TalkBoxReplay_config talkGroupCfg,short sCurTalkID)
    {
        int ret = 0;
        foreach (var storyID in GetTalkGroupIDList(talkGroupCfg))
        {
            short storyID_ = (short)storyID;
            // IDs of 20000 and above always count. Below 10000 an ID counts when it is at most
            // sCurTalkID, and from 10000 to 19999 the comparison uses the ID minus 10000. With
            // sCurTalkID 50, the IDs 40, 10045 and 20003 count, while 60 and 10070 do not.
            if (storyID_ < 20000)
            {
                if (storyID_ < 10000 && storyID_ > sCurTalkID)
                    continue;
                if (storyID_ >= 10000 && storyID_ - 10000 > sCurTalkID)
                    continue;
            }
            ret++;
        }
        return ret;
    }
    public void LoadData()
    {
        // The three talk tables feed the same groups, so each group and index pair must be unique
        // across all of them, or the Add in _Load_Talkbox throws.
        ArrayList cfgs = ConfigMgr.getInstance().getList<FastBuf.TalkBox_config>();
        foreach (FastBuf.TalkBox_config cfg in cfgs)
        {
            _Load_Talkbox(cfg.GroupID, cfg.Order, cfg.Index, cfg.Tutorial, cfg.Level, cfg.PreGroupID, cfg.DunID, (int)cfg.ActionType,cfg.FloatParam, cfg.Emotion, cfg.StringParam, cfg.DynamicParam,cfg.IsCanReplay, string.Empty, Tooltip.AttachDir.Up, "");
        }

        cfgs = ConfigMgr.getInstance().getList<FastBuf.TalkBoxSub_config>();
        foreach (FastBuf.TalkBoxSub_config cfg in cfgs)
        {
            _Load_Talkbox(cfg.GroupID, cfg.Order, cfg.Index, cfg.Tutorial, cfg.Level, cfg.PreGroupID, cfg.DunID, (int)cfg.ActionType, cfg.FloatParam, cfg.Emotion, cfg.StringParam, cfg.DynamicParam, cfg.IsCanReplay, string.Empty, Tooltip.AttachDir.Up, "");
        }

        cfgs = ConfigMgr.getInstance().getList<FastBuf.TutoTalkBox_config>();
        foreach (FastBuf.TutoTalkBox_config cfg in cfgs)
        {
            // Only the tutorial table supplies a sound name.
            _Load_Talkbox(cfg.GroupID, cfg.Order, cfg.Index, cfg.Tutorial, cfg.Level, cfg.PreGroupID, cfg.DunID, (int)cfg.ActionType, cfg.FloatParam, cfg.Emotion, cfg.StringParam, cfg.DynamicParam, cfg.IsCanReplay, string.Empty, Tooltip.AttachDir.Up, cfg.Audio);
        }

        #region 颜色标记数据加载
        Dictionary<string, string> dicStr_Color = new Dictionary<string, string>();
        List<string> colorTag = new List<string>();
        cfgs = ConfigMgr.getInstance().getList<FastBuf.ColorTag_config>();
        foreach (FastBuf.ColorTag_config cfg in cfgs)
        {
            string key = STR.Get(cfg.WordChunk);
            // A repeated word keeps its first colour but is still appended to colorTag again. The
            // ContainsKey check below keeps a single map entry for it.
            if (!dicStr_Color.ContainsKey(key))
            {
                dicStr_Color.Add(STR.Get(cfg.WordChunk), cfg.Color);
            }
            colorTag.Add(STR.Get(cfg.WordChunk));
        }
        // The list is sorted with ColorTagComparer before insertion, which fixes the order in
        // which m_dicColorTag is filled.
        colorTag.Sort(new ColorTagComparer());
        for (int i = 0; i < colorTag.Count; ++i)
        {
            string key = colorTag[i];
            string value = dicStr_Color[colorTag[i]];
            if(!m_dicColorTag.ContainsKey(key))
                m_dicColorTag.Add(key, new KeyValuePair<string, List<string>>(value, new List<string>()));
            // Every other tag word found inside this key joins its value list; for example,
            // "fireball" collects "fire".
            for (int k = 0; k < colorTag.Count; ++k)
            {
                if (i == k)
                    continue;
                if (key.Contains(colorTag[k]))
                {
                    m_dicColorTag[key].Value.Add(colorTag[k]);
                }
            }
        }
        #endregion

        #region TIP加载
        cfgs = ConfigMgr.getInstance().getList<FastBuf.LoadingTip_config>();
        foreach (FastBuf.LoadingTip_config cfg in cfgs)
        {
            Dictionary<byte, List<short>> curval;
            // Tips are grouped by TipStart and then by TipEnd, both cast to byte, and each group
            // holds the tip indices.
            if(!m_dicTipIDGroupByLv.TryGetValue((byte)cfg.TipStart, out curval))
            {
                curval = new Dictionary<byte, List<short>>();
                m_dicTipIDGroupByLv.Add((byte)cfg.TipStart, curval);
            }
            List<short> curval2;
            if(!curval.TryGetValue((byte)cfg.TipEnd,out curval2))
            {
                curval2 = new List<short>();
                curval.Add((byte)cfg.TipEnd, curval2);
            }
            curval2.Add((short)cfg.Index);
        }
        #endregion

        #region 副本前置对话
        Dictionary<short, List<short>> dicDunIDToGroupID = new Dictionary<short, List<short>>();
        foreach (var group in m_dicTalkGroup.Values)
        {
            // Every group must have an index-1 entry, or this lookup throws.
            JTalkInfo curInfo = group[1];
            // The group's auto-start type is its first entry's float parameter truncated to int.
            EAutoStartType key = (EAutoStartType)(int)curInfo.m_fParam;
            if (!m_dicGroupByAutoStartType.ContainsKey(key))
            {
                m_dicGroupByAutoStartType.Add(key, new List<short>());
            }
            m_dicGroupByAutoStartType[key].Add(curInfo.m_sGroupID);
            short nID = curInfo.m_sTalkDunID;
            Dictionary<short, JTalkInfo> preInfo;
            // A group without a dungeon ID takes the one from its previous group's first entry,
            // looking back one level only.
            if(nID==-1 && m_dicTalkGroup.TryGetValue(curInfo.m_sPrevGroupID,out preInfo))
            {
                nID = preInfo[1].m_sTalkDunID;
            }

            List<short> curdat;
            if (!dicDunIDToGroupID.TryGetValue(nID, out curdat))
            {
                curdat = new List<short>();
                dicDunIDToGroupID.Add(nID, curdat);
            }
            curdat.Add(curInfo.m_sGroupID);
        }
        #endregion
    }
    private void _Load_Talkbox(int groupID, int order, int index, bool bTutorial, int limitLv, int prevGroupID, string strDunID,
        int actionType, float fParam,int emotion, string strParam, string dynamicParam, bool isCanReplay, string stringTalk = "",
        Tooltip.AttachDir attachDir = Tooltip.AttachDir.Up, string strSoundName = "")
    {
        JTalkInfo newInfo = new JTalkInfo();
        newInfo.m_sGroupID = (short)groupID;
        newInfo.m_sPrevGroupID = (short)prevGroupID;
        newInfo.m_sIndex = (short)index;
        newInfo.m_byLimitLv = (byte)limitLv;
        newInfo.m_byActionType = (byte)actionType;
        newInfo.m_fParam = fParam;
        // The parameter text is resolved through STR.Get before GetColorStr is applied.
        newInfo.m_strParam = STR.GetColorStr(STR.Get(strParam));
        newInfo.m_dynamicParam = STR.Get(dynamicParam);
        newInfo.m_isCanReplay = isCanReplay;
        newInfo.m_stringTalk = stringTalk;
        newInfo.m_attachDir = attachDir;
        newInfo.m_soundName=strSoundName;
        newInfo.m_bTutorial = bTutorial;
        newInfo.m_sOrder = (short)order;
       
        newInfo.m_byEmotion = (byte)emotion;
        // Null, empty or "Zone" maps to -1. Any other value must parse as an Int16, or Parse
        // throws.
        newInfo.m_sTalkDunID = !string.IsNullOrEmpty(strDunID) && strDunID != "Zone" ? Int16.Parse(strDunID) : (short)(-1);
        if (newInfo.m_sTalkDunID != -1)
        {
            if (dicTalkDun.ContainsKey(newInfo.m_sTalkDunID))
                dicTalkDun[newInfo.m_sTalkDunID] = actionType;
            else
                dicTalkDun.Add(newInfo.m_sTalkDunID, actionType);
        }
        if (!m_dicTalkGroup.ContainsKey(newInfo.m_sGroupID))
        {
            m_dicTalkGroup.Add(newInfo.m_sGroupID, new Dictionary<short, JTalkInfo>());
        }
        // A duplicate index within a group makes Add throw.
        m_dicTalkGroup[newInfo.m_sGroupID].Add(newInfo.m_sIndex, newInfo);
        // Only assist rows are indexed, and the key is the action type itself, so the table has at
        // most the single eAssist key. A group appears once per assist row it contains.
        if (newInfo.m_byActionType == (byte)ETalkBoxAction.eAssist)
        {
            if (!dicAssistByActionType.ContainsKey(newInfo.m_byActionType))
                dicAssistByActionType.Add(newInfo.m_byActionType, new List<short>());
            dicAssistByActionType[newInfo.m_byActionType].Add(newInfo.m_sGroupID);
        }
        // A first entry with m_fParam 14 whose parameter parses to a nonzero int registers that
        // number as a key for this group, which GetUnlockedCheckerID reads back. A repeated number
        // makes Add throw.
        if(newInfo.m_sIndex==1 && (int)newInfo.m_fParam==14)
        {
            int groupid;
            int.TryParse(newInfo.m_strParam,out groupid);
            if(groupid!=0)
            {
                m_dicContChecker.Add(int.Parse(newInfo.m_strParam), newInfo.m_sGroupID);
            }
        }
    }
    public void ClearData()
    {
        // Leaves all loaded tables untouched and restores only the counters and flags.
        LastAtkCount = 5;
        AtkCount = 0;
        TutorialIndex = 1;
        FinishBattle = true;
        BackToInit = false;
    }
}
