/*
 * Plain data holders for quest table rows. JDictQuestInfo describes a quest and owns its steps
 * keyed by byte step number. Each JDictQuestStepInfo holds goals, preconditions, rewards, an NPC
 * and texts. The constructors set empty strings instead of null and create the collections.
 */
using System.Collections.Generic;
public class JDictQuestStepInfo
{
    public int m_nStep;
    public List<JClass.JRewardInfo> m_listRewardInfo;
    public int m_nGoalValue1;
    /// <summary>
    /// Despite its prefix, this second goal value is a string.
    /// </summary>
    public string m_nGoalValue2;
    public string m_strQuestDesc;
    public string m_strQuestName;
    public int m_nPreCondition;
    public int m_nPreValue;
    public string m_strTag;
    public int m_nNpcId;
    public string m_strTutorial;
    public int m_LimitLv;

    public JDictQuestStepInfo()
    {
        this.m_nStep = 0;
        this.m_strQuestName = string.Empty;
        this.m_strQuestDesc = string.Empty;
        this.m_nGoalValue1 = 0;
        this.m_nGoalValue2 = string.Empty;
        this.m_nPreCondition = 0;
        this.m_nPreValue = 0;
        this.m_listRewardInfo = new List<JClass.JRewardInfo>();
        this.m_strTag = string.Empty;
        this.m_nNpcId = 0;
        this.m_strTutorial = string.Empty;
        this.m_LimitLv = 0;
    }
}

public class JDictQuestInfo
{
	public bool m_bMajorQuest;
	public byte m_byProgType;
    public Dictionary<byte, JDictQuestStepInfo> m_dictStep;
	public short m_sLimitLv;
	public short m_sQuestID;
	public byte m_byStep;
    public JDictQuestInfo()
    {
        // A new quest starts with ID -1, progress type 1, level limit 1 and current step 1, while
        // step info starts its level limit at 0.
        this.m_sQuestID = -1;
        this.m_bMajorQuest = false;
        this.m_byProgType = 1;
        this.m_sLimitLv = 1;
        this.m_dictStep = new Dictionary<byte, JDictQuestStepInfo>();
        this.m_byStep = 1;
    }
}
