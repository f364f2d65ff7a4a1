/*
 * Shows one blood brother team member in a detail list: portrait, name, captain mark and an
 * online/offline label. SetMemberInfo fills the slot from a member record. Update then recomputes
 * the presence label every ten seconds from the gap between server time and the member's last
 * recorded time. A member counts as online while that gap is under four minutes or not positive,
 * and the portrait's image state follows the same flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using JClass;
using Proto;
using FastBuf;

public class BloodBrotherDetailItem : MonoBehaviour
{
    Image m_imgSelected;
    Image m_imgBigHeroIcon;     //玩家头像
    Text m_txtPlayerName;       //玩家名字
    Image m_imgLeader;          //队长标志
    Transform m_trParent;       //玩家在线信息父节点;
    Image m_imgBg;              //背景
    Image m_imgNoTeam;          //无玩家信息

    Text m_txtIsOnLineInfo;     //玩家在线信息;

    LJBloodTeamMumber m_memberInfo;

    bool m_isOnLine;                //玩家
    /// <summary>
    /// Starts equal to m_fFreshTime, so the first Update after enabling refreshes the label at once
    /// instead of waiting a full interval.
    /// </summary>
    float m_fOneSecond = 10f;       //1秒倒计时
    float m_fFreshTime = 10.0f;      //刷新时间

    void Awake()
    {
        // Paths are relative to this item: the img_* parts sit under img_btnRect, and the
        // member-only parts sit under obj_parent, which SetPlayerIsNull shows or hides as a group.
        m_imgBg = this.transform.FindChild("img_btnRect/img_bg").GetComponent<Image>();
        m_imgNoTeam = this.transform.FindChild("img_btnRect/img_noTeam").GetComponent<Image>();
        m_imgBigHeroIcon = this.transform.FindChild("img_btnRect/img_hero_big").GetComponent<Image>();
        m_trParent = this.transform.FindChild("obj_parent").GetComponent<Transform>();
        m_imgSelected = this.transform.FindChild("obj_parent/img_select").GetComponent<Image>();
        m_imgLeader = this.transform.FindChild("obj_parent/img_leader").GetComponent<Image>();
        m_txtPlayerName = this.transform.FindChild("obj_parent/txt_player_name").GetComponent<Text>();
        m_txtIsOnLineInfo = this.transform.FindChild("obj_parent/txt_online_or_leave").GetComponent<Text>();

    }

    public void SetMemberInfo(LJBloodTeamMumber memberInfo)
    {
        // Switches between the filled and empty-slot look before the fields are set; the
        // background sprite is reset on every call, filled or empty.
        SetPlayerIsNull(memberInfo == null);
        m_memberInfo = memberInfo;
        m_imgSelected.gameObject.SetActive(false);
        m_imgLeader.gameObject.SetActive(memberInfo.IsCaptain);
        m_txtPlayerName.text = memberInfo.CharName;
        int nHeroConfigId = memberInfo.ConfigId;
        var heroData = ConfigMgr.getInstance().getByEntry<Unit_config>(nHeroConfigId);
        if (heroData != null)
        {
            // The portrait uses the unit config's icon name with an _F suffix; if the config id
            // has no entry, the previous sprite stays.
            ContainerSys.TexContainer.single.SetSprite(heroData.Icon + "_F", m_imgBigHeroIcon);
        }
    }

    void SetPlayerIsNull(bool isNull)
    {
        ContainerSys.TexContainer.single.SetSprite("Dynamic_FormATeam_TeamDetail_TitleBg_NoBg", m_imgBg);
        m_imgBigHeroIcon.gameObject.SetActive(!isNull);
        m_imgNoTeam.gameObject.SetActive(isNull);
        m_trParent.gameObject.SetActive(!isNull);
    }

    void Update()
    {
        m_fOneSecond += Time.deltaTime;
        if (m_fOneSecond >= m_fFreshTime)
        {
            UpdateLeaveTime();
            m_fOneSecond = 0f;
        }
    }

    void UpdateLeaveTime()
    {
        if (m_memberInfo != null)
        {
            int nOverTime = (int)(TimeMgr.getInstance().ServerDateTime - m_memberInfo.LastTime).TotalSeconds;
            if(nOverTime > 0)
            {
                if(!m_txtIsOnLineInfo.gameObject.activeSelf)
                {
                    m_txtIsOnLineInfo.gameObject.SetActive(true);
                }

                if(IsOnLine(nOverTime))
                {
                    m_txtIsOnLineInfo.text = "<color='#41ff00'>" + STR.Get("UI25644") + "</color>";
                }
                else
                {
                    m_txtIsOnLineInfo.text = "<color='#ff0000'>" + STR.Get("UI25645", GetOffLineTime(nOverTime)) + "</color>";
                }
            }
            else if(m_txtIsOnLineInfo.gameObject.activeSelf && m_txtIsOnLineInfo.text != "在线")
            {
                // With no positive gap, the label is rewritten only if it is already visible; a
                // hidden label stays hidden.
                m_txtIsOnLineInfo.text = "<color='#41ff00'>" + STR.Get("UI25644") + "</color>";
            }
            // Same rule as the branches above: a positive gap goes through IsOnLine and anything
            // else counts as online, e.g. 300 s gives offline and -5 s gives online.
            m_isOnLine = nOverTime > 0 ? IsOnLine(nOverTime) : nOverTime <= 0 ? true : false;
            CommonFun.SetImageStateBase(m_imgBigHeroIcon, m_isOnLine);
        }
    }

    /// <summary>
    /// 是否在线,剩余离线时间小于3分钟显示在线
    /// </summary>
    /// <param name="overTime"></param>
    bool IsOnLine(int overTime)
    {
        bool isOnline = false;
        TimeSpan nowTime = new TimeSpan(0,0,overTime);
        // Seconds are ignored, so 239 s (3 min 59 s) is online and 240 s (4 min) is not.
        if (nowTime.Days <= 0 && nowTime.Hours <= 0 && nowTime.Minutes <= 3)
        {
            isOnline = true;
        }
        return isOnline;
    }

    /// <summary>
    /// 获取离线时间值
    /// </summary>
    /// <returns></returns>
    string GetOffLineTime(int overTime)
    {
        string offLineStr = string.Empty;
        TimeSpan nowTime = new TimeSpan(0,0,overTime);
        // Picks the largest nonzero unit: 1 day 5 hours shows days only, 2 hours 40 minutes shows
        // hours only, and 30 minutes or more under an hour gives one fixed text.
        if(nowTime.Days > 0)
        {
            offLineStr = nowTime.Days + STR.Get("UI0170") + STR.Get("UI25642");
        }
        else if(nowTime.Hours > 0)
        {
            offLineStr = nowTime.Hours + STR.Get("UI0171") + STR.Get("UI25642");
        }
        else if(nowTime.Minutes >= 3)
        {
            if(nowTime.Minutes >= 30)
            {
                offLineStr = STR.Get("UI25643") + STR.Get("UI25642");
            }
            else
            {
                // From UpdateLeaveTime this is reached only for 4 to 29 whole minutes, because
                // IsOnLine claims anything up to 3; the shown value is minutes minus two, so 10
                // minutes passes 8.
                offLineStr = STR.Get("UI21587", (nowTime.Minutes - 2).ToString());
            }
        }
        else if(nowTime.Minutes < 3)
        {
            offLineStr = string.Empty;
        }
        return offLineStr;
    }
}
