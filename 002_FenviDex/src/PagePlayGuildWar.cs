/*
 * Drives the guild war battle screen's HUD: a tile minimap with ally, enemy, own-position and
 * camera markers, a red/blue score gauge, a kill history feed, a guild chat box, party unit slots,
 * skill buttons and a countdown timer. Awake looks up every widget through paired Smart.IN/OUT
 * scopes and builds the skill button dictionary, then Start sets skill icons and builds the chat
 * rows. InitInfo must run after the manager's map data exists, since it creates one tile per
 * walkable cell; later Refresh calls locate tiles through listMiniMap by position. Update keeps
 * the camera rectangle and timer in step every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using FenviDex;
using UtilSys;
using JClass;
using JDict;
using ContainerSys;
using Random = UnityEngine.Random;

/// <summary>
/// Page controller for the guild war HUD; the static obj field lets other code reach the live page.
/// </summary>
public class PagePlayGuildWar : PageMgr
{
	/// <summary>
	/// Set in OnEnable and cleared in OnDestroy only when it still points at this page.
	/// </summary>
	public static PagePlayGuildWar obj;

	// mini map
	public RectTransform rtParentUnitNick;

	public RectTransform rtParentUnitCount;

	public Image imgUnit;

	public RectTransform rtUnitPos;

	public RectTransform rtPing;

	public RectTransform rtSkillButtons;

	/// <summary>
	/// Three party slots, filled in Awake from children named Slot1 to Slot3.
	/// </summary>
	public DynamicSlot[] slotParty = new DynamicSlot[3];

	// chat info
	private InputField inputFieldChat;

	private ScrollRect scrollRectChat;

	private RectTransform rtScrollRectChat;

	// etc
	private float map_size_x;
	
	private float map_size_y;

	private GameObject objTile;

	private GameObject objSkillIcons;

	private GameObject objUnits;

	private RectTransform rtMiniMap;

	private RectTransform parentMiniMap;

	private RectTransform rtCameraRect;

	private RectTransform rtMyPos;

	/// <summary>
	/// Ally minimap markers keyed by unit uid, so a repeated refresh moves the existing marker
	/// instead of adding another.
	/// </summary>
	private Dictionary<long, RectTransform> dicMiniMapAlly = new Dictionary<long, RectTransform>();

	/// <summary>
	/// Enemy markers keyed by uid; each value is the marker component, and its gameObject is
	/// destroyed on removal.
	/// </summary>
	private Dictionary<long, GuildWarMiniMapEnemyPoint> dicMiniMapEnemy = new Dictionary<long, GuildWarMiniMapEnemyPoint>();

	/// <summary>
	/// Filled in Awake by pairing each found button with the Type enum value at the same index.
	/// </summary>
	private Dictionary<GuildWarSkillButton.Type, GuildWarSkillButton> dicSkillBtn = new Dictionary<GuildWarSkillButton.Type, GuildWarSkillButton>();

	private List<GameObject> listChatContent = new List<GameObject>();

	private List<WarHistory> listHistory = new List<WarHistory>();

	/// <summary>
	/// One MiniPtr per created tile; cells that are out of the map or not movable have no entry, so
	/// position lookups on them find nothing.
	/// </summary>
	private List<MiniPtr> listMiniMap = new List<MiniPtr>();

	private Text textRedScore;

	private Text textBlueScore;

	private RectTransform rtRedScoreGauge;

	private RectTransform rtBlueScoreGauge;

	private Text textRedTileCnt;

	private Text textBlueTileCnt;

	// skill
	private int standby_unit_cnt;

	private Text textStandByCnt;

	private Text textSystemMsg;

	private Text textTime;

	/// <summary>
	/// These three colours both paint tiles and are compared by equality in RefreshMiniMap to count
	/// owned tiles, so a tile painted any other colour is not counted.
	/// </summary>
	private static Color COLOR_NOR = new Color(0.5f, 0.5f, 0.5f);
	
	private static Color COLOR_RED = new Color(1.0f, 0.25f, 0.05f);
	
	private static Color COLOR_BLUE = new Color(0.05f, 0.25f, 1f);

	/// <summary>
	/// Spawns a ping effect under rtPing for a tile at the given cell; the loop does not stop after
	/// a match, but stops entirely at the first matching tile without an image.
	/// </summary>
	public void StartPing(byte byPosX, byte byPosY)
	{
		for (int i = 0; i < listMiniMap.Count; ++i)
		{
			if (listMiniMap[i].IsEqualPos(byPosX, byPosY) == false)
			{
				continue;
			}

			if (listMiniMap[i].img == null)
			{
				break;
			}

			GameObject obj = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GuildWarSkillPing"));
			obj.name = ("Ping[" + byPosX.ToString() + "][" + byPosY.ToString() + "]");
			obj.transform.SetParent(rtPing);
			((RectTransform)obj.transform).InitTransform();

			GuildWarSkillPing ping = obj.GetComponent<GuildWarSkillPing>();
			ping.StartPing(listMiniMap[i].img.rectTransform, byPosX, byPosY);
		}
	}

	/// <summary>
	/// Places or moves an ally marker on the tile at the given cell; only the first matching tile
	/// is used because of the break at the end.
	/// </summary>
	public void RefreshMiniMapAllyUnit(long uid, byte byPosX, byte byPosY)
	{
		for (int i = 0; i < listMiniMap.Count; ++i)
		{
			if (listMiniMap[i].IsEqualPos(byPosX, byPosY) == false)
			{
				continue;
			}

			// An existing marker is only moved when the tile still has an image.
			if (dicMiniMapAlly.ContainsKey(uid) == true)
			{
				if (listMiniMap[i].img)
				{
					dicMiniMapAlly[uid].anchoredPosition = listMiniMap[i].img.rectTransform.anchoredPosition;
				}
			}
			else
			{
				// The template's colour is set before cloning so the new marker inherits it; red
				// team gets orange, blue team light blue, any other team keeps the template's
				// current colour.
				if (Info.GuildWarManager.ownUser.m_byTeam == (byte)EGuildWarTeam.eRed)
				{
					imgUnit.color = new Color(1f, 0.5f, 0f);
				}
				else if (Info.GuildWarManager.ownUser.m_byTeam == (byte)EGuildWarTeam.eBlue)
				{
					imgUnit.color = new Color(0f, 0.625f, 1f);
				}
				GameObject objAlly = ContainerMonitor.Instantiate<GameObject>(imgUnit.gameObject);
				objAlly.name = ("Ally[" + byPosX.ToString() + "][" + byPosY.ToString() + "]");
				objAlly.SetActive(true);
				RectTransform rtAlly = objAlly.GetComponent<RectTransform>();
				rtAlly.SetParent(rtUnitPos);
				rtAlly.InitTransform();
				listMiniMap[i].CopyToImgPos(rtAlly);
				dicMiniMapAlly.Add(uid, rtAlly);
			}

			break;
		}
	}

	/// <summary>
	/// Only uid is used; the position arguments are ignored.
	/// </summary>
	public void RemoveMiniMapAllyUnit(long uid, byte byPosX, byte byPosY)
	{
		if (dicMiniMapAlly.ContainsKey(uid) == false)
		{
			return;
		}

		GameObject.Destroy(dicMiniMapAlly[uid].gameObject);
		dicMiniMapAlly.Remove(uid);
	}

	/// <summary>
	/// Same as the ally version, but enemy markers come from the GuildWarMiniMapEnemyPoint resource
	/// and sit under parentMiniMap.
	/// </summary>
	public void RefreshMiniMapEnemyUnit(long uid, byte byPosX, byte byPosY)
	{
		for (int i = 0; i < listMiniMap.Count; ++i)
		{
			if (listMiniMap[i].IsEqualPos(byPosX, byPosY) == false)
			{
				continue;
			}

			if (dicMiniMapEnemy.ContainsKey(uid) == true)
			{
				listMiniMap[i].CopyToImgPos(dicMiniMapEnemy[uid].transform as RectTransform);
			}
			else
			{
				GameObject objRes = UIContainer.single.Get("GuildWarMiniMapEnemyPoint");
				GameObject objEnemy = ContainerMonitor.Instantiate<GameObject>(objRes);
				objEnemy.name = ("Enemy[" + byPosX.ToString() + "][" + byPosY.ToString() + "]");
				RectTransform rtEnemy = objEnemy.GetComponent<RectTransform>();
				rtEnemy.SetParent(parentMiniMap);
				rtEnemy.InitTransform();
				listMiniMap[i].CopyToImgPos(rtEnemy);
				GuildWarMiniMapEnemyPoint enemy = objEnemy.GetComponent<GuildWarMiniMapEnemyPoint>();
				dicMiniMapEnemy.Add(uid, enemy);
			}

			break;
		}
	}

	public void RemoveMiniMapEnemyUnit(long uid, byte byPosX, byte byPosY)
	{
		if (dicMiniMapEnemy.ContainsKey(uid) == false)
		{
			return;
		}

		GameObject.Destroy(dicMiniMapEnemy[uid].gameObject);
		dicMiniMapEnemy.Remove(uid);
	}

	/// <summary>
	/// Each side updates only when its number differs from the displayed text, which Awake sets to
	/// "0" so int.Parse has a number. Gauge width is the clamped fraction of the finish score times
	/// the parent width, less twice the gauge's x offset. Example: finish score 100, red 50, parent
	/// 200 wide, offset 5 gives 0.5 × 200 − 10 = 90.
	/// </summary>
	public void RefreshScore(int nRed, int nBlue)
	{
		float borderScore = ConfigMgrHelper.GetOldStaticConfig("GuildWarFinishScore");
		float rate = 0f;
		float amount = 0;

		if (int.Parse(textRedScore.text) != nRed)
		{
			textRedScore.text = nRed.ToString();
			rate = Mathf.Min((float)nRed / borderScore, 1f);
			amount = rate * (rtRedScoreGauge.parent as RectTransform).rect.width - Mathf.Abs(rtRedScoreGauge.anchoredPosition.x * 2);
			rtRedScoreGauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, amount);
		}

		if (int.Parse(textBlueScore.text) != nBlue)
		{
			textBlueScore.text = nBlue.ToString();
			rate = Mathf.Min((float)nBlue / borderScore, 1f);
			amount = rate * (rtBlueScoreGauge.parent as RectTransform).rect.width - Mathf.Abs(rtBlueScoreGauge.anchoredPosition.x * 2);
			rtBlueScoreGauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, amount);
		}
	}

	/// <summary>
	/// Only watchers show the standby count; other jobs leave the text untouched.
	/// </summary>
	public void RefreshStandByCnt(int count)
	{
		if ((JDict.EGWarJob)Info.GuildWarManager.ownUser.m_byJob != JDict.EGWarJob.eWatcher)
		{
			return;
		}

		if (standby_unit_cnt != count)
		{
			standby_unit_cnt = count;
			textStandByCnt.text = STR.Get("UI0836", count.ToString());
		}
	}

	/// <summary>
	/// Watchers have no party or job skill, so only other jobs are refreshed. Slots are filled up
	/// to the smaller of three and the unit list length; null units are skipped and a dead user
	/// shows every unit at 0 HP.
	/// </summary>
	public void RefreshInfo()
	{
		if ((JDict.EGWarJob)Info.GuildWarManager.ownUser.m_byJob != JDict.EGWarJob.eWatcher)
		{
			bool isDie = (JDict.EGuildWarUserState)Info.GuildWarManager.ownUser.m_byState == JDict.EGuildWarUserState.eDie ? true : false;

			for (int i = 0; i < slotParty.Length; ++i)
			{
				if (i >= Info.GuildWarManager.ownUser.m_listUnitInfo.Count)
				{
					break;
				}

				JClass.JUnitHPInfo unitHPInfo = Info.GuildWarManager.ownUser.m_listUnitInfo[i];

				if (unitHPInfo == null)
				{
					continue;
				}

				slotParty[i].Init();
				slotParty[i].SetUnitInfo(unitHPInfo, false);

				if (isDie)
				{
					slotParty[i].dontDestroyLv = true;
				}

				float fHP = isDie ? 0f : unitHPInfo.m_fHP;
				slotParty[i].SetUnitHP(fHP);
			}

			// Scouts see Haste and soldiers see Recovery; for any other job the buttons are left
			// as they are.
			switch ((JDict.EGWarJob)Info.GuildWarManager.ownUser.m_byJob)
			{
				case JDict.EGWarJob.eScout:
				{
					dicSkillBtn[GuildWarSkillButton.Type.Haste].gameObject.SetActive(true);
					dicSkillBtn[GuildWarSkillButton.Type.Recovery].gameObject.SetActive(false);
					dicSkillBtn[GuildWarSkillButton.Type.Haste].RefreshButtonColor(isDie);
				}
				break;

				case JDict.EGWarJob.eSoldier:
				{
					dicSkillBtn[GuildWarSkillButton.Type.Haste].gameObject.SetActive(false);
					dicSkillBtn[GuildWarSkillButton.Type.Recovery].gameObject.SetActive(true);
					dicSkillBtn[GuildWarSkillButton.Type.Recovery].RefreshButtonColor(isDie);
				}
				break;
			}
		}
	}

	/// <summary>
	/// The message is cleared first so any state other than normal or dead shows nothing. In normal
	/// state a note appears only while the selected tile is a battle tile; while dead the user's
	/// cool time is shown.
	/// </summary>
	public void RefreshState()
	{
		textSystemMsg.text = string.Empty;

		if ((JDict.EGuildWarUserState)Info.GuildWarManager.ownUser.m_byState == JDict.EGuildWarUserState.eNormal)
		{
			if (GuildWarWorld.obj)
			{
				byte byPosX = Info.GuildWarManager.selectTile.m_byPosX;
				byte byPosY = Info.GuildWarManager.selectTile.m_byPosY;

				if (GuildWarWorld.obj.IsBattleTile(byPosX, byPosY))
				{
					textSystemMsg.text = STR.Get("UI0813");
				}
			}
		}
		else if ((JDict.EGuildWarUserState)Info.GuildWarManager.ownUser.m_byState == JDict.EGuildWarUserState.eDie)
		{
			int nCoolTime = Info.GuildWarManager.ownUser.m_nCoolTime;
			textSystemMsg.text = STR.Get("UI0812", nCoolTime.ToString());
		}
	}

	/// <summary>
	/// Ignores types with no button, which covers types beyond those found in Awake.
	/// </summary>
	public void UpdateCooltime(GuildWarSkillButton.Type type, float rate, string sec)
	{
		if (dicSkillBtn.ContainsKey(type) == false)
		{
			return;
		}

		dicSkillBtn[type].UpdateCooltime(rate, sec);
	}

	/// <summary>
	/// Plays the haste use animation and the same press effect as a manual press.
	/// </summary>
	public void UseSkillHaste(bool bUse)
	{
		if (dicSkillBtn.ContainsKey(GuildWarSkillButton.Type.Haste) == false)
		{
			return;
		}

		dicSkillBtn[GuildWarSkillButton.Type.Haste].StartUseAni(bUse);
		OnPressAtk(GuildWarSkillButton.Type.Haste);
	}

	// ChatBox
	public void InputChat(string text)
	{
		if ((text.Length == 0) || (text.Contains("\n") == true) || ((text.IndexOf(" ") == 0) == true))
		{
			inputFieldChat.text = string.Empty;
		}
		else
		{
			STR.ReplaceBanChat(ref text);
			FenviDex.JDRChatClient.single.ChatGuild_REQ(text, false);
			inputFieldChat.text = string.Empty;
		}
	}

	/// <summary>
	/// Rows are hidden first, then the first min(rows, messages) rows are filled and shown, stacked
	/// downward by their preferred heights. Example: heights 20 and 30 put rows at y = −10 and −40
	/// and make the content 50 tall.
	/// </summary>
	public void RefreshChatBox()
	{
		SetContentActiveOff();

		float savePos = scrollRectChat.verticalNormalizedPosition;

		List<Info.ChatContent> list = Info.listGuildChatContent;

		float pos = 0f;
		for (int i = 0; i < listChatContent.Count; ++i)
		{
			if (i >= list.Count)
			{
				break;
			}

			Text text = listChatContent[i].GetComponent<Text>();

			int index = i;
			// Only one slot per row exists, so when the chat grows past the cap this shows the
			// newest entries that fit the slots.
			if (list.Count > Info.sMaxChatContent)
			{
				// With a cap of 20 and 25 messages, slot 0 shows message 5 and slot 19 shows
				// message 24.
				index = list.Count - Info.sMaxChatContent + i;
			}

			Info.ChatContent chat = list[index];

			string strChatText = string.Empty;
			// System lines use the default light blue name colour, GM names use yellow and all
			// others keep the default.
			string strChatDefColorTagBegin = "<color=#00bbff>";
			if (chat.from == Info.ChatFrom.System)
			{
				strChatText = strChatText + strChatDefColorTagBegin + chat.nick + "</color>";
				strChatText += " : ";
				strChatText += chat.text;
			}
			else
			{
				if (chat.from == Info.ChatFrom.Gm)
				{
					strChatDefColorTagBegin = "<color=#ffff00>";
				}

				strChatText = strChatText + strChatDefColorTagBegin + chat.nick + "</color>";
				strChatText += " : ";
				strChatText += chat.text;
			}

			text.text = strChatText;

			chat.final = chat.text;
			if (chat.init_final == false)
			{
				chat.init_final = true;
			}

			RectTransform rtChatContent = listChatContent[i].transform as RectTransform;
			float h = text.preferredHeight;
			pos += h;

			rtChatContent.anchoredPosition = new Vector2(-15, -pos + 10f);

			listChatContent[i].SetActive(true);
		}

		// Content height becomes the sum of the row heights so the scroll range matches the text.
		rtScrollRectChat.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, pos);

		// A normalized position of 0 is the bottom; if the reader was within 0.15 of it, the view
		// snaps back to the bottom so new lines show, otherwise the scroll position is kept.
		if (savePos <= 0.15f)
		{
			scrollRectChat.verticalNormalizedPosition = 0.0f;
		}
	}

	/// <summary>
	/// "exit_guildwar" opens the exit confirmation; every other command goes to the base page.
	/// </summary>
	public override void ExcuteCommand(string cmd)
	{
		if (cmd == "exit_guildwar")
		{
			_popup_exit();
		}
		else
		{
			base.ExcuteCommand(cmd);
		}
	}

	/// <summary>
	/// Plays the round press effect on the button of the given type, if such a button exists.
	/// </summary>
	public void OnPressAtk(GuildWarSkillButton.Type type)
	{
		if (dicSkillBtn.ContainsKey(type) == false)
		{
			return;
		}

		Any3D.AddGUIEffect(dicSkillBtn[type].transform, "btnpressround", string.Empty, 1f, false);
	}

	/// <summary>
	/// New entries go into the first slot whose killer text is empty. When all slots are full, each
	/// slot takes its successor's text and icon, dropping the oldest, and the newest entry goes in
	/// the last slot. Example with four slots: slots 0 to 2 take 1 to 3 and slot 3 gets the new
	/// entry.
	/// </summary>
	public void RefreshHistory(JGuildWarManager.WarHistory history)
	{
		int targetIdx = -1;

		for (int i = 0; i < listHistory.Count; ++i)
		{
			if (listHistory[i].textKillNick.text.Length > 0)
			{
				continue;
			}

			targetIdx = i;
			break;
		}

		if (targetIdx == -1)
		{
			for (int i = 0; i < listHistory.Count; ++i)
			{
				if (i >= listHistory.Count - 1)
				{
					break;
				}

				listHistory[i].textKillNick.text = listHistory[i + 1].textKillNick.text;
				listHistory[i].textDieNick.SetText(listHistory[i + 1].textDieNick.GetText());
				listHistory[i].imgIcon.sprite = listHistory[i + 1].imgIcon.sprite;
			}

			targetIdx = listHistory.Count - 1;
		}

		for (int i = 0; i < listHistory.Count; ++i)
		{
			if (targetIdx != i)
			{
				continue;
			}

			listHistory[i].textKillNick.text = history.kill_nick;
			listHistory[i].textDieNick.SetText(history.die_nick);

			// Blue team names are shown blue and every other team value orange red.
			Color color = new Color(1f, 0.25f, 0f);
			if (history.kill_team == (byte)EGuildWarTeam.eBlue)
			{
				color = new Color(0f, 0.5f, 1f);
			}

			listHistory[i].textKillNick.color = color;

			color = new Color(1f, 0.25f, 0f);
			if (history.die_team == (byte)EGuildWarTeam.eBlue)
			{
				color = new Color(0f, 0.5f, 1f);
			}

			listHistory[i].textDieNick.SetColor(color);

			// PvP kills show a sword icon, all other deaths a meteor icon.
			string imgName = "IconGuildWarHistoryMeteo";
			if (history.pvp == true)
			{
				imgName = "IconGuildWarHistorySword";
			}

			TexContainer.single.SetSprite(imgName, listHistory[i].imgIcon);

			if (listHistory[i].imgIcon.gameObject.activeSelf == false)
			{
				listHistory[i].imgIcon.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Recolours the tile at the given cell by team, moves the own-position marker onto the tile at
	/// the user's cell, and recounts owned tiles over the whole list. Neutral tiles get white text
	/// and team tiles text in the team colour.
	/// </summary>
	public void RefreshMiniMap(byte byPosX, byte byPosY, JDict.EGuildWarTeam eTeam)
	{
		short sRed = 0;
		short sBlue = 0;

		for (int i = 0; i < listMiniMap.Count; ++i)
		{
			if (listMiniMap[i].IsEqualPos(byPosX, byPosY) == true)
			{
				Color c = COLOR_NOR;
				switch (eTeam)
				{
				case EGuildWarTeam.eRed:
					c = COLOR_RED;
					break;
				case EGuildWarTeam.eBlue:
					c = COLOR_BLUE;
					break;
				}
				listMiniMap[i].SetImgColor(c);
				listMiniMap[i].SetTextColor(((c == COLOR_NOR)? Color.white : c));
			}

			if (listMiniMap[i].IsEqualPos(Info.GuildWarManager.ownUser.m_byPosX, Info.GuildWarManager.ownUser.m_byPosY) == true)
			{
				listMiniMap[i].CopyToImgPos(rtMyPos);
			}

			if (listMiniMap[i].img)
			{
				if (listMiniMap[i].img.color == COLOR_RED) sRed += 1;
				if (listMiniMap[i].img.color == COLOR_BLUE) sBlue += 1;
			}
		}

		_refresh_minimap_tile_count(sRed, sBlue);
	}

	/// <summary>
	/// Hides the three screen corner groups, the minimap, skill icons and unit slots; the named
	/// children must exist or FindChild returns null.
	/// </summary>
	public void HideUI()
	{
		Transform tfClipLeftDown = this.transform.FindChild("ClipLD");
		tfClipLeftDown.gameObject.SetActive(false);

		Transform tfClipRightUp = this.transform.FindChild("ClipRU");
		tfClipRightUp.gameObject.SetActive(false);

		Transform tfClipCenterUp = this.transform.FindChild("ClipCU");
		tfClipCenterUp.gameObject.SetActive(false);

		rtMiniMap.gameObject.SetActive(false);
		objSkillIcons.SetActive(false);
		objUnits.SetActive(false);
	}

	/// <summary>
	/// Builds the minimap, then shows unit slots for non-watchers and skill icons for watchers
	/// only, and fills the party slots.
	/// </summary>
	public void InitInfo()
	{
		_init_mini_map();

		objUnits.SetActive(Info.GuildWarManager.ownUser.m_byJob != (byte)JDict.EGWarJob.eWatcher);
		objSkillIcons.SetActive(Info.GuildWarManager.ownUser.m_byJob == (byte)JDict.EGWarJob.eWatcher);

		RefreshInfo();
	}

	/// <summary>
	/// Creates the fixed pool of chat rows, up to the content cap, reused by RefreshChatBox. When
	/// an account exists but the chat client is not connected, a single notice line is added in
	/// place of the content.
	/// </summary>
	private void _init_chat()
	{
		for (int i = 0; i < Info.sMaxChatContent; ++i)
		{
			GameObject obj = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GuildWarChatElt"));
			obj.name = "chat index: " + i;

			RectTransform rt = obj.transform as RectTransform;
			rt.SetParent(rtScrollRectChat);
			rt.InitTransform();
			
			rt.anchorMin = new Vector2(0.5f, 1f);
			rt.anchorMax = new Vector2(0.5f, 1f);

			listChatContent.Add(obj);
		}

		if (Info.jAccountInfo != null)
		{
			if (JChatClient.Obj.IsConnected() == false)
			{
				Info.listChatContent.Clear();

				JClass.JChatMsg msg = new JClass.JChatMsg();
				msg.m_eType = JClass.JChatMsg.Type.eNotice;
				msg.m_strNick = STR.Get("UI21183");
				msg.m_strMsg = STR.Get("UI0698");

				Info.AddGuildChatMsg(msg, true, true, false);
			}
		}

		RefreshChatBox();
	}

	/// <summary>
	/// Walks rows i from 1 to height and columns j from 1 to width, reading the map as
	/// dicMap[x][y]. halfHeight holds half the width and centres the columns: width 10 gives x
	/// offsets from −4.5 to 4.5 tile widths. Rows go downward with a 20 unit lift. Team ownership
	/// overrides base colours and feeds the red and blue counts.
	/// </summary>
	private void _init_mini_map()
	{
		byte byHeight = Info.GuildWarManager.m_byMapHeight;
		byte byWidth = Info.GuildWarManager.m_byMapWidth;
		float halfWidth = byHeight * 0.5f;
		float halfHeight = byWidth * 0.5f;
		int count_width = 0;
		int count_height = 0;

		Dictionary<byte, Dictionary<byte, JClass.JGuildWarMapTile>> dicMap = Info.GuildWarManager.m_dicMap;
		
		short sRed = 0;
		short sBlue = 0;

		for (byte i = 1; i <= byHeight; ++i)
		{
			int sizeX_Cnt = 0;
			bool bCntWidth = false;

			for (byte j = 1; j <= byWidth; ++j)
			{
				bool bCreateTile = true;

				Color colorTile = COLOR_NOR;

				switch ((EGuildWarTileType)dicMap[j][i].m_sValue)
				{
				case EGuildWarTileType.eOutOfMap:
				case EGuildWarTileType.eCanNotMove:
					bCreateTile = false;
					break;
				case EGuildWarTileType.eRedTeamBase:
						colorTile = COLOR_RED;
						break;
				case EGuildWarTileType.eBlueTeamBase:
						colorTile = COLOR_BLUE;
						break;
				}

				switch ((EGuildWarTeam)dicMap[j][i].m_byTeam)
				{
				case EGuildWarTeam.eRed:
					colorTile = COLOR_RED;
					++sRed;
					break;
				case EGuildWarTeam.eBlue:
					colorTile = COLOR_BLUE;
					++sBlue;
					break;
				}

				// Cells with value −3 are left out of the size counts: count_height counts rows
				// with at least one other cell and count_width keeps the widest such row. These
				// sizes drive the camera rectangle.
				if (dicMap[j][i].m_sValue != -3)
				{
					sizeX_Cnt += 1;

					if (bCntWidth == false)
					{
						count_height += 1;
						bCntWidth = true;
					}
				}

				if (bCreateTile == false)
				{
					// 맵에 없는 타일은 생성 x
					continue;
				}

				GameObject obj = ContainerMonitor.Instantiate<GameObject>(objTile);
				obj.name = "Tile[" + j + "][" + i + "]";
				RectTransform rt = obj.transform as RectTransform;
				rt.SetParent(parentMiniMap);
				rt.InitTransform();
				rt.anchoredPosition = new Vector2(rt.sizeDelta.x * (j - halfHeight - 0.5f), -(rt.sizeDelta.y * (i - halfWidth - 0.5f)) + 20);
				obj.SetActive(true);

				Image img = obj.GetComponent<Image>();
				img.color = colorTile;

				Text text = obj.GetComponentInChildren<Text>();
				// Tiles with a value above 1 hide their image and show the number; others lose
				// their text object and store a null text.
				if (dicMap[j][i].m_sValue > 1)
				{
					img.enabled = false;
					text.text = dicMap[j][i].m_sValue.ToString();
				}
				else
				{
					GameObject.Destroy(text.gameObject);
					text = null;
				}
					
				listMiniMap.Add(new MiniPtr(j, i, img, text));
					
				// The own marker is coloured by team and moved only when the user's cell holds −9
				// for team 1 or −8 for team 2; watchers never see it.
				if (Info.GuildWarManager.ownUser != null)
				{
					if ((Info.GuildWarManager.ownUser.m_byPosX == j) && (Info.GuildWarManager.ownUser.m_byPosY == i))
					{
						if (Info.GuildWarManager.ownUser.m_byTeam == 1)
						{
							if (dicMap[j][i].m_sValue == -9)
							{
								rtMyPos.anchoredPosition = rt.anchoredPosition;
							}

							Image my = rtMyPos.GetComponent<Image>();

							if (my)
							{
								my.color = new Color(1f, 0.5f, 0f);
							}
						}
						else if (Info.GuildWarManager.ownUser.m_byTeam == 2)
						{
							if (dicMap[j][i].m_sValue == -8)
							{
								rtMyPos.anchoredPosition = rt.anchoredPosition;
							}

							Image my = rtMyPos.GetComponent<Image>();

							if (my)
							{
								my.color = new Color(0f, 0.625f, 1f);
							}
						}
					}

					if ((JDict.EGWarJob)Info.GuildWarManager.ownUser.m_byJob == JDict.EGWarJob.eWatcher)
					{
						rtMyPos.gameObject.SetActive(false);
					}
				}
			}

			if (count_width < sizeX_Cnt)
			{
				count_width = sizeX_Cnt;
			}
		}

		// Number labels are moved up to the tile's parent and made last sibling so they draw above
		// every tile image.
		foreach (MiniPtr ptr in listMiniMap)
		{
			if (ptr.txt)
			{
				ptr.txt.rectTransform.SetParent(ptr.txt.rectTransform.parent.parent);
				ptr.txt.rectTransform.SetAsLastSibling();
			}
		}
		
		RectTransform rtTile = objTile.GetComponent<RectTransform>();

		// The map area and the minimap frame are sized by the full tile grid; the frame gets 40
		// extra units of height.
		parentMiniMap.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rtTile.rect.width * byWidth);
		parentMiniMap.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rtTile.rect.height * byHeight);

		map_size_x = rtTile.rect.width * count_width;
		map_size_y = rtTile.rect.height * count_height;

		rtMiniMap.anchoredPosition = new Vector2(parentMiniMap.rect.width + 10f, -5f);

		rtMiniMap.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rtTile.rect.width * byWidth);
		rtMiniMap.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rtTile.rect.height * byHeight + 40f);

		// The camera rectangle is the counted map size divided by 2.8, with 20 extra units of
		// height.
		float ten_width = 2.8f;
		float fgo = (float)map_size_x / ten_width;
		float hh = (float)map_size_y / ten_width + 20;
			
		rtCameraRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (fgo));
		rtCameraRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (hh));

		_refresh_minimap_tile_count(sRed, sBlue);
	}
	
	/// <summary>
	/// Every Smart.IN must be closed by Smart.OUT before the next lookup path, since CHILD paths
	/// resolve inside the current scope. Skill buttons are collected from rtSkillButtons first and
	/// then from Units, and the i-th button gets the i-th Type value, so hierarchy order decides
	/// each button's type.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		Info.InitReplacer();

		QualitySettings.shadowDistance = 22.0f;

		Smart.BeginSearch(this);
		rtMiniMap = Smart.IN("MiniMap") as RectTransform;
		{
			objTile = Smart.CHILD("Map/Tile").gameObject;
			parentMiniMap = Smart.CHILD<RectTransform>("Map");
			rtCameraRect = Smart.CHILD<RectTransform>("CameraRect");
			rtMyPos = Smart.CHILD<RectTransform>("MyPos");

			textRedTileCnt = Smart.CHILD<Text>("RedCount");
			textBlueTileCnt = Smart.CHILD<Text>("BlueCount");
		}
		Smart.OUT();

		Smart.IN("ClipLD/Chat/Board");
		{
		
			inputFieldChat = Smart.CHILD<InputField>("BottomBar/Input");
			inputFieldChat.onEndEdit.AddListener(delegate(string Text)
			{
				InputChat(Text);
			});

			Smart.IN("List");
			{
				scrollRectChat = Smart.CHILD<ScrollRect>("ScrollGroup");
				rtScrollRectChat = Smart.CHILD<RectTransform>("ScrollGroup/ScrollRect");
			}
			Smart.OUT();
		}
		Smart.OUT();

		Smart.IN("ClipRU/History");
		{
			for (int i = 0; i < 4; ++i)
			{
				Smart.IN("Elt_" + i.ToString());
				{
					// Each of the four history slots Elt_0 to Elt_3 keeps the killer text, the
					// fitted victim text and the icon.
					WarHistory history = new WarHistory();
					history.textKillNick	= Smart.CHILD<Text>("Die/Killer");
					history.textDieNick		= Smart.CHILD<TextFit>("Die");
					history.imgIcon			= Smart.CHILD<Image>("Die/Icon");
					
					listHistory.Add(history);
				}
				Smart.OUT();
			}
		}
		Smart.OUT();

		Smart.IN("ClipCU/FrameTime");
		{
			Smart.IN("RedBase");
			{
				rtRedScoreGauge = Smart.CHILD<RectTransform>("Gauge");
				rtRedScoreGauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0f);
				textRedScore = Smart.CHILD<Text>("RedScore");
				textRedScore.text = "0";
			}
			Smart.OUT();

			Smart.IN("BlueBase");
			{
				rtBlueScoreGauge = Smart.CHILD<RectTransform>("Gauge");
				rtBlueScoreGauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0f);

				textBlueScore = Smart.CHILD<Text>("BlueScore");
				textBlueScore.text = "0";
			}
			Smart.OUT();

			textTime = Smart.CHILD<Text>("TimeBox/Time");
		}
		Smart.OUT();

		objSkillIcons = Smart.CHILD("Icons").gameObject;

		textStandByCnt = Smart.CHILD<Text>("Icons/StandByCnt");

		List<GuildWarSkillButton> listButton = new List<GuildWarSkillButton>();

		GuildWarSkillButton[] arrButton = rtSkillButtons.GetComponentsInChildren<GuildWarSkillButton>();
		for (int i = 0; i < arrButton.Length; ++i)
		{
			listButton.Add(arrButton[i]);
		}
		
		objUnits = Smart.IN("Units").gameObject;
		{
			for (int i = 0; i < slotParty.Length; ++i)
			{
				slotParty[i] = Smart.CHILD<DynamicSlot>("Slot" + (i + 1).ToString());
			}

			arrButton = objUnits.GetComponentsInChildren<GuildWarSkillButton>();
			for (int i = 0; i < arrButton.Length; ++i)
			{
				listButton.Add(arrButton[i]);
			}
		}
		Smart.OUT();

		textSystemMsg = Smart.CHILD<Text>("SystemMsg");

		for (int i = 0; i < listButton.Count; ++i)
		{
			int type = (int)Enum.GetValues(typeof(GuildWarSkillButton.Type)).GetValue(i);
			dicSkillBtn.Add((GuildWarSkillButton.Type)type, listButton[i]);
		}

		foreach (KeyValuePair<GuildWarSkillButton.Type, GuildWarSkillButton> pair in dicSkillBtn)
		{
			Transform child2 = pair.Value.transform.FindChild("Btn");

			if (child2 == null)
			{
				continue;
			}

			Button button = child2.GetComponent<Button>();

			if (button == null)
			{
				continue;
			}

			int type = (int)pair.Key;
			// The lambda captures this iteration's pair and type, so each button reports its own
			// type.
			button.onClick.AddListener(() => {
				pair.Value.OnPressAtk(type);
			});
		}
	}

	/// <summary>
	/// Clears the static reference only if another page has not already replaced it.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(obj == this)
		{
			obj = null;
		}
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		_set_skill_icon();
		_init_chat();
	}

	/// <summary>
	/// Ping keeps a fixed icon; other types use the buff config entry for their numeric value,
	/// falling back to the ping icon when none exists.
	/// </summary>
	private void _set_skill_icon()
	{
		foreach (KeyValuePair<GuildWarSkillButton.Type, GuildWarSkillButton> btn in dicSkillBtn)
		{
			string imgName = "IconSkillPing";
			if (btn.Key != GuildWarSkillButton.Type.Ping)
			{
				var cf2 = ConfigMgrHelper.GetGuildWarBuffConfigInfo((byte)(int)btn.Key);
				if(cf2 != null)
				{
					imgName = cf2.BuffIcon;
				}
			}

			btn.Value.SetSkillIcon(imgName);
		}
	}

	// Update is called once per frame
	protected override void Update()
	{
		base.Update();
		_update_minimap();
		_update_time();
	}

	/// <summary>
	/// Maps the camera's rate onto the counted map size, centred on zero, with y flipped. Example:
	/// size 300 and rate 0.25 give 75 − 150 = −75. The rectangle is placed 30 units above the
	/// computed y.
	/// </summary>
	private void _update_minimap()
	{
		int newX = (int)(map_size_x * CameraGuildWar.rate_x - map_size_x / 2);
		int newY = (int)(map_size_y * CameraGuildWar.rate_z - map_size_y / 2);

		newY *= -1;

		if (rtCameraRect.anchoredPosition.x != newX || rtCameraRect.anchoredPosition.y != newY)
		{
			rtCameraRect.anchoredPosition = new Vector2(newX, newY + 30);
		}
	}

	/// <summary>
	/// Remaining seconds become two-digit minutes and seconds, so 125 shows "02 : 05". The count
	/// sound plays only when the text changes, so once per second in the last ten seconds.
	/// </summary>
	private void _update_time()
	{
		int sec = RemainTime.Get(RemainTime.EType.eGuildWar);

		int nMin = sec / 60;
		int nSec = sec % 60;

		string textTimeTemp = nMin.ToString("00") + " : " + nSec.ToString("00");

		if (textTime.text != textTimeTemp)
		{
			textTime.text = textTimeTemp;

			if (sec >= 0 && sec <= 10)
			{
				ContainerSys.SoundContainer.single.Play("count", 1f, false);
			}
		}
	}

	/// <summary>
	/// Yes sends the "battle_guild_war_exit" command and No sends "nothing".
	/// </summary>
	private void _popup_exit()
	{
		var msgbox = PageMgr.AddMsgBox();
		msgbox.SetTitle(STR.Get("UI0000"));
		msgbox.SetText(STR.Get("UI0795"));
		msgbox.SetBtnYes("UI0004", "battle_guild_war_exit");
		msgbox.SetBtnNo("UI0005", "nothing");
	}

	/// <summary>
	/// Either label may be missing from the prefab, so each is written only when found.
	/// </summary>
	private void _refresh_minimap_tile_count(short sRed, short sBlue)
	{
		if (textRedTileCnt != null)
		{
			textRedTileCnt.text = sRed.ToString();
		}

		if (textBlueTileCnt != null)
		{
			textBlueTileCnt.text = sBlue.ToString();
		}
	}

	private void OnEnable()
	{
		obj = this;
	}

	private class WarHistory
	{
		public Text textKillNick;
		public TextFit textDieNick;
		public Image imgIcon;
	}

	/// <summary>
	/// Hides every chat row so rows left over from a longer list do not stay visible after a
	/// refresh.
	/// </summary>
	void SetContentActiveOff()
	{
		for(int i=0; i<listChatContent.Count; ++i)
		{
			if(listChatContent[i].activeSelf == true)
			{
				listChatContent[i].SetActive(false);
			}
		}
	}
}
