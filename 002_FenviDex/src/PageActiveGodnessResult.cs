using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JClass;

/// <summary>
/// Result popup of the two activity fights: the devil tower (PartyType.BattleBoss) and the guardian
/// goddess (PartyType.BattleMonster). It shows the best progress reached and every reward group
/// the server sent; the rewards are already in the account when it opens. Confirm goes back to the
/// gate and reopens the activity the fight came from.
/// </summary>
public class PageActiveGodnessResult : PageTiny
{
    /// <summary>
    /// The best progress the server reports for this activity (its maxProcess), set before OpenPage.
    /// </summary>
    public int GodnessLastPoint = 0;

    GameObject m_objTitleBoss;
    GameObject m_objTitleGodness;
    Text m_txtPoint;
    RectTransform m_rtReward;
    GameObject m_objRewardEmpty;
    Button m_btnOk;

    PartyType m_partyType = PartyType.BattleMonster;

    /// <summary>
    /// listMoney, when given, holds one money list per drop group, in the order of listDrop; the
    /// devil tower sends none.
    /// </summary>
    public void OpenPage(List<JDropInfo> listDrop, PartyType partyType, List<List<JMoneyInfo>> listMoney)
    {
        m_partyType = partyType;
        // The devil tower and the goddess share the popup and differ only in the title.
        m_objTitleBoss.SetActive(partyType == PartyType.BattleBoss);
        m_objTitleGodness.SetActive(partyType != PartyType.BattleBoss);
        m_txtPoint.text = GodnessLastPoint.ToString();

        List<JRewardInfo> rewards = new List<JRewardInfo>();
        int count = listDrop != null ? listDrop.Count : 0;
        if (listMoney != null && listMoney.Count > count)
        {
            count = listMoney.Count;
        }
        for (int i = 0; i < count; i++)
        {
            JDropInfo drop = (listDrop != null && i < listDrop.Count) ? listDrop[i] : new JDropInfo();
            List<JMoneyInfo> money = (listMoney != null && i < listMoney.Count) ? listMoney[i] : null;
            rewards.AddRange(CommonFun.GetJRewardListByDropInfoOrJMoneyInfos(drop, money));
        }
        m_objRewardEmpty.SetActive(rewards.Count == 0);
        PageBattleResultNew.FillRewardSlots(m_rtReward, rewards);
    }

    void OnClickOk()
    {
        PageMgr.RemoveTop(this);
        // The command runs once the gate is loaded and opens the page of the same activity
        // (LoadScene's page name is read only by DungeonGate, so the gate needs the scene callback).
        CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, m_partyType == PartyType.BattleBoss ? "openActiveMonster" : "openActiveGodness");
        PageMgr.LoadScene(PageMgr.GateScene);
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        Smart.BeginSearch(this);
        Smart.IN("Board");
        m_objTitleBoss = Smart.CHILD("TitleBoss").gameObject;
        m_objTitleGodness = Smart.CHILD("TitleGodness").gameObject;
        m_txtPoint = Smart.CHILD<Text>("Point/Value");
        m_rtReward = Smart.CHILD<RectTransform>("Reward/List");
        m_objRewardEmpty = Smart.CHILD("Reward/Empty").gameObject;
        m_btnOk = Smart.CHILD<Button>("BtnOk");
        Smart.OUT();

        m_btnOk.onClick.AddListener(() => { OnClickOk(); });
    }
}
