/*
 * Shows one guild member's profile. When a guild master views someone else, it also shows kick and
 * delegate-master buttons. SetInfo stores the member, fills the unit slot, name, last connection,
 * level and grade, toggles the buttons and resizes the frame. The buttons hand the member to
 * PageMgr. ExcuteCommand turns "guild_out" and "delegate_master" into confirmation message-box
 * commands. FinishGuildKick and FinishDelegateMaster remove the top page and send their request
 * with the stored member's account UID.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using JClass;
using ContainerSys;
using FenviDex;
using UtilSys;

public class PageGuildPersonInfo : PageTiny
{
	public static PageGuildPersonInfo obj;

	/// <summary>
	/// Set by SetInfo; the commands and the Finish methods read it, so SetInfo must run first.
	/// </summary>
	private JGuildUserInfo m_infoGuildUser;

	private GameObject m_objDelegateMasterBtn;
	private GameObject m_objGuildOutBtn;

	private RectTransform m_rtBoard;
	private RectTransform m_rtFrame;
	private DynamicSlot m_slot;
	private Transform m_trMaster;
	private Text m_txtGrade;
	private Text m_txtLastConnect;
	private Text m_txtLevel;
	private Text m_txtName;

	// 버튼
	private Button m_btnGuildOut;
	private Button m_btnDelegateMaster;
	private Text m_txtBtnGuildOut;
	private Text m_txtBtnDelegateMaster;

	private CommonFrameMini commonFrameMini;

	override public void ExcuteCommand(string cmd)
	{
		switch(cmd)
		{
		case "guild_out":
			// 길드에서 탈퇴
			if (m_infoGuildUser.m_nAccountUID == Info.jAccountInfo.m_nAccountUID)
			{
				PageMgr.AddSystemMessage("UI0348");
				return;
			}
			// The command is replaced by a message-box description and passed to the base handler,
			// which builds the yes/no dialog.
			cmd = "+MsgBox,Title:UI0000,Text:UI0349,BtnYes:UI0004/finish_guild_out,BtnNo:UI0005";
			break;
		case "delegate_master":
			// 길드 마스터 교체
			cmd = "+MsgBox,Title:UI0000,Text:UI1140,BtnYes:UI0004/finish_delegate_master,BtnNo:UI0005";
			break;
		}

		base.ExcuteCommand (cmd);
	}

	public void FinishDelegateMaster()
	{
		PageMgr.RemoveTop();

		JNetClient.Obj.GuildMasterDelegate_REQ(m_infoGuildUser.m_nAccountUID);
	}

	public void FinishGuildKick()
	{
		PageMgr.RemoveTop();

		JNetClient.Obj.GuildKick_REQ(m_infoGuildUser.m_nAccountUID);
	}

	public void SetInfo(JGuildUserInfo infoPerson)
	{
		m_infoGuildUser = infoPerson;

		m_slot.SetUnitIcon(infoPerson.m_sUnitID);
		m_slot.SetGradeStarEx((byte)infoPerson.HeroStarLvl, GradeStar.eSort.Left);
		m_slot.SetBtnEnable(false);
		m_txtName.text = infoPerson.m_strNick;
		m_txtLastConnect.text = Info.GetLastConnectStr(infoPerson.m_sLastConnectTime);
		m_txtLevel.text = STR.Get("UI0110") + ConfigMgrHelper.GetAccountLv(infoPerson.m_nAccountExp).ToString();

		string strGradeKey = string.Empty;
		bool boMark = false;
		// Grade 1 maps to UI0255 and grade 3 to UI21249; grade 2 and any other value map to
		// UI0256.
		switch (infoPerson.m_byGrade)
		{
		case 1:
			strGradeKey = "UI0255"; // 마스터
			boMark = true;
			break;
		case 2:
			strGradeKey = "UI0256";
			boMark = false;
			break;
		case 3:
			strGradeKey = "UI21249";
			boMark = true;
			break;
		default:
			strGradeKey = "UI0256";
			boMark = false;
			break;
		}

		m_txtGrade.text = STR.Get(strGradeKey);

		bool isMe = infoPerson.m_nAccountUID == Info.jAccountInfo.m_nAccountUID;
		// Buttons show only when the viewer is the guild master and the profile is someone else's.
		bool isOtherMember = Info.myGuild.isMaster && !isMe;
		m_objGuildOutBtn.gameObject.SetActive(isOtherMember);
		m_objDelegateMasterBtn.gameObject.SetActive(isOtherMember);

		// The frame is 255 tall without buttons and 325 with them, so the buttons fit inside it.
		float fFrameHeight = 255f;
		if (m_objGuildOutBtn.activeSelf || m_objDelegateMasterBtn.activeSelf)
		{
			fFrameHeight = 325f;
		}
		m_rtFrame.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fFrameHeight);
	}

	protected override void Awake()
	{
		base.Awake();

		ShowConmonFrame(false);

		Smart.BeginSearch(this);
		
		// Lookups nest first under obj_board and then under obj_personinfo; each OUT steps back
		// one level.
		m_rtBoard = Smart.IN("obj_board") as RectTransform;
		commonFrameMini = Smart.CHILD<CommonFrameMini>("obj_common_frame_mini");
		m_rtFrame = Smart.CHILD<RectTransform>("obj_common_frame_mini/img_back");
		m_btnGuildOut = Smart.CHILD<Button>("btn_guildout/obj_comon_btn");
		m_btnDelegateMaster = Smart.CHILD<Button>("btn_delegetemaster/obj_comon_btn");
		m_txtBtnGuildOut = Smart.CHILD<Text>("btn_guildout/obj_comon_btn/txt_btn");
		m_txtBtnDelegateMaster = Smart.CHILD<Text>("btn_delegetemaster/obj_comon_btn/txt_btn");
		m_objGuildOutBtn = Smart.CHILD("btn_guildout").gameObject; // 마스터 인경우만 표시한다.
		m_objDelegateMasterBtn = Smart.CHILD("btn_delegetemaster").gameObject; // 마스터 인경우만 표시한다.

		Smart.IN("obj_personinfo");
		m_slot = Smart.CHILD<DynamicSlot>("dynamic_slot");
		m_txtName = Smart.CHILD<Text>("txt_name");
		m_txtLastConnect = Smart.CHILD<Text>("txt_lastconnect");
		m_txtLevel = Smart.CHILD<Text>("txt_lv");
		m_txtGrade = Smart.CHILD<Text>("txt_grade");
		m_trMaster = Smart.CHILD("img_master");
		Smart.OUT();
		Smart.OUT();

		commonFrameMini.SetFrameTitle(STR.Get("UI0254"), this, true);
		m_txtBtnGuildOut.text = STR.Get("UI0346");
		m_txtBtnDelegateMaster.text = STR.Get("UI1139");

		m_btnGuildOut.onClick.AddListener(() =>
		{
			this.OnClickBtnGuildOut();
		});

		m_btnDelegateMaster.onClick.AddListener(() =>
		{
			this.OnClickBtnDelegateMaster();
		});
	}

	void OnClickBtnGuildOut()
	{

		// The button hands the member to PageMgr instead of running a command on this page.
		PageMgr.GuildKickOut(m_infoGuildUser);
	}

	void OnClickBtnDelegateMaster()
	{
		PageMgr.AppointChairman(m_infoGuildUser);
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
