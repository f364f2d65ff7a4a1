/*
 * Drives the labyrinth selection page. Awake finds the coin text and three type panels, and
 * RefreshUI fills each panel from config and from Info.labyrinthProg. Picking a type runs
 * _check_valid_type, and on failure a message box either says no entries remain or offers to give
 * up the current run, whose yes button carries the "lby_giveup" command handled in ExcuteCommand.
 * A static ID recorded by JLabyProgClient.StartFloor is read by the coroutine that CheckLbyOpen
 * starts, which first waits for the multiple-reward page to close.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PageLabyrinth : PageMgr
{
	public static PageLabyrinth obj;
	private Text textCoin;

	Transform[] m_trLbyTypeInfo = new Transform[3];
	/// <summary>
	/// -1 means nothing recorded; being static, it outlives any single instance of this page.
	/// </summary>
	private static short m_beforePlayingLbyID = -1;

    public static bool CheckSweepable(short lbyID)
    {
        if (Info.jAccountInfo == null)
            return false;
        // Sweeping is allowed only for IDs already in the account's labyrinth history.
        return Info.jAccountInfo.m_listLabyHistory.Contains(lbyID);
    }

    public static void ResetPlayingLbyID()
    {
        m_beforePlayingLbyID = -1;
    }

    public static void SetPlayingLbyID(short lbyID)
    {
        m_beforePlayingLbyID = lbyID;
    }

    public void CallHelpPopup()
    {
        Info.byHelpContent = 2;
        PageMgr.Add("PopupHelp");
    }

    public override void ExcuteCommand(string cmd)
	{
		switch (cmd)
		{
		case "lby_giveup":
			FenviDex.JNetClient.Obj.LabyrinthGiveup_REQ(Info.labyrinthProg.lbyID);
			break;
		}
		// Every command, including "lby_giveup", still reaches the base handler.
		base.ExcuteCommand(cmd);
	}

	public void RefreshCoin()
	{
		textCoin.text = Info.jAccountInfo.m_nLabyrinthPoint.ToString();
	}

	public void RefreshUI()
	{
		_set_lby_type(JDict.ELbyType.eA_Type, m_trLbyTypeInfo[0]);
		_set_lby_type(JDict.ELbyType.eB_Type, m_trLbyTypeInfo[1]);
		_set_lby_type(JDict.ELbyType.eC_Type, m_trLbyTypeInfo[2]);
		RefreshCoin();
		// While a loading page exists, the open check is deferred as its callback; otherwise it
		// runs at once.
		if(PageLoading.obj != null)
		{
			PageLoading.obj.callback_func = CheckLbyOpen;
		}
		else
		{
			CheckLbyOpen();
		}
		Info.curSelectedDunID = -1;
		ContainerSys.MusicContainer.single.Play("defcon");
	}

	public void SetLbyType_A()
	{
		_set_lbyType(JDict.ELbyType.eA_Type);
	}

	public void SetLbyType_B()
	{
		_set_lbyType(JDict.ELbyType.eB_Type);
	}

	public void SetLbyType_C()
	{
		_set_lbyType(JDict.ELbyType.eC_Type);
	}

	protected override void Awake()
	{
		base.Awake();
		Smart.BeginSearch(this);
		textCoin = Smart.CHILD<Text>("Board/DragonCoin");
		Smart.IN("Board/LabyrinthList");
		// Panels Labyrinth1 to Labyrinth3 map to indices 0 to 2, which RefreshUI treats as types
		// A, B and C.
		for (int i = 0; i < 3; i++)
		{
			m_trLbyTypeInfo[i] = Smart.CHILD("Labyrinth" + (i + 1));
		}
		Smart.OUT();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Clears the static only if it still points here, so a newer page registered in OnEnable
		// is not lost.
		if (obj == this)
		{
			obj = null;
		}
	}

	protected override void Start()
	{
		base.Start();
		RefreshUI();
	}

	private bool _check_valid_type(JDict.ELbyType eLbyType)
	{
        //만약 선택 상태가 아니고 남은 횟수가 0보다 크면 rtn true;
        if (Info.isLbyNotSelected &&
            Info.labyrinthProg.GetEnterCnt(eLbyType) > 0)
        {
            return true;
        }
		// Otherwise the type must match the configured type of the current labyrinth ID; no config
		// gives false.
		FastBuf.Labyrinth_config cfgLabyInfo = ConfigMgrHelper.GetLabyrinthInfo(Info.labyrinthProg.lbyID);
		if (cfgLabyInfo == null)
		{
			return false;
		}
		if (cfgLabyInfo.LbyType != (int)eLbyType)
		{
			return false;
		}
        //내가 가고싶었던 타입 A인데 플레이하려고 보니 B타입, 남은 기회는 0일 때
        if (ConfigMgrHelper.isLastFloor(Info.labyrinthProg.lbyID)
            && Info.isLbyNotSelected
            && Info.labyrinthProg.GetEnterCnt(eLbyType) <= 0
            )
        {
            // The first check already returned for an unselected state with entries left, so
            // arriving here unselected means the count is 0; in effect this rejects an unselected
            // last floor.
            return false;
        }
		return true;
	}

	private IEnumerator _open_last_playType()
	{
		// Waits one frame per pass until the multiple-reward page is gone.
		while (PageMultipleReward.obj != null)
		{
			yield return null;
		}
		if (m_beforePlayingLbyID == -1)
		{
			yield break;
		}
		// Stops when the recorded ID was a last floor and the field progress ID equals the
		// progress's last ID.
		if (ConfigMgrHelper.isLastFloor(m_beforePlayingLbyID) && Info.lbyFieldProg.m_sLbyID == Info.labyrinthProg.lastLbyID)
		{
			yield break;
		}
		FastBuf.Labyrinth_config infoLby = ConfigMgrHelper.GetLabyrinthInfo(m_beforePlayingLbyID);
		if (infoLby == null)
		{
			yield break;
		}
		yield return null;
	}

	private void _set_lby_type(JDict.ELbyType eType, Transform trParent)
	{
		Smart.BeginSearch(trParent);
		Text textTitle = Any.CHILD<Text>(trParent, "Title/Text");
		Text textDesc = Smart.CHILD<Text>("Desc");
		RawImage rimgThum = Smart.CHILD<RawImage>("RawImage");
		Button btn = trParent.GetComponent<Button>();
		ButtonEffect effBtn = trParent.GetComponent<ButtonEffect>();
		Text textProg = Any.CHILD<Text>(trParent, "Progress");
		Image imgStamp = Any.CHILD<Image>(trParent, "Stamp");
		GameObject go = Any.CHILD<Transform>(trParent, "Disable").gameObject;
		FastBuf.Labyrinth_config infoTheme = ConfigMgrHelper.GetLabyrinthInfoByType((int)eType);
		// Without config the title, description and thumbnail are hidden, and the button is left
		// as it was.
		if (infoTheme == null)
		{
			textTitle.gameObject.SetActive(false);
			textDesc.gameObject.SetActive(false);
			rimgThum.gameObject.SetActive(false);
			return;
		}
		var enableType = Info.labyrinthProg.GetEnableType((JDict.ELbyType)infoTheme.LbyType);
		// A locked-out type shows its thumbnail at 30% brightness.
		float colVal = (enableType ? 1f : 0.3f);
		rimgThum.color = new Color(colVal, colVal, colVal, 1f);
		if (enableType)
		{
			GameDebug.Log(
				"EnableType: " + Info.labyrinthProg.curLbyType.ToString() +
				"\nInfo.curType: " + Info.curLbyType.ToString() +
				"\ninfoType: " + infoTheme.LbyType.ToString());
			btn.enabled = true;
			// The type now being played gets the UI0079 label and stamp; otherwise a type with no
			// entries left gets a red UI0115 label and its button is disabled.
			if ((int)Info.curLbyType == infoTheme.LbyType)
			{
				textProg.text = STR.Get("UI0079");
				textProg.gameObject.SetActive(true);
				imgStamp.gameObject.SetActive(true);
			}
			else if (Info.labyrinthProg.GetEnterCnt((JDict.ELbyType)infoTheme.LbyType) <= 0)
			{
				textProg.text = STR.Get("UI0115");
				textProg.gameObject.SetActive(true);
				imgStamp.gameObject.SetActive(true);
				textProg.color = Color.red;
				imgStamp.color = Color.red;
				btn.enabled = false;
			}
		}
		else
		{
			// enableType is false here, so the Disable overlay is shown and both the button and
			// its effect are switched off.
			go.gameObject.SetActive(!enableType);
			textDesc.color = new Color(1f, 0f, 0f, 1f);
			btn.enabled = enableType;
			effBtn.enabled = enableType;
		}

		textTitle.text = infoTheme.Name;
	}

	private void _set_lbyType(JDict.ELbyType eLbyType)
	{
		if (!_check_valid_type(eLbyType))
		{
			PageMsgBox page = PageMgr.AddMsgBox();
			page.SetTitle("UI0000");
			// With no entries left only a confirm is shown; otherwise the player is asked whether
			// to give up the current run.
			if (Info.labyrinthProg.GetEnterCnt(eLbyType) <= 0)
			{
				page.SetConfirm("UI0113");
			}
			else
			{
				page.SetText("UI0120");
				page.SetBtnYes("UI0004", "lby_giveup");
				page.SetBtnNo("UI0005");
			}
		}
	}

	private void CheckLbyOpen()
	{
		StartCoroutine(_open_last_playType());
	}

	private void OnEnable()
	{
		// Registers this instance as the static page reference each time it is enabled.
		obj = this;
	}
}
