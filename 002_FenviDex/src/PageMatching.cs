/*
 * Base for matching pages. Start resets the text state and runs the virtual Matching coroutine,
 * and Update shows a countdown whenever m_limitSec is 0 or more. Derived pages set the limit and
 * the start time, override Matching and SetUIInfoText, and call MatchFailed to close the page,
 * play the return music and show the message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

// PvP, 병원 탐방, 팀 레이드등의 매칭에 사용하는 페이지
public class PageMatching : PageTiny
{
    protected enum UITextType
    {
        Init,
        Search,
        ExtentSearch,
        Connect,
    };

    [HideInInspector]
    public bool complete_matching = false;
    [HideInInspector]
    public string failed = string.Empty;

    protected int m_limitSec = -1;
    protected int m_remainSec;
    protected float m_timeMatchingStart = -1f;
    protected TextFit m_txtInfo;
    protected Text m_txtRemain;
    UITextType m_eTextType = UITextType.Init;

    #region LIFE_CYCLE

    protected override void Awake()
    {
        base.Awake();

        m_txtInfo = Any.CHILD<TextFit>(this.transform, "Board/Text");
        m_txtRemain = Any.CHILD<Text>(this.transform, "Board/Remain");
    }

    protected void MatchFailed(string msg)
    {
        PageMgr.RemoveTop(true);
        ContainerSys.MusicContainer.single.PlayReturn();

        PageMsgBox msgBox = PageMgr.AddMsgBox();
        msgBox.SetConfirm(msg, "close_page", false);
    }

    protected virtual IEnumerator Matching()
    {
        yield return null;
    }

    protected virtual void SetUIInfoText(UITextType eType)
    {
        m_eTextType = eType;

        // The remaining-time label is hidden in the Init state.
        m_txtRemain.gameObject.SetActive(eType != UITextType.Init);
    }

    protected override void Start()
    {
        base.Start();
        
        SetUIInfoText(UITextType.Init);
        StartCoroutine(Matching());
    }

    protected void Update()
    {
        UpdateRemainTime();
    }

    private void UpdateRemainTime()
    {
        if (m_limitSec < 0)
        {
            return;
        }

        // Whole seconds of real time since m_timeMatchingStart: 3.5 s gives ceil(2.5001) = 3, and
        // with a 30 s limit that leaves 27.
        int usedSec = Mathf.CeilToInt(Time.realtimeSinceStartup - m_timeMatchingStart - 0.9999f);
        int remainSec = Mathf.Max(0, Mathf.CeilToInt(m_limitSec - usedSec));
        // Returning when the value is unchanged means the count sound and text update happen only
        // when the shown second changes, not every frame.
        if (m_remainSec == remainSec)
        {
            return;
        }

        m_remainSec = remainSec;
        // Once more than 15 seconds are used, the text switches to ExtentSearch a single time.
        if (m_eTextType != UITextType.ExtentSearch && usedSec > 15)
        {
            SetUIInfoText(UITextType.ExtentSearch);
        }

        ContainerSys.SoundContainer.single.Play("count");
        m_txtRemain.text = m_remainSec.ToString() + STR.Get("UI0174");
    }

    #endregion
} // end of class PageMatching

/////////////////////////////////////////
