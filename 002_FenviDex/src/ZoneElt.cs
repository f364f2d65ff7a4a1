/*
 * Drives one dungeon button on the zone selection page. Awake caches child widgets by name, and
 * every other method uses them. SetDunID fills the button for a normal dungeon from config and
 * player progress, while SetAbyssDun switches it to abyss mode. OpenDungeonInfo then uses that
 * mode and ID to open a popup or show a refusal message.
 */
using FastBuf;
using UnityEngine;
using UnityEngine.UI;

public class ZoneElt : MonoBehaviour
{
	[HideInInspector] public short sDunID = -1;
	public GameObject objFrameNor;

	private bool bAbyss = false;
	private Button button = null;
	private byte byAbyssProg;
	private JDict.EDunType eDunType;
	private Transform tranStar = null;
	private Image imgIconSub = null;
	private Text textDupPro = null;
	private GameObject objLock = null;
	private Transform boss = null;

	public void ChangeAlpha(float alpha)
	{
		// Above 0.85 alpha the icon and button are on; at or below it both are off, so a faded
		// entry cannot be clicked.
		var open = (alpha > 0.85f);

		if (imgIconSub.enabled != open)
				imgIconSub.enabled = open;
		if (button.enabled != open)
			button.enabled = open;
	}
	
	public void OpenDungeonInfo()
	{
		// Abyss entries skip every dungeon check and open by progress.
		if(bAbyss)
		{
			PageSelectZone.obj.OpenPopupAbyssDunInfo(byAbyssProg);
			return;
		}
		
		var dunRow = ConfigMgr.getInstance().getByEntry<Dungeon_config>(sDunID);
		// A type 2 dungeon is refused while CheckClearNormalChapter is false for its chapter.
		if (dunRow != null && dunRow.DunType == 2 && Info.CheckClearNormalChapter((short)dunRow.ChapterID) == false)
		{
			PageMgr.AddSystemMessage("UI0815", dunRow.ChapterID.ToString(), string.Empty, string.Empty);
			return;
		}
		
		// IDs above the current dungeon for this type are refused.
		if (sDunID > Info.GetCurrentDungeon(eDunType))
		{
			PageMgr.AddSystemMessage("UI0139", string.Empty, string.Empty, string.Empty);
			return;
		}

		PageSelectZone.obj.OpenPopupDunInfo(sDunID);
	}
	
	public void SetAbyssDun(byte byProgress, JClass.JAbyssInfo info)
	{
		bAbyss = true;
		byAbyssProg = byProgress;

		var bHave = info != null;
		var bReward = false;

		if (bHave)
		{
			var iconRow = ConfigMgrHelper.GetUnitOrMonsterInfo(info.m_sLeaderUnitID);
			if (iconRow != null) 
				ContainerSys.TexContainer.single.SetSprite(iconRow.Icon, imgIconSub);

			bReward = info.m_bReward;
		}

		// Without info the icon gets a new grey-shader material; with info the material is cleared
		// to the default.
		imgIconSub.material = bHave ? null : new Material(Bundle.single.UiGreyShader);
		objFrameNor.SetActive(false);
		imgIconSub.gameObject.SetActive(true);
		textDupPro.gameObject.SetActive(false);
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Returns whether the dungeon is playable, or false when its config row is missing.
	/// </summary>
	public bool SetDunID(short sID, JDict.EDunType eType, int remainClearCount, int dupIndex, bool isBoss = false)
	{
		sDunID = sID;
		eDunType = eType;
		var dunRow = ConfigMgr.getInstance().getByEntry<Dungeon_config>(sDunID);
		if (dunRow == null)
		{
			GameDebug.LogError("Not Found Dungeon Info (ID: " + sDunID + ")");
			return false;
		}
				
		var sBossID = Info.GetBossID(sDunID);
		var iconRow = ConfigMgrHelper.GetUnitOrMonsterInfo(sBossID);

		var sCurDun = Info.GetCurrentDungeon(eDunType);
		bool playable = Info.CheckPlayableDungeon(sDunID);

		imgIconSub.gameObject.SetActive(false);

		objLock.SetActive(!playable);
		
		var strInfo = dupIndex + " " +STR.Get(dunRow.DunName);
			
		textDupPro.text = strInfo;
	
		textDupPro.gameObject.SetActive(true);

		var byMaxStar = Info.GetDunStar(sDunID);

		// Yellow marks the current dungeon while it has no stars yet.
		textDupPro.color = (sDunID == sCurDun && byMaxStar == 0) ? Color.yellow : Color.white;

		// For example, with byMaxStar 2, Image0 and Image1 are shown and Image2 is hidden.
		if (sDunID <= sCurDun && byMaxStar > 0)
		{
			tranStar.gameObject.SetActive(true);
			for (int i = 0; i < 3; i++)
			{
				if (i < byMaxStar)
					tranStar.FindChild("Image" + i).gameObject.SetActive(true);
				else
					tranStar.FindChild("Image" + i).gameObject.SetActive(false);
			}
		}
		else
			tranStar.gameObject.SetActive(false);
		
		Image singleFrame = objFrameNor.GetComponent<Image>();
		// The frame turns grey only when the dungeon has no stars and is not playable.
		if (byMaxStar > 0)
			singleFrame.material = null;
		else if (playable)
			singleFrame.material = null;
		else
			singleFrame.material = new Material(Bundle.single.UiGreyShader);

		boss.gameObject.SetActive(isBoss);
		
		// Runs last so the new eDunType decides whether the entry is shown.
		UpdateShowByType();

		return playable;
	}

	public void UpdateEliteCount()
	{
		if (eDunType != JDict.EDunType.eDunElite)
			return;
	}
	
	public void UpdateShowByType()
	{
		gameObject.SetActive(eDunType == PageSelectZone.obj.eCurDunType);
	}

	void Awake()
	{
		imgIconSub = Any.CHILD<Image>(transform, "IconSub");
		tranStar = Any.CHILD<Transform>(transform, "GradeStar");
		boss = Any.CHILD<Transform>(transform, "Boss");
		button = GetComponent<Button>();
		textDupPro = Any.CHILD<Text>(transform, "txt_dupDetail");
		objLock = transform.FindChild("Lock").gameObject;
	}
}
