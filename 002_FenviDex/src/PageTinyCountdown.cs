/*
 * Countdown pop-up. Start sets a real-time deadline m_remainSec plus 0.99 seconds ahead. Update
 * changes the "Board/CountDown" text, with a "count" sound, whenever the whole-second value
 * changes, and calls the overridable FuncFinishCountDown on reaching 0.
 */
using UnityEngine;
using UnityEngine.UI;


public class PageTinyCountdown : PageTiny
{
    float m_timeStartTo = 0;
    Text m_txtCountDown = null;
    int m_remainSec = 5;

    protected override void Awake()
    {
        base.Awake();
        m_txtCountDown = Any.CHILD<Text>(transform, "Board/CountDown");
    }

    virtual protected void FuncFinishCountDown() { }

	protected override void Start()
    {
		base.Start();

        // With 5.99 s left the first value is 5, equal to m_remainSec, so the first tick plays at
        // 4.
        m_timeStartTo = Time.realtimeSinceStartup + m_remainSec + 0.99f;
    }

	protected void Update()
    {
        _update_count_down();
    }

    void _update_count_down()
    {
        if (m_timeStartTo <= 0)
        {
            return;
        }
        int sec = (int)Mathf.Max(0, m_timeStartTo - Time.realtimeSinceStartup);
        if (sec == m_remainSec)
        {
            return;
        }
        m_remainSec = sec;
        string str = m_remainSec.ToString();
        if (str != m_txtCountDown.text)
        {
            ContainerSys.SoundContainer.single.Play("count", 1, false);
            m_txtCountDown.text = str;
        }
        // Runs once, because later frames also get 0, which equals m_remainSec and returns early.
        if (sec <= 0)
        {
            FuncFinishCountDown();
            return;
        }
    }
}
