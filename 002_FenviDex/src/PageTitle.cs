/*
 * Plays the end-of-battle banner. ShowTitle starts ShowEnd, which slides the end background in and
 * pops a win, lose or time-out title. It then slides the background out, waits for a level-up
 * pop-up if flagged, and shows reward effects. The level-up flag and drops come from
 * SetFightTowerRewardsInfo and must be set before ShowEnd reaches those steps. Finally it removes
 * the top page and reports the result to World, unless one of two named pop-ups has focus, then
 * sets ShowEnded and invokes ShowEndCallBack.
 */
using UnityEngine;
using System.Collections;
using JClass;
using System;
using System.Collections.Generic;


public class PageTitle : PageTiny
{
    public static PageTitle obj;

    /// <summary>
    /// Set true at the end of ShowEnd, just before ShowEndCallBack runs.
    /// </summary>
    public bool ShowEnded = false;
    public Action ShowEndCallBack = null;

    Transform trStartBg = null;
    Transform trStartTitle = null;

    Transform trEndBg = null;
    Transform trEndTitleWin = null;
    Transform trEndTitleLose = null;
    Transform trEndTitleLoseTime = null;

    LJDropMsg firstDrop;
    LJDropMsg normalDrop;
    bool isLevelUp;

    List<string> fightTowerRewardList;

    public void ShowTitle(JDict.EDunType eDunType, bool isSuccess, bool isDraw)
    {
        StartCoroutine(ShowEnd(eDunType, isSuccess, isDraw));
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        Smart.BeginSearch(this);
        trStartBg = Smart.CHILD<Transform>("StartTitleBg");
        trStartTitle = Smart.CHILD<Transform>("StartTitleBg/StartTitle");

        trEndBg = Smart.CHILD<Transform>("EndTitleBg");
        trEndTitleWin = Smart.CHILD<Transform>("EndTitleBg/Win");
        trEndTitleLose = Smart.CHILD<Transform>("EndTitleBg/Lose");
        trEndTitleLoseTime = Smart.CHILD<Transform>("EndTitleBg/LoseTime");
        obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        obj = null;
    }

    public IEnumerator ShowEnd(JDict.EDunType eDunType, bool isSuccess, bool isDraw)
    {
        yield return new WaitForSeconds(1f);

        // The background starts at x = -1065, tweens to 0, and later tweens on to 1065, crossing
        // the screen.
        trEndBg.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1065, 50);
        trEndBg.gameObject.SetActive(true);

        string soundName = isSuccess ? "FightWin" : "FightFail";
        ContainerSys.SoundContainer.single.PlaySourceWithStopLastSound(soundName, 0.8f);

        TweenUIPosition twMove = trEndBg.gameObject.AddComponent<TweenUIPosition>();
        twMove.Add(new TweenPoint(0, 50, 0.4f));
        twMove.algType = TweenUI.Alg.Faster;
        twMove.duration = 0.5f;
        twMove.startdelay = 0;
        twMove.BeginTween();

        yield return new WaitForSeconds(0.6f);

        // Win is the default; a loss picks Lose, or LoseTime when PagePlayDungeon exists and
        // reports overLimitTime.
        Transform trTitle = trEndTitleWin;
        if (isSuccess)
        {
            trTitle = trEndTitleWin;
        }
        else
        {
            trTitle = trEndTitleLose;
            if (PagePlayDungeon.obj && PagePlayDungeon.obj.overLimitTime)
            {
                trTitle = trEndTitleLoseTime;
            }
        }
        trTitle.gameObject.SetActive(true);
        // Scale is set to 4 first, then the tween runs from 3 to 1 over 0.1 s.
        trTitle.localScale = new Vector3(4, 4, 1);
        TweenUIScale twScale = trTitle.gameObject.AddComponent<TweenUIScale>();
        twScale.scaleFrom = new Vector2(3, 3);
        twScale.scaleTo = Vector2.one;
        twScale.duration = 0.1f;
        twScale.algType = TweenUI.Alg.Faster;
        twScale.BeginTween();

        yield return new WaitForSeconds(1f);

        // A new TweenUIPosition is added for the exit move; the first one stays on the object.
        twMove = trEndBg.gameObject.AddComponent<TweenUIPosition>();
        twMove.Add(new TweenPoint(1065, 50, 0.4f));
        twMove.algType = TweenUI.Alg.Faster;
        twMove.duration = 0.5f;
        twMove.BeginTween();

        yield return new WaitForSeconds(0.3f);

        if (isLevelUp)
        {
            PageMgr.Add("PopupLevelUp");

            // Polls every frame until PageLevelUp.obj is null.
            while (true)
            {
                if (PageLevelUp.obj == null)
                    break;
                yield return null;
            }
        }

        // Rewards show if either drop was set, followed by a fixed 3-second wait.
        if (null != firstDrop || null != normalDrop)
        {
            RewardEffectUI.ShowRewardEff(fightTowerRewardList);
            float time = 3;
            yield return new WaitForSeconds(time);
        }

        // Removal and reporting are skipped when World.single is null or the focused page has one
        // of the two names.
        if (World.single != null && PageMgr.focused.name != ("PopupBattleTitleNew") && PageMgr.focused.name != "PopupPublicHouseCombatSettlement")
        {
            PageMgr.RemoveTop();
            World.single.ReportFinish(eDunType, isSuccess, isDraw);
        }

        ShowEnded = true;
        if (null != ShowEndCallBack)
            ShowEndCallBack();
        yield return null;
    }

    /// <summary>
    /// Both drops are dereferenced, so both must be non-null. The reward strings list the
    /// first-drop entries before the normal-drop ones.
    /// </summary>
    public void SetFightTowerRewardsInfo(LJDropMsg firstDrop, LJDropMsg normalDrop, bool isLvUp=false)
    {
        this.firstDrop = firstDrop;
        this.normalDrop = normalDrop;
        this.isLevelUp = isLvUp;
        List<JDropInfo> rewardInfos = new List<JDropInfo>();
        List<List<JMoneyInfo>> moneys = new List<List<JMoneyInfo>>();
        rewardInfos.Add(this.firstDrop.DropInfo);
        rewardInfos.Add(this.normalDrop.DropInfo);
        moneys.Add(this.firstDrop.MoneyInfos);
        moneys.Add(this.normalDrop.MoneyInfos);
        fightTowerRewardList = RewardEffectUI.GetRewardStrList(rewardInfos, moneys);
    }
}
