/*
 * Shows one abyss stage preview. SetInfo fills reward amounts from the RewardAbyss configs that
 * match the stage number and the player's account level. It then fills the leader slot and up to
 * three enemy slots from a JAbyssInfo; when none is given, it hides those groups and sets a fixed
 * board size instead. Awake must run first, since it looks up every text, slot and group that
 * SetInfo writes to. The static obj points at the enabled instance, and only that same instance
 * clears it on destroy.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FastBuf;
using JClass;
using JDict;

public class PageAbyssEnemyInfo : PageTiny
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only while it still refers to this instance, so
    /// destroying an older page does not unset a newer one.
    /// </summary>
    public static PageAbyssEnemyInfo obj;
    DynamicSlot[] enemySlot = new DynamicSlot[3];
    DynamicSlot leaderSlot;

    UnityEngine.GameObject objBtn;
    UnityEngine.GameObject objEnemyGroup;
    UnityEngine.GameObject objLeaderGroup;

    RectTransform rtBoard;

    UnityEngine.UI.Text textGoldVal;
    UnityEngine.UI.Text textMoneyVal;
    UnityEngine.UI.Text textNick;
    UnityEngine.UI.Text textRewardDesc;

    public void OpenPageSetParty()
    {
        Info.OpenPageSetParty(PartyType.Abyss);
    }

    public void SetInfo(byte byProg, JAbyssInfo jInfo)
    {
        System.Collections.ArrayList reward = ConfigMgr.getInstance().getList<RewardAbyss_config>();
        for (int i = 0; i < reward.Count; i++)
        {
            RewardAbyss_config conf = reward[i] as RewardAbyss_config;
            // A config applies when the account level lies in [AccountLv, AccountLv + 10) and its
            // Step equals byProg; for example, level 27 matches AccountLv 20 but not 30. If
            // several match, the last one's values stay in the texts; if none match, the texts
            // keep what they held before.
            if (Info.accountLv < conf.AccountLv)
                continue;
            else if (Info.accountLv >= conf.AccountLv + 10)
                continue;

            if (byProg != conf.Step)
                continue;

            float fVIPRate = Info.fVIPAbyssRewardRate;

            textGoldVal.text = conf.Gold.ToString();
            textMoneyVal.text = conf.AbyssPoint.ToString();

            // A VIP rate above 1 appends the extra part, rounded up: Gold 105 at rate 1.1 gives
            // 10.5, shown as "105 (+11)". Zero amounts get no suffix.
            if (fVIPRate > 1)
            {
                if (conf.Gold > 0)
                    textGoldVal.text += " (+" + Mathf.CeilToInt(conf.Gold * (fVIPRate - 1)).ToString() + ")";
                if (conf.AbyssPoint > 0)
                    textMoneyVal.text += " (+" + Mathf.CeilToInt(conf.AbyssPoint * (fVIPRate - 1)).ToString() + ")";
            }
        }

        System.Collections.ArrayList abyssSearch = ConfigMgr.getInstance().getList<AbyssSearch_config>();
        // The stage maximum shown in the title is the number of AbyssSearch configs.
        string strMaxProg = abyssSearch.Count.ToString();

        string strName     = string.Empty;
        string strReward   = STR.Get("UI0215");
        if (jInfo != null)
        {
            strName = jInfo.GetName();
            leaderSlot.SetUnitID(jInfo.m_sLeaderUnitID);
            leaderSlot.SetAccountLv(jInfo.m_nAccountExp);

            // With m_bReward set, the leader and enemy HP show as zero, the description switches
            // to a different string key, and the OK button is hidden.
            if (jInfo.m_bReward)
            {
                leaderSlot.SetUnitHP(0);
                strReward = STR.Get("UI0378");
            }

            // Fills at most three slots and stops early when the info lists fewer units.
            for (int i = 0; i < enemySlot.Length; i++)
            {
                if (i >= jInfo.m_listAbyssUnitInfo.Count)
                    break;

                JUnitInfo info = jInfo.m_listAbyssUnitInfo[i].m_jUnitInfo;
                enemySlot[i].SetUnitInfo(info);
                enemySlot[i].SetUnitHP(jInfo.m_bReward ? 0 : jInfo.m_listAbyssUnitInfo[i].GetHPRate());
            }
        }
        else
        {
            rtBoard.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 414);
            rtBoard.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 314);
        }

        textNick.text = strName + " " + STR.Get("UI0209", byProg.ToString(), strMaxProg);
        textRewardDesc.text = strReward;
        objBtn.SetActive(jInfo != null && !jInfo.m_bReward);
        objLeaderGroup.SetActive(jInfo != null);
        objEnemyGroup.SetActive(jInfo != null);
    }

    protected override void Awake()
    {
        base.Awake();

        Smart.BeginSearch(this);

        rtBoard             = Smart.IN  ("Board")                               as RectTransform;

        textNick            = Smart.CHILD<UnityEngine.UI.Text>("Title/Text");
        textRewardDesc      = Smart.CHILD<UnityEngine.UI.Text>("RewardInfo/Desc");
        textGoldVal         = Smart.CHILD<UnityEngine.UI.Text>("RewardInfo/GoldVal");
        textMoneyVal        = Smart.CHILD<UnityEngine.UI.Text>("RewardInfo/MoneyVal");

        leaderSlot          = Smart.CHILD<DynamicSlot>("LeaderInfo/LeaderUnit");
        leaderSlot.SetBtnEnable(false);
        objLeaderGroup      = (Smart.CHILD("LeaderInfo")).gameObject;

        objEnemyGroup       = (Smart.IN("EnemyInfo")).gameObject;
        for (int i = 0; i < enemySlot.Length; i++)
        {
            enemySlot[i] = Smart.CHILD<DynamicSlot>("Enemy" + (i + 1));
            enemySlot[i].SetBtnEnable(false);
        }

        Smart.OUT();

        objBtn              = Smart.CHILD("BtnOK")                              .gameObject;

        Smart.OUT();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
            obj = null;
    }
    void OnEnable() { obj = this; }
}
