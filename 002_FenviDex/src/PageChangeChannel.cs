/*
 * Popup for switching the chat channel. Typed text is checked when editing ends and is clamped
 * into 1 to sMaxChatCannel; bad input falls back to the current channel. The change button rejects
 * the current channel or one out of range with a system message. Otherwise it shows the waiting
 * page if none exists and sends the change request to the chat client.
 */
using System;


using UnityEngine;
using UnityEngine.UI;

using UtilSys;
using ContainerSys;

public class PageChangeChannel : PageTiny 
{
	public static PageChangeChannel obj;

	InputField inputField;
	Text textDesc;
	/// <summary>
	/// -1 until Awake seeds it with the current channel.
	/// </summary>
	short sChannel = -1;

	Text txt_titleName;
	Button btn_close;
	Button btn_changeChannel;
	Text txt_btnChangeChange;

	public void ChangeChannel()
	{
		if (Info.sCurChatCannel == sChannel) {
			PageMgr.AddSystemMessage("UI0721");
			return;
		}
		if (sChannel < 1 || sChannel > Info.sMaxChatCannel) {
			PageMgr.AddSystemMessage("eFRET_CHAT_CHANNEL_NOT_EXIST");
			return;
		}
        // Prevents opening a second waiting page.
        if( null == PageWaiting.obj)
            PageMgr.OperateWattingPage(true);
		FenviDex.JDRChatClient.single.ChatChannelChange_REQ (sChannel);
	}

	public void InputChannel( string text)
	{
		int nValue;
		// Empty, multi-line, leading-space or non-numeric text resets to the current channel; e.g.
		// "12" with a maximum of 10 becomes 10.
		if (text.Length == 0 || text.Contains("\n") || text.IndexOf(" ") == 0 || !int.TryParse(text, out nValue))
		{
			sChannel = Info.sCurChatCannel;
			inputField.text = sChannel.ToString ();
		}
		else
		{
			sChannel = (short)Mathf.Clamp(nValue, 1, Info.sMaxChatCannel);
			inputField.text = sChannel.ToString ();
		}
	}


	protected override void Awake ()
	{
		base.Awake ();
		ShowConmonFrame (false);
		
		Smart.BeginSearch (this);

		inputField = Smart.CHILD<InputField> ("obj_board/Input");
		inputField.onEndEdit.AddListener ((string Text) => 
		{
			InputChannel(Text);
		});

		textDesc = Smart.CHILD<Text> ("obj_board/txt_desc");

		txt_titleName = Smart.CHILD<Text> ("obj_board/obj_common_page_small_4_frame/txt_titlename");
        btn_close = Smart.CHILD<Button>("obj_board/obj_common_page_small_4_frame/btn_close");
		btn_changeChannel = Smart.CHILD<Button> ("obj_board/btn_changeChannel");
        txt_btnChangeChange = Smart.CHILD<Text>("obj_board/btn_changeChannel/text_change");
	
		txt_titleName.text = STR.Get ("UI0553");

		textDesc.text = STR.Get ("UI0555", Info.sMaxChatCannel.ToString ());
		
		txt_btnChangeChange.text = STR.Get ("UI0553");
        btn_close.onClick.AddListener(() =>
        {
            OnClickBtnClose();
        });
		btn_changeChannel.onClick.AddListener (()=> 
        {
			ChangeChannel();
		});

		sChannel = Info.sCurChatCannel;
		inputField.text = sChannel.ToString ();
	}
    private void OnClickBtnClose()
    {
        ExcuteCommand("close_page");
    }

	protected override void OnDestroy() 
	{
		base.OnDestroy ();
		if (obj == this) {
			obj = null;
		}
	}
	
	void OnEnable() 
	{
		obj = this;
	}
}
