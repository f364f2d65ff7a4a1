using UnityEngine;
using UnityEngine.UI;
using FenviDex;

/// <summary>
/// Action menu for the sender of a chat line (opened by clicking his name in the chat): his nick
/// as title, and buttons to look at his details, whisper to him, or send him a friend request.
/// The details answer (GetFriendDetail) closes this menu and opens PopupFriendDetail.
/// </summary>
public class PageUserLook : PageTiny
{
    public static PageUserLook obj;

    private Text m_txtTitleName;
    private Button m_btnClose;
    private Button m_btnLook;
    private Button m_btnChat;
    private Button m_btnFriend;
    private Info.ChatContent chatInfo;

    /// <summary>
    /// Keeps the chat line; every button uses its sender's account id and nick.
    /// </summary>
    public void SetInfo(Info.ChatContent info)
    {
        chatInfo = info;
        m_txtTitleName.text = info.nick;
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        Smart.BeginSearch(this);
        Smart.IN("board");

        m_txtTitleName = Smart.CHILD<Text>("Title/txt_titlename");
        m_btnClose = Smart.CHILD<Button>("Title/btn_close");
        m_btnLook = Smart.CHILD<Button>("btn_look");
        m_btnChat = Smart.CHILD<Button>("btn_chat");
        m_btnFriend = Smart.CHILD<Button>("btn_friend");

        Smart.OUT();

        m_btnClose.onClick.AddListener(delegate() { ExcuteCommand("close_page"); });
        m_btnLook.onClick.AddListener(delegate() { JNetClient.Obj.GetFriendDetail_C2S(chatInfo.accountid); });
        m_btnChat.onClick.AddListener(delegate() { OnClickBtnChat(); });
        m_btnFriend.onClick.AddListener(delegate() { JNetClient.Obj.SendFriendRequest_C2S(chatInfo.accountid); });
    }

    void OnClickBtnChat()
    {
        // The menu closes first; the chat page switches to the private tab with the sender as
        // recipient.
        PageMgr.RemoveTop();
        if (PageChat.obj != null)
        {
            PageChat.obj.ChangeTab(Info.ChatTabType.Private);
            PageChat.obj.SetInputText(chatInfo);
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

    void OnEnable()
    {
        obj = this;
    }
}
