/*
 * Runs a test scene that loads a field level additively and spawns an attacker (unitA) and a
 * defender (unitB) from unit config. UI controls replay animations and set the gap, facing,
 * playback speed and four effect timers. Awake caches the UI, restores settings from PlayerPrefs
 * and starts loading the field. Start spawns both units through InitAfterDictLoading, and
 * OnDestroy writes the settings back. Each frame, Update loops the current clip, turns the pair
 * with the arrow keys, syncs the playback slider and passes WASD movement to the main hero.
 * SetUnit replaces whichever unit isSelAtker selects, so callers set that flag first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BattleSim : PageMgr
{
	/// <summary>
	/// OnEnable sets this, and OnDestroy clears it only while it still points to this instance.
	/// </summary>
	public static BattleSim obj;

	/// <summary>
	/// This is the extra gap beyond unitB's hit radius, set from the distance slider.
	/// </summary>
	float distDefencer = 3;
	/// <summary>
	/// These four flags are cleared by _reset_fired each time the clip wraps or replays.
	/// </summary>
	bool[] fired = new bool[4];
	bool changedAni;
	bool isSelAtker;
	int background;
	float angleUnit;
	/// <summary>
	/// This is passed to UnitContainer.Get when a unit spawns. The Home key moves it 1 → 6 → 1,
	/// because 6 falls to the default case.
	/// </summary>
	int unitStep = 1;
	/// <summary>
	/// This is the offset from AniCat.Atk that DoAtk steps through.
	/// </summary>
	int curAtk;
	/// <summary>
	/// A value of 0 means no replay is pending. Otherwise it holds the timeSinceLevelLoad at which
	/// a non-looping clip stopped.
	/// </summary>
	float timeToEnd;
	/// <summary>
	/// This is the pause after a non-looping clip ends before Update replays it.
	/// </summary>
	private static float timeAniGap = 0.5f;
	bool initAni;
	/// <summary>
	/// This holds the last category passed to SelectAni. SelectChar resets it to None, which makes
	/// ShowEffAgain do nothing.
	/// </summary>
	UnitBase.AniCat catAgain;
	Camera mainCamera;

	#region UI

	Text txtId;

	Text txtField;

	Toggle[] tglEff = new Toggle[4];

	Text[] txtEff = new Text[4];

	Slider[] sldEff = new Slider[4];

	Text txtSkillName;

	Slider sldDist;

	Text txtDist;

	Text txtAITrigger;

	bool AIOn;

	GameObject objMenuBase;

	GameObject objMenuCtrl;

	Toggle tglPlay;

	Text txtPlay;

	Text txtSpeed;

	Slider sldPlay;

	GameObject objLoading;

	RectTransform trAnimationList;

	public GameObject prefabElt;

	RectTransform trCharNameList;

	/// <summary>
	/// This is the grid cell where unitA stands, and unitB is placed relative to it.
	/// </summary>
	Vector2 posUnit = new Vector2(9, 14);

	public Color col;

	Slider sldSpeed;

	#endregion

	/// <summary>
	/// This holds a single name, so LoadField and UnLoadField always reset a larger saved
	/// background index to 0.
	/// </summary>
	private string[] namesDungeon = new string[] {
		"FieldCanyonRaid1"
	};

	public void ChangeBackground()
	{
	}

	void UnLoadField()
	{
		if (background > namesDungeon.Length - 1)
		{
			background = 0;
		}

		var nameDungeon = namesDungeon[background];
		Application.UnloadLevel(nameDungeon);
	}

	UnitBattle unitA;

	UnitBattle unitB;

	public void TurnOnAI()
	{
		if (unitB.StopAI)
		{
			txtAITrigger.text = "Fire AI ";
		}
		else
		{
			txtAITrigger.text = "Stop AI";
		}
		unitB.StopAI = !unitB.StopAI;
	}

	public void ChangeDist()
	{
		// Worked example: a slider value of 6 (the saved default) gives 6 * 0.5 - 0.5 = 2.5.
		distDefencer = sldDist.value * 0.5f - 0.5f;
		_auto_set_unit_pos_rot();
		txtDist.text = distDefencer.ToString("0.0");
		StartAni("fadeout_dist");
	}

	public void ChangeEffTime(int idx)
	{
		var ch = 'A';
		// Indices 0 to 3 become the letters A to D. For example, idx 2 with slider value 0.5 shows
		// "EFF C 0.50".
		ch = (char)( ch + (ushort)idx );
		txtEff[idx].text = "EFF " + ch + " " + sldEff[idx].value.ToString("0.00");
	}

	public void ChangeSpeed()
	{
		txtSpeed.text = "SPEED " + (sldSpeed.value * 100).ToString("0") + "%";
		// While paused, the timeScale stays at 0 and only the label changes.
		if (tglPlay.isOn)
		{
			Time.timeScale = sldSpeed.value;
		}
	}

	public void PlayAni()
	{
		txtPlay.text = (tglPlay.isOn ? "PLAY" : "STOP") + " 00.00";
		// A timeScale of 0 also makes UpdateMoving return early, so the hero ignores input while
		// stopped.
		Time.timeScale = tglPlay.isOn ? sldSpeed.value : 0;
	}

	protected override void Awake()
	{
		base.Awake();

		Bundle.single.Init();
		ContainerSys.MusicContainer.single.Init();

		UnitBase.colRim = Info.RimUnitEditor;

		QualitySettings.shadowDistance = 22;

		// FindObjectOfType finds only active objects, so World must be active before the lookups
		// below.
		transform.FindChild("World").gameObject.SetActive(true);
		World.single = FindObjectOfType<World>();
		World.cam = FindObjectOfType<FieldCamera>();
		World.single.saturation = World.cam.GetComponent<Saturation>();
		World.single._InitSecuritySet();

		PagePlay.obj = new PagePlay();
		World.single.eWorldType = World.Type.Max;
		mainCamera = World.cam.transform.GetComponent<Camera>();
		EffectSys.EffManager.single.SetCamera(World.cam.transform);

		Smart.BeginSearch(this);
		objMenuBase = Smart.CHILD("MenuBase").gameObject;
		objLoading = Smart.CHILD("ActiveBeforeSave/Loading").gameObject;
		sldDist = Smart.CHILD<Slider>( "MenuBase/SliderDist" );
		txtDist = Any.CHILD<Text>( sldDist, "Point/Text" );
		txtField = Smart.CHILD<Text>( "BtnSelField/Text" );
		txtSkillName = Smart.CHILD<Text>("MenuBase/Skill/Text");
		txtId = Smart.CHILD<Text>("MenuBase/BtnSelChar/Text");
		txtAITrigger = Smart.CHILD<Text>( "BtnAIOn/Text" );
		trCharNameList = (RectTransform)Smart.IN("CharNameList");
		Smart.OUT();

		Smart.IN( "MenuEffect" );
		for ( int x=0 ; x < 4 ; ++x )
		{
			tglEff[x] = Smart.CHILD<Toggle>( "BtnEff" + x.ToString() );
			sldEff[x] = Smart.CHILD<Slider>( "Slider" + x.ToString() );
			txtEff[x] = Any.CHILD<Text>( tglEff[x], "Text" );
		}
		Smart.OUT();

		objMenuCtrl = Smart.IN( "MenuControl" ).gameObject;
		tglPlay = Smart.CHILD<Toggle>( "BtnAniPlay" );
		txtPlay = Smart.CHILD<Text>( "BtnAniPlay/Text" );
		txtSpeed = Smart.CHILD<Text>( "AniSpeed/Text" );
		sldPlay = Smart.CHILD<Slider>( "SliderAniPos" );
		sldSpeed = Smart.CHILD<Slider>( "SliderSpeed" );
		Smart.OUT();
		trAnimationList = Smart.CHILD<RectTransform>( "AnimationList" );

		// LoadField runs up to its first yield right away, and it clamps this index.
		background = PlayerPrefs.GetInt("editor_dungeon");
		StartCoroutine(LoadField());

		angleUnit = PlayerPrefs.GetFloat("editor_angle");

		sldSpeed.value = PlayerPrefs.GetFloat( "editor_speed", 1 );

		// maxValue is set before value because a Slider clamps its value to its current range.
		for ( int x=0 ; x < 4 ; ++x )
		{
			var on = PlayerPrefs.GetInt( "editor_eff" + x + "_on" ) == 1;
			tglEff[x].isOn = on;
			sldEff[x].gameObject.SetActive( on );
			sldEff[x].maxValue = PlayerPrefs.GetFloat( "editor_eff" + x + "_maxtime", 1 );
			sldEff[x].value = PlayerPrefs.GetFloat( "editor_eff" + x + "_time" );
			ChangeEffTime(x);
		}

		sldDist.value = PlayerPrefs.GetInt("editor_dist", 6);
		// Besides setting the label, this places the units if a grid is already loaded.
		ChangeDist();

		// The camera stays off for one second, until SetCamera turns it back on.
		mainCamera.enabled = false;
		StartCoroutine( SetCamera() );
	}

	private IEnumerator SetCamera()
	{
		yield return new WaitForSeconds(1.0f);
		mainCamera.enabled = true;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (obj == this)
		{
			obj = null;
		}

		// Only the integer part of the distance slider is saved.
		PlayerPrefs.SetInt("editor_dist", (int)sldDist.value );
		PlayerPrefs.SetInt("editor_dungeon", background);
		PlayerPrefs.SetFloat("editor_angle", angleUnit);

		PlayerPrefs.SetFloat( "editor_speed", sldSpeed.value );

		for ( int x=0 ; x < 4 ; ++x )
		{
			PlayerPrefs.SetInt( "editor_eff" + x + "_on", tglEff[x].isOn ? 1 : 0 );
			PlayerPrefs.SetFloat( "editor_eff" + x + "_time", sldEff[x].value );
			PlayerPrefs.SetFloat( "editor_eff" + x + "_maxtime", sldEff[x].maxValue );
		}
	}

	protected override void Start()
	{
		base.Start();
		World.single._init_event();
		// Both units are spawned here, so unitA is null before this runs and Update returns early
		// until then.
		StartCoroutine(InitAfterDictLoading());
		Info.InitReplacer();
		Lines.single.gameObject.SetActive(true);
	}

	public void ShowEffAgain()
	{
		if (catAgain != UnitBase.AniCat.None)
		{
			SelectAni(catAgain);
		}
	}

	public void DoAtk()
	{
		// The counter moves first, so the first call plays Atk+1. With max_atk 3, calls play
		// Atk+1, then Atk+2 and reset to 0, then Atk+1 again. A missing category also resets the
		// counter, but only for the next call.
		++curAtk;
		var idx = (int)(UnitBase.AniCat.Atk + curAtk);
		if ( unitA.IsExistAni( (UnitBase.AniCat)idx ) == false )
		{
			curAtk = 0;
		}
		if ( curAtk >= ActionInfo.single.GetUnit(unitA.info.ActionID).max_atk - 1 )
		{
			curAtk = 0;
		}
		SelectAni( (UnitBase.AniCat)idx );
	}

	public void ChangeChar()
	{
		var list = ConfigMgrHelper.GetAllUnitInfo();
		foreach ( var info in list )
		{
			// The typed text must equal the UnitID exactly. Only the first match is used, and
			// nothing happens if none match.
			if ( System.Convert.ToString( info.UnitID ) == txtId.text )
			{
				var id = info.ActionID;
				SelectChar(id);
				break;
			}
		}
	}

	public void DoAni(int cat)
	{
		SelectAni((UnitBase.AniCat)cat);
	}

	public void SelectAni(UnitBase.AniCat cat)
	{
		objMenuBase.SetActive(true);
		trAnimationList.gameObject.SetActive(false);

		// The menus are restored even when there is no attacker yet.
		if (!unitA)
		{
			return;
		}

		txtSkillName.text = "skill name";

		unitA.enabled = false;
		txtSkillName.text = unitA.MakeAniName( cat );
		// The state is forced to Attack before the clip is loaded.
		unitA.ChangeState(UnitBattle.State.Attack);
		unitA.enabled = true;

		// Setting changedAni makes the next Update fit the effect sliders to the new clip length.
		catAgain = cat;
		unitA.LoadAndPlayAnim(cat);
		timeToEnd = 0;
		changedAni = true;
	}

	public void SelectChar(string id)
	{
		objMenuBase.SetActive(true);
		trCharNameList.gameObject.SetActive(false);

		SetUnit(id);

		catAgain = UnitBase.AniCat.None;
		txtSkillName.text = "skill name";
	}

	public void ShowAniList()
	{
		objMenuBase.SetActive(false);
		objMenuCtrl.SetActive(false);
		trAnimationList.gameObject.SetActive(true);
		_refresh_ani_list();
	}

	public void ShowCharList(bool isAtker)
	{
		// This records which side the next SelectChar from the list will replace.
		isSelAtker = isAtker;
		objMenuBase.SetActive(false);
		objMenuCtrl.SetActive(false);
		trCharNameList.gameObject.SetActive(true);
	}

	public void Slower()
	{
		// The speed drops to 10% of the slider value, or stays at 0 while paused.
		Time.timeScale = tglPlay.isOn ? sldSpeed.value * 0.1f : 0;
	}

	public void ToggleEffect(int idx)
	{
		sldEff[idx].gameObject.SetActive( tglEff[idx].isOn );
	}

	void InitUnit(bool friendly, UnitBattle unit)
	{
		unit._world = World.single;
		// Both units get high hp and fixed Strength and Speed, so neither dies during testing.
		unit.hp = 9999;
		World.stopAI = false;

		Dictionary<int, long> dicAdd = new Dictionary<int, long>();
		dicAdd.Add((int)METAMON.AttrType.Strength,			10000);
		dicAdd.Add((int)METAMON.AttrType.Speed,				1000);

		unit.PutAttrData(dicAdd);

		if (friendly)
		{
		}
		else
		{
			// This sets unitB rather than the unit parameter. SetUnit assigns unitB before calling
			// here, so both refer to the same object.
			unitB.tarNearest = unitA;
			unitB.control_by = UnitBattle.ControlBy.AI;
		}
	}

	protected override void Update()
	{
		if (!unitA)
		{
			return;
		}

		// On the first frame with an attacker, the category saved by _save_unit is replayed.
		if (!initAni)
		{
			initAni = true;
			var idx = PlayerPrefs.GetInt( "editor_cat" );
			unitA.LoadAndPlayAnim( (UnitBase.AniCat)idx );
			timeToEnd = 0;
		}

		if (unitA.IsAniLoop())
		{
			// Overshoot is kept: with a length of 1.2 and a position of 1.25, playback resumes at
			// 0.05.
			if (unitA.GetAniLength() < unitA.GetAniPos())
			{
				timeToEnd = 0;
				_reset_fired();
				unitA.SetAniPos(unitA.GetAniPos() - unitA.GetAniLength());
			}
		}
		else
		{
			// A non-looping clip first records when it stopped, then replays unitA.cat once
			// timeAniGap (0.5 s) has passed.
			if (timeToEnd == 0)
			{
				if ( !unitA.IsAniPlaying( UnitBase.AniCat.Max ) )
				{
					timeToEnd = Time.timeSinceLevelLoad;
				}
			}
			else if (timeToEnd + timeAniGap < Time.timeSinceLevelLoad)
			{
				timeToEnd = 0;
				_reset_fired();
				unitA.PlayAnimation(unitA.cat);
			}
		}

		if ( Input.GetKeyDown( KeyCode.Space ) )
		{
			tglPlay.isOn = !tglPlay.isOn;
			ContainerSys.SoundContainer.single.Play( "BtnClick" );
		}

		float ang = angleUnit;

		// The arrow keys pick a target facing, with diagonals at ±45 and ±135. With no key held,
		// ang equals angleUnit and nothing turns.
		if ( Input.GetKey( KeyCode.RightArrow ) )
		{
			if ( Input.GetKey( KeyCode.UpArrow ) )
			{
				ang = 45;
			}
			else if ( Input.GetKey( KeyCode.DownArrow ) )
			{
				ang = 135;
			}
			else
			{
				ang = 90;
			}
		}
		else if ( Input.GetKey( KeyCode.LeftArrow ) )
		{
			if ( Input.GetKey( KeyCode.UpArrow ) )
			{
				ang = -45;
			}
			else if ( Input.GetKey( KeyCode.DownArrow ) )
			{
				ang = -135;
			}
			else
			{
				ang = -90;
			}
		}
		else if ( Input.GetKey( KeyCode.UpArrow ) )
		{
			ang = 0;
		}
		else if ( Input.GetKey( KeyCode.DownArrow ) )
		{
			ang = 180;
		}

		if ( angleUnit != ang )
		{
			// The turn runs at 200 degrees per second. Holding Right from 0 reaches 20 after 0.1
			// s, and the units are placed again each frame until the target is met.
			angleUnit = Mathf.MoveTowardsAngle( angleUnit, ang, Time.deltaTime * 200 );
			_auto_set_unit_pos_rot();
		}

		float time = unitA.GetAniPos();

		sldPlay.maxValue = unitA.GetAniLength();
		sldPlay.value = time;
		txtPlay.text = (tglPlay.isOn ? "PLAY " : "STOP ") + time.ToString("0.00");

		if (changedAni)
		{
			changedAni = false;

			for ( int x=0 ; x < 4 ; ++x )
			{
				// The effect sliders stop 0.1 s before the clip ends.
				sldEff[x].maxValue = unitA.GetAniLength() - 0.1f;
			}
		}

		_update_fire();

		if ( Input.GetKeyDown( KeyCode.F5 ) && unitA )
		{
			// The attacker is respawned with the current unitStep, so a Home change takes effect.
			// The flag is set so that SetUnit replaces unitA rather than unitB.
			isSelAtker = true;
			mainCamera.cullingMask = 257;
			SetUnit( unitA.info.ActionID );
		}

		if ( Input.GetKeyDown( KeyCode.F8 ) )
		{
			World.updateWindow = true;
			World.ToggleShowCollision();
		}

		if ( Input.GetKeyDown( KeyCode.Home ) )
		{
			switch ( unitStep )
			{
				case 1:
					unitStep = 6;
					break;

				case 3:
					unitStep = 16;
					break;

				default:
					unitStep = 1;
					break;
			}
			GameDebug.Log("<color=#ffffff>Set unit modeling step - " + unitStep + "</color>");
		}

		World.UpdateVisualCollision();

		UpdateMoving();
	}

	public void UpdateMoving()
	{
		if (Time.timeScale <= 0)
		{
			// 게임이 멈추어 있으면 radian값을 받아오지 않는다.
			return;
		}

		// If no main hero is set, the attacker is used.
		if (World.mainHero == null)
		{
			World.mainHero = unitA;
		}

		// Spawn timeline일 때는 사용자 조작이 되지 않도록
		if (World.single != null && World.single.eWorldType == World.Type.Field && World.single.GetIsLastZoneEvent() == false)
		{
			return;
		}

		bool IsMouseDown = false;
		float startRadian = 0;

		if (World.enableUnitBrain == false)
		{
			World.mainHero.InputFromPad(false, 0);
			return;
		}

		// 키보드조작
		bool isK = false;
		bool isP = false;

		// A or D gives -90 or 90. W then halves it to ±45 and S scales it to ±135. W alone gives 0
		// and S alone gives 180, the same values Update uses for facing.
		if ( Input.GetKey( KeyCode.A ) )
		{
			startRadian = -90;
			isK = true;
		}
		else if ( Input.GetKey( KeyCode.D ) )
		{
			startRadian = 90;
			isK = true;
		}

		if ( Input.GetKey( KeyCode.W ) )
		{
			startRadian = isK ? startRadian * 0.5f : 0;
			isP = true;
		}
		else if ( Input.GetKey( KeyCode.S ) )
		{
			startRadian = isK ? startRadian * 1.5f : 180;
			isP = true;
		}

		IsMouseDown = isK || isP;

		World.mainHero.InputFromPad(IsMouseDown, startRadian);
		unitA.AdjustPadToAngle();
	}

	private void _auto_set_unit_pos_rot()
	{
		if (!World.grid)
		{
			return;
		}

		if (unitA)
		{
			unitA.transform.localPosition = World.grid.GetVector3(posUnit);
			unitA.transform.localRotation = Quaternion.Euler(0, angleUnit, 0);
		}

		if (unitB)
		{
			// unitB is placed at (sin, cos) * (gap + hit radius) from posUnit. At angle 0 with a
			// gap of 2.5 and a radius of 0.5, the offset is (0, 3). The extra 180 degrees makes it
			// face unitA.
			var ang = angleUnit * Mathf.Deg2Rad;
			var dis = distDefencer + unitB.radiusHit;
			var off = new Vector2( Mathf.Sin( ang ), Mathf.Cos( ang ) ) * dis;
			unitB.transform.localPosition = World.grid.GetVector3(posUnit + off);
			unitB.transform.localRotation = Quaternion.Euler(0, angleUnit + 180, 0);
		}
	}

	private void _refresh_ani_list()
	{
		if (unitA == null)
		{
			return;
		}
		RectTransform trCont = (RectTransform)trAnimationList.FindChild( "Contents" );

		// Destroy runs at the end of the frame, so old rows still exist while new ones are added.
		// The new rows are placed by index only.
		foreach ( Transform tr in trCont )
		{
			GameObject.Destroy( tr.gameObject );
		}

		int j=0;
		// Only categories 0 to 31 are checked, and only those with an asset get a row.
		for ( int x=0 ; x < 32 ; ++x )
		{
			var cat = (UnitBase.AniCat)x;
			if ( unitA.IsExistAniAsset(cat) == false )
			{
				continue;
			}

			var go = ContainerSys.ContainerMonitor.Instantiate<GameObject>( prefabElt );
			go.name = "Elt" + j.ToString( "000" );
			RectTransform rtr = (RectTransform)go.transform;
			rtr.SetParent( trCont );
			// Row j sits at y = -36 - 82j, so the third row (j = 2) is at -200. The content height
			// is set to j * 82 afterward so the list can scroll.
			rtr.anchoredPosition = new Vector2( 0, -36f + -82f * j );
			rtr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360);
			rtr.localScale = Vector3.one;
			var txt = Any.CHILD<Text>( rtr, "Text" );
			txt.text = cat.ToString();
			var btn = rtr.GetComponent<Button>();
			// cat is declared inside the loop, so each button's closure keeps its own category.
			btn.onClick.AddListener( () =>
			{
				SelectAni( cat );
			});
			++j;
		}

		trCont.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, j * 82f );
	}

	private void _refresh_unit_list()
	{
		RectTransform trCont = (RectTransform)trCharNameList.FindChild( "Contents" );
		var list = ConfigMgrHelper.GetAllUnitInfo();
		int j=0;
		foreach ( var info in list )
		{
			GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>(prefabElt);
			go.name = "Elt" + j.ToString("000");
			RectTransform rtr = (RectTransform)go.transform;
			rtr.SetParent( trCont );
			rtr.anchoredPosition = new Vector2( 0, -36f + -82f * j );
			rtr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360);
			rtr.localScale = Vector3.one;
			var txt = Any.CHILD<Text>( rtr, "Text" );
			txt.text = info.UnitID + " " + STR.Get( info.Name ) ;
			var btn = rtr.GetComponent<Button>();
			// This per-row copy gives each button its own ActionID.
			var id = info.ActionID;
			btn.onClick.AddListener( () =>
			{
				SelectChar( id );
			});
			++j;
		}
		trCont.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, j * 82f );
	}

	private void _reset_fired()
	{
		for ( int x=0 ; x < 4 ; ++x )
		{
			fired[x] = false;
		}
	}

	/// <summary>
	/// The saved IDs and category are read back by InitAfterDictLoading and by the first Update.
	/// </summary>
	private void _save_unit()
	{
		if (unitA)
		{
			PlayerPrefs.SetString("editor_unit_a", unitA.info.ActionID);
			PlayerPrefs.SetInt("editor_cat", (int)unitA.cat );
		}
		if (unitB)
		{
			PlayerPrefs.SetString("editor_unit_b", unitB.info.ActionID);
		}
	}

	private void _update_fire()
	{
	}

	private IEnumerator InitAfterDictLoading()
	{
		_refresh_unit_list();
		_refresh_ani_list();
		// The flag is toggled so the first call spawns the attacker and the second the defender,
		// with "Warrior" as the default for both. It is left true so later selections replace the
		// attacker.
		isSelAtker = true;
		SetUnit( PlayerPrefs.GetString( "editor_unit_a", "Warrior" ) );
		isSelAtker = false;
		SetUnit( PlayerPrefs.GetString( "editor_unit_b", "Warrior" ) );
		isSelAtker = true;
		yield return null;
	}

	IEnumerator LoadField()
	{
		objLoading.SetActive(true);

		// 로딩이 끝날 때까지 입력을 막아버림.
		raycaster.enabled = false;

		// The previous grid, Light and Wind are destroyed at once, and one frame is waited, before
		// a new field loads.
		if (World.grid)
		{
			DestroyImmediate(World.grid.gameObject);
			var objLight = GameObject.Find("Light");
			if (objLight)
			{
				DestroyImmediate(objLight);
			}
			var objWind = GameObject.Find("Wind");
			if (objWind)
			{
				DestroyImmediate(objWind);
			}
			yield return null;
		}

		if (background > namesDungeon.Length - 1)
		{
			background = 0;
		}
		var nameDungeon = namesDungeon[background];
		// Substring(5) drops the first five characters, so "FieldCanyonRaid1" shows as
		// "CANYONRAID1". The name must be at least five characters long.
		txtField.text = "BACKGROUND\n" + nameDungeon.Substring(5).ToUpper();

		SceneContainer.single.Get(nameDungeon, "field/");

		AsyncOperation asyncLoadField = null;

		asyncLoadField = Application.LoadLevelAdditiveAsync(nameDungeon);

		yield return asyncLoadField;

		raycaster.enabled = true;

		SceneContainer.single.RemoveCache( nameDungeon, "field/" );

		World.grid = FindObjectOfType<FieldGrid>();
		var trGrid = World.grid.transform;

		// 외곽 타일을 캐릭 뒤로 빼기
		for ( int i=0 ; i < 3 ; ++i )
		{
			for ( int j=0 ; j < trGrid.childCount ; ++j )
			{
				var child = trGrid.GetChild(j);
				if ( child.name.IndexOf( "Tile" ) < 0 )
				{
					continue;
				}
				var id = int.Parse( child.name[ child.name.Length - 1 ].ToString() );
				if ( id != i )
				{
					continue;
				}
				child.GetComponent<Renderer>().sharedMaterial.renderQueue = 2100;
				break;
			}
		}

		// The grid now exists, so positions skipped during earlier calls are applied.
		_auto_set_unit_pos_rot();

		objLoading.SetActive(false);
	}

	private void OnEnable()
	{
		obj = this;
	}

	private UnitBase SetUnit(string id)
	{
		// The old unit is removed and destroyed before the lookup. If the ActionID is not found,
		// that side is left empty and null is returned.
		if ( isSelAtker )
		{
			if (unitA)
			{
				World.single.listFriendly.Remove(unitA);
				World.listUnit.Remove(unitA);
				Destroy(unitA.gameObject);
			}
		}
		else
		{
			if (unitB)
			{
				World.single.listEnemyZone.Remove(unitB);
				World.listUnit.Remove(unitB);
				Destroy(unitB.gameObject);
			}
		}

		var list = ConfigMgrHelper.GetAllUnitInfo();
		FastBuf.Unit_config infoUnit = null;
		foreach ( var info in list )
		{
			if ( info.ActionID == id )
			{
				infoUnit = info;
				break;
			}
		}
		if (infoUnit == null)
		{
			GameDebug.Log("SetUnit -> infoUnit = null");
			return null;
		}
		// A config with IsNew equal to 1 selects the container's new flag.
		var go = UnitContainer.single.Get( infoUnit.Res, unitStep, infoUnit.IsNew == 1 );
		go.name = STR.Get( infoUnit.Name );
		var ubattle = go.AddComponent<UnitBattle>();
		ubattle.info = infoUnit;
		ubattle.unitInfo = new JClass.JUnitInfo();
		ubattle.unitInfo.m_sUnitID = (UtilSys.JShort)(short)infoUnit.UnitID; 
		ubattle.enabled = true;
		World.listUnit.Add(ubattle);

		if (isSelAtker)
		{
			changedAni = true;
			unitA = ubattle;
			// Only the attacker becomes the camera target and the main hero.
			World.cam.SetTarget(ubattle.transform);
			World.mainHero = ubattle;
			unitA.friendly = true;
			InitUnit(true, unitA);
		}
		else
		{
			unitB = ubattle;
			InitUnit(false, unitB);
		}
		_auto_set_unit_pos_rot();

		// A unit not on layer 8 is still kept. The problem is only logged.
		if ( ubattle.gameObject.layer != 8 )
		{
			GameDebug.LogError( infoUnit.Res + " is not at layer Unit" );
		}

		_save_unit();

		return ubattle;
	}
}
