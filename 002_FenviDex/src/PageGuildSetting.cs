/*
 * Lets a player edit a guild's join rules (who may join and the minimum level) and also opens the
 * guild notice, disband and level-up flows. SetSettings keeps the caller's setting object for
 * editing and stores a copy as a snapshot. Closing the page compares the two to warn about unsaved
 * edits, and guild_setting_change sends the edited object to the server. The accept-type choice
 * panel fades in and out with tweens. Its hide tween calls TySelectPanelFinishHide when it ends,
 * and that call re-enables the accept button. Awake must resolve the UI references before
 * SetSettings runs.
 */
using System;
using JClass;
using UnityEngine;
using UnityEngine.UI;

public class PageGuildSetting : PageTiny
{
    /// <summary>
    /// Static handle to the page. OnEnable sets it to the most recently enabled instance, and
    /// OnDestroy clears it only if it still points to this instance.
    /// </summary>
    public static PageGuildSetting obj;
    private Button m_btnAcceptType;
    private ButtonEffect m_effAcceptType;
    private InputField m_inputLimitLv;

    /// <summary>
    /// Copy made in SetSettings and never edited. guild_setting_close compares it with m_jSetting
    /// to detect unsaved changes.
    /// </summary>
    private JGuildSetting m_jOriginSetting;
    /// <summary>
    /// The same object that was passed to SetSettings, not a copy, so the edits here change the
    /// caller's instance in place.
    /// </summary>
    private JGuildSetting m_jSetting;

    /// <summary>
    /// GameObjects of the two option buttons, filled in Awake. The index sets how far each one
    /// slides in the show tween.
    /// </summary>
    private readonly GameObject[] objAcceptType = new GameObject[2];
    private Transform m_trSelectTypePanel;
    private Text m_txtAcceptTypeCur;
    private Text m_txtSelectTypeA;
    private Text m_txtSelectTypeB;
    private Text m_txtSelectTypeCancel;

    /// <summary>
    /// UI0234 means everyone may join and UI0235 means they may not. These are the same keys that
    /// label options A and B in Awake.
    /// </summary>
    private string getTypeStr
    {
        get { return m_jSetting.m_bAllJoin ? STR.Get("UI0234") : STR.Get("UI0235"); }
    }

    /// <summary>
    /// Cases that end with break reach base.ExcuteCommand with cmd, which some cases rewrite. Cases
    /// that return skip the base call.
    /// </summary>
    public override void ExcuteCommand(string cmd)
    {
        switch (cmd)
        {
            case "select_accept_type":
                TySelectPanelShow();
                break;

            case "select_accept_cancel":
                TySelectPanelHide();
                break;

            case "set_accept_type_0":
            {
                // Only the local setting and its label change here. Nothing reaches the server
                // until guild_setting_change.
                m_jSetting.m_bAllJoin = true;
                m_txtAcceptTypeCur.text = getTypeStr;
                TySelectPanelHide();
            }
                break;

            case "set_accept_type_1":
            {
                m_jSetting.m_bAllJoin = false;
                m_txtAcceptTypeCur.text = getTypeStr;
                TySelectPanelHide();
            }
                break;

            case "set_limit_level":
            {
                byte nLevel = 0;
                // Empty, non-numeric or negative input keeps the current limit level. Input above
                // the account max level is clamped to it; values up to the max go through
                // byte.Parse, so they must fit 0-255.
                int nInputLv;
                // Trace with an account max of 60: "abc" or "-3" restores the stored level and
                // rewrites the box, "75" stores 60 and leaves the box text as typed, and "40"
                // stores 40.
                if (!Int32.TryParse(m_inputLimitLv.text, out nInputLv) || nInputLv < 0)
                {
                    nLevel = m_jSetting.m_byLimitLv;
                    m_inputLimitLv.text = nLevel.ToString();
                }
                else if (nInputLv > ConfigMgrHelper.GetAccountMaxLevel())
                {
                    nLevel = (byte) ConfigMgrHelper.GetAccountMaxLevel();
                }
                else
                {
                    nLevel = byte.Parse(m_inputLimitLv.text);
                }
                m_jSetting.m_byLimitLv = nLevel;
            }
                break;

            case "guild_post": //길드 공지사항 변경
            {
                CommonFun.OpenSmallChatOrPostUI(PagePostSend.EPageType.eGuildPost);
            }
                break;

            case "guild_disperse":
            {
                PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
                pageMsgBox.SetTitle(STR.Get("UI0000")); //공지사항
                pageMsgBox.SetText(STR.Get("UI1009")); //길드를 해체하시겠습니까? 길드 해체는 마스터만 사용 가능합니다.
                // Choosing yes issues the guild_disperse_confirm command. No only closes the box.
                pageMsgBox.SetBtnYes(STR.Get("UI0004"), "guild_disperse_confirm"); // 예
                pageMsgBox.SetBtnNo("UI0005", null); //아니요
            }
                break;

            case "guild_setting_close":
            {
                // Only the accept type and the limit level are compared. If either differs, the
                // confirm box's yes runs close_page, and the return keeps the page open until
                // then. Otherwise cmd becomes close_page and goes on to the base handler.
                if (m_jSetting.m_bAllJoin != m_jOriginSetting.m_bAllJoin ||
                    m_jSetting.m_byLimitLv != m_jOriginSetting.m_byLimitLv)
                {
                    PageMsgBox m_msgbox = PageMgr.AddMsgBox();
                    m_msgbox.SetText("UI0279");
                    m_msgbox.SetBtnYes("UI0004", "close_page");
                    m_msgbox.SetBtnNo("UI0005", null);
                    return;
                }
                else
                    cmd = "close_page";
            }
                break;

            case "guild_setting_change":
                // Sends the edited object. The snapshot is not updated here, so a later close
                // still compares against the values loaded in SetSettings.
                FenviDex.JNetClient.Obj.GuildJoinStateChange_REQ(m_jSetting);
                break;

            case "guild_level_up":
            {
                // At max guild level a message is shown and the page stays open.
                if (ConfigMgrHelper.isGuildMaxLevel(Info.myGuild.guildLv))
                {
                    PageMsgBox m_msgbox = PageMgr.AddMsgBox();
                    m_msgbox.SetConfirm("UI0291", null,false); //해당 건물은 최대 레벨입니다.

                    return;
                }
                // Closes this page through the page manager before opening the level-up popup with
                // the Lobby build type.
                PageMgr.obj.ExcuteCommand("close_page");

                // switch page
                PageGuildLevelup popupGuildLevelUpPage =
                    PageMgr.Add("PopupGuildLevelUp").GetComponent<PageGuildLevelup>();
                popupGuildLevelUpPage.SetInfo(PageGuildLevelup.EBuildType.Lobby);
            }
                break;
        }
        base.ExcuteCommand(cmd);
    }

    /// <summary>
    /// Keeps the reference for in-place editing and copies the values into a fresh snapshot with
    /// Set. Then it fills the label and the level box, which requires the references resolved in
    /// Awake.
    /// </summary>
    public void SetSettings(JGuildSetting setting)
    {
        m_jSetting = setting;
        m_jOriginSetting = new JGuildSetting();
        m_jOriginSetting.Set(setting);
        m_txtAcceptTypeCur.text = getTypeStr;
        m_inputLimitLv.text = m_jSetting.m_byLimitLv.ToString();
    }

    /// <summary>
    /// Runs as next_function of the hide fade after it finishes. It re-enables the accept button
    /// and its effect and deactivates the panel.
    /// </summary>
    public void TySelectPanelFinishHide()
    {
        m_btnAcceptType.enabled = true;
        m_effAcceptType.enabled = true;
        m_trSelectTypePanel.gameObject.SetActive(false);
    }

    public void TySelectPanelShow()
    {
        // The cancel row shows the currently chosen label.
        m_txtSelectTypeCancel.text = m_txtAcceptTypeCur.text;
        m_trSelectTypePanel.gameObject.SetActive(true);
        TweenUIAlpha tweenAlpha = m_trSelectTypePanel.gameObject.AddComponent<TweenUIAlpha>();
        tweenAlpha.alphaFrom = 0.0f;
        tweenAlpha.alphaTo = 1.0f;
        tweenAlpha.algType = TweenUI.Alg.Linear;
        tweenAlpha.duration = 0.2f;
        tweenAlpha.BeginTween();
        // Option i slides to y = -60*(i+1) over 0.3s, so A goes to -60 and B to -120. A new tween
        // component is added on each call.
        for (int i = 0; i < objAcceptType.Length; ++i)
        {
            TweenUIPosition tween = objAcceptType[i].AddComponent<TweenUIPosition>();
            tween.autoDestory = true;
            tween.Add(new TweenPoint(0.0f, -60.0f*(i + 1), 0.3f));
            tween.algType = TweenUI.Alg.Slower;
            tween.BeginTween();
        }
        // The accept button stays disabled while the panel is open, so the show sequence cannot be
        // triggered again mid-way.
        m_btnAcceptType.enabled = false;
        m_effAcceptType.enabled = false;
    }

    protected override void Awake()
    {
        base.Awake();
        // Each Smart.IN steps into a child and is paired with an OUT. IN("SelectTypePanel") also
        // returns the transform stored in m_trSelectTypePanel.
        Smart.BeginSearch(this);
        Smart.IN("Board");
        {
            Smart.IN("GuildSetting");
            {
                Smart.IN("AcceptType");
                {
                    m_btnAcceptType = Smart.CHILD< Button>("AcceptTypeCur");
                    m_effAcceptType = Smart.CHILD< ButtonEffect>("AcceptTypeCur");
                    m_txtAcceptTypeCur = Smart.CHILD< Text>("AcceptTypeCur/Text");

                    m_trSelectTypePanel = Smart.IN("SelectTypePanel");
                    {
                        m_txtSelectTypeCancel = Smart.CHILD< Text>("SelectCancel/Text");
                        m_txtSelectTypeA = Smart.CHILD< Text>("SelectTypeA/Text");
                        m_txtSelectTypeB = Smart.CHILD< Text>("SelectTypeB/Text");
                    }
                    Smart.OUT();
                }
                Smart.OUT();

                Smart.IN("LimitLevel");
                {
                    m_inputLimitLv = Smart.CHILD< InputField>("Input");
                }
                Smart.OUT();
            }
            Smart.OUT();
        }
        Smart.OUT();

        // Each option's button object is the parent of its text label.
        objAcceptType[0] = m_txtSelectTypeA.transform.parent.gameObject;
        objAcceptType[1] = m_txtSelectTypeB.transform.parent.gameObject;

        m_txtSelectTypeA.text = STR.Get("UI0234");
        m_txtSelectTypeB.text = STR.Get("UI0235");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
            obj = null;
    }

    private void OnEnable()
    {
        obj = this;
    }

    /// <summary>
    /// Reverses the show sequence. Options slide back to y 0 over 0.2s, then the panel fades out
    /// over 0.2s after a 0.2s delay. The panel stays active and the button disabled for about 0.4s.
    /// </summary>
    private void TySelectPanelHide()
    {
        for (int i = 0; i < objAcceptType.Length; ++i)
        {
            TweenUIPosition tween = objAcceptType[i].AddComponent<TweenUIPosition>();
            tween.autoDestory = true;
            tween.Add(new TweenPoint(0.0f, 0.0f, 0.2f));
            tween.algType = TweenUI.Alg.Faster;
            tween.BeginTween();
        }
        TweenUIAlpha tweenAlpha = m_trSelectTypePanel.gameObject.AddComponent<TweenUIAlpha>();
        tweenAlpha.alphaFrom = 1.0f;
        tweenAlpha.alphaTo = 0.0f;
        tweenAlpha.algType = TweenUI.Alg.Linear;
        tweenAlpha.startdelay = 0.2f;
        tweenAlpha.duration = 0.2f;
        tweenAlpha.next_function = TySelectPanelFinishHide;
        tweenAlpha.BeginTween();
    }
}
