/*
 * Edits the guild notice. SetNotice fills the input and remembers the starting text, and
 * UpdateLength shows the character count against a 30-character limit. The change button runs
 * "change_notice". That command rejects text over 30 characters. It sends GuildNotice_REQ only
 * when the text differs from the original and is not empty after banned words are replaced, and
 * then closes the page. newNotice exposes the filtered text that was sent.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using ContainerSys;

public class PageGuildNoticeChange : PageTiny
{
	public static PageGuildNoticeChange obj;

	private InputField m_input;
	private string m_strNoticeOrigin;
	private string m_strNoticeTo;
	private Text m_txtLength;

	private Button m_btnNoticeChange;
	private Text m_txtBtnNoticeChange;
	private CommonFrameMini m_commonFrameMini;

	public string newNotice
	{
		get
		{
			return m_strNoticeTo;
		}
	}

	override public void ExcuteCommand(string cmd)
	{
		switch(cmd)
		{
			case "change_notice":
				// Over 30 characters, a message box opens and the page stays open.
				if(m_input.text.Length > 30)
				{
					PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
					pageMsgBox.SetConfirm(STR.Get("UI0258"), null);
					return;
				}
				else if(m_input.text != m_strNoticeOrigin)
				{
					m_strNoticeTo = m_input.text;
					// Filters banned words in place through ref; the filtered text is what gets
					// sent.
					STR.ReplaceBanChat(ref m_strNoticeTo);
					if (string.IsNullOrEmpty(m_strNoticeTo))
					{
						PageMgr.AddSystemMessage(STR.Get("UI25361"));
						return;
					}
					FenviDex.JNetClient.Obj.GuildNotice_REQ(m_strNoticeTo);
				}

				// Unchanged text sends nothing but still closes the page, because the command is
				// rewritten to close_page.
				cmd = "close_page";
			break;
		}

		base.ExcuteCommand (cmd);
	}

	public void SetNotice(string strNotice)
	{
		// Text that IsBanNick flags is not loaded; the input and the original keep their previous
		// values.
		if (STR.IsBanNick(strNotice))
		{
			PageMgr.AddSystemMessage(STR.Get("UI1179"));
			return;
		}
		m_input.text = strNotice;
		m_strNoticeOrigin = strNotice;
		UpdateLength();
	}

	public void UpdateLength()
	{
		if(m_input == null)
		{
			return;
		}

		if (STR.IsBanNick(m_input.text))
		{
			PageMgr.AddSystemMessage(STR.Get("UI1179"));
			return;
		}

		// When the text is flagged or over 30 characters, the counter keeps its last value.
		if(m_input.text.Length > 30)
		{
			PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
			pageMsgBox.SetConfirm("MAX LENGTH", null);
			return;
		}

		m_txtLength.text = m_input.text.Length.ToString() + "/30";
	}

	protected override void Awake()
	{
		base.Awake();

		ShowConmonFrame(false);

		m_commonFrameMini = Any.CHILD<CommonFrameMini>(transform,"obj_board/obj_common_frame_mini");

		m_input = Any.CHILD<InputField>(transform,"obj_board/input_notice");
		m_txtLength = Any.CHILD<Text>(transform,"obj_board/txt_length");
		m_btnNoticeChange = Any.CHILD<Button>(transform,"obj_board/btn_noticechange/obj_comon_btn");
		m_txtBtnNoticeChange = Any.CHILD<Text>(transform,"obj_board/btn_noticechange/obj_comon_btn/txt_btn");

		m_commonFrameMini.SetFrameTitle(STR.Get("UI0257"), this, true);
		m_txtBtnNoticeChange.text = STR.Get("UI0245");

		m_btnNoticeChange.onClick.AddListener(() =>
		{
			this.OnClickBtnNoticeChange();
		});
	}

	void OnClickBtnNoticeChange()
	{
		this.ExcuteCommand("change_notice");
	}
		
	override protected void OnDestroy()
	{
		base.OnDestroy();

		if(obj == this)
			obj = null;
	}

	void OnEnable()
	{
		obj = this;
	}
}
