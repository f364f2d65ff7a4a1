/*
 * Shows an action popup for one friend, with buttons to view details, chat, send a PK invite or
 * delete. SetInfo stores the friend and shows the name, and each button handler reads the stored
 * friend's account id. Deleting asks for confirmation first; the delete request is sent only from
 * the message box's first button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using FenviDex;

public class PageFriendLook : PageTiny
{
    public static PageFriendLook obj;

    private Text m_txtTitleName;
    private Button m_btnClose;
    private Button m_btnLook;
    private Button m_btnChat;
    private Button m_btnPK;
    private Button m_btnDelete;
    /// <summary>
    /// Starts as an empty info until SetInfo replaces it.
    /// </summary>
    LJFriendInfo infoFriend = new LJFriendInfo();

    public void SetInfo(LJFriendInfo info)
    {
        infoFriend = info;
        m_txtTitleName.text = info.CharName;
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
        m_btnPK = Smart.CHILD<Button>("btn_pk");
        m_btnDelete = Smart.CHILD<Button>("btn_delete");

        Smart.OUT();

        m_btnClose.onClick.AddListener(delegate() { OnClickBtnClose(); });

        m_btnLook.onClick.AddListener(delegate() { OnClickBtnDetail(); });
        m_btnChat.onClick.AddListener(delegate() { OnClickBtnChat(); });
        m_btnPK.onClick.AddListener(delegate() { OnClickBtnPK(); });
        m_btnDelete.onClick.AddListener(delegate() { OnClickBtnDelete(); });
    }

    /// <summary>
    /// Only sends the detail request; showing the result is left to the server reply.
    /// </summary>
    void OnClickBtnDetail()
    {
        JNetClient.Obj.GetFriendDetail_C2S(infoFriend.AccountId);
    }

    void OnClickBtnChat()
    {

        // The chat tab is set to private before the input is filled with the friend's id and name.
        PageMgr.RemoveTop();
        PageChat chat = PageMgr.Add("PopupChat") as PageChat;
        Info.curChatTab = Info.ChatTabType.Private;
        chat.SetInputText(infoFriend.AccountId, infoFriend.CharName);

    }

    void OnClickBtnPK()
    {
        // The invited account id is stored in Info before the invite request is sent.
        Info.PKInviteAccountUID = infoFriend.AccountId;
        JDRChatClient.single.PKInvite_REQ(infoFriend.AccountId,2); 

    }

    void OnClickBtnDelete()
    {
        PageMsgBox msgbox = PageMgr.AddMsgBox();
        msgbox.SetTitle(STR.Get("UI1138"));
        msgbox.SetText(STR.Get("UI21694", infoFriend.CharName));
        // The second button gets a null callback, so it makes no request.
        msgbox.SetBtnEvent("UI0004", delegate(GameObject go) { JNetClient.Obj.DeleteFriend_C2S(infoFriend.AccountId); }, "UI0005", null);
    }

    void OnClickBtnClose()
    {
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

    void OnEnable()
    {
        obj = this;
    }
}
