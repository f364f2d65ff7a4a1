/*
 * Offers a guild war match request page with a list of half-hour time slots, each chosen by a
 * toggle. Awake loads the required guild level and points, and Start then shows both in the
 * description and builds the slot list from the configured hour range. StartMatch checks the guild
 * against those requirements and takes the chosen slot. It then opens a waiting page and sends a
 * match apply request with that slot's hour and minute. The static obj tracks the most recently
 * enabled instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using XNet.Libs.Utility;
using SNet = XNet.Libs.Net;
using UtilSys;
using ContainerSys;

public class PageRequestGuildWarMatch : PageTiny
{
    /// <summary>
    /// Set in OnEnable, and cleared in OnDestroy only while it still refers to this instance.
    /// </summary>
    public static PageRequestGuildWarMatch obj;

    public Button btnMatch;
    public RectTransform rtScrollRect;
    public Text textDesc;
    public ToggleGroup tgGroup;

    private int need_lv;
    private int need_point;

    private class TimeInfo
    {
        public Toggle toggle;
        public byte hour;
        public byte minute;
    };

    private List<TimeInfo> listToggle = new List<TimeInfo>();

    public PageRequestGuildWarMatch()
    {
    }

    public void StartMatch()
    {
        // The level is checked before points; each failed check shows its own message and stops
        // the request.
        if (need_lv > Info.myGuild.guildLv)
        {
            PageMgr.AddSystemMessage("UI0838", string.Empty, string.Empty, string.Empty);
            return;
        }
        if (need_point > Info.myGuild.guildPt)
        {
            PageMgr.AddSystemMessage("UI0298", string.Empty, string.Empty, string.Empty);
            return;
        }

        bool b = false;
        byte hour = 0, minute = 0;
        // If several toggles are on, the last one in the list supplies the hour and minute.
        for (int i = 0; i < listToggle.Count; i++ )
        {
            if (listToggle[i].toggle.isOn)
            {
                hour = listToggle[i].hour;
                minute = listToggle[i].minute;
                b = true;
            }
        }

        if (false == b)
        {
            PageMgr.AddSystemMessage("UI0839", string.Empty, string.Empty, string.Empty);
            return;
        }

        // Any existing waiting page is closed first, so only one is shown.
        if (null != PageWaiting.obj)
        {
            PageMgr.OperateWattingPage(false);
        }
        PageWaiting waiting = PageMgr.OperateWattingPage(true);
        waiting.timeout_cmd = "nothing";

        FenviDex.JGuildClient.Obj.GWarMatchApply_REQ(hour, minute);
    }

    protected override void Awake()
    {
        base.Awake();

        need_lv = (int)ConfigMgrHelper.GetOldStaticConfig("GuildWarReqLevel");
        FastBuf.GuildLv_config glc = ConfigMgrHelper.GetGuildInfoByLv(Info.myGuild.guildLv);
        if (null != glc)
        {
            // If no config exists for the current level, need_point stays 0 and the point check
            // always passes.
            need_point = glc.GuildWarReqPoint;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    protected override void Start()
    {
        base.Start();
        SetList();
    }

    private void OnEnable()
    {
        obj = this;
    }

    private void SetList()
    {
        textDesc.text = STR.Get("UI0794", need_lv.ToString(), need_point.ToString());

        byte start_hour = (byte)ConfigMgrHelper.GetOldStaticConfig("GuildwarTimeRangeMin");
        byte end_hour = (byte)ConfigMgrHelper.GetOldStaticConfig("GuildwarTimeRangeMax");

        // For a range of 19 to 21 this gives 5 slots, starting at 19:00, 19:30, 20:00, 20:30 and
        // 21:00.
        int count = (end_hour - start_hour) * 2 + 1;
        int the_count = 0;
        int the_hour = 0;
        float the_y = 0f;

        for (int i = 0; i < count; i++)
        {
            GameObject element = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("RequestGuildWarElt"));

            RectTransform rt = (RectTransform)element.transform;
            rt.SetParent(rtScrollRect);
            rt.InitTransform();

            TimeInfo ti = new TimeInfo();

            // A slot entry is added even when a child is missing, leaving its toggle or time
            // unset.
            Transform t = rt.FindChild("ChkBtn");
            if (t)
            {
                Toggle o = t.GetComponent<Toggle>();
                o.group = tgGroup;
                ti.toggle = o;
            }

            t = rt.FindChild("Desc");
            if (t)
            {
                Text o = t.GetComponent<Text>();
                byte real_hour = (byte)(start_hour + the_hour);
                // the_count alternates between 0 and 1, giving :00 then :30, and the_hour advances
                // after every pair.
                byte real_min = (byte)(the_count % 2 == 0 ? 0 : 30);
                // Each label spans one hour, e.g. "19 : 30 ~ 20 : 30".
                o.text = real_hour.ToString() + " : " + real_min.ToString("00") + " ~ " + (real_hour + 1) + " : " + real_min.ToString("00");
                ti.hour = real_hour;
                ti.minute = real_min;
            }

            listToggle.Add(ti);

            // Elements are stacked 80 units apart below the top anchor, with a 5-unit top margin.
            float y = -(i * 80.0f) - rt.rect.height / 2.0f - 5.0f;
            rt.anchorMin = new Vector2(0.5f, 1.0f);
            rt.anchorMax = new Vector2(0.5f, 1.0f);
            rt.anchoredPosition = new Vector2(0, y);
            // After the loop this holds the bottom edge of the last element, a negative value, so
            // -the_y is the content height.
            the_y = rt.anchoredPosition.y - rt.rect.height / 2.0f;

            the_count++;
            if (2 == the_count)
            {
                the_count = 0;
                the_hour++;
            }
        }

        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -the_y);
    }
}
