/*
 * Runs the chat page. Six tab toggles pick which of the chat lists held in `Info` is shown.
 * `RefreshChatBox` lays out pooled `ChatElt` rows for that list, and `InputChat` sends typed or
 * voice text through `JDRChatClient` according to the current tab. World and guild sends start
 * cooldowns whose start times are kept in `Info`, so `UpdateChatCD` can restore them when the page
 * is rebuilt, while `UpdateFocus` counts them down. Voice input is recorded through an Android
 * Java class between `DoAudioSpeech` and `StopAudioSpeech`, and its result comes back through
 * `InputVoiceChat` as a pipe-joined message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FastBuf;
using JClass;
using JDict;
using FenviDex;
using UnityEngine;
using UnityEngine.UI;

public class PageChat : Page
{
    /// <summary>
    /// Set once by the "hide_chat" command. While it is true, `UpdateFocus` watches the board's x
    /// position and closes the page once the board has moved far enough left.
    /// </summary>
    private bool bHide;

    private InputField inputField;
    /// <summary>
    /// Every voice call in this class goes through static methods on this Android Java class:
    /// "Record" to start and "EndRecord" to stop.
    /// </summary>
    public const string AUDIO_JAVA_CLASS = @"com.cymevel.longzu.FlytekExtend";
    /// <summary>
    /// Points at the enabled instance. It is set in `OnEnable` and cleared in `OnDestroy` only if
    /// it still refers to this object.
    /// </summary>
    public static PageChat obj;

    //************Content**************
    private List<GameObject> listContent = new List<GameObject>();
    private RectTransform rtBoard;
    private RectTransform rtScrollRect;
    private ScrollRect scrollRect;
    //*********************************

    //Tab Toggle
    private Toggle[] rtTabToggle = new Toggle[6];

    private Button m_btnforbiddenInvitation;

    /// <summary>
    /// -1 means no private chat target. Private sends are refused until `SetInputText` supplies an
    /// account.
    /// </summary>
    public long nAccountId = -1;
    private string strName = string.Empty;

    private Button btn_sendmsg;
    private RectTransform rt_sendmsg;
    private Text text_cd;
    /// <summary>
    /// True while the world-chat cooldown runs. `InputChat` refuses world sends while it is set,
    /// and `UpdateFocus` clears it when the countdown reaches zero.
    /// </summary>
    public bool bCDTime;
    public bool bGuidlCDTime;

    private GameObject m_objPrivateAlarmIcon;
    private GameObject m_objPKInvitationAlarmIcon;

    //**************** 语音相关 *******************
    private RectTransform rt_speech;//正在录音图标
    /// <summary>
    /// True from `DoAudioSpeech` until `StopAudioSpeech`. While it is set, `UpdateFocus` adds frame
    /// time to `fVoiceTimeCheck` so a recording stops by itself after `speechTime` seconds.
    /// </summary>
    public bool bCDVoiceTime;
    private float fVoiceTimeCheck = 0f;

    //**************** 公告相关 *******************
    private Transform obj_desc; //公告

    private float fTimeCheck = 0.0f;
    /// <summary>
    /// Overwritten with `worldChatCD` on each world send. `UpdateFocus` subtracts the seconds
    /// elapsed since `Info.lastNormalCD` from it.
    /// </summary>
    private float fTimeInterval = 15.0f;
    /// <summary>
    /// Overwritten with `guildChatCD` on each guild send and counted down against
    /// `Info.lastGuildCD` in `UpdateFocus`.
    /// </summary>
    private float fTimeGuildInterval = 3.0f;
    private float fCDInterval = 1.0f;

    /// <summary>
    /// Unscaled time when the latest recording began. `StopAudioSpeech` subtracts it to measure the
    /// recording length.
    /// </summary>
    private float curTime = 0.0f;
    /// <summary>
    /// Length of the last recording in seconds, or 0 if it was under half a second. It is passed to
    /// `UploadVoiceMsg` by `ReceiveTranslateText`.
    /// </summary>
    private float fDelta = 0.0f;

    /// <summary>
    /// File names of recordings started by `DoAudioSpeech`. `ReceiveTranslateText` logs an error
    /// and uploads nothing while it is empty.
    /// </summary>
    private Queue<string> m_VoiceRecordFiles = new Queue<string>();

    private float fVoiceTimeInterval = 5.0f;
    private int speechTime = 0;

    /// <summary>
    /// `worldChatLevel`, `worldChatCD`, `guildChatCD` and `speechTime` are loaded in `Start` from
    /// the first `static_var_config` row. They stay 0 if that row is not a `static_var_config`.
    /// </summary>
    private int worldChatLevel = 0;
    private int worldChatCD = 0;
    private int guildChatCD = 0;

    public PageChat()
    {
    }

    /// <summary>
    /// The index is cast straight to `ChatTabType`. Selecting the current tab again does nothing;
    /// any real change drops the private target, empties the input, redraws the list and restores
    /// that tab's cooldown state.
    /// </summary>
    public void ChangeTab(int idx)
    {
        Info.ChatTabType type = (Info.ChatTabType)(idx);
        if (Info.curChatTab == type)
        {
            return;
        }
        Info.curChatTab = type;
        nAccountId = -1;
        inputField.text = string.Empty;

        RefreshChatBox();
        UpdateChatCD();
    }

    /// <summary>
    /// Only switches the matching toggle on, using index `tab - 1`, and leaves `Info.curChatTab` as
    /// it is. For example, `ChatTabType.Normal` maps to index 1, the normal-tab toggle.
    /// </summary>
    public void ChangeTab(Info.ChatTabType tab)
    {
        if (Info.curChatTab == tab)
        {
            return;
        }
        rtTabToggle[(int)tab - 1].isOn = true;
    }

    public void UpdateInvitationForbidden()
    {
    }

    /// <summary>
    /// "hide_chat" starts the hide animation only once, and not while another animation is playing.
    /// Every other command goes to the base page.
    /// </summary>
    public override void ExcuteCommand(string cmd)
    {
        if (cmd == "hide_chat")
        {
            if (bHide == false && IsAnimating() == false)
            {
                bHide = true;
                StartAni("hide_chat");
            }
        }
        else
        {
            base.ExcuteCommand(cmd);
        }
    }

    public void InputChat(string text, bool isVoice = false)
    {
        // Empty text, text containing a line break, and text starting with a space are all
        // dropped, and the input is cleared.
        if (text.Length == 0 || text.Contains("\n") || text.IndexOf(" ") == 0)
        {
            inputField.text = string.Empty;
            return;
        }
        // Typed text containing '|' is refused and left in the field, because '|' separates fields
        // in voice messages built by `InputVoiceChat`.
        if (!isVoice && text.Contains("|")) return;
        if (!isVoice)
            STR.ReplaceBanChat(ref text);
        switch (Info.curChatTab)
        {
            case Info.ChatTabType.Normal:
                // World chat needs both the configured account level and an expired cooldown. Each
                // failure posts a system message and keeps the typed text.
                if (Info.accountLv < worldChatLevel)
                {
                    PageMgr.AddSystemMessage("UI21722", worldChatLevel.ToString(), string.Empty, string.Empty);
                    return;
                }
                if (bCDTime)
                {
                    PageMgr.AddSystemMessage("UI21721", string.Empty, string.Empty, string.Empty);
                    return;
                }
                JDRChatClient.single.ChatREQ(text, isVoice);
                bCDTime = true;
                // Greys the send button for the cooldown. `UpdateFocus` sets the material back to
                // null when the countdown ends.
                btn_sendmsg.GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
                fTimeInterval = (float)worldChatCD;
                // The start time is stored in `Info` rather than on the page, so `UpdateChatCD`
                // can still see an active cooldown after the page is recreated.
                Info.lastNormalCD = DateTime.Now;
                rt_sendmsg.gameObject.SetActive(false);
                text_cd.text = fTimeInterval.ToString();
                break;
            case Info.ChatTabType.Guild:
                // Without a guild, no request is sent; a local notice is added to the guild list
                // instead.
                if (!Info.IsExistGuild())
                {
                    Info.AddGuildChatMsg(new JChatMsg
                    {
                        m_eType = JChatMsg.Type.eGuild,
                        m_strNick = STR.Get("UI21183"),
                        m_strMsg = STR.Get("UI0715")
                    }, false, true, false);
                }
                else
                {
                    if (bGuidlCDTime)
                    {
                        PageMgr.AddSystemMessage("UI21721", string.Empty, string.Empty, string.Empty);
                        return;
                    }
                    JDRChatClient.single.ChatGuild_REQ(text, isVoice);
                    bGuidlCDTime = true;
                    fTimeGuildInterval = guildChatCD;
                    Info.lastGuildCD = DateTime.Now;

                    rt_sendmsg.gameObject.SetActive(false);
                    text_cd.text = fTimeGuildInterval.ToString();
                }
                break;
            case Info.ChatTabType.Team:
                // The no-team warning is shown, but the troop chat request is still sent
                // afterwards.
                if (Info.mySelfTroopInfo.list.Count <= 0)
                    PageMgr.AddSystemMessage("UI24256", string.Empty, string.Empty, string.Empty);
                JDRChatClient.single.TroopChat_REQ(text, false, false);
                break;
            case Info.ChatTabType.Private:
                if (nAccountId == -1)
                {
                    PageMgr.AddSystemMessage("UI21720", string.Empty, string.Empty, string.Empty);
                }
                else
                {
                    JDRChatClient.single.ChatPrivate_REQ(nAccountId, text, isVoice);
                    // Private sends also add a local copy to the private list, carrying the
                    // player's own account ID, unit ID and level, with the recipient's name put in
                    // front of the text.
                    Info.AddPrivateChatMsg(
                        new JChatMsg
                        {
                            m_eType = JChatMsg.Type.ePrivate,
                            m_strNick = STR.Get("UI21723"),
                            m_strMsg = STR.Get("UI21719", strName) + text,
                            m_AccountId = Info.jAccountInfo.m_nAccountUID,
                            m_sUnitID = Info.jAccountInfo.m_sUnitID,
                            m_sAccountLv = (short)Info.accountLv
                        }, false, false, false);
                }
                break;
        }
        // Reached after every branch that does not return early, so the input is emptied only when
        // something was sent or handled.
        inputField.text = string.Empty;
    }
    void OnClickSendMsg()
    {
        string text = inputField.text;
        InputChat(text);
    }

    public void SetInputText(Info.ChatContent info)
    {
        nAccountId = info.accountid;
        strName = info.nick;
        inputField.text = string.Empty;
    }

    //私聊初始化聊天界面
    public void SetInputText(long accountId, string strNick)
    {
        nAccountId = accountId;
        strName = strNick;
        inputField.text = string.Empty;
    }

    public void ClearInputText()
    {
        nAccountId = -1;
        strName = string.Empty;
        inputField.text = string.Empty;
    }

    /// <summary>
    /// Rebuilds the visible rows for the current tab. It hides every pooled row, then shows and
    /// positions one row per entry, up to `Info.sMaxChatContent`, stacking them downward from the
    /// top of the scroll content.
    /// </summary>
    public void RefreshChatBox()
    {
        bool bActiveSender = true;
        // System and PK-invitation tabs are read-only. They hide the input bar and show the
        // description text instead.
        if (Info.curChatTab == Info.ChatTabType.System || Info.curChatTab == Info.ChatTabType.PKInvitation)
        {
            bActiveSender = false;
        }
        obj_desc.gameObject.SetActive(!bActiveSender);
        btn_sendmsg.transform.parent.gameObject.SetActive(bActiveSender);//inputField
        SetContentActiveOff();
        int len = 0;
        switch (Info.curChatTab)
        {
            case Info.ChatTabType.System:
                len = Info.listSystemChatContent.Count;
                break;
            case Info.ChatTabType.Normal:
                len = Info.listChatContent.Count;
                break;
            case Info.ChatTabType.Guild:
                len = Info.listGuildChatContent.Count;
                break;
            case Info.ChatTabType.Team:
                len = Info.listTeamChatContent.Count;
                break;
            case Info.ChatTabType.Private:
                len = Info.listPrivateChatContent.Count;
                break;
            case Info.ChatTabType.PKInvitation:
                len = Info.listPKInvitation.Count;
                break;
        }
        // Each alarm icon stays visible only when its flag is set and the user is on another tab.
        // Opening that tab clears the flag inside the alarm methods.
        NewAlarmPrivate(Info.bPrivateAlarm && (Info.ChatTabType.Private != Info.curChatTab));
        NewAlarmPKInvitation(Info.bNeedPKInvitationAlarm && (Info.ChatTabType.PKInvitation != Info.curChatTab));
        float fMove = 0f;
        // Gap added under each row: 87 for PK invitations and 50 for the other tabs.
        float fEltDistance = Info.curChatTab == Info.ChatTabType.PKInvitation ? 87 : 50;
        for (int i = 0; i < Mathf.Min(len, Info.sMaxChatContent); ++i)
        {
            ChatElt script;
            // The pool grows one row at a time, so row i exists once the loop reaches it. New rows
            // are sized to the scroll width and anchored top-centre.
            if (i + 1 > listContent.Count)
            {
                GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("ChatElt"));
                go.name = "chat index: " + i;
                RectTransform rt = (RectTransform)go.transform;
                rt.SetParent(rtScrollRect);
                UtilSys.JUtil.InitTransform(rt);
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rtScrollRect.rect.width);
                rt.anchorMin = new Vector2(0.5f, 1f);
                rt.anchorMax = new Vector2(0.5f, 1f);
                listContent.Add(go);
                script = go.GetComponent<ChatElt>();
            }
            else
            {
                script = listContent[i].GetComponent<ChatElt>();
            }
            int index2Current = i;
            // When the source list exceeds sMaxChatContent only its last sMaxChatContent entries
            // are shown, e.g. len 25, max 10, i 0 gives 25-10+0 = 15.
            if (len > Info.sMaxChatContent)
            {
                index2Current = len - Info.sMaxChatContent + i;
            }
            Info.ChatContent info = null;
            switch (Info.curChatTab)
            {
                case Info.ChatTabType.System:
                    info = Info.listSystemChatContent[index2Current];
                    // System and private entries are drawn with the `Normal` row style. Guild and
                    // team entries use their own tab type.
                    script.SetInfo(info, Info.ChatTabType.Normal);
                    break;
                case Info.ChatTabType.Normal:
                    info = Info.listChatContent[index2Current];
                    script.SetInfo(info, Info.ChatTabType.Normal);
                    break;
                case Info.ChatTabType.Guild:
                    info = Info.listGuildChatContent[index2Current];
                    script.SetInfo(info, Info.curChatTab);
                    break;
                case Info.ChatTabType.Team:
                    info = Info.listTeamChatContent[index2Current];
                    script.SetInfo(info, Info.curChatTab);
                    break;
                case Info.ChatTabType.Private:
                    info = Info.listPrivateChatContent[index2Current];
                    script.SetInfo(info, Info.ChatTabType.Normal);
                    break;
                case Info.ChatTabType.PKInvitation:
                {
                    Info.PKInviteContent infoPK = Info.listPKInvitation[index2Current];
                    script.SetPKInvitationContent(infoPK);
                    info = infoPK;
                    break;
                }
            }
            listContent[i].SetActive(true);
            RectTransform rtChatElt = (RectTransform)listContent[i].transform;
            // Worked example with row heights 40 and 60 and a gap of 50: the first row sits at y =
            // -80 and `fMove` becomes 90; the second sits at -170 and `fMove` becomes 200; the
            // content height becomes 230.
            rtChatElt.anchoredPosition = new Vector2(rtChatElt.anchoredPosition.x, -fMove - 80);
            fMove += Mathf.Ceil(script.GetHeight() + fEltDistance);
            rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fMove + 30);
        }
        // Scrolling to the bottom runs through `PerformAfterSeconds` with zero delay instead of
        // directly in this method.
        PerformAfterSeconds(0f, delegate
        {
           scrollRect.verticalNormalizedPosition = 0f;
        });
    }

    public void NewAlarmTeamInvitation(bool bActivate)
    {
    }

    /// <summary>
    /// Shows the private-tab alarm only when asked to and the private tab is not open. While the
    /// private tab is open, the pending flag is cleared and the chat alarm check runs again.
    /// </summary>
    public void NewAlarmPrivate(bool bActivate)
    {
        if (bActivate && Info.curChatTab != Info.ChatTabType.Private)
        {
            m_objPrivateAlarmIcon.SetActive(true);
        }
        else
        {
            m_objPrivateAlarmIcon.SetActive(false);
        }

        if (Info.curChatTab == Info.ChatTabType.Private)
        {
            Info.bPrivateAlarm = false;
            AlarmIcon._CheckAlarms_Chat();
        }
    }

    /// <summary>
    /// Same pattern as `NewAlarmPrivate`, but for PK invitations, and it runs no shared alarm
    /// check.
    /// </summary>
    public void NewAlarmPKInvitation(bool bActivate)
    {
        if (bActivate && Info.curChatTab != Info.ChatTabType.PKInvitation)
        {
            m_objPKInvitationAlarmIcon.SetActive(true);
        }
        else
        {
            m_objPKInvitationAlarmIcon.SetActive(false);
        }

        if (Info.curChatTab == Info.ChatTabType.PKInvitation)
        {
            Info.bNeedPKInvitationAlarm = false;
        }
    }

    /// <summary>
    /// Recomputes the cooldown flag for the current tab from the start time stored in `Info`. The
    /// send icon is hidden while a cooldown is active; the countdown text itself is left for
    /// `UpdateFocus` to fill.
    /// </summary>
    private void UpdateChatCD()
    {
        text_cd.text = string.Empty;
        rt_sendmsg.gameObject.SetActive(true);
        if (Info.curChatTab == Info.ChatTabType.Normal)
        {
            // For example, with `worldChatCD` 10 and a send 4 seconds ago, 4 < 10, so the cooldown
            // is still active.
            bCDTime = (DateTime.Now - Info.lastNormalCD).TotalSeconds < worldChatCD;
            rt_sendmsg.gameObject.SetActive(!bCDTime);
        }
        else if (Info.curChatTab == Info.ChatTabType.Guild)
        {
            bGuidlCDTime = (DateTime.Now - Info.lastGuildCD).TotalSeconds < guildChatCD;
            rt_sendmsg.gameObject.SetActive(!bGuidlCDTime);
        }
    }

    public override void UpdateFocus()
    {
        //录入CD读秒模块
        if (bCDTime && Info.curChatTab == Info.ChatTabType.Normal)
        {
            // Truncates toward zero. For example, 10 - 3.7 = 6.3 becomes 6 and shows "6s"; the
            // cooldown ends on the first update where the result is 0 or less.
            int iTimeLeft = (int)(fTimeInterval - (DateTime.Now - Info.lastNormalCD).TotalSeconds);
            text_cd.text = iTimeLeft + "s";
            if (iTimeLeft <= 0)
            {
                bCDTime = false;
                text_cd.text = string.Empty;
                rt_sendmsg.gameObject.SetActive(true);
                btn_sendmsg.GetComponent<Image>().material = null;
            }
        }
        if (bGuidlCDTime && Info.curChatTab == Info.ChatTabType.Guild)
        {
            int iTimeLeft = (int)(fTimeGuildInterval - (DateTime.Now - Info.lastGuildCD).TotalSeconds);
            text_cd.text = iTimeLeft + "s";
            if (iTimeLeft <= 0)
            {
                bGuidlCDTime = false;
                text_cd.text = string.Empty;
                rt_sendmsg.gameObject.SetActive(true);
            }
        }

        // Stops a recording automatically once it has run `speechTime` seconds. If `speechTime` is
        // 0, recording stops on the first update.
        if (bCDVoiceTime)
        {
            float delta = Time.deltaTime;
            fVoiceTimeCheck += delta;
            if (fVoiceTimeCheck >= speechTime)
            {
                fVoiceTimeCheck = 0.0f;
                StopAudioSpeech();
                bCDVoiceTime = false;
                rt_speech.gameObject.SetActive(false);
            }
        }
        // Everything below runs only after "hide_chat".
        if (!this.bHide)
        {
            return;
        }
        if (rtBoard != null)
        {
            float fX = rtBoard.anchoredPosition.x;
            // Once the hide animation has moved the board to x = -550 or further left, the page
            // closes itself.
            if (fX <= -550f)
            {
                ExcuteCommand("close_page");
            }
        }

        // Makes sure the main UI is active again while the chat page hides; `OnEnable` does the
        // same.
        if (PageMainUi.obj != null && !PageMainUi.obj.gameObject.activeSelf)
        {
            PageMainUi.obj.gameObject.SetActive(true);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        curTime = Time.unscaledTime;
        ShowConmonFrame(false);
        // Each `IN` below is paired with one of the two `OUT` calls after the lookups.
        Smart.BeginSearch(this);
        rtBoard = Smart.IN("obj_board").GetComponent<RectTransform>();
        inputField = Smart.CHILD<InputField>("obj_topbar/input_chat");
        btn_sendmsg = Smart.CHILD<Button>("obj_topbar/btn_sendmsg");
        rt_sendmsg = Smart.CHILD<RectTransform>("obj_topbar/btn_sendmsg/img_send");
        text_cd = Smart.CHILD<Text>("obj_topbar/btn_sendmsg/text");
        obj_desc = Smart.CHILD<Transform>("txt_desc");

        rtTabToggle[0] = Smart.CHILD<Toggle>("obj_toggle/toggle_tabsystem");
        rtTabToggle[1] = Smart.CHILD<Toggle>("obj_toggle/toggle_tabnormal");
        rtTabToggle[2] = Smart.CHILD<Toggle>("obj_toggle/toggle_tabguild");
        rtTabToggle[3] = Smart.CHILD<Toggle>("obj_toggle/toggle_tabteam");
        rtTabToggle[4] = Smart.CHILD<Toggle>("obj_toggle/toggle_tabprivate");
        rtTabToggle[5] = Smart.CHILD<Toggle>("obj_toggle/toggle_tabpk");
        rt_speech = Smart.CHILD<RectTransform>("img_speech");
        m_objPrivateAlarmIcon = Smart.CHILD("obj_toggle/toggle_tabprivate/AlarmIcon").gameObject;
        m_objPKInvitationAlarmIcon = Smart.CHILD("obj_toggle/toggle_tabpk/AlarmIcon").gameObject;
        scrollRect = Smart.IN("list/ScrollGroup").GetComponent<ScrollRect>();
        rtScrollRect = Smart.CHILD<RectTransform>("ScrollRect");
        Smart.OUT();
        Smart.OUT();
  
        //发送消息事件绑定
        btn_sendmsg.onClick.AddListener(() =>
        {
            OnClickSendMsg();
        });
        // The show animation starts as soon as the page is built.
        StartAni("show_chat");
    }

    protected void FobiddenInvitation()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }

        nAccountId = -1;
    }

    // Use this for initialization
    protected override void Start()
    {
        // The speech SDK is initialised before the base `Start` and before the config values are
        // read.
        GameSDK.FlyTekInit();
        base.Start();
        // `as` yields null if the first row is another type, leaving the chat level, cooldowns and
        // speech time at 0.
        static_var_config temp = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        if (temp != null)
        {
            worldChatLevel = temp.WorldChatLevel;
            worldChatCD = temp.WorldChatCD;
            guildChatCD = temp.GuildChatCD;
            speechTime = temp.SpeechTime;
        }

        // With the chat client offline, the world list is emptied and replaced by a single notice
        // message.
        if (!JDRChatClient.single.IsConnected)
        {
            Info.listChatContent.Clear();
            Info.AddChatMsg(
                new JChatMsg
                {
                    m_eType = JChatMsg.Type.eNotice,
                    m_strNick = STR.Get("UI21183"),
                    m_strMsg = STR.Get("UI0698")
                },
                true, true, false);
        }

        // A first-time open selects the Normal tab through its toggle. Otherwise the stored tab's
        // toggle is turned on and the page is set up directly, because `ChangeTab` would return
        // early for the tab that is already current.
        if (Info.curChatTab == Info.ChatTabType.Invalid)
        {
            ChangeTab(Info.ChatTabType.Normal);
        }
        else
        {
            rtTabToggle[(int)(Info.curChatTab) - 1].isOn = true;
            obj_desc.gameObject.SetActive(Info.curChatTab == Info.ChatTabType.System);
            btn_sendmsg.transform.parent.gameObject.SetActive(Info.curChatTab != Info.ChatTabType.System);
            inputField.text = string.Empty;
            RefreshChatBox();
            UpdateChatCD();
        }
    }

    private void OnEnable()
    {
        obj = this;

        if (PageMainUi.obj != null && !PageMainUi.obj.gameObject.activeSelf)
        {
            PageMainUi.obj.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Hides every pooled row before `RefreshChatBox` reactivates the ones it needs.
    /// </summary>
    private void SetContentActiveOff()
    {
        for (int i = 0; i < listContent.Count; ++i)
        {
            if (listContent[i].activeSelf)
                listContent[i].SetActive(false);
        }
    }

    /// <summary>
    /// Receives the transcribed text for a recorded file and uploads it with the length measured by
    /// `StopAudioSpeech`.
    /// </summary>
    public void ReceiveTranslateText(string msg, string filename)
    {
        if (m_VoiceRecordFiles.Count == 0)
        {
            GameDebug.LogError("Mismatch Voice Quene Name on msg :" + msg);
            return;
        }
        GameSDK.obj.UploadVoiceMsg(msg, filename, fDelta);
    }

    void TestSpeech()
    {
        GameSDK.obj.UploadVoiceMsg("ffff te msg", "chat_test_convert.wav", 10);
    }
    /// <summary>
    /// Music resumes even if no recording is active. Recordings shorter than half a second still
    /// call EndRecord but keep a zero length.
    /// </summary>
    public void StopAudioSpeech()
    {
        ContainerSys.MusicContainer.single.Resume();
        if (!bCDVoiceTime)
        {
            return;
        }
        GameDebug.Log("EndSpeech");
        bCDVoiceTime = false;
        fVoiceTimeCheck = 0;
        rt_speech.gameObject.SetActive(false);

        // Recording length is unscaled time since `DoAudioSpeech`. For example, a start at 12.0
        // and a stop at 15.2 gives 3.2 seconds.
        fDelta = Time.unscaledTime - curTime;
        GameDebug.Log("fDelta0 " + fDelta);
        // A recording shorter than 0.5 seconds is still ended on the Java side, but its length
        // stays 0.
        if (fDelta < 0.5f)
        {
            fDelta = 0f;
            new AndroidJavaClass(AUDIO_JAVA_CLASS).CallStatic("EndRecord");
            return;

        }
        GameDebug.Log("fDelta " + (int)fDelta);

        AndroidJavaClass ajo = new AndroidJavaClass(AUDIO_JAVA_CLASS);
        ajo.CallStatic("EndRecord");
    }

    /// <summary>
    /// Pauses the music, then refuses to record below the world chat level; in that case the music
    /// stays paused until `StopAudioSpeech`. Otherwise it marks recording as active, shows the
    /// recording icon, queues a new file name and starts the Java recorder with the full path and
    /// the bare name.
    /// </summary>
    public void DoAudioSpeech()
    {
        ContainerSys.MusicContainer.single.Pause();
        GameDebug.Log("BeginSpeech");
        if (Info.accountLv < worldChatLevel)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21722", worldChatLevel.ToString()), string.Empty, string.Empty, string.Empty);
            return;
        }
        bCDVoiceTime = true;
        curTime = Time.unscaledTime;
        rt_speech.gameObject.SetActive(true);
        string  filename = GenAudioFileName();
        m_VoiceRecordFiles.Enqueue(filename);
        AndroidJavaClass ajo = new AndroidJavaClass(AUDIO_JAVA_CLASS);
        ajo.CallStatic("Record", FullPath(filename), filename);

    }
    /// <summary>
    /// Recordings are stored in a "chat" folder under the app's persistent data path.
    /// </summary>
    public static string FullPath(string filename)
    {
       return  Application.persistentDataPath + "/chat/" + filename;
    }
    /// <summary>
    /// The name combines the account UID and the current UTC file time, which counts 100-nanosecond
    /// ticks, so recordings made in sequence get distinct names.
    /// </summary>
    string GenAudioFileName()
    {
       return "Voice_" + Info.jAccountInfo.m_nAccountUID + "_" + System.DateTime.Now.ToFileTimeUtc() + ".wav";
    }

    /// <summary>
    /// A failed result is ignored. A successful one is filtered for banned words and sent as voice
    /// chat. For example, "hi", "a.wav" and 3.5 become "hi|a.wav|3.5".
    /// </summary>
    public void InputVoiceChat(string msg, string path, bool suc, float voiceLength)
    {
        if (suc)
        {
            STR.ReplaceBanChat(ref msg);
            var content = string.Format("{0}|{1}|{2}", msg, path, voiceLength);
            GameDebug.Log("VoiceChat: " + content);
            InputChat(content, true);
        }
    }
}
