/*
 * Shows a recommended guild and lets the player join it. SetInfo fills the recommendation element
 * and the notice text, stores the guild UID, and shows either the direct-join button or the
 * join-request button, depending on the guild's auto-join setting. Both buttons lead to the same
 * GuildJoinReq_REQ call in ExcuteCommand. Every command, close_page included, then goes to the
 * base handler.
 */
using FastBuf;
using JClass;
using FenviDex;
using UnityEngine;
using UnityEngine.UI;
using ContainerSys;

public class PageGuildJoin : PageTiny
{
	public static PageGuildJoin obj;

	private GuildRecommendElt m_recommendElt;

	/// <summary>
	/// Stays -1 until SetInfo stores the shown guild's UID; the join request sends whatever value
	/// is stored here.
	/// </summary>
	private int m_nGuildUID = -1;
	private Transform m_trBtnGuildJoin;
	private Transform m_trBtnGuildJoinReq;
	private Text m_txtNotify;

	// 버튼
	private Text m_txtTitleName;
	private Button m_btnClose;
	private Button m_btnGuildJoin;
	private Button m_btnGuildJoinReq;
	private Text m_txtBtnGuildJoin;
	private Text m_txtBtnGuildJoinReq;

	override public void ExcuteCommand(string cmd)
	{
		switch(cmd)
		{
		case "guild_join":
		case "guild_join_req":
			{
				// Both button commands send the same request, and the second argument is always
				// -1.
				JNetClient.Obj.GuildJoinReq_REQ(m_nGuildUID, -1);
			}
			break;
		}

		base.ExcuteCommand (cmd);
	}

	public void SetInfo(JGuildRecommendInfo infoRecom)
	{
		bool isAutoJoin = infoRecom.m_jSetting.m_bAllJoin;

		// Exactly one of the two buttons is visible: direct join when the guild accepts everyone,
		// a join request otherwise.
		m_trBtnGuildJoinReq.gameObject.SetActive(!isAutoJoin);
		m_trBtnGuildJoin.gameObject.SetActive(isAutoJoin);

		m_recommendElt.SetRecommendInfo(infoRecom);
		// A null or empty guild notice falls back to the UI0237 text.
		m_txtNotify.text = !string.IsNullOrEmpty(infoRecom.m_strGuildNotice) ? infoRecom.m_strGuildNotice : STR.Get("UI0237");

		m_nGuildUID = infoRecom.m_nGuildUID;
	}

	protected override void Awake()
	{
		base.Awake();

		ShowConmonFrame(false);

		Smart.BeginSearch(this);
		
		// Paths between IN and OUT are looked up under obj_board.
		Smart.IN("obj_board");
		m_txtTitleName = Smart.CHILD<Text>("obj_common_page_small_2_frame/txt_titlename");
		m_btnClose = Smart.CHILD<Button>("obj_common_page_small_2_frame/btn_close");
		m_btnGuildJoin = Smart.CHILD<Button>("btn_guildjoin/obj_comon_btn");
		m_btnGuildJoinReq = Smart.CHILD<Button>("btn_guildjoin_req/obj_comon_btn");
		m_txtBtnGuildJoin = Smart.CHILD<Text>("btn_guildjoin/obj_comon_btn/txt_btn");
		m_txtBtnGuildJoinReq = Smart.CHILD<Text>("btn_guildjoin_req/obj_comon_btn/txt_btn");

		m_trBtnGuildJoin = Smart.CHILD("btn_guildjoin/obj_comon_btn");
		m_trBtnGuildJoinReq = Smart.CHILD("btn_guildjoin_req/obj_comon_btn");
		m_recommendElt = Smart.CHILD<GuildRecommendElt>("obj_recommend_elt");
		m_txtNotify = Smart.CHILD<Text>("txt_notic");
		Smart.OUT();

		m_txtTitleName.text = STR.Get("UI0316");
		// The join button uses the same string key as the page title.
		m_txtBtnGuildJoin.text = STR.Get("UI0316");
		m_txtBtnGuildJoinReq.text = STR.Get("UI0230");

		m_btnClose.onClick.AddListener(() =>
			{
				this.OnClickBtnClose();
			});

		m_btnGuildJoin.onClick.AddListener(() =>
			{
				this.OnClickBtnGuildJoin();
			});

		m_btnGuildJoinReq.onClick.AddListener(() =>
			{
				this.OnClickBtnGuildJoinReq();
			});
	}

	void OnClickBtnGuildJoinReq()
	{
		ExcuteCommand("guild_join_req");
	}

	void OnClickBtnGuildJoin()
	{
		ExcuteCommand("guild_join");
	}

	void OnClickBtnClose()
	{
		ExcuteCommand("close_page");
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
