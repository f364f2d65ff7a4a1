using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Entry popup of the devil tower activity: the time left until the activity closes, counted down
/// on the page, and the challenges left today. Challenge opens the party setup for the boss fight;
/// the two rank buttons open the damage record and the rank reward pages.
/// </summary>
public class PageActiveBossChallenge : PageTiny
{
    Text m_txtRemainTime;
    Text m_txtSurplusNum;
    Button m_btnChallenge;
    Button m_btnHarmRank;
    Button m_btnRankReward;

    /// <summary>
    /// Realtime at which the activity closes, worked out from the seconds the server sent.
    /// </summary>
    float m_fEndTime = 0f;

    /// <summary>
    /// Whether a remaining-time reply filled the page (PageJazzGo's button opens it empty).
    /// </summary>
    bool m_bFilled = false;

    /// <summary>
    /// Called on each remaining-time reply: remainSec is the time left in the activity, surplusNum
    /// the challenges left.
    /// </summary>
    public void OpenPage(long remainSec, int surplusNum)
    {
        m_bFilled = true;
        m_fEndTime = Time.realtimeSinceStartup + Mathf.Max(0, remainSec);
        m_txtSurplusNum.text = Mathf.Max(0, surplusNum).ToString();
        RefreshRemainTime();
    }

    int GetRemainSec()
    {
        return Mathf.Max(0, Mathf.CeilToInt(m_fEndTime - Time.realtimeSinceStartup));
    }

    void RefreshRemainTime()
    {
        m_txtRemainTime.text = Info.TimeToString_HHMMSS(GetRemainSec());
    }

    void OnClickChallenge()
    {
        // A closed activity refuses the fight with the not-in-open-time message.
        if (GetRemainSec() <= 0)
        {
            PageMgr.AddSystemMessage(STR.Get("UI25485"));
            return;
        }
        // The activity's fight is the Dungeon row of the boss type (DunEvilStart_REQ names Info's).
        foreach (FastBuf.Dungeon_config dun in ConfigMgr.getInstance().getList<FastBuf.Dungeon_config>())
        {
            if (dun.DunType == (int)JDict.EDunType.eDupBoss)
            {
                Info.curSelectedDunID = (short)dun.DunID;
                break;
            }
        }
        Info.OpenPageSetParty(PartyType.BattleBoss);
    }

    void OnClickHarmRank()
    {
        PageMgr.Add("PopupActiveHarmRank");
        if (PageActiveHarmRank.Obj != null)
        {
            PageActiveHarmRank.Obj.OpenPage();
        }
    }

    void OnClickRankReward()
    {
        PageMgr.Add("PopupActiveBossRankReward");
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        Smart.BeginSearch(this);
        Smart.IN("Board");
        m_txtRemainTime = Smart.CHILD<Text>("RemainTime/Value");
        m_txtSurplusNum = Smart.CHILD<Text>("SurplusNum/Value");
        m_btnChallenge = Smart.CHILD<Button>("BtnChallenge");
        m_btnHarmRank = Smart.CHILD<Button>("BtnHarmRank");
        m_btnRankReward = Smart.CHILD<Button>("BtnRankReward");
        Smart.OUT();

        m_btnChallenge.onClick.AddListener(() => { OnClickChallenge(); });
        m_btnHarmRank.onClick.AddListener(() => { OnClickHarmRank(); });
        m_btnRankReward.onClick.AddListener(() => { OnClickRankReward(); });
    }

    /// <summary>
    /// Opened empty, the page gives way to the one the remaining-time reply opens filled.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        if (!m_bFilled)
        {
            PageMgr.RemoveTop(this);
            FenviDex.JNetClient.Obj.eDunDevilRemainSec_REQ();
        }
    }

    void Update()
    {
        RefreshRemainTime();
    }
}
