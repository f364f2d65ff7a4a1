using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ContainerSys;
using FenviDex;
using UtilSys;

/// <summary>
/// The guild dungeons from the last info reply (Info.dictGuildDunInfo), one GuildDungeonElt each in
/// dungeon order, with the account's damage and rank. The elements open a dungeon or take its
/// award themselves; the rank button asks for the damage ranking.
/// </summary>
public class PageGuildDungeonList : Page
{
    public static PageGuildDungeonList obj = null;

    RectTransform m_rtList;
    ScrollRect m_srList;
    Text m_txtDamage;
    Text m_txtRank;
    Button m_btnRank;

    Dictionary<int, GuildDungeonElt> m_dicElt = new Dictionary<int, GuildDungeonElt>();

    /// <summary>
    /// Rebuilds the list and the account's values from Info.
    /// </summary>
    public void RefreshUI()
    {
        m_txtDamage.text = Info.GuildDunDamageValue.ToString();
        m_txtRank.text = Info.GuildDunCurrentRank > 0 ? Info.GuildDunCurrentRank.ToString() : "-";

        PageMgr.ClearScroll(m_rtList);
        m_dicElt.Clear();

        List<int> ids = new List<int>(Info.dictGuildDunInfo.Keys);
        ids.Sort();
        float fWidth = 0f;
        int idx = 0;
        foreach (int id in ids)
        {
            GameObject go = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GuildDungeonElt"));
            go.name = "GuildDun_" + id;
            RectTransform rt = (RectTransform)go.transform;
            rt.SetParent(m_rtList);
            JUtil.InitTransform(rt);
            // Elements run left to right from the start of the content.
            rt.anchorMin = new Vector2(0f, 0.5f);
            rt.anchorMax = new Vector2(0f, 0.5f);
            rt.anchoredPosition = new Vector2(rt.rect.width / 2f + rt.rect.width * idx, 0f);
            fWidth = rt.rect.width * (idx + 1);

            GuildDungeonElt elt = go.GetComponent<GuildDungeonElt>();
            elt.SetDungeonInfo(Info.dictGuildDunInfo[id]);
            m_dicElt.Add(id, elt);
            idx++;
        }
        m_rtList.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fWidth);
    }

    /// <summary>
    /// Called when the list comes back after a fight in dungeon nDunID: scrolls to it and, while it
    /// is still open to fight (MapType 1), opens it again.
    /// </summary>
    public void CheckDunIn(short nDunID)
    {
        GuildDungeonElt elt;
        if (m_dicElt.TryGetValue(nDunID, out elt) && m_rtList.rect.width > 0f)
        {
            RectTransform rt = (RectTransform)elt.transform;
            m_srList.horizontalNormalizedPosition = Mathf.Clamp((rt.anchoredPosition.x - rt.rect.width / 2f) / m_rtList.rect.width, 0f, 1f);
        }
        GuildMapInfo info = Info.GetGuildDunInfo(nDunID);
        if (info != null && info.MapType == 1)
        {
            JNetClient.Obj.GuildMapOpen_REQ(nDunID);
        }
    }

    void OnClickRank()
    {
        JNetClient.Obj.GuildMapGetTopList_REQ();
    }

    protected override void Awake()
    {
        base.Awake();

        Smart.BeginSearch(this);
        Smart.IN("Board");
        m_srList = Smart.CHILD<ScrollRect>("DunList");
        m_rtList = Smart.CHILD<RectTransform>("DunList/Content");
        m_txtDamage = Smart.CHILD<Text>("MyInfo/Damage");
        m_txtRank = Smart.CHILD<Text>("MyInfo/Rank");
        m_btnRank = Smart.CHILD<Button>("BtnRank");
        Smart.OUT();

        m_btnRank.onClick.AddListener(() => { OnClickRank(); });
    }

    protected override void Start()
    {
        base.Start();
        RefreshUI();
    }

    void OnEnable()
    {
        obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }
}
