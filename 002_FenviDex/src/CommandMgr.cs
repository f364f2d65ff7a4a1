/*
 * Holds string commands that wait for one of four triggers: a message ID being acknowledged, a
 * scene finishing loading, a scene exiting, or a sub-page finishing loading. Each Add call stores
 * a (key, command) pair once. A positive remainSecs also starts a CoroutineMgr timer that removes
 * the pair when it runs out, and the timer is tracked in dictRemainCoroutines under a composed
 * string key. An Execute call walks its list, hands each matching command to executeCommand, and
 * removes the pairs that report success. executeCommand splits the command on commas and acts on
 * the first field, and a name it does not know is opened as a page.
 */
using UnityEngine;
using System.Collections;
using TalnoTec;
using System.Collections.Generic;
using System;
using JClass;
using FenviDex;

public class CommandMgr
{    
	public CommandMgr() { }
    /// <summary>
    /// The single shared instance is created when the class is first used; queued commands live on
    /// the instance, so callers must go through sharedMgr to see the same queues.
    /// </summary>
    private static CommandMgr _manager = new CommandMgr();
    public static CommandMgr sharedMgr()
    {
        return _manager;
    }

    /// <summary>
    /// Clears every queued command list, scene-exit commands included, and stops their expiry timers.
    /// </summary>
    public void ClearAllCommands()
    {
        listAckCallBack.Clear();
        listSceneLoadCallBack.Clear();
        listSceneExitCallBack.Clear();
        listPageLoadCallBack.Clear();

        // Pending timers are stopped before the dictionary is cleared; a timer left running could
        // fire later and remove a pair that was added again after the clear.
        foreach (Coroutine coroutine in dictRemainCoroutines.Values)
        {
            CoroutineMgr.single.StopCoroutine(coroutine);
        }
        dictRemainCoroutines.Clear();
    }

    // 剩余时间内未执行的指令，都会存在dictRemainCoroutines中
    private Dictionary<string, Coroutine> dictRemainCoroutines = new Dictionary<string, Coroutine>();
    /// <summary>
    /// Keeps the first coroutine stored under a key and ignores any later one, so the Add methods
    /// call RemoveRemainCoroutine first to replace a timer.
    /// </summary>
    protected void AddRemainCoroutine(string key, Coroutine coroutine)
    {
        if (!dictRemainCoroutines.ContainsKey(key))
            dictRemainCoroutines.Add(key, coroutine);
    }
    /// <summary>
    /// Stops the timer before dropping its entry, so a cancelled expiry can no longer remove its
    /// command; a key that is not present does nothing.
    /// </summary>
    protected void RemoveRemainCoroutine(string key)
    {
        if (dictRemainCoroutines.ContainsKey(key))
        {
            CoroutineMgr.single.StopCoroutine(dictRemainCoroutines[key]);
            dictRemainCoroutines.Remove(key);
        }
    }

    /// <summary>
    /// 收到ACK回调
    /// </summary>
    /// <param name="nMessageID">协议号</param>
    /// <param name="cmd">需要执行的指令</param>
    private List<System.Collections.Generic.KeyValuePair<int, string>> listAckCallBack = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string>>();
    /// <summary>
    /// Linear search for an exact (ID, command) match. With bRemove it also deletes the first
    /// match, and the return right after means the enumerator is not advanced once the list has
    /// changed.
    /// </summary>
    protected bool AckCallBackExisted(int nMessageID, string cmd, bool bRemove = false)
    {
        foreach (KeyValuePair<int, string> kvp in listAckCallBack)
            if (kvp.Key == nMessageID && kvp.Value == cmd)
            {
                if (bRemove)
                    listAckCallBack.Remove(kvp);
                return true;
            }
        return false;
    }
    /// <summary>
    /// A duplicate pair is not stored twice, but its timer is always restarted. Adding (1001,
    /// "open_guild") with 5 s and then again with 10 s leaves one entry, keyed
    /// "Ack|1001|open_guild", that expires 10 s after the second call. A repeat call with 0 cancels
    /// the expiry, so the entry stays until it runs or is removed.
    /// </summary>
    public void AddAckCallBack(int nMessageID, string cmd, float remainSecs = 0.0f)
    {
        if (!AckCallBackExisted(nMessageID, cmd))
            listAckCallBack.Add(new System.Collections.Generic.KeyValuePair<int, string>(nMessageID, cmd));
        string remainKey = "Ack|" + nMessageID + "|" + cmd;
        // 如果已经存在的话，则先移除
        RemoveRemainCoroutine(remainKey);
        // 在剩余时间内不要执行
        if (remainSecs > 0.00001f)
            AddRemainCoroutine(remainKey, CoroutineMgr.single.PerformAfterSeconds(remainSecs, 
                () => { RemoveAckCallBack(nMessageID, cmd); }));
    }
    /// <summary>
    /// The search result is discarded; the call is made only for its removal. The expiry timer for
    /// the pair is left running.
    /// </summary>
    public void RemoveAckCallBack(int nMessageID, string cmd)
    {
        if (AckCallBackExisted(nMessageID, cmd, true))
        { }
    }
    /// <summary>
    /// Matching commands run in list order. Pairs that report success are collected first and
    /// removed after the loop, because removing them inside the foreach would invalidate the
    /// enumerator. Every branch of executeCommand that completes returns true, so each pair that
    /// runs is removed.
    /// </summary>
    public void ExecuteAckCallBack(int nMessageID)
    {
        List<System.Collections.Generic.KeyValuePair<int, string>> listExecut = new List<System.Collections.Generic.KeyValuePair<int, string>>();
        foreach (KeyValuePair<int, string> kvp in listAckCallBack)
            if (kvp.Key == nMessageID)
                if (executeCommand(kvp.Value))
                    listExecut.Add(kvp);

        foreach (KeyValuePair<int, string> kvp in listExecut)
            listAckCallBack.Remove(kvp);
    }
    

    /// <summary>
    /// 切换场景加载完成后回调
    /// </summary>
    private List<System.Collections.Generic.KeyValuePair<string, string>> listSceneLoadCallBack = new List<System.Collections.Generic.KeyValuePair<string, string>>();
    /// <summary>
    /// Same search-and-optional-remove pattern as AckCallBackExisted, but keyed by scene name with
    /// ordinal string equality.
    /// </summary>
    protected bool SceneLoadBackExisted(string sceneName, string cmd, bool bRemove = false)
    {
        foreach (KeyValuePair<string, string> kvp in listSceneLoadCallBack)
            if (kvp.Key == sceneName && kvp.Value == cmd)
            {
                if (bRemove)
                    listSceneLoadCallBack.Remove(kvp);
                return true;
            }
        return false;
    }
    /// <summary>
    /// Same duplicate and expiry rules as AddAckCallBack; the timer key has the form
    /// "SceneLoad|name|cmd".
    /// </summary>
    public void AddSceneLoadCallBack(string sceneName, string cmd, float remainSecs = 0.0f)
    {
        if (!SceneLoadBackExisted(sceneName, cmd))
            listSceneLoadCallBack.Add(new System.Collections.Generic.KeyValuePair<string, string>(sceneName, cmd));
        string remainKey = "SceneLoad|" + sceneName + "|" + cmd;
        // 如果已经存在的话，则先移除
        RemoveRemainCoroutine(remainKey);
        // 在剩余时间内不要执行
        if (remainSecs > 0.00001f)
            AddRemainCoroutine(remainKey, CoroutineMgr.single.PerformAfterSeconds(remainSecs,
                () => { RemoveSceneLoadCallBack(sceneName, cmd); }));
    }
    public void RemoveSceneLoadCallBack(string sceneName, string cmd)
    {
        if (SceneLoadBackExisted(sceneName, cmd, true))
        { }
    }
    /// <summary>
    /// Runs every command queued for this scene name in list order, then removes the ones that
    /// returned true.
    /// </summary>
    public void ExecuteSceneLoadCallBack(string sceneName)
    {
        List<System.Collections.Generic.KeyValuePair<string, string>> listExecut = new List<System.Collections.Generic.KeyValuePair<string, string>>();
        foreach (KeyValuePair<string, string> kvp in listSceneLoadCallBack)
            if (kvp.Key == sceneName)
                if (executeCommand(kvp.Value))
                    listExecut.Add(kvp);

        foreach (KeyValuePair<string, string> kvp in listExecut)
            listSceneLoadCallBack.Remove(kvp);
    }

    /// <summary>
    /// 场景退出时触发的回调
    /// </summary>
    private List<System.Collections.Generic.KeyValuePair<string, string>> listSceneExitCallBack = new List<System.Collections.Generic.KeyValuePair<string, string>>();
    /// <summary>
    /// Exact (scene name, command) lookup in the scene-exit list, optionally removing the first
    /// match before returning.
    /// </summary>
    protected bool SceneExitBackExisted(string sceneName, string cmd, bool bRemove = false)
    {
        foreach (KeyValuePair<string, string> kvp in listSceneExitCallBack)
            if (kvp.Key == sceneName && kvp.Value == cmd)
            {
                if (bRemove)
                    listSceneExitCallBack.Remove(kvp);
                return true;
            }
        return false;
    }
    /// <summary>
    /// Same duplicate and timer-restart rules as the other Add methods, applied to the scene-exit
    /// list.
    /// </summary>
    public void AddSceneExitCallBack(string sceneName, string cmd, float remainSecs = 0.0f)
    {
        if (!SceneExitBackExisted(sceneName, cmd))
            listSceneExitCallBack.Add(new System.Collections.Generic.KeyValuePair<string, string>(sceneName, cmd));
        string remainKey = "SceneLoad|" + sceneName + "|" + cmd;
        // 如果已经存在的话，则先移除
        RemoveRemainCoroutine(remainKey);
        // 在剩余时间内不要执行
        if (remainSecs > 0.00001f)
            AddRemainCoroutine(remainKey, CoroutineMgr.single.PerformAfterSeconds(remainSecs,
                () => { RemoveSceneExitCallBack(sceneName, cmd); }));
    }
    public void RemoveSceneExitCallBack(string sceneName, string cmd)
    {
        if (SceneExitBackExisted(sceneName, cmd, true))
        { }
    }
    /// <summary>
    /// Runs the exit commands queued for this scene, then removes the pairs that succeeded.
    /// </summary>
    public void ExecuteSceneExitCallBack(string sceneName)
    {
        List<System.Collections.Generic.KeyValuePair<string, string>> listExecut = new List<System.Collections.Generic.KeyValuePair<string, string>>();
        foreach (KeyValuePair<string, string> kvp in listSceneExitCallBack)
            if (kvp.Key == sceneName)
                if (executeCommand(kvp.Value))
                    listExecut.Add(kvp);

        foreach (KeyValuePair<string, string> kvp in listExecut)
            listSceneExitCallBack.Remove(kvp);
    }


    /// <summary>
    /// 切换子页面加载完成后回调
    /// </summary>
    private  List<System.Collections.Generic.KeyValuePair<string, string>> listPageLoadCallBack = new List<System.Collections.Generic.KeyValuePair<string, string>>();
    /// <summary>
    /// The parameter named sceneName holds the page name here.
    /// </summary>
    protected bool PageLoadCallBackExisted(string sceneName, string cmd, bool bRemove = false)
    {
        foreach (KeyValuePair<string, string> kvp in listPageLoadCallBack)
            if (kvp.Key == sceneName && kvp.Value == cmd)
            {
                if (bRemove)
                    listPageLoadCallBack.Remove(kvp);
                return true;
            }
        return false;
    }
    /// <summary>
    /// Queues a command for a page name, with the same duplicate and timer-restart rules as the
    /// other Add methods.
    /// </summary>
    public void AddPageLoadCallBack(string pageName, string cmd, float remainSecs = 0.0f)
    {
        if (!PageLoadCallBackExisted(pageName, cmd))
            listPageLoadCallBack.Add(new System.Collections.Generic.KeyValuePair<string, string>(pageName, cmd));
        string remainKey = "SceneLoad|" + pageName + "|" + cmd;
        // 如果已经存在的话，则先移除
        RemoveRemainCoroutine(remainKey);
        // 在剩余时间内不要执行
        if (remainSecs > 0.00001f)
            AddRemainCoroutine(remainKey, CoroutineMgr.single.PerformAfterSeconds(remainSecs,
                () => { RemovePageLoadCallBack(pageName, cmd); }));
    }
    public void RemovePageLoadCallBack(string pageName, string cmd)
    {
        if (PageLoadCallBackExisted(pageName, cmd, true))
        { }
    }
    /// <summary>
    /// Runs the commands queued for this page name, then removes the pairs that succeeded.
    /// </summary>
    public void ExecutePageLoadCallBack(string pageName)
    {
        List<System.Collections.Generic.KeyValuePair<string, string>> listExecut = new List<System.Collections.Generic.KeyValuePair<string, string>>();
        foreach (KeyValuePair<string, string> kvp in listPageLoadCallBack)
            if (kvp.Key == pageName)
                if (executeCommand(kvp.Value))
                    listExecut.Add(kvp);

        foreach (KeyValuePair<string, string> kvp in listExecut)
            listPageLoadCallBack.Remove(kvp);
    }

    /// <summary>
    /// A null or empty command counts as done. "check_guild_dun,3" splits into argv[0]
    /// "check_guild_dun" and argv[1] "3". Cases that read argv[1] or argv[2] need those fields: a
    /// missing field throws IndexOutOfRangeException and a non-numeric one throws FormatException,
    /// and either leaves the calling Execute loop.
    /// </summary>
    private bool executeCommand(string cmd)
    {
        if (string.IsNullOrEmpty(cmd))
            return true;

        string[] argv = cmd.Split(new char[] { ',' });
        switch (argv[0])
        {
            case "request_guild":
                {
                    JNetClient.Obj.GuildList_REQ();
                }
                return true;
            case "open_guild":
                {
                    // The guild page is added only when no instance exists, so a repeated command
                    // does not open a second copy.
                    if (null == PageGuildInfo.obj)
                        PageMgr.Add("GuildPlate");
                }
                return true;
            case "fresh_guild_data":
                {
                    if (null != PageGuildInfo.obj)
                        PageGuildInfo.obj.RefreshGuildDataByType();
                }
                return true;
            case "open_guild_dun":
                {
                    JNetClient.Obj.GuildMapGetInfo_REQ();
                }
                return true;
            case "check_guild_dun":
                {
                    if (null != PageGuildDungeonList.obj)
                        PageGuildDungeonList.obj.CheckDunIn(short.Parse(argv[1]));
                }
                return true;
            case "open_Labyrinth":
                {
                    // The static flag is set before PageMgr.Add, so it is already in place when
                    // the page is created.
                    PageLabyrinthOfNew.IsSkipToSelectedUi = true;
                    PageMgr.Add("PopupLabyrithOfNew");

                }
                return true;
            case "req_team_raid":
                JNetClient.Obj.TeamBossGetInfos_REQ();
                return true;
            case "check_team_raid_progress":
                if (null != PageTeamRaid.obj)
                    PageTeamRaid.obj.ReGetDefaultSelectDun(PageTeamRaid.CurBossType);
                return true;
            case "finish_enter_room":
                {
                    if (null != PageAdA_Entrance.obj)
                    {
                        string C_cardIndex = argv[1];
                        Int16 intSlotNum = Int16.Parse(argv[2]);                    
                    }
                }
                return true;
            case "PopupLenus":
                {
                    PageMgr.Add("PopupLenus");

                }
                return true;
            case "change_tab_to_team_invitation":
                return true;
            case "change_tab_to_pk_invitation":
                return true;

            case "openActiveGodness":
                {
                    // The page object returned by PageMgr.Add is used at once to switch its
                    // PageTeamDungeon component to tab 0.
                    GameObject tPanel = PageMgr.Add("PopupTeamDungeon").gameObject;
                    PageTeamDungeon tP = tPanel.GetComponent<PageTeamDungeon>();
                    tP.ChangeTab(0);
                }
                return true;

            case "openActiveMonster":
                {
                    PageMgr.Add("popupActiveFunction");
                    JNetClient.Obj.eDunDevilRemainSec_REQ();
                }
                return true;
            case "req_ada_entrance":
                PageMgr.Add("PageAdA_Entrance");
                return true;

                case "enter_distribute":
                CoroutineMgr.single.WantedList_REQ();
                return true;
            case "shut_down_boss_client":
                if (JBossClient.Obj.IsConnected())
                {
                    JBossClient.Obj.Shutdown("Client Shutown Connect");
                }
                return true;
            case "req_publichouse_entrance":
                CoroutineMgr.single.CombatLogin_REQ();
                return true;
            case "req_Labyrinth":
                {
                    PageLabyrinthOfNew.IsSkipToSelectedUi = true;
                    PageMgr.Add("PopupLabyrithOfNew");
                }
                return true;
            case "errorInBattle":
                {
                    string strTip = argv[1];
                    if (!string.IsNullOrEmpty(strTip))
                    {                    
                        // The tip coroutine is started on PageGate.obj because this class has no
                        // StartCoroutine of its own; it is skipped when the second field is empty.
                        PageGate.obj.StartCoroutine(ShowTipInMainUi(strTip));
                    }
                }
                return true;
            case "new_battle_scene_load_finish":
                XSingleton<WorldView>.Singleton.BaseSceneLoadFinish = true;
                return true;
            case "new_battle_scene_exit":
                // When the current gate is a LocalGate it is cleared at once; otherwise the change
                // is made after a one-second delay through CoroutineMgr.
                if (XSingleton<JDRAppliaction>.S.Current is LocalGate)
                {
                    XSingleton<JDRAppliaction>.S.ChangeGate(null);
                }
                else
                {
                    CoroutineMgr.single.PerformAfterSeconds(1.0f,
                        ()=>{ XSingleton<JDRAppliaction>.S.ChangeGate(null); });
                }
                return true;
            case "send_player_init_info":
                // The form-a-team state is used once: it is sent to the chat client and then reset
                // to eUnFormATeam. Any other state is sent as its integer value and left
                // unchanged.
                if (Info.ChatPlayerJoinGroupState == EChatPlayerJoinGroupState.eFormATeam)
                {
                    FenviDex.JDRChatClient.single.EnterCity(true, (int)EChatPlayerJoinGroupState.eFormATeam);
                    Info.ChatPlayerJoinGroupState = EChatPlayerJoinGroupState.eUnFormATeam;
                }
                else
                {
                    FenviDex.JDRChatClient.single.EnterCity(true, (int)Info.ChatPlayerJoinGroupState);
                }
                return true;
            default:
                // The first field is used as a page name, so "PopupShop" opens a page named
                // PopupShop.
                PageMgr.Add(argv[0]);
                // 如果什么都不做，则需要返回true
                return true;
        }
    }

    /// <summary>
    /// Polls once per frame, with the first yield skipping the frame in which the command ran. It
    /// posts the tip once, as soon as the main UI exists and no loading page is shown, and then
    /// ends.
    /// </summary>
    private IEnumerator ShowTipInMainUi(string strTip)
    {
        bool isComplete = false;
        yield return null;
        while (true)
        {
            if (PageMainUi.obj != null && PageLoading.obj == null)
            {
                PageMgr.AddSystemMessage(strTip, string.Empty, string.Empty, string.Empty);
                isComplete = true;
            }
            
            if (isComplete)
                break;
            yield return null;
        }
    }
    /// <summary>
    /// On resume it restarts music playback; on pause it cancels a pending combat bet match, but
    /// only when a P2P client object exists.
    /// </summary>
    void OnApplicationPause(bool bPaused)
    {
        if (!bPaused)
        {
            
            GameDebug.Log("OnApplicationPause -- MusicContainer.single.Resume()");
            ContainerSys.MusicContainer.single.Resume();
        }
        else
        {
            if (null != FenviDex.JP2PClient.Obj)
            {
                CoroutineMgr.single.CombatBetMatchCancel();
            }
        }
    }
}
