/*
 * Drives a small compose page that sends either a guild mail or a private chat message from one
 * text field. SetPageData sets the mode, target account and labels. The send button maps the mode
 * to a command that ExcuteCommand checks and dispatches, and then the page is closed. For private
 * chat the sent line is also added to the local chat history. The eNormal mode only updates
 * labels, and its send command dispatches nothing here.
 */
using JClass;
using System;
using UnityEngine;
using UnityEngine.UI;
using UtilSys;

public class PagePostSend : PageTiny
{
    public static PagePostSend obj;
    private EPageType m_eType;
    private InputField m_input;
    private CommonFrameMini m_commonFrameMini;
    /// <summary>
    /// -1 means no known target account; ExcuteCommand checks for it before sending a private
    /// message.
    /// </summary>
    public long nAccountId = -1;
    public string sNickName = string.Empty;

    //받는 사람
    private Text m_txtReceiver;
    private Text m_txtLength;
    private Text m_txtReceiverTag;
    private Button m_btnClose;
    private Button m_btnSend;
    private Text m_txtBtnSend;

    /// <summary>
    /// Write-only. Only the guild mode changes the receiver label here, while SetPageData rewrites
    /// every label.
    /// </summary>
    public EPageType type
    {
        set
        {
            this.m_eType = value;
            if (this.m_eType == EPageType.eGuildPost)
            {
                this.m_txtReceiver.text = STR.Get("UI0336");
            }
        }
    }

    public override void ExcuteCommand(string cmd)
    {
        // The text is read once, before the command is chosen. For guild mail, banned words are
        // replaced in this copy by reference before it is sent.
        string str = m_input.text;
        if (cmd == "post_send")
        {
            if(string.IsNullOrEmpty(m_input.text))
            {
                PageMgr.AddSystemMessage(STR.Get("UI1001"));
				return;
            }
            switch (this.m_eType)
            {
                case EPageType.eNormal:
                    break;

                case EPageType.eGuildPost:
                    STR.ReplaceBanChat(ref str);
                    FenviDex.JNetClient.Obj.GuildMailSend_REQ(str);
                    break;
            }
        } 
        else if (cmd == "private_chat")
        {
            if(string.IsNullOrEmpty(m_input.text))
            {
                PageMgr.AddSystemMessage(STR.Get("UI1001"));
                return;
            }
            if(nAccountId == -1) //-1이면 친구목록에도 없고 최근에 대화한적 없는사람
            {
                PageMgr.AddSystemMessage("UI21720");
            }
            else
            {
                FenviDex.JDRChatClient.single.ChatPrivate_REQ(nAccountId, str);
                // The server request does not add the line to the chat log, so a private message
                // entry is built locally. It uses the player's own account, unit and level, and
                // the visible text is prefixed with a line naming the recipient.
                JChatMsg chatMsg = new JChatMsg();
                chatMsg.m_eType = JChatMsg.Type.ePrivate;
                chatMsg.m_strNick = STR.Get("UI21723");
                chatMsg.m_strMsg = STR.Get("UI21719", sNickName) + str;
                chatMsg.m_AccountId = Info.jAccountInfo.m_nAccountUID;
                chatMsg.m_sUnitID = Info.jAccountInfo.m_sUnitID;
                chatMsg.m_sAccountLv = (short)Info.accountLv;
                Info.AddPrivateChatMsg(chatMsg, false);
                PageMgr.AddSystemMessage(STR.Get("UI25490", sNickName));
            }
        }
        // Every command, whether handled above or not, is passed on to the base page as well.
        base.ExcuteCommand(cmd);
    }

    /// <summary>
    /// The receiver label is set early for guild and private chat, then overwritten at the end. In
    /// eNormal mode it ends up cleared because receiver stays empty.
    /// </summary>
    public void SetPageData(EPageType type, long accountId = -1, string nickName = "")
    {
        this.m_eType = type;
        this.nAccountId = accountId;
        this.sNickName = nickName;

        if (this.m_eType == EPageType.eGuildPost)
        {
            this.m_txtReceiver.text = STR.Get("UI0336");
        }
        else
        {
            if(this.m_eType == EPageType.ePrivateChat)
            {
                this.m_txtReceiver.text = nickName;
            }
        }

        string text = string.Empty;
        string btnTitle = string.Empty;
        string receiver = string.Empty;
        string tagText = string.Empty;

        if (this.m_eType == EPageType.eNormal)
        {
            text = STR.Get("UI0333");
            btnTitle = STR.Get("UI0333");
            tagText = STR.Get("UI0993");
        }
        else if (this.m_eType == EPageType.eGuildPost)
        {
            text = STR.Get("UI0333");
            btnTitle = STR.Get("UI0333");
            receiver = STR.Get("UI0336");
            tagText = STR.Get("UI0993");
        }
        else if(this.m_eType == EPageType.ePrivateChat)
        {
            text = STR.Get("UI21708");
            btnTitle = STR.Get("UI21708");
            tagText = STR.Get("UI25489");
            receiver = nickName;
        }

        this.m_txtBtnSend.text = text;
        this.m_txtReceiver.text = receiver;
        this.m_txtReceiverTag.text = tagText;
    }

    /// <summary>
    /// Input longer than 30 characters opens a message box, and a banned word shows a system
    /// message. In both cases the counter is left as it was; otherwise it shows, for example,
    /// "12/30" for 12 characters.
    /// </summary>
    public void UpdateLength()
    {
        if (m_input == null)
        {
            return;
        }
        if (this.m_input.text.Length > 30)
        {
            PageMsgBox box = PageMgr.AddMsgBox();
            box.SetConfirm("MAX LENGTH");
        }
        else if(STR.IsBanNick(m_input.text))
        {
            PageMgr.AddSystemMessage(STR.Get("UI1179"));
        }
        else
        {
            this.m_txtLength.text = this.m_input.text.Length + "/30";
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.ShowConmonFrame(false);
        this.m_commonFrameMini = Any.CHILD<CommonFrameMini>(base.transform, "obj_board/obj_common_frame_mini");
        this.m_txtReceiver = Any.CHILD<Text>(base.transform, "obj_board/txt_receivetarget");
        this.m_input = Any.CHILD<InputField>(base.transform, "obj_board/input_mail");
        this.m_txtLength = Any.CHILD<Text>(base.transform, "obj_board/txt_length");
        this.m_btnSend = Any.CHILD<Button>(base.transform, "obj_board/btn_send/obj_comon_btn");
        this.m_txtBtnSend = Any.CHILD<Text>(base.transform, "obj_board/btn_send/obj_comon_btn/txt_btn");
        this.m_txtReceiverTag = Any.CHILD<Text>(base.transform, "obj_board/txt_receivetitle");

        this.m_btnSend.onClick.AddListener(delegate { OnClickBtnSend(); });

        // Unless m_eType was set before Awake, it holds eNormal (the enum's first member) here, so
        // the mail labels are used until SetPageData changes them.
        string description = string.Empty, gateName = string.Empty;
        if(this.m_eType == EPageType.eNormal || this.m_eType == EPageType.eGuildPost)
        {
            description = STR.Get("UI0333");
            gateName = STR.Get("UI0333");
        }
        else
        {
            description = STR.Get("UI21708");
            gateName = STR.Get("UI21708");
        }
        this.m_txtBtnSend.text = description;
        this.m_commonFrameMini.SetFrameTitle(gateName, this);
    }

    private void OnClickBtnSend()
    {
        string cmd = string.Empty;
        if (this.m_eType == EPageType.eNormal || this.m_eType == EPageType.eGuildPost)
        {
            cmd = "post_send";
        }
        else
        {
            cmd = "private_chat";
        }

        // close_page is issued after every press, even when the command only showed an input
        // warning.
        ExcuteCommand(cmd);
        ExcuteCommand("close_page");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    private void OnEnable()
    {
        // Unlike the mail list page, enabling sends no request; it only registers this instance.
        obj = this;
    }

    public enum EPageType
    {
        eNormal,
        eGuildPost,
        ePrivateChat
    }
}
