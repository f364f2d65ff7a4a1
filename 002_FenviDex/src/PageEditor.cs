/*
 * A battle editor page that loads a field scene, spawns an attacker and a defender unit, and
 * replays the attacker's animations with speed, pause, facing and distance controls. Awake looks
 * up the UI widgets by child path, restores the saved settings from PlayerPrefs and starts
 * LoadField. Start runs InitAfterDictLoading, which builds the character and animation lists and
 * spawns both units through SetUnit, with isSelAtker choosing the slot. Update loops the current
 * animation, turns arrow keys into a facing angle and keeps the playback slider in step, while
 * _auto_set_unit_pos_rot places the defender in front of the attacker once a grid exists.
 * OnDestroy writes the settings back under the same keys Awake reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EffectSys;
using FastBuf;
using UnityEngine;
using UnityEngine.UI;
using UtilSys;
using JClass;
using ContainerSys;


public class PageEditor : PageMgr
{
    /// <summary>
    /// Set in OnEnable, and cleared in OnDestroy only while it still points at this page.
    /// </summary>
    public static PageEditor obj;

    public Color col;
    public GameObject prefabElt;
    float angleUnit;
    int background;
    bool changedAni, initAni;
    /// <summary>
    /// Gap added beyond unitB's hit radius; ChangeDist overwrites the default from the slider.
    /// </summary>
    float distDefencer = 3f;
    /// <summary>
    /// Chooses the slot SetUnit fills: true replaces unitA (the attacker), false replaces unitB.
    /// </summary>
    bool isSelAtker;
    GameObject objLoading;
    GameObject objMenuBase, objMenuCtrl;
    /// <summary>
    /// Cleared by _reset_fired each time the animation wraps or restarts.
    /// </summary>
    bool[] fired = new bool[4];
    /// <summary>
    /// Grid coordinate of the attacker; the defender is offset from this point.
    /// </summary>
    Vector2 posUnit = new Vector2(20f, 20f);
    Slider sldDist;
    Slider sldPlay;
    Slider sldSpeed;
    Slider[] sldEff = new Slider[4];
    Toggle tglPlay;
    Toggle[] tglEff = new Toggle[4];

	/// <summary>
	/// Seconds Update waits after a non-looping animation stops before replaying it.
	/// </summary>
	static float timeAniGap = 0.5f;

    /// <summary>
    /// Zero while a non-looping animation still plays or has just restarted; otherwise the level
    /// time at which it was seen to stop.
    /// </summary>
    float timeToEnd;
    RectTransform trAnimationList, trCharNameList;
    Text txtDist;
    Text txtField;
    Text txtPlay;
    Text txtSpeed;
    Text[] txtEff = new Text[4];
    UnitBattle unitA, unitB;
	Text txtSkillName;
	Camera mainCamera;

	/// <summary>
	/// Passed to UnitContainer.Get when a unit is spawned; the Home key changes it for the next
	/// spawn.
	/// </summary>
	int unitStep = 1;

	Text txtId;

	/// <summary>
	/// Last category picked through SelectAni; None makes ShowEffAgain do nothing, and SelectChar
	/// resets it.
	/// </summary>
	UnitBase.AniCat catAgain;

    public void ChangeBackground()
    {
        // LoadField wraps this back to 0 once it passes the last field name.
        background++;
        StartCoroutine(LoadField());
    }

    public void ChangeDist()
    {
        // The default slider value 6 gives 6 * 0.5 - 0.5 = 2.5.
        distDefencer = sldDist.value * 0.5f - 0.5f;
        _auto_set_unit_pos_rot();
        txtDist.text = distDefencer.ToString("0.0");
        StartAni("fadeout_dist");
    }

    public void ChangeEffTime(int idx)
    {
        // Offsets 'A' by idx, so idx 2 is labelled "EFF C" followed by the slider value, e.g. "EFF
        // C 0.35".
        char uv = 'A';
        uv = (char)(uv + (ushort)idx);
        txtEff[idx].text = "EFF " + uv + " " + sldEff[idx].value.ToString("0.00");
    }

    public void ChangeSpeed()
    {
        txtSpeed.text = "SPEED " + (sldSpeed.value * 100f).ToString("0") + "%";
        // While paused the time scale stays 0; the new speed applies when play is switched on
        // again.
        if (tglPlay.isOn)
            Time.timeScale = sldSpeed.value;
    }

    public void PlayAni()
    {
        txtPlay.text = (tglPlay.isOn ? "PLAY" : "STOP") + " 00.00";
        Time.timeScale = tglPlay.isOn ? sldSpeed.value : 0f;
    }

    public void SelectAni(UnitBase.AniCat cat)
    {
        objMenuBase.SetActive(true);
        objMenuCtrl.SetActive(true);
        trAnimationList.gameObject.SetActive(false);

        // The menus are already restored, so this only skips the animation change when no attacker
        // exists.
        if (!unitA)
            return;
		txtSkillName.text = "skill name";
        // The attacker is disabled while its state is switched to Attack and enabled again before
        // the new animation loads.
        unitA.enabled = false;
		txtSkillName.text = unitA.MakeAniName(cat);

        unitA.ChangeState(UnitBattle.State.Attack, -1);
        unitA.enabled = true;

		catAgain = cat;
        unitA.LoadAndPlayAnim(cat);
        // A fresh timer for Update's end-of-animation check; changedAni makes the next Update
        // resize the effect sliders.
        timeToEnd = 0f;

        changedAni = true;
    }

	public void ShowEffAgain()
	{
		if (catAgain == UnitBase.AniCat.None)
		{
			return;
		}
		SelectAni(catAgain);
	}

	public void ChangeChar()
	{
		List<Unit_config> allUnitInfo = ConfigMgrHelper.GetAllUnitInfo();
		foreach (Unit_config current in allUnitInfo)
		{
			// Compares each UnitID as text with the id label; the first match is spawned and
			// nothing happens if none match.
			if (Convert.ToString(current.UnitID) == txtId.text)
			{
				string id = current.ActionID;
				SelectChar(id);
				break;
			}
		}
	}

	public void SelectChar(string id)
	{
        objMenuBase.SetActive(true);
        objMenuCtrl.SetActive(true);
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
        isSelAtker = isAtker;
        
        objMenuBase.SetActive(false);
        objMenuCtrl.SetActive(false);
        trCharNameList.gameObject.SetActive(true);
    }

    public void Slower()
    {
        // One tenth of the chosen speed, e.g. 0.1 at 100%, or 0 while paused.
        Time.timeScale = tglPlay.isOn ? sldSpeed.value * 0.1f : 0f;
    }

    public void ToggleEffect(int idx)
    {
        sldEff[idx].gameObject.SetActive(tglEff[idx].isOn);
    }

	protected override void Awake()
	{
		base.Awake();
		// The containers and World are created here before anything below reads World.cam or
		// World.single.
		Bundle.single.Init();
		ContainerSys.MusicContainer.single.Init();
		UnitBase.colRim = Info.RimUnitEditor;
		QualitySettings.shadowDistance = 22f;
		World.single = new World();
		World.cam = UnityEngine.Object.FindObjectOfType<FieldCamera>();
		World.single.saturation = World.cam.GetComponent<Saturation>();
		World.single._InitSecuritySet();
		PagePlay.obj = new PagePlay();
		World.single.eWorldType = World.Type.Battle;
		this.mainCamera = World.cam.transform.GetComponent<Camera>();
		EffectSys.EffManager.single.SetCamera(World.cam.transform);
		Smart.BeginSearch(this);
		this.objMenuBase = Smart.CHILD("MenuBase").gameObject;
		this.objLoading = Smart.CHILD("ActiveBeforeSave/Loading").gameObject;
		this.sldDist = Smart.CHILD<Slider>("MenuBase/SliderDist");
		this.txtDist = Any.CHILD<Text>(this.sldDist, "Point/Text");
		this.txtField = Smart.CHILD<Text>("BtnSelField/Text");
		this.txtSkillName = Smart.CHILD<Text>("MenuBase/Skill/Text");
		this.txtId = Smart.CHILD<Text>("MenuBase/BtnSelChar/Text");
		this.trCharNameList = (RectTransform)Smart.IN("CharNameList");
		Smart.OUT();
		Smart.IN("MenuEffect");

		for (int i = 0; i < 4; i++)
		{
			this.tglEff[i] = Smart.CHILD<Toggle>("BtnEff" + i);
			this.sldEff[i] = Smart.CHILD<Slider>("Slider" + i);
			this.txtEff[i] = Any.CHILD<Text>(this.tglEff[i], "Text");
		}
		Smart.OUT();
		this.objMenuCtrl = Smart.IN("MenuControl").gameObject;
		this.tglPlay = Smart.CHILD<Toggle>("BtnAniPlay");
		this.txtPlay = Smart.CHILD<Text>("BtnAniPlay/Text");
		this.txtSpeed = Smart.CHILD<Text>("AniSpeed/Text");
		this.sldPlay = Smart.CHILD<Slider>("SliderAniPos");
		this.sldSpeed = Smart.CHILD<Slider>("SliderSpeed");
		Smart.OUT();
		this.trAnimationList = Smart.CHILD<RectTransform>("AnimationList");
		// Restored before LoadField runs, so the saved field is loaded.
		this.background = PlayerPrefs.GetInt("editor_dungeon", 0);
		base.StartCoroutine(this.LoadField());
		this.angleUnit = PlayerPrefs.GetFloat("editor_angle", 0f);
		this.sldSpeed.value = PlayerPrefs.GetFloat("editor_speed", 1f);

		for (int j = 0; j < 4; j++)
		{
			bool effOn = PlayerPrefs.GetInt("editor_eff" + j + "_on", 0) == 1;
			this.tglEff[j].isOn = effOn;
			this.sldEff[j].gameObject.SetActive(effOn);
			// maxValue is set before value so that a saved time above the default range is not
			// clamped by the slider.
			this.sldEff[j].maxValue = PlayerPrefs.GetFloat("editor_eff" + j + "_maxtime", 1f);
			this.sldEff[j].value = PlayerPrefs.GetFloat("editor_eff" + j + "_time", 0f);
			this.ChangeEffTime(j);
		}

		// ChangeDist cannot place units until a grid exists; LoadField places them again when it
		// finishes.
		sldDist.value = (float)PlayerPrefs.GetInt("editor_dist", 6);
		ChangeDist();
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
        // These keys mirror those read in Awake and must stay in step with them.
        PlayerPrefs.SetInt("editor_dist", (int)this.sldDist.value);
        PlayerPrefs.SetInt("editor_dungeon", this.background);
        PlayerPrefs.SetFloat("editor_angle", this.angleUnit);
        PlayerPrefs.SetFloat("editor_speed", this.sldSpeed.value);

        for (int i = 0; i < 4; i++)
        {
            PlayerPrefs.SetInt("editor_eff" + i + "_on", this.tglEff[i].isOn ? 1 : 0);
            PlayerPrefs.SetFloat("editor_eff" + i + "_time", this.sldEff[i].value);
            PlayerPrefs.SetFloat("editor_eff" + i + "_maxtime", this.sldEff[i].maxValue);
        }
    }

    protected override void Start()
    {
        base.Start();
        World.single._init_event();
        base.StartCoroutine(this.InitAfterDictLoading());
        Info.InitReplacer();
        Lines.single.gameObject.SetActive(true);
    }

	protected override void Update()
	{
		// Nothing runs until an attacker has been spawned.
		if (!this.unitA)
		{
			return;
		}
		// On the first frame with an attacker, the category saved by _save_unit is played once.
		if (!this.initAni)
		{
			this.initAni = true;

			UnitBase.AniCat cat = (UnitBase.AniCat)PlayerPrefs.GetInt("editor_cat", 0);
            unitA.LoadAndPlayAnim(cat);
            timeToEnd = 0f;
        }

        if (unitA.IsAniLoop())
        {
            // A looping animation wraps by subtracting its length, e.g. length 1.2 and position
            // 1.25 give 0.05.
            if (unitA.GetAniLength() < unitA.GetAniPos())
            {
                timeToEnd = 0f;
                _reset_fired();
                unitA.SetAniPos(unitA.GetAniPos() - unitA.GetAniLength());
            }
        }
        else if (timeToEnd == 0f)
        {
            // The first frame a non-looping animation is seen stopped records the time; the branch
            // below replays unitA.cat once timeAniGap has passed.
            if (!unitA.IsAniPlaying(UnitBase.AniCat.Max))
            {
                timeToEnd = Time.timeSinceLevelLoad;
            }
        }
        else if (timeToEnd + PageEditor.timeAniGap < Time.timeSinceLevelLoad)
        {
            timeToEnd = 0f;
            _reset_fired();
            unitA.PlayAnimation(unitA.cat);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            tglPlay.isOn = !tglPlay.isOn;
            ContainerSys.SoundContainer.single.Play("BtnClick");
        }

        // Starts at the current angle, so with no arrow held the target equals it and the unit
        // does not turn.
        float uv = angleUnit;
        if (Input.GetKey(KeyCode.RightArrow))
        {
            if (Input.GetKey(KeyCode.UpArrow)) uv = 45f;
            else if (Input.GetKey(KeyCode.DownArrow)) uv = 135f;
            else uv = 90f;
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            if (Input.GetKey(KeyCode.UpArrow)) uv = -45f;
            else if (Input.GetKey(KeyCode.DownArrow)) uv = -135f;
            else uv = -90f;
        }
        else if (Input.GetKey(KeyCode.UpArrow)) uv = 0f;
        else if (Input.GetKey(KeyCode.DownArrow)) uv = 180f;

        if (this.angleUnit != uv)
        {
            // Turns at most 200 degrees per scaled second along the shorter way, so 0 to 180 takes
            // 0.9 s at speed 1, and turning stops while paused.
            this.angleUnit = Mathf.MoveTowardsAngle(this.angleUnit, uv, Time.deltaTime * 200f);
            _auto_set_unit_pos_rot();
        }

        float aniPos = unitA.GetAniPos();
        sldPlay.maxValue = unitA.GetAniLength();
        sldPlay.value = aniPos;
        txtPlay.text = (tglPlay.isOn ? "PLAY " : "STOP ") + aniPos.ToString("0.00");

        if (changedAni)
        {
            changedAni = false;
            for (int i = 0; i < 4; i++)
            {
                // Effect times are capped 0.1 s before the end of the animation.
                sldEff[i].maxValue = unitA.GetAniLength() - 0.1f;
            }
        }

        _update_fire();

        if (Input.GetKeyDown(KeyCode.F5))
        {
            if (unitA)
            {
                // F5 respawns the current attacker from its own ActionID.
                isSelAtker = true;
                mainCamera.cullingMask = 257;
                SetUnit(unitA.info.ActionID);
            }
        }
        if (Input.GetKeyDown(KeyCode.F8))
        {
            World.updateWindow = true;
            World.ToggleShowCollision();
        }
        if (Input.GetKeyDown(KeyCode.Home))
        {
            // Cycles 1 to 6 and back to 1; the new step only takes effect on the next spawn.
            if (unitStep == 1)
            {
                unitStep = 6;
            }
            else if (unitStep == 3)
            {
                unitStep = 16;
            }
            else
            {
                unitStep = 1;
            }
            GameDebug.Log("<color=#ffffff>Set unit modeling step - " + unitStep + "</color>");
        }

        World.UpdateVisualCollision();
    }

    /// <summary>
    /// Needs World.grid, so it does nothing before the field loads. The defender stands
    /// distDefencer + radiusHit along the facing direction and faces back; at angle 90 with
    /// distance 2.5 and radius 0.5 the offset is (3, 0), giving grid point (23, 20).
    /// </summary>
    void _auto_set_unit_pos_rot()
    {
        if (!World.grid)
        {
            return;
        }
        if (unitA)
        {
            unitA.transform.localPosition = World.grid.GetVector3(posUnit);
            unitA.transform.localRotation = Quaternion.Euler(0f, angleUnit, 0f);
        }
        if (unitB)
        {
            float uv = angleUnit * Mathf.Deg2Rad;
            float dist = distDefencer + unitB.radiusHit;
            Vector2 off = new Vector2(Mathf.Sin(uv), Mathf.Cos(uv)) * dist;
            unitB.transform.localPosition = World.grid.GetVector3(posUnit + off);
            unitB.transform.localRotation = Quaternion.Euler(0, angleUnit + 180f, 0);
        }
    }

    void _refresh_ani_list()
    {
        if (unitA == null)
        {
            return;
        }
        RectTransform rtContent = (RectTransform)trAnimationList.FindChild("Contents");
        // Old entries are destroyed before one button is built for each of the categories 0 to 31,
        // placed 82 units apart.
        foreach (Transform tr in rtContent)
        {
            Destroy(tr.gameObject);
        }
        int id = 0;
        for (int i = 0; i < 32; i++)
        {
            UnitBase.AniCat cat = (UnitBase.AniCat)i;
            GameObject objElt = ContainerMonitor.Instantiate<GameObject>(prefabElt);
            objElt.name = "Elt" + id.ToString("000");
            RectTransform rtElt = (RectTransform)objElt.transform;
            rtElt.SetParent(rtContent);
            rtElt.anchoredPosition = new Vector2(0f, -36f + -82f * id);
            rtElt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360f);
            rtElt.localScale = Vector3.one;
            Any.CHILD<Text>(rtElt, "Text").text = cat.ToString();
            Button btn = rtElt.GetComponent<Button>();
            // cat is declared inside the loop, so each button keeps its own category.
            btn.onClick.AddListener(delegate ()
            {
                SelectAni(cat);
            });
            id++;
        }
        // The content height matches the entry count, e.g. 32 entries give 2624.
        rtContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, id * 82f);
    }

    void _refresh_unit_list()
    {
        // This list is built only once, from InitAfterDictLoading, and is not cleared first.
        RectTransform rtContent = (RectTransform)trCharNameList.FindChild("Contents");
        List<Unit_config> nameUnit = ConfigMgrHelper.GetAllUnitInfo();
        int objElt = 0;
        foreach (Unit_config strName in nameUnit)
        {
            GameObject rtElt = ContainerMonitor.Instantiate<GameObject>(prefabElt);
			float index = (float)objElt;
			rtElt.name = "Elt" + index.ToString("000");
			RectTransform btn = (RectTransform)rtElt.transform;
			btn.SetParent(rtContent);
			btn.anchoredPosition = new Vector2(0f, -36f + -82f * (float)objElt);
			btn.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360f);
			btn.localScale = Vector3.one;
			Any.CHILD<Text>(btn, "Text").text = strName.UnitID + " " + STR.Get(strName.Name);
			Button component = btn.GetComponent<Button>();
			// Copied per iteration so each button selects its own unit.
			string id = strName.ActionID;
			component.onClick.AddListener(delegate()
			{
				SelectChar(id);
			});
			objElt++;
        }
        rtContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (float)objElt * 82f);
    }

    void _reset_fired()
    {
        for (int i = 0; i < 4; i++)
        {
            fired[i] = false;
        }
    }

    /// <summary>
    /// These keys are read back by InitAfterDictLoading and by the first Update.
    /// </summary>
    void _save_unit()
    {
        if (unitA)
        {
            PlayerPrefs.SetString("editor_unit_a", unitA.info.ActionID);
            PlayerPrefs.SetInt("editor_cat", (int)unitA.cat);
        }
        if (unitB)
        {
            PlayerPrefs.SetString("editor_unit_b", unitB.info.ActionID);
        }
    }

    void _update_fire()
    {
    }

    IEnumerator InitAfterDictLoading()
    {
        _refresh_unit_list();
        _refresh_ani_list();
        isSelAtker = true;
        // Falls back to "Warrior" for either slot when nothing is saved.
        SetUnit(PlayerPrefs.GetString("editor_unit_a", "Warrior"));
        isSelAtker = false;
        SetUnit(PlayerPrefs.GetString("editor_unit_b", "Warrior"));
        // Left true so that later spawns target the attacker until ShowCharList(false) is called.
        isSelAtker = true;
        yield return null;
    }

    IEnumerator LoadField()
    {
        objLoading.SetActive(true);
        // UI raycasts stay off until the new field has finished loading.
        raycaster.enabled = false;
        if (World.grid)
        {
            DestroyImmediate(World.grid.gameObject);
            FieldLight flt = FindObjectOfType<FieldLight>();
            if (flt)
            {
                DestroyImmediate(flt.gameObject);
            }
            GameObject objWind = GameObject.Find("Wind");
            if (objWind)
            {
                DestroyImmediate(objWind);
            }
            // One frame passes after the old field objects are destroyed before the next field
            // loads.
            yield return null;
        }
        string[] namesDungeon = { "FieldCanyonRaid1", "FieldForestRaid3", "FieldForestRaid2", "FieldForestRaid1" };
        // An index past the end wraps to the first field, e.g. 4 becomes 0.
        if (background > namesDungeon.Length - 1)
        {
            background = 0;
        }
        string nameDungeon = namesDungeon[background];
        // Drops the first five characters, so "FieldForestRaid3" is shown as "FORESTRAID3".
        txtField.text = "BACKGROUND\n" + nameDungeon.Substring(5).ToUpper();
        SceneContainer.single.Get(nameDungeon, "field/");
        AsyncOperation asyncLoadField = Application.LoadLevelAdditiveAsync(nameDungeon);
        yield return asyncLoadField;
        raycaster.enabled = true;
        SceneContainer.single.RemoveCache(nameDungeon, "field/");
        World.grid = FindObjectOfType<FieldGrid>();
        Transform trGrid = World.grid.transform;
        // For each i from 0 to 2, the first child whose name contains "Tile" and ends in digit i
        // gets render queue 2100; int.Parse throws if such a name does not end in a digit.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < trGrid.childCount; j++)
            {
                Transform tr = trGrid.GetChild(j);
                if (tr.name.IndexOf("Tile") < 0)
                {
                    continue;
                }
                int len = int.Parse(tr.name[tr.name.Length - 1].ToString());
                if (len != i)
                {
                    continue;
                }
                // This changes the shared material, so every renderer using it is affected.
                tr.GetComponent<Renderer>().sharedMaterial.renderQueue = 2100;
                break;
            }
        }
        _auto_set_unit_pos_rot();
        objLoading.SetActive(false);
    }

    void OnEnable()
    {
        obj = this;
    }

    /// <summary>
    /// The slot's current unit is removed from World.listUnit and destroyed before the id is looked
    /// up; returns null when no config has that ActionID.
    /// </summary>
    UnitBase SetUnit(string id)
    {
        if (isSelAtker)
        {
            if (unitA)
            {
                World.listUnit.Remove(unitA);
                Destroy(unitA.gameObject);
            }
        }
        else if (unitB)
        {
            World.listUnit.Remove(unitB);
            Destroy(unitB.gameObject);
        }
        List<Unit_config> lst = ConfigMgrHelper.GetAllUnitInfo();
        Unit_config infoUnit = null;
        foreach (Unit_config unity in lst)
        {
            if (unity.ActionID == id)
            {
                infoUnit = unity;
                break;
            }
        }
        if (infoUnit == null)
        {
            GameDebug.Log("SetUnit -> infoUnit = null");
            return null;
        }
        // IsNew equal to 1 is passed as the flag; unitStep picks the model step.
        GameObject objUnit = UnitContainer.single.Get(infoUnit.Res, unitStep, infoUnit.IsNew == 1);
        objUnit.name = STR.Get(infoUnit.Name);
        UnitBattle uBattle = objUnit.AddComponent<UnitBattle>();
        uBattle.info = infoUnit;
        uBattle.unitInfo = new JUnitInfo();
        uBattle.unitInfo.m_sUnitID = (JShort)(short)infoUnit.UnitID;
        uBattle.enabled = true;
        uBattle._world = World.single;
        World.listUnit.Add(uBattle);
        // The attacker becomes the camera target and World.mainHero; the defender is added to the
        // enemy zone list.
        if (isSelAtker)
        {
            this.changedAni = true;
            this.unitA = uBattle;
            World.cam.SetTarget(uBattle.transform, false);
            World.mainHero = uBattle;
            this.unitA.friendly = true;
        }
        else
        {
            this.unitB = uBattle;
            World.single.listEnemyZone.Add(uBattle);
        }
        _auto_set_unit_pos_rot();
        // Layer 8 is the layer the log message expects units to use.
        if (uBattle.gameObject.layer != 8)
        {
            GameDebug.LogError(infoUnit.Res + " is not at layer Unit");
        }
        // Saves after each spawn so the last pair of units is restored next time.
        _save_unit();
        return uBattle;
    }
}
