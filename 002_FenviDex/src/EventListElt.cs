/*
 * Represents one entry in an event list. Awake finds its child widgets, and one of two SetEventID
 * overloads fills it from either a single event record or an account event group. OnSelected tells
 * PageEventList to show the matching description and asks the server to mark a group as read. The
 * period text shows unlimited, a start date, ended or an end date, but SetActEventType runs last
 * and replaces both title and period when an Activity_config exists for the type. Alarm and
 * selection highlights are toggled through RefreshAlarm and RefreshSelected.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using ContainerSys;

public class EventListElt : MonoBehaviour
{
    /// <summary>
    /// Passed to RefreshEventDesc on selection.
    /// </summary>
    public bool bDailyCubic = false;
    private bool bEvtRead = false;
    private byte byEvtID = 0;

    private Image imgIcon;
    private Image imgSelected;
    private Image imgEventBg;

    /// <summary>
    /// -1 marks an entry filled from a single event record; only the account-info SetEventID sets a
    /// real group.
    /// </summary>
    private short sEvtGroupID = -1;

    private GameObject objAlarm;

    private Text textPeriod;
    private Text textTitle;

    private Transform transItemInfo;

    public ActEventType activityType;

    public short evtGroupID { get { return sEvtGroupID; } }

    public bool IsAlarmIcon()
    {
        return objAlarm.activeSelf;
    }

    public void OnSelected()
    {
        if (PageEventList.obj)
        {
            PageEventList.obj.RefreshEventDesc(sEvtGroupID, byEvtID, bDailyCubic, activityType);
        }

        // Only group entries not yet read send the read request; bEvtRead isn't set here, so each
        // selection sends it again until RefreshEventRead(true) is called.
        if (sEvtGroupID != -1 && bEvtRead == false)
        {
            FenviDex.JNetClient.Obj.EventRead_REQ(sEvtGroupID);
        }
    }

    /// <summary>
    /// Alarm changes for another group are ignored; an entry with group -1 reacts only to sGroupID
    /// -1.
    /// </summary>
    public void RefreshAlarm(short sGroupID, bool bActive)
    {
        if (sEvtGroupID != sGroupID)
            return;

        objAlarm.SetActive(bActive);
    }

    public void RefreshEventRead(bool bRead)
    {
        bEvtRead = bRead;
    }

    /// <summary>
    /// The highlight is on exactly when this entry's activity type equals type.
    /// </summary>
    public void RefreshSelected(short sGroupID, byte byEventID, ActEventType type)
    {
        bool bSelected = (activityType == type);
        imgSelected.enabled = bSelected;        
    }

    public void SetEventID(JClass.JEventInfo jInfo, ActEventType type)
    {
        byEvtID = jInfo.m_byEventID;
        sEvtGroupID = -1;
        activityType = type;

        textTitle.text = jInfo.m_strTitle;

        // Spans longer than 365 days are shown as unlimited instead of a date.
        if ((jInfo.m_dFinish - jInfo.m_dStart).TotalDays > 365.0)
        {
            textPeriod.text = STR.Get("UI0537") + " : " + STR.Get("UI0876");
        }
        else
        {
            bool bLeft = false;
            bool bStart = false;
            // CompareTo returning -1 means now is before the start, and 1 means now is past the
            // finish.
            bStart = (System.DateTime.Now.CompareTo(jInfo.m_dStart) == -1);
            bLeft = (System.DateTime.Now.CompareTo(jInfo.m_dFinish) == 1);
            if (bStart)
            {
                // Before the start, the month, day and hour are shown, with minutes always written
                // as 00.
                textPeriod.text = STR.Get("UI0542", jInfo.m_dStart.Month.ToString(), jInfo.m_dStart.Day.ToString(), jInfo.m_dStart.Hour.ToString() + ":00");
            }
            else
            {
                if (bLeft)
                {
                    textPeriod.text = STR.Get("UI0543");
                }
                else
                {
                    textPeriod.text = STR.Get("UI0541", jInfo.m_dFinish.Month.ToString(), jInfo.m_dFinish.Day.ToString(), jInfo.m_dFinish.Hour.ToString() + ":00");
                }
            }
        }

        SetActEventType(activityType);
    }

    public void SetEventID(JClass.JEventAccountInfo jInfo, ActEventType type)
    {
        // The group id comes from the first list entry, so the list must not be empty; the title
        // and event id come from the group's first config entry when one exists.
        sEvtGroupID = jInfo.m_listEventInfo[0].m_sGroupID;
        bEvtRead = jInfo.m_bRead;
        
        activityType = type;

        System.Collections.Generic.List<Event_config> elist = ConfigMgrHelper.GetEventList(sEvtGroupID);
        if (elist.Count > 0)
        {
            byEvtID = (byte)elist[0].EventType;
            textTitle.text = STR.Get(elist[0].TapTitle);
        }        

        if ((jInfo.m_dtFinishDate - jInfo.m_dtStartDate).TotalDays > 365.0)
        {
            textPeriod.text = STR.Get("UI0537") + " : " + STR.Get("UI0876");
        }
        else
        {
            bool bLeft = false;
            bool bStart = false;
            bStart  = (System.DateTime.Now.CompareTo(jInfo.m_dtStartDate) == -1);
            bLeft   = (System.DateTime.Now.CompareTo(jInfo.m_dtFinishDate) == 1);
            if (bStart)
            {
                textPeriod.text = STR.Get("UI0542", jInfo.m_dtStartDate.Month.ToString(), jInfo.m_dtStartDate.Day.ToString(), jInfo.m_dtStartDate.Hour.ToString() + ":00");
            }
            else
            {
                if (bLeft)
                {
                    textPeriod.text = STR.Get("UI0543");
                }
                else
                {
                    textPeriod.text = STR.Get("UI0541", jInfo.m_dtFinishDate.Month.ToString(), jInfo.m_dtFinishDate.Day.ToString(), jInfo.m_dtFinishDate.Hour.ToString() + ":00");
                }
            }
        }

        SetActEventType(activityType);
    }

    /// <summary>
    /// The background sprite falls back to a fixed texture when the type has no config; with a
    /// config, its name and description overwrite the title and period set earlier.
    /// </summary>
    public void SetActEventType(ActEventType type)
    {
        activityType = type;

        Activity_config activityConfig = ConfigMgr.getInstance().getByEntry<Activity_config>((int)type);
        string texName = "AtFirstChargeTabBg";

        if (activityConfig != null)
            texName = activityConfig.ActivityIcon;

        TexContainer.single.SetSprite(texName, imgEventBg);

        if (activityConfig == null)
            return;

        textTitle.text = STR.Get(activityConfig.ActivityName);
        textPeriod.text = STR.Get(activityConfig.ActivityDesc);
    }

    private void _set_always_event()
    {
        textTitle.text = STR.Get("UI0877");
        textPeriod.text = STR.Get("UI0537") + " : " + STR.Get("UI0876");
        TexContainer.single.SetSprite("EventCubicBonus", imgIcon);
    }

    void Awake()
    {
        // Title, Desc, Selected, Image and EltBg are optional here, while Alarm must exist.
        Transform tr = transform.FindChild("Title");
        if (tr)
        {
            textTitle = tr.GetComponent<Text>();
        }
        tr = transform.FindChild("Desc");
        if (tr)
        {
            textPeriod = tr.GetComponent<Text>();
        }
        tr = transform.FindChild("Selected");
        if (tr)
        {
            imgSelected = tr.GetComponent<Image>();
        }
        tr = transform.FindChild("Image");
        if (tr)
        {
            imgIcon = tr.GetComponent<Image>();
        }
        objAlarm = transform.FindChild("Alarm").gameObject;

        tr = transform.FindChild("EltBg");
        if (tr)
        {
            imgEventBg = tr.GetComponent<Image>();
        }
    }

    // Use this for initialization
    void Start()
    {
    }
}
