/*
 * Shows one guild member's war job in a list row and lets the job be changed through a
 * confirmation box. Awake finds the nickname text, unit slot and three job marker images by child
 * path, so it must run before SetInfo. SetInfo copies the member's UID, nickname, unit and level,
 * then calls RefreshPosition to light the job's marker. ChangePosition does nothing for the
 * current job; otherwise it opens a yes/no box whose yes answer carries a command naming this
 * member and the wanted job.
 */
using UnityEngine;
using UnityEngine.UI;
using Proto;
using JClass;
using JDict;

public class GuildWarPositionElt : MonoBehaviour
{
    DynamicSlot slot;
    Text textNick;
    EGWarJob curPosition = EGWarJob.eSoldier;
    
    /// <summary>
    /// Index 0 marks commander, 1 scout and 2 soldier, matching the child paths set in Awake and
    /// the checks in RefreshPosition.
    /// </summary>
    Image[] imgPosition = new Image[3];

    /// <summary>
    /// Stays -1 until SetInfo runs.
    /// </summary>
    int nCurAccountUID = -1;

    public string GetNick()
    {
        return textNick.text;
    }
    public int GetUID()
    {
        return nCurAccountUID;
    }

    public bool IsCommander()
    {
        return (curPosition == EGWarJob.eCommander);
    }

    public void RefreshPosition(EGWarJob position)
    {
        curPosition = position;

        // Exactly one marker is lit for the three known jobs; any other value hides all three.
        for(int i = 0;i < imgPosition.Length;i++)
        {
            if(i == 0)
                imgPosition[i].enabled = (curPosition == EGWarJob.eCommander);
            else if(i == 1)
                imgPosition[i].enabled = (curPosition == EGWarJob.eScout);
            else if (i == 2)
                imgPosition[i].enabled = (curPosition == EGWarJob.eSoldier);
        }
    }

    public void SetInfo(JGWarJobInfo jInfo)
    {
        nCurAccountUID = jInfo.m_nAccountUID;

        var sNickBuf = jInfo.m_strNick;
        textNick.text = sNickBuf;

        slot.SetUnitID(jInfo.m_sUnitID, 0, 0);
        slot.SetBtnEnable(false);
        slot.SetAccountLv(jInfo.m_nAccountExp);

        RefreshPosition((EGWarJob)jInfo.m_byJob);
    }

    void Awake()
    {
        Smart.BeginSearch(this);
        textNick = Smart.CHILD<Text>("Nick");
        slot = Smart.CHILD<DynamicSlot>("Slot");
        
        imgPosition[0] = Smart.CHILD<Image>("BtnCommander/On");
        imgPosition[1] = Smart.CHILD<Image>("BtnScout/On");
        imgPosition[2] = Smart.CHILD<Image>("BtnNormal/On");
    }

    private void ChangePosition(int position)
    {
        if (PageGuildWar.obj && PageGuildWar.obj.CheckJustBeforeStart()) return;

        var msg = string.Empty;
        var sPrevCommanderNick = string.Empty;
        var llNick = -1L;

        var wantPosition = (EGWarJob)position;

        //같은 직책이면 return
        if (curPosition == wantPosition)
        {
            return;
        }

        //길드전 지휘관일때, 기존 지휘관의 닉네임 얻어옴
        if(wantPosition == EGWarJob.eCommander)
        {
            // Only a commander request looks up the current commander, whose nickname is added as
            // a second paragraph of the message.
            sPrevCommanderNick = PageGuildWar.obj.FindCommander(ref llNick);
        }

        //직책 변경 텍스트
        msg = STR.Get("UI0748", GetNick(), GetPositionSTR(wantPosition));

        //기존 지휘관이 존재할때 텍스트 추가
        if (!string.IsNullOrEmpty(sPrevCommanderNick))
            msg += ("\n\n" + STR.Get("UI0749", sPrevCommanderNick));

        var go = PageMgr.AddMsgBox();
        go.SetWidth(780f);
        go.SetTitle("UI0116");
        go.SetText(msg);

        // Comma-separated command: the fixed tag, this row's account UID, then the wanted job as
        // its integer value.
        string resultMent = "guild_war_change_position," + nCurAccountUID + "," + (int)wantPosition;

        go.SetBtnYes(STR.Get("UI0004"), resultMent);
        go.SetBtnNo(STR.Get("UI0005"), null);
    }

    /// <summary>
    /// A job outside the three known ones returns an empty string.
    /// </summary>
    string GetPositionSTR(EGWarJob position)
    {
        var str = string.Empty;

        switch (position)
        {
            case EGWarJob.eCommander: str = STR.Get("UI0745"); break;
            case EGWarJob.eScout: str = STR.Get("UI0746"); break;
            case EGWarJob.eSoldier: str = STR.Get("UI0747"); break;
        }

        return str;
    }
}
