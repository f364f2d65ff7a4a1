using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The event list screen. The events the server announced are kept in listEvent (also while the
/// page is closed), so CheckEvent can tell whether a bonus event is running. Clicking a tab
/// (EventListElt) shows that event's title, period and text on the right.
/// bOpenFromAccrueConnect tells that the page was opened from the accumulated-login entry.
/// </summary>
public class PageEventList : Page
{
    public static PageEventList obj = null;
    public static bool bOpenFromAccrueConnect = false;
    public static List<JClass.JEventInfo> listEvent = new List<JClass.JEventInfo>();

    private Text textTitle;
    private Text textPeriod;
    private Text textDesc;

    /// <summary>
    /// True while an event of that kind has started and not yet finished.
    /// </summary>
    public static bool CheckEvent(JDict.EEvent evt)
    {
        DateTime now = TimeMgr.getInstance().ServerDateTime;
        foreach (JClass.JEventInfo info in listEvent)
        {
            if (info.m_byEventID == (byte)evt && info.m_dStart <= now && now < info.m_dFinish)
            {
                return true;
            }
        }
        return false;
    }

    protected override void Awake()
    {
        base.Awake();
        obj = this;
        textTitle = Any.CHILD<Text>(transform, "Board/Desc/Title");
        textPeriod = Any.CHILD<Text>(transform, "Board/Desc/Period");
        textDesc = Any.CHILD<Text>(transform, "Board/Desc/Content");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    /// <summary>
    /// Shows the event with id byEvtID. Group tabs (sEvtGroupID not -1) and the daily cubic tab
    /// carry their own content and only the title changes.
    /// </summary>
    public void RefreshEventDesc(short sEvtGroupID, byte byEvtID, bool bDailyCubic, ActEventType activityType)
    {
        JClass.JEventInfo info = listEvent.Find(e => e.m_byEventID == byEvtID);
        if (info == null)
        {
            return;
        }
        if (textTitle != null) textTitle.text = info.m_strTitle;
        if (sEvtGroupID != -1 || bDailyCubic)
        {
            return;
        }
        if (textPeriod != null) textPeriod.text = info.m_dStart.ToString("yyyy-MM-dd HH:mm") + " ~ " + info.m_dFinish.ToString("yyyy-MM-dd HH:mm");
        if (textDesc != null) textDesc.text = info.m_strContent;
    }
}
