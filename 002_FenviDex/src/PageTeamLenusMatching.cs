/*
 * Runs the three-versus-three matchmaking wait screen on top of the shared matching page. Matching
 * plays music, reads a time limit from config, and waits each frame for the inherited
 * complete_matching flag. If time runs out first, it reports failure and, for a network battle,
 * closes the match client; otherwise it switches the text and plays the found sound. SetUIInfoText
 * swaps in this mode's own strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FastBuf;

public class PageTeamLenusMatching : PageMatching
{
    public static PageTeamLenusMatching obj = null;

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// The coroutine stops either on timeout or after the success steps at the end, once
    /// complete_matching becomes true.
    /// </summary>
    protected override IEnumerator Matching()
    {
        JLog.P2P("<color='ffffff'>[P2P] Try Connect server..</color>");
        ContainerSys.MusicContainer.single.Play("universaloblivionmatching", false);
        GameDebug.LogWarning("PVP Start Matching !! ");
        static_var_config staticConfig = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        if (staticConfig != null)
        {
            // The limit comes from the first static_var_config entry, or falls back to 30 seconds
            // when that entry is not a static_var_config.
            this.m_limitSec = staticConfig.Lenus33DiffTime;
        }
        else
        {
            this.m_limitSec = 30;
        }


        this.m_timeMatchingStart = Time.realtimeSinceStartup;

        SetUIInfoText(UITextType.Search);

        while (!this.complete_matching)
        {
            // Compares raw realtime seconds against the limit. With a 30-second limit, failure
            // happens on the first frame after 30 s have passed.
            if (Time.realtimeSinceStartup - this.m_timeMatchingStart > this.m_limitSec)
            {
                this.MatchFailed(STR.Get("UI0418"));

                // if net cancel matching, client destroy tcp
                if (Info.NewNetBattle)
                {
                    // NewNetBattle is set true by PageTeamLenusManager.PrepareTeamLenusBattle.
                    TeamLenusMatchClient.single.OnExit();
                }
                yield break;
            }

            yield return null;
        }
        ContainerSys.MusicContainer.single.Play("dragonlandshybrid");
        SetUIInfoText(UITextType.Connect);
        ContainerSys.SoundContainer.single.Play("matching", 1.8f, false);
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
    /// 设置匹配界面相关的说明文字信息
    /// </summary>
    /// <param name="eType"></param>
    protected override void SetUIInfoText(UITextType eType)
    {
        // The base text is set first. The four listed types then overwrite it with this mode's
        // strings, and any other type keeps the base text.
        base.SetUIInfoText(eType);
        switch (eType)
        {
            case UITextType.Init:
                {
                    m_txtInfo.SetText(STR.Get("UI0463"));
                    break;
                }
            case UITextType.Search:
                {
                    m_txtInfo.SetText(STR.Get("UI0456"));
                    break;
                }
            case UITextType.ExtentSearch:
                {
                    m_txtInfo.SetText(STR.Get("UI0464"));
                    break;
                }
            case UITextType.Connect:
                {
                    m_txtInfo.SetText(STR.Get("UI0465"));
                    break;
                }
        }
    }
    /// <summary>
    /// Registers this as the live instance. OnDestroy clears the reference only if it still points
    /// here.
    /// </summary>
    private void OnEnable()
    {
        obj = this;
    }
}
