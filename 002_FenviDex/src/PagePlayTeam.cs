/*
 * Runs the play screen for team battles, with arena and mine raid handled by world type. SetInfo
 * fills the nicknames, win markers and each portrait row's sprite, unit uid and buff-icon owner
 * from World.single's heroes and enemies, matched by array index. SetHP later finds rows by that
 * uid to resize HP bars, grey out dead units and, when a friendly dies, move the camera to a
 * living hero. Clicking a friendly portrait moves the camera target and its marker. The escape
 * command and its confirmation box are built per world type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PagePlayTeam : PagePlay
{
	static public PagePlayTeam 	obj;

	#region 아군/적군 정보 관리
	[System.Serializable]
	public class TeamUnit
    {
        [HideInInspector]
        public int uid = -1;
		public GameObject   objThis;
		public Text         textName;
		public Text         textLv;
		public Text         textHP;
		public Image        imgHP;
		public Image        imgHPBright;
		public Image        imgPortrait;
		public Image        imgCamTar;
		public Image        imgCamCir;

        private Button _btnCamTar = null;
        private TweenUIPosition _twCamTar = null;

        #region 카메라
        /// <summary>
        /// Caches the tween on the camera marker and the Button on the portrait's parent. It has to
        /// run before OnCamera, which skips whichever of the two was not found.
        /// </summary>
        public void InitTarCam()
        {
            if (imgCamTar != null)
            {
                _twCamTar = imgCamTar.GetComponent<TweenUIPosition>();
            }
            if (imgPortrait != null && imgPortrait.transform.parent != null)
            {
                _btnCamTar = imgPortrait.transform.parent.GetComponent<Button>();
            }
        }

        /// <summary>
        /// With onCam true, the marker and circle are shown, the tween runs and the portrait button
        /// is disabled. With onCam false, all of that is reversed, and reset also returns the tween
        /// to its origin.
        /// </summary>
        public void OnCamera(bool onCam, bool reset = false)
        {
            if (_twCamTar != null)
            {
                _twCamTar.gameObject.SetActive(onCam);
                _twCamTar.enabled = onCam;
                if (reset && !onCam)
                {
                    _twCamTar.ResetToOrigin();
                }
            }
            if (imgCamTar != null)
            {
                imgCamTar.gameObject.SetActive(onCam);
            }
            if (imgCamCir != null)
            {
                imgCamCir.gameObject.SetActive(onCam);
            }
            if (_btnCamTar != null)
            {
                _btnCamTar.enabled = !onCam;
            }
        }
        #endregion
	}
	/// <summary>
	/// Rows are index-aligned with World.single.heroes and enemies, and with magic_effects:
	/// friendly rows use slots from 0, enemy rows slots from 3.
	/// </summary>
	public TeamUnit[] arrMyUnit;
	public TeamUnit[] arrEnemyUnit;
	#endregion

	public Text         textMyNick;
	public Text         textEnemyNick;

	public GameObject[] objFriendlyWin;
	public GameObject[] objEnemyWin;

	/// <summary>
	/// Width in UI units of a full HP bar; a rate of 0.5 gives 93.
	/// </summary>
	public static float     HP_GAUGE_WIDTH = 186.0f;

	#region 오브젝트 상태 변경
	/// <summary>
	/// 화면 구석의 UI 묶음을 숨깁니다
	/// </summary>
	public override void HideUI()
	{
		base.HideUI();

		// Looks up each corner group by name, so all four children have to exist.
		transform.FindChild("ClipRU").gameObject.SetActive(false);
		transform.FindChild("ClipLU").gameObject.SetActive(false);
		transform.FindChild("ClipCD").gameObject.SetActive(false);
		transform.FindChild("ClipCU").gameObject.SetActive(false);
	}

	/// <summary>
	/// 종료 확인 메시지 박스를 설정하고 띄웁니다
	/// </summary>
	public void OpenMsgBox(bool bOpen)
	{
		// Only Arena and MineRob set a command name; other world types leave it empty.
		string endBtnName = string.Empty;
		switch (World.single.eWorldType)
		{
		case World.Type.Arena:
			endBtnName = "back";
			break;
		case World.Type.MineRob:
			endBtnName = "dwarvenmine";
			break;
		}

        // cmdEscape is rebuilt on every call, even when bOpen is false, which is how Start sets it
        // up without showing the box.
        cmdEscape = "+MsgBox,Title:UI0000,Text:UI0002,BtnYes:UI0004/" + endBtnName + ",BtnNo:UI0005";

        if (!bOpen)
        {
            return;
        }

        PageMsgBox page = PageMgr.AddMsgBox();
        page.SetTitle("UI0000");
        page.SetText("UI0002");
        page.SetBtnYes("UI0004", endBtnName);
        page.SetBtnNo("UI0005", null);
	}

	/// <summary>
	/// 특정 유닛의 HP바를 지정한 량으로 표시하게 합니다
	/// </summary>
	public void SetHP(bool friendly, int uid, float rate, bool byBuff, bool isHeal)
	{
        // After the time limit, HP changes are no longer drawn.
        if (overLimitTime)
        {
            return;
        }

        bool isDead = false;

        TeamUnit[] units = friendly ? arrMyUnit : arrEnemyUnit;
		for (int i = 0; i < units.Length; ++i)
		{
            // Every row whose uid matches is updated; the loop does not stop at the first one.
            if(units[i].uid != uid)
            {
                continue;
            }
			// rate is read as a 0 to 1 fraction. A rate of 0.425 gives a bar width of 79.05 and,
			// through Ceil, the text "43%".
			float hp = rate * HP_GAUGE_WIDTH;
			units[i].imgHP.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, hp);
			units[i].imgHPBright.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, hp);
			units[i].textHP.text = Mathf.Ceil(rate * 100.0f).ToString() + "%";

			// Toggling the object restarts the bright overlay, which is set opaque and then fades
			// out over 0.2 s regardless of timeScale.
			units[i].imgHPBright.gameObject.SetActive(false);
			units[i].imgHPBright.gameObject.SetActive(true);
			units[i].imgHPBright.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			units[i].imgHPBright.CrossFadeAlpha(0.0f, 0.2f, true);

			if (rate <= 0.0f)
			{
				// At zero HP, the portrait gets a new material from the grey shader and loses its
				// camera marker.
				units[i].imgPortrait.material = new Material(Bundle.single.UiGreyShader);
				units[i].imgPortrait.color = Color.white;
                units[i].OnCamera(false);               
                isDead = true;
			}
			if (byBuff)
			{
				AddPortraitEff(units[i].imgPortrait.transform.parent, i, friendly, isHeal);
			}

            // The camera moves to the first hero in World.single.heroes with hp above 0, using
            // that hero's index as the row index, which relies on rows being aligned with heroes.
            if (isDead && friendly)
			{
                for (int n = 0; n < World.single.heroes.Length; n++)
                {
                    if (!World.single.heroes[n])
                    {
                        continue;
                    }
                    if (World.single.heroes[n].hp > 0)
                    {
                        SetCamTar(n);
                        break;
                    }
                }
			}
        }
	}

	/// <summary>
	/// 팀전(아레나,광산 약탈) 중에 필요한 정보를 표시합니다
	/// </summary>
	public void SetInfo()
	{

		SetVSNick();

        SetWinCount();
		
		SetMyInfo(); 

		SetEnemyInfo();
	}
    #endregion

    #region MonoBehaviour 상속
    protected override void Awake()
	{
		base.Awake();

        // Before any click, row 0 is the camera target. Rows without a camera marker are skipped
        // entirely, InitTarCam included.
        for (int i = 0; i < arrMyUnit.Length; i++)
        {
            if (arrMyUnit[i] != null && arrMyUnit[i].imgCamTar != null)
            {
                arrMyUnit[i].imgCamTar.gameObject.SetActive(i == 0);
                if (arrMyUnit[i].imgCamCir != null)
                {
                    arrMyUnit[i].imgCamCir.gameObject.SetActive(i == 0);
                }
                arrMyUnit[i].InitTarCam();
                arrMyUnit[i].OnCamera(i == 0);
            }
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

	protected override void OnEnable ()
	{
		base.OnEnable ();
		obj = this;
	}

	protected override void Start()
	{
		base.Start();

		OpenMsgBox(false);
	}
    #endregion

    #region 내부함수
    /// <summary>
    /// Formats seconds as minutes and zero-padded seconds: 125.7 becomes min 2, sec 5, giving 2'
    /// 05".
    /// </summary>
    private string RefreshTime(float fTime)
	{
		int min = (int)fTime / 60;
		int sec = (int)fTime - (min * 60);
		string time = min.ToString() + "' " + sec.ToString("00") + "\"";

		return time;
	}

    /// <summary>
    /// Returns without changes on an out-of-range index or with no heroes. The camera moves only
    /// while its mode is None, but the markers update either way.
    /// </summary>
    void SetCamTar(int idx)
    {
        if (idx < 0 || idx >= arrMyUnit.Length)
        {
            return;
        }
        if (World.single == null || World.single.heroes == null)
        {
            return;
        }
        foreach (UnitBattle h in World.single.heroes)
        {
            if (h != null && h.uid == arrMyUnit[idx].uid && World.cam.mode == FieldCamera.Mode.None)
            {
                World.cam.SetTarget(h.transform, true);
                break;
            }
        }
        for (int i = 0; i < arrMyUnit.Length; i++)
        {
            if (arrMyUnit[i] != null)
            {
                arrMyUnit[i].OnCamera(i == idx, true);
            }
        }
        GameDebug.Log("Change to target " + idx.ToString());
    }

    /// <summary>
    /// Button handlers for the three friendly portraits.
    /// </summary>
    public void ClickPortrait0()
    {
        SetCamTar(0);
    }
    public void ClickPortrait1()
    {
        SetCamTar(1);
    }
    public void ClickPortrait2()
    {
        SetCamTar(2);
    }

    void SetEnemyInfo()
    {
        if (World.single.enemies == null)
        {
            return;
        }

        // A null enemy hides its row. An enemy with unit id -1 or no config leaves the row
        // unchanged, with uid still -1.
        for (int i = 0; i < arrEnemyUnit.Length; ++i)
        {
            UnitBattle enemy = World.single.enemies[i];
            if (enemy == null)
            {
                arrEnemyUnit[i].objThis.SetActive(false);
            }
            else
            {
                JClass.JUnitInfo unitInfo = enemy.unitInfo;
                if (unitInfo.m_sUnitID == -1)
                {
                    continue;
                }
                FastBuf.Unit_config cfgUnit = enemy.info;
                if (cfgUnit == null)
                {
                    continue;
                }

                ContainerSys.TexContainer.single.SetSprite(cfgUnit.Icon + "_r", arrEnemyUnit[i].imgPortrait);

                arrEnemyUnit[i].uid = World.single.enemies[i].uid;

                // Enemy buff icons use magic_effects slots offset by 3. RefreshBuffIcon redraws
                // that slot for its new owner.
                magic_effects[i + 3].owner = enemy;
                RefreshBuffIcon(i + 3);
            }
        }
    }

    void SetMyInfo()
    {
        if (World.single.heroes == null)
        {
            return;
        }

        for (int i = 0; i < arrMyUnit.Length; ++i)
        {
            UnitBattle hero = World.single.heroes[i];
            if (hero == null)
            {
                arrMyUnit[i].objThis.SetActive(false);
            }
            else
            {
                JClass.JUnitInfo unitInfo = hero.unitInfo;
                if (unitInfo.m_sUnitID == -1)
                {
                    continue;
                }
                FastBuf.Unit_config cfgUnit = hero.info;
                if (cfgUnit == null)
                {
                    continue;
                }

                ContainerSys.TexContainer.single.SetSprite(cfgUnit.Icon + "_r", arrMyUnit[i].imgPortrait);
                
                arrMyUnit[i].uid = World.single.heroes[i].uid;

                magic_effects[i].owner = hero;
                RefreshBuffIcon(i);
            }
        }
    }

    void SetVSNick()
    {
        // The player's nick is always set. The enemy nick comes from arena info or the mine raid
        // nick, and for a mine raid both labels are moved to fixed positions.
        textMyNick.text = Info.jAccountInfo.m_strNick;
        switch (World.single.eWorldType)
        {
            case World.Type.Arena:
                if (Info.jArenaEnemyInfo != null)
                {
                    textEnemyNick.text = Info.jArenaEnemyInfo.GetName();
                }
                break;
            case World.Type.MineRob:
                if (Info.mineRobEnemyNick != null)
                {
                    textEnemyNick.text = Info.mineRobEnemyNick;
                    ((RectTransform)textEnemyNick.transform).anchoredPosition = new Vector2(-53, -23);
                    ((RectTransform)textMyNick.transform).anchoredPosition = new Vector2(50, -23);
                }
                break;
        }
    }

    public void SetWinCount()
    {
        switch (World.single.eWorldType)
        {
            case World.Type.Arena:
                // arenaResult is keyed by side, true for friendly. Each side's value lights up to
                // 2 markers, and markers are only ever turned on here.
                foreach (KeyValuePair<bool, byte> pair in Info.arenaResult)
                {
                    if (pair.Key)
                    {
                        for (int i = 0; i < Mathf.Min(2, pair.Value); i++)
                        {
                            objFriendlyWin[i].SetActive(true);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < Mathf.Min(2, pair.Value); i++)
                        {
                            objEnemyWin[i].SetActive(true);
                        }
                    }
                }
                break;

            case World.Type.MineRob:
                // For a mine raid, the parents of both sides' win markers are hidden. The loop
                // bound comes from the friendly array and is used for both.
                for (int i = 0; i < objFriendlyWin.Length; ++i)
                {
                    objFriendlyWin[i].transform.parent.gameObject.SetActive(false);
                    objEnemyWin[i].transform.parent.gameObject.SetActive(false);
                }
                break;
        }
    }
    #endregion
}
