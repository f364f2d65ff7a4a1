/*
 * Fills one chat list element from an Info.ChatContent. SetInfo shows the "Other" child, caches
 * its parts with _init, then lays the bubble out for an own message (from Echo) or another
 * sender's, picks the face icon and name, shows a voice bar or text, and sets the channel label
 * for the current tab. In Guild and Team tabs a '|' in the text carries a parameter that makes the
 * bubble clickable and routes to OnClickEvent. The team and PK invitation setters call SetInfo
 * first, then show accept and refuse buttons whose handlers update Info, send network requests and
 * refresh PageChat. Elements are reused, so each setter clears old listeners and restores
 * other-player sprites before adding new ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using JClass;
using FastBuf;

public class ChatElt : MonoBehaviour {

	#region instance
	private CanvasGroup canvasGroup;
	private Transform trFace;
	private RectTransform trBalloon;
	private Image imgFace;
	private Button m_btnFace;
	private Text textName;
	private Text textChannelName;
	private RectTransform rtBoxBg;
	private Image imgBoxbg;
	private TextFit textChat;
	private Button m_btnAcceptInvitation;
	private Button m_btnRefuseInvitation;
	
	//Voice
	private Transform trVoice;
	private Image imgVoiceBg;
	private Text textVoiceTime;
	
	/// <summary>
	/// Holds a single entry, the FaceBack image, filled in _init and tinted with the sender's
	/// color.
	/// </summary>
	private Image[] imgBackCol = new Image[1];
	// The prefab's bubble sprites, which are another player's; a reused element gets them back.
	private Sprite sprBoxBgOther;
	private Sprite sprVoiceBgOther;
	private Info.ChatContent chatInfo;
	
	/// <summary>
	/// Height of the text background, used to stack elements; 0 before SetInfo has run _init.
	/// </summary>
	public float GetHeight()
	{
		if (rtBoxBg == null)
			return 0;
		
		return rtBoxBg.rect.height;
	}
	
	public void SetInfo(Info.ChatContent chat, Info.ChatTabType chatType = Info.ChatTabType.Normal)
	{
		GameObject objOther = null;
		
		chatInfo = chat;
		Transform trOther = base.transform.FindChild("Other");
		if(trOther != null)
		{
			objOther = trOther.gameObject;
		}
		
		// Echo marks a message this account sent, which is laid out mirrored on the right.
		bool isAccoutMe = chat.from == Info.ChatFrom.Echo;
		
		objOther.SetActive(true);
		// Children are looked up again on every SetInfo, because the cached references come from
		// the "Other" object.
		_init(objOther);
		
		//방향세팅
		if (isAccoutMe)
		{
			objOther.transform.localPosition = new Vector3(100, 0, 0);
			textChannelName.transform.localPosition = new Vector3(-75f, 22.9f, 0);
			textName.transform.localPosition = new Vector3(-185, 22.9f, 0);
			textName.alignment = TextAnchor.MiddleRight;
		}
		else
		{	
			objOther.transform.localPosition = new Vector3(-180, 0, 0);
			textChannelName.transform.localPosition = new Vector3(75f, 22.9f, 0);
			textName.transform.localPosition = new Vector3(185, 22.9f, 0);
			textName.alignment = TextAnchor.MiddleLeft;
		}

		//팀할시 받은 초대장 수락/거절 버튼 숨기기
		if (null != m_btnAcceptInvitation)
		{
			m_btnAcceptInvitation.gameObject.SetActive(false);
		}
		if (null != m_btnRefuseInvitation)
		{
			m_btnRefuseInvitation.gameObject.SetActive(false);
		}
		
		//컬러 셋팅
		Color col = Info.GetChatColor(chat.from);
		for (int i = 0; i < imgBackCol.Length; i++)
		{
			imgBackCol[i].color = col;
		}
		
		//이미지 셋팅
		string icon = string.Empty;
		if (chat.from == Info.ChatFrom.System || chat.from == Info.ChatFrom.SystemError)
		{
			icon = "Darenian_R";
		}
		else
		{
			// When no unit or monster config matches chat.id, icon stays empty, so the face keeps
			// its previous sprite and click listener.
			Unit_config unitOrMonsterInfo = ConfigMgrHelper.GetUnitOrMonsterInfo(chat.id);
			if (unitOrMonsterInfo != null)
			{
				icon = unitOrMonsterInfo.Icon + "_r";
				// Old listeners are removed first, so a reused element runs OnClickUnit once per click.
				m_btnFace.onClick.RemoveAllListeners();
				m_btnFace.onClick.AddListener(delegate
				{
					OnClickUnit();
				});
			}
		}
		if(!string.IsNullOrEmpty(icon))
		{
			ContainerSys.TexContainer.single.SetSprite(icon, imgFace);
		}

		// System messages show no name, Darenian messages show a localized label, and all others
		// show the sender's nickname.
		string text = string.Empty;
		if (chat.from == Info.ChatFrom.System)
		{
			text = chat.text;
			textName.text = string.Empty;
		}
		else 
		if (chat.from == Info.ChatFrom.Darenian)
		{
			text = chat.text;
			textName.text = STR.Get("UI21723");
		}
		else
		{
			textName.text = chat.nick;
			text += chat.text;
			if (Info.curChatTab == Info.ChatTabType.Private)
			{
				// In the private tab every occurrence of this account's nickname in the text is
				// replaced by a localized word.
				text = text.Replace(Info.jAccountInfo.m_strNick, STR.Get("UI21753"));
			}
		}

		//Voice
		if (chat.isVoice)
		{
			imgBoxbg.gameObject.SetActive(false);
			
			//Voice Panel on
			Button btn = trVoice.gameObject.GetComponent<Button>();
			if (btn == null)
			{
				btn = trVoice.gameObject.AddComponent<Button>();
			}
			// The voice panel's Button is added on first use and its listener is replaced, so a
			// click plays only this message's clip.
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(()=>{
				GameSDK.obj.PlayVoice(chat.VoicePath);
			});
			
			float time = chat.voiceLength;
			
			trVoice.gameObject.SetActive(true);
			textVoiceTime.text = Mathf.CeilToInt(time) + "S";

			// The bar fills relative to 35 seconds: a 7 s clip gives 0.2, so a 200-wide track
			// yields a 40-wide bar, and the label shows CeilToInt of the length, so 6.2 s reads
			// "7S".
			float voiceProgress = (time / 35f);
			RectTransform rtProg = trVoice.FindChild("progress/bar").GetComponent<RectTransform>();
			float width = ((RectTransform)rtProg.parent).rect.width * voiceProgress;
			rtProg.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			
			textChat.SetText(string.Empty);
			
			if (isAccoutMe)
			{
				trVoice.localPosition = new Vector3(-300, 0, 0);
				imgVoiceBg.GetComponent<UUISpriteSelector>().SetSpriteName("Static_Chat_Voice_Bg_Myself");
				RectTransform rt = (RectTransform)imgVoiceBg.transform;
				rt.localRotation = new Quaternion(0.0f, 0.0f, 180, 0.0f);
				rt.localPosition = new Vector3(320, -47.0f, 0.0f);
			}
			else
			{
				imgVoiceBg.sprite = sprVoiceBgOther;
				imgVoiceBg.transform.localRotation = Quaternion.identity;
			}
		}
		else
		{
			imgBoxbg.gameObject.SetActive(true);
			trVoice.gameObject.SetActive(false);
			// 클릭하며 파티장인용 추가
			if (chatType == Info.ChatTabType.Guild || chatType == Info.ChatTabType.Team)
			{
				// The text has the form "message|param": only the part before '|' is shown, and
				// the part after is captured for OnClickEvent.
				string[] datas = text.Split('|');
				text = datas[0];
				if (datas.Length > 1)
				{
					Button btn = imgBoxbg.gameObject.GetComponent<Button>();
					if (btn == null)
					{
						btn = imgBoxbg.gameObject.AddComponent<Button>();
					}
					btn.onClick.RemoveAllListeners();
					btn.onClick.AddListener(()=>{
						OnClickEvent(chatType, datas[1]);
					});
				}
			}
			
			textChat.SetText(text);
		}
		
		//방향세팅
		if (isAccoutMe)
		{
			// An own bubble is placed from its width so its right edge stays put; a 300-wide
			// background gives x = 15 - 300 + 6.85 = -278.15.
			trBalloon.localPosition = new Vector3(15f-rtBoxBg.rect.width + 6.85f, 25f, 0f);
			imgBoxbg.GetComponent<UUISpriteSelector>().SetSpriteName("Static_Chat_Text_Bg_MySelf");
		}
		else
		{
			trBalloon.anchoredPosition = new Vector3(105.30f, -32.8f, 0f);
			// The other-player sprite saved in _init is put back, because this element may have
			// shown an own message before.
			imgBoxbg.sprite = sprBoxBgOther;
		}

		// 채널이름
		string strChannelName = string.Empty;
		// The label follows the global Info.curChatTab, not the chatType argument; a tab not
		// listed leaves it empty.
		switch (Info.curChatTab)
		{
			case Info.ChatTabType.System:
				strChannelName = "<color='#BD0202'>[" + STR.Get("UI25346") + "]</color>";
				break;
			case Info.ChatTabType.Normal:
				strChannelName = "<color='#AC1EF5'>[" + STR.Get("UI21550") + "]</color>";
				break;
			case Info.ChatTabType.Guild:
				strChannelName = "<color='#3490EE'>[" + STR.Get("UI0014") + "]</color>";
				break;
			case Info.ChatTabType.Team:
				strChannelName = "<color='#3CFF00'>[" + STR.Get("UI25347") + "]</color>";
				break;
			case Info.ChatTabType.Private:
				strChannelName = "<color='#FFF555'>[" + STR.Get("UI21708") + "]</color>";
				break;
		}
		textChannelName.text = strChannelName;
	}
	public void SetTeamInvitationContent(Info.TeamInviteContent invitation)
	{		
		// The invitation is filled in through the normal chat path first, since SetInfo hides both
		// invitation buttons.
		Info.ChatContent chat = invitation;
		SetInfo(chat);
		
		if (null != m_btnAcceptInvitation)
		{
			m_btnAcceptInvitation.gameObject.SetActive(true);
			m_btnAcceptInvitation.onClick.RemoveAllListeners();
			m_btnAcceptInvitation.onClick.AddListener(delegate {
				// The listener captures room id and dungeon id, and accept and refuse both call
				// the same handler with a different flag.
				OnClickAcceptTeamInvite(invitation.nRoomUID, invitation.sDunID, true);
			});
		}
		if (null != m_btnRefuseInvitation)
		{
			m_btnRefuseInvitation.gameObject.SetActive(true);
			m_btnRefuseInvitation.onClick.RemoveAllListeners();
			m_btnRefuseInvitation.onClick.AddListener(delegate {
				OnClickAcceptTeamInvite(invitation.nRoomUID, invitation.sDunID, false);
			});
		}
	}
	protected void OnClickAcceptTeamInvite(string nRoomUID, short sDunID, bool bAccepted)
	{
		// The invitation is removed before any check, so it leaves the list even when entry is
		// refused below.
		Info.RemoveTeamInvitation(nRoomUID, sDunID);
		
		if (!Info.FuncOpenLvReached(LJFunType.UnLockAdA))
		{
			if (null != PageChat.obj)
			{
				PageChat.obj.RefreshChatBox();
			}
			return;
		}
		
		// Entry needs at least one star on the dungeon in StaticConfig.WantedOpenFb; otherwise a
		// message names it as chapter-order, such as "3-5".
		if (Info.GetDunStar((short)Info.StaticConfig.WantedOpenFb) <= 0)
        {
			Dungeon_config c = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.StaticConfig.WantedOpenFb);
			if (c != null)
			{
				PageMgr.AddSystemMessage(STR.Get("UI24052", (c.ChapterID.ToString() + "-"+ c.OrderInChapter.ToString())));
			}
			if (null != PageChat.obj)
			{
				PageChat.obj.RefreshChatBox();
			}
			return;
		}
		
		if (bAccepted == true)
		{
            // The callback string carries room and dungeon, and is handed either to a scene-load
            // callback or straight to FinishEnterRoom.
            string strCallback = "finish_enter_room," + nRoomUID + "," + sDunID;
			PageMgr.RemoveTop(this);
			if (null == PageAdA_Entrance.obj)
			{
				if (null == PageGate.obj)
				{
					// When neither the entrance page nor the gate page is open, the gate scene is
					// loaded and the callback runs after that load.
					PageMgr.LoadScene(PageMgr.GateScene, string.Empty);
					CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, strCallback, 0f);
				}
				else
				{
					PageAdA_Entrance.FinishEnterRoom(strCallback);
				}
			}
			else if (PageMgr.focused.name != "PageAdA_Entrance")
			{
				PageMgr.RemoveTop(true);
			}
		}
		else
		{
			// Refusing a team invitation sends nothing to the server; only the chat box is
			// refreshed.
			if (null != PageChat.obj)
			{
				PageChat.obj.RefreshChatBox();
			}
		}
	}
	
	public void SetPKInvitationContent(Info.PKInviteContent invitation)
	{		
		Info.ChatContent chat = invitation;
		SetInfo(chat);
		
		if (null != m_btnAcceptInvitation)
		{
			m_btnAcceptInvitation.gameObject.SetActive(true);
			m_btnAcceptInvitation.onClick.RemoveAllListeners();
			m_btnAcceptInvitation.onClick.AddListener(delegate {
				OnClickAcceptPKInvite(invitation, true);
			});
		}
		if (null != m_btnRefuseInvitation)
		{
			m_btnRefuseInvitation.gameObject.SetActive(true);
			m_btnRefuseInvitation.onClick.RemoveAllListeners();
			m_btnRefuseInvitation.onClick.AddListener(delegate {
				OnClickAcceptPKInvite(invitation, false);
			});
		}
	}
	protected void OnClickAcceptPKInvite(Info.PKInviteContent invitation, bool bAccepted)
	{
		if (true == bAccepted)
		{
			// When bInvalid is false, invalid PK invitations are cleared and a message is shown;
			// only when it is true is a confirm request sent for the inviter.
			if (false == invitation.bInvalid)
			{
				Info.RemoveInvalidPKInvitation();
				PageMgr.AddSystemMessage(STR.Get("UI21738", STR.Get("UI21732")));
			}
			else
			{
				Info.RemovePKInvitation(invitation.nAccountUID);
				FenviDex.JDRChatClient.single.PKInviteConfirm_REQ(invitation.nAccountUID);
			}
		}
		else
		{
			Info.RemovePKInvitation(invitation.nAccountUID);
			FenviDex.JDRChatClient.single.PKInviteRefuse_NOT(invitation.nAccountUID);
		}
		// The chat box is refreshed on both paths, so the handled invitation disappears from view.
		if (null != PageChat.obj)
		{
			PageChat.obj.RefreshChatBox();
		}
	}
	
	//유저 클릭
	private void OnClickUnit()
	{
		// Messages with account id -1 or from this account open nothing.
		if (chatInfo.accountid == -1 ||
			chatInfo.accountid == Info.jAccountInfo.m_nAccountUID)
			return;
		if (Info.curChatTab == Info.ChatTabType.Private)
		{
			if (chatInfo.accountid == Info.jAccountInfo.m_nAccountUID)
			{
				PageChat.obj.ClearInputText();
			}
			else
			{
				PageChat.obj.SetInputText(chatInfo);
			}
		}
		else
		{
			// Outside the private tab a click opens the user-look popup for the sender.
			PageUserLook page = (PageUserLook)PageMgr.Add("PopupUserLook");
			page.SetInfo(chatInfo);
		}
	}
	
	private void OnClickEvent(Info.ChatTabType type, string strParam)
	{
		if (type == Info.ChatTabType.Guild)
		{
			// For guild messages the parameter is a task team id; long.Parse throws when it is not
			// a number.
			long teamId = long.Parse(strParam);
			string message = string.Empty;
			bool bState = false;
			if (Info.myGuild == null) {
				message = STR.Get("UI25429");
				bState = false;
			} else {
				if (Info.myGuild.PostRewardMemberInfos != null) {
					LJGuildTaskMemberInfo mine = Info.myGuild.GetMyTaskMemeberInfo();
					// A join request goes out only when this account has no task member entry, or
					// the guild has no member list; any entry instead shows a message, one text
					// for the captain of the same team and another in all other cases.
					if (mine != null) {
						if (mine.TeamId == teamId) {
							if (mine.IsCaptain) {
								message = STR.Get("UI25430");
								bState = false;
							}else {
								message = STR.Get("UI25431");
								bState = false;
							}
						} else {
							message = STR.Get("UI25431");
							bState = false;
						}
					} else {
						bState = true;
					}
				} else {
					bState = true;
				}
			}
			
			// true이면 패킷전송
			if (bState) {
				FenviDex.JNetClient.Obj.GuildTaskJoinTeam_C2S(teamId);
			} else {
				PageMgr.AddSystemMessage(message);
			}
		}
		else if (type == Info.ChatTabType.Team)
		{
			//strParam 파싱
			string[] datas = strParam.Split(',');
			if (datas.Length > 1) {
				long sAccountId = long.Parse(datas[0]);
				int idx = int.Parse(datas[1]);
				string message = string.Empty;
				bool bState = false;
				if ((Info.mySelfTroopInfo != null) && (Info.mySelfTroopInfo.list.Count > 0)) {
					TroopMemberInfo info = null;
					// A join request goes out when there is no troop or this account is not in its
					// list; being in the list shows a message, chosen by captain state.
					foreach (TroopMemberInfo troopInfo in Info.mySelfTroopInfo.list) {
						if (troopInfo.AccountId == Info.jAccountInfo.m_nAccountUID) {
							info = troopInfo;
							break;
						}
					}
					if (info != null) {
						if (info.IsCaption) {
							message = STR.Get("UI25430");
							bState = false;
						} else {
							message = STR.Get("UI25431");
							bState = false;
						}
					} else {
						bState = true;
						
						GameDebug.LogWarning("Local TroopMemberInfo is Error!");
					}
				} else {
					bState = true;
				}
				
				// true이면 패킷전송
				if (bState) {
					FenviDex.JNetClient.Obj.ApplyJoinTroop_C2S(sAccountId, idx);
				} else {
					PageMgr.AddSystemMessage(message);
				}
			} else {
				GameDebug.LogError("Team chat is error!");
			}
		}
	}

	//객체 셋팅
	private void _init(GameObject obj)
	{
		if (obj == null) return;
		
		Smart.BeginSearch(obj);

		canvasGroup = obj.GetComponent<CanvasGroup>();
		trFace = Smart.CHILD<Transform>("FaceBack");
		imgFace = Smart.CHILD<Image>("FaceBack/Face");
		m_btnFace = Smart.CHILD<Button>("FaceBack/Face");
		textName = Smart.CHILD<Text>("FaceBack/Name");
		textChannelName = Smart.CHILD<Text>("FaceBack/channel");
		trBalloon = Smart.CHILD<RectTransform>("Balloon");
		textChat = Smart.CHILD<TextFit>("Balloon/Desc");
		rtBoxBg = Smart.CHILD<RectTransform>("Balloon/img_boxbg");
		imgBoxbg =Smart.CHILD<Image>("Balloon/img_boxbg");
		
		//Voice
		trVoice = Smart.CHILD<RectTransform>("Balloon/voice");
		imgVoiceBg = Smart.CHILD<Image>("Balloon/voice/bg");
		textVoiceTime = Smart.CHILD<Text>("Balloon/voice/time");
		// Saved only on the first _init, before any own-message sprite swap, so these stay the
		// other-player sprites for later reuse.
		if (sprBoxBgOther == null)
		{
			sprBoxBgOther = imgBoxbg.sprite;
			sprVoiceBgOther = imgVoiceBg.sprite;
		}
		//팀할시 초대장 수락/거절 버튼 받은 경우만 보여주고 클릭처리 해야함
		m_btnAcceptInvitation = Smart.CHILD<Button>("Balloon/obj_btn_accept/obj_common_mid_btn");
		m_btnRefuseInvitation = Smart.CHILD<Button>("Balloon/obj_btn_refuse/obj_common_mid_btn");
		
		imgBackCol[0] = Smart.CHILD<Image>("FaceBack");
	}

	void OnDisable()
	{
		if (null != canvasGroup)
		{
			// Opacity is reset so a re-enabled element always starts fully visible.
			canvasGroup.alpha = 1.0f;
		}
	}
	#endregion
}
