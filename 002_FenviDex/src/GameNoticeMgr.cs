using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queue of rolling notices from the chat server. PageMgr ticks it; one marquee shows at a time,
/// and the next notice waits until the shown one is destroyed.
/// </summary>
public class GameNoticeMgr
{
    public class GameNoticeShowData
    {
        public string desc;
        public int notLevel;
    }

    private static GameNoticeMgr m_instance;

    private readonly Queue<GameNoticeShowData> m_queNotice = new Queue<GameNoticeShowData>();
    private GameObject m_showing;

    public static GameNoticeMgr getInstance()
    {
        if (m_instance == null)
        {
            m_instance = new GameNoticeMgr();
        }
        return m_instance;
    }

    public void AddNoticeShowItem(GameNoticeShowData data)
    {
        if (data == null || string.IsNullOrEmpty(data.desc))
        {
            return;
        }
        m_queNotice.Enqueue(data);
    }

    public void OnTickCheckGameNoticeMarquee()
    {
        if (m_showing != null || m_queNotice.Count == 0)
        {
            return;
        }
        m_showing = PageMgr.AddGameNotice(m_queNotice.Dequeue());
    }
}
