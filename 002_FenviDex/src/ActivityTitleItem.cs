/*
 * Shows one entry in the activity tab list: a title, a description, an alarm badge and a selection
 * highlight. One overload fills it from an activity, and the other turns it into the daily sign-in
 * entry with fixed text keys and a null activity.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;

public class ActivityTitleItem : MonoBehaviour 
{

    Text m_txtTitle;
    Text m_txtDesc;
    Image m_imgAlarm;
    GameObject m_objTitle;
    GameObject m_objSel;
    string m_strBgName;
    string m_strSelBgName;
    public LJActivity m_ljActivityData;

    void Awake()
    {
        m_objSel = transform.FindChild("img_select").gameObject;
        m_txtTitle = transform.FindChild("obj_title/txt_title").GetComponent<Text>();
        m_txtDesc = transform.FindChild("txt_desc").GetComponent<Text>();
        m_imgAlarm = transform.FindChild("img_alarm").GetComponent<Image>();
        m_objTitle = transform.FindChild("obj_title").GetComponent<Transform>().gameObject;
    }

    /// <summary>
    /// Every fill resets the highlight to unselected, and PageActivity then marks the chosen entry.
    /// </summary>
    public void SetActivityTitleItemInfo( LJActivity activity, bool isAlarm)
    {
        m_ljActivityData = activity;
        string strTitle = activity.Name;
        string strDesc = activity.Desc;
        string strBg = activity.Image;
        m_txtTitle.text = STR.Get(strTitle);
        m_txtDesc.text = STR.Get(strDesc);
        m_strBgName = strBg;
        SetAlarmState(isAlarm);
        SetSelState(false);
    }

    /// <summary>
    /// Setting m_ljActivityData to null is how this entry is told apart from the real activities.
    /// </summary>
    public void SetActivityTitleItemInfo( bool isAlarm )
    {
        m_ljActivityData = null;
        m_txtTitle.text = STR.Get("UI25473");
        m_txtDesc.text = STR.Get("UI25474");
        SetAlarmState(isAlarm);
        SetSelState(false);
    }

    public void SetAlarmState( bool isAlarm )
    {
        m_imgAlarm.gameObject.SetActive(isAlarm);
    }

    public void SetSelState( bool isSel )
    {
        m_objSel.SetActive(isSel);
    }

    void Start()
    {
    }


    void Update()
    {

    }

}
