/*
 * Provides the base battle HUD: floating damage numbers, words and gold messages, the battle
 * clock, and the outcome when time runs out. AddDamage, AddMsg and AddWord reuse an object from
 * DamagePool for their EnumDamage type when one is queued, or else instantiate a prefab; then they
 * set up its component and call Init. InitLimitTime reads the dungeon's battle type config into
 * the time limit and the World riot settings, and starts _CheckTimeLimit. That coroutine updates
 * the clock text each frame and, in countdown mode, settles the battle per world type once the
 * limit passes. Derived pages override HideUI, ShowUI and PortraitHpChange.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using FastBuf;
using ContainerSys;
using UnityEngine.UI;
using JClass;

public class PagePlay : PageMgr
{
    public enum MsgEnum
    {
        EGold
    }

	/// <summary>
	/// Set in OnEnable; OnDestroy clears it only when it still points at this instance, so a newer
	/// page's reference is kept.
	/// </summary>
	public static PagePlay obj = null;
	public static Transform trCamEff = null;

	/// <summary>
	/// AddDamage picks among these colours: the heal colour for positive values, otherwise by
	/// priority avoid, friendly, critical, pierce, immune, then normal.
	/// </summary>
	static Color COL_NOR = new Color32(255, 255, 255, 255);
	static Color COL_CRITICAL = new Color32(255, 206, 045, 255);
	static Color COL_FRIENDLY = new Color32(237, 028, 036, 255);
	static Color COL_BAD = new Color32(128, 128, 128, 255);
	static Color COL_HEAL = new Color32(104, 255, 066, 255);
	static Color COL_PIERCE = new Color32(255,054,054,255);

	public Image imgFull;

	public GUIMagicEffect[] magic_effects = null;

	public GameObject objTime;
	[HideInInspector]
	public bool overLimitTime = false;
	public TextGradient textTime;
	/// <summary>
	/// Loaded from BattleType_config; selects which timeout branch _CheckTimeLimit takes.
	/// </summary>
	bool overTime2Lose = false;

	float timeLimit = 0f;
    bool useFrameTime = false;
    /// <summary>
    /// True counts down from timeLimit; false counts elapsed time up, capped at 999.
    /// </summary>
    bool useReverseTime = true;
    /// <summary>
    /// Copied from the battle type config into each damage number's ScaleRevise.
    /// </summary>
    float damageTextScale = 1f;

    /// <summary>
    /// Holds critical number transforms; non-critical numbers are moved to the sibling index of the
    /// first entry so that they draw beneath it. RemoveCriticalDamage takes entries out.
    /// </summary>
    protected List<Transform> listCritical = new List<Transform>();

	[HideInInspector]
	public float useTime = 0f;

    public GameObject DamageCanvas = null;

    /// <summary>
    /// Queues of inactive objects keyed by type; the Add methods dequeue one and reactivate it when
    /// the queue is non-empty.
    /// </summary>
    public Dictionary<EnumDamage, Queue> DamagePool = new Dictionary<EnumDamage, Queue>();
    /// <summary>
    /// Zero shows nothing. A positive value is a heal shown with a plus sign; a negative value
    /// shows its magnitude. Example: -120 with friendly and critical set shows 120 in COL_FRIENDLY,
    /// because friendly comes first in the colour chain.
    /// </summary>
    public void AddDamage(Vector3 posHit, int dmg, bool friendly, bool critical, bool avoid, bool immune, bool pierce, bool rival = false)
    {
        if (dmg == 0)
            return;

        EnumDamage eDamageType = EnumDamage.DAMAGE;
        string strPrefab = "damage";

        GameObject go;
        RectTransform trans;
        if (DamagePool.ContainsKey(eDamageType) && DamagePool[eDamageType].Count > 0)
        {
            go = (GameObject)DamagePool[eDamageType].Dequeue();
            trans = (RectTransform)go.transform;
            go.SetActive(true);
        }
        else
        {
            GameObject prefab = UIContainer.single.Get(strPrefab);
            go = ContainerMonitor.Instantiate<GameObject>(prefab);
            go.name = "Damage";

            trans = (RectTransform)go.transform;
            trans.SetParent(DamageCanvas.transform);
        }

        // The prefab here is "damage", so the object takes the else path and is placed below the
        // first tracked critical entry, if any.
        if (strPrefab == "damagecri")
        {
            listCritical.Add(go.transform);
        } 
        else
		{
			// Bug:159
            if ( listCritical.Count > 0 && trans != null)
                trans.SetSiblingIndex(listCritical[0].GetSiblingIndex());
		}

        Damage comp = go.GetComponent<Damage>();
        comp.posWorld = posHit;
        comp.Dmg = (int)Mathf.Abs(dmg);
        comp.ScaleRevise = damageTextScale;
        if (dmg > 0)
        {
            comp.color = COL_HEAL;
            comp.add_plus = true;
        }
        else
        {
			if(avoid)
				comp.color = COL_BAD;
			else if(friendly)
	            comp.color = COL_FRIENDLY;
            else if(critical)
                comp.color = COL_CRITICAL;
            else if(pierce)
                comp.color = COL_PIERCE;
            else if(immune)
                comp.color = COL_BAD;
			else
                comp.color = COL_NOR;
        }
        if (dmg < 0)
            comp.add_plus = false;
        comp.avoid = avoid;
        comp.immune = immune;
        comp.pierce = pierce;
        comp.rival = rival;
        comp.Init();
    }

    /// <summary>
    /// Only EGold exists, so key is always "MsgGold". Unlike damage numbers, new objects are
    /// parented to this page's transform rather than DamageCanvas, and SetText runs after Init.
    /// </summary>
    public void AddMsg(MsgEnum e, Vector3 pos, string msg)
    {
        string key = "MsgGold";
        EnumDamage eDamageType = EnumDamage.Msg;
        switch (e)
        {
        case MsgEnum.EGold:
            key = "MsgGold";
            break;
        }

        GameObject go;
        RectTransform trans;
        if (DamagePool.ContainsKey(eDamageType) && DamagePool[eDamageType].Count > 0)
        {
            go = (GameObject)DamagePool[eDamageType].Dequeue();
            trans = (RectTransform)go.transform;
            go.SetActive(true);
        }
        else
        {
            GameObject prefab = UIContainer.single.Get(key);
            go = ContainerMonitor.Instantiate<GameObject>(prefab);
            go.name = "MsgGold";

            trans = (RectTransform)go.transform;
            trans.SetParent(this.transform);
        }

        MsgGold comp = go.GetComponent<MsgGold>();
        comp.posWorld = pos;
        comp.Init();
        comp.SetText(msg);
    }

    /// <summary>
    /// Words use a fixed green and are moved to the last sibling, so they draw above every other
    /// item under the same parent.
    /// </summary>
    public void AddWord(Vector3 posHit, string word)
    {
        GameObject go;
        RectTransform trans;
        if (DamagePool.ContainsKey(EnumDamage.DAMAGEWORD) && DamagePool[EnumDamage.DAMAGEWORD].Count > 0)
        {
            go = (GameObject)DamagePool[EnumDamage.DAMAGEWORD].Dequeue();
            trans = (RectTransform)go.transform;
            go.SetActive(true);
        }
        else
        {
            GameObject prefab = UIContainer.single.Get("damageword");
            go = ContainerMonitor.Instantiate<GameObject>(prefab);
            go.name = "Damage";

            trans = (RectTransform)go.transform;
            trans.SetParent(DamageCanvas.transform);
        }
        trans.SetAsLastSibling();
        DamageWord comp = go.GetComponent<DamageWord>();
        comp.posWorld = posHit;
        comp.word = word;
        comp.color = new Color32(047, 255, 104, 255);
        comp.Init();
    }

    /// <summary>
    /// Example: limit 90 and elapsed 12.3 give CeilToInt(77.7) = 78; the value goes negative once
    /// the limit has passed.
    /// </summary>
    public float GetRemainTime()
    {
        return Mathf.CeilToInt(timeLimit - World.single.GetElapsed());
    }

    public virtual void HideUI()
    {
    }

    /// <summary>
    /// Tutorials and missing configs leave timeLimit at 0. Riot values are written to World only
    /// when RiotTime is above zero.
    /// </summary>
    public void InitLimitTime()
    {
        timeLimit = 0f;

        if (!World.single.isTutorial)
        {
            Dungeon_config confDun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(World.single.curSelectedDunID);
            if (null != confDun)
            {
                BattleType_config confType = ConfigMgr.getInstance().getByEntry<BattleType_config>(confDun.DunType);
                if (null != confType)
                {
                    World.single.totalBattleTime = timeLimit = confType.TotalTime;
                    overTime2Lose = confType.OverTime2Lose;
                    if (confType.RiotTime > 0f)
                    {
                        World.single.timeRiot = confType.RiotTime;
                        World.single.riotRatio_pre = confType.RiotRatio;
                        World.single.hasRoit = true;
                    }
                    damageTextScale = confType.DamageTextScale;
                }
            }
        }

        // The frame and coroutine run when a limit is configured or time counts up; a countdown
        // with no limit shows neither.
        useFrameTime = timeLimit > 0 || !useReverseTime;
        // frame
        if (objTime)
        {
            objTime.SetActive(useFrameTime);
        }

        // time
        if (useFrameTime)
        {
            // The coroutine receives the configured limit; the field is set to 900 only when no
            // limit is configured, so the countdown uses the configured value.
            StartCoroutine(_CheckTimeLimit(timeLimit));
        }
        // Runs after the coroutine has received its value, so the 900 affects only GetRemainTime.
        if (timeLimit <= 0f)
            timeLimit = 900f; // debug
    }

    public virtual void PortraitHpChange(int idx, bool friendly, bool isHeal)
    {
    }

    public void RefreshBuffIcon(UnitBattle unit)
    {
        foreach (GUIMagicEffect me in magic_effects)
        {
            if (me.owner == unit)
            {
                me.Refresh();
            }
        }
    }

    public void RefreshBuffIcon(int idx)
    {
        magic_effects[idx].Refresh();
    }

    public void RemoveCriticalDamage(Transform tr)
    {
        listCritical.Remove(tr);
    }

    public virtual void ShowUI()
    {
    }

    /// <summary>
    /// On damage, shakes the portrait (its parent object for the friendly portrait at index 0) and
    /// adds the dot effect; on heal, it adds only the heal effect.
    /// </summary>
    protected void AddPortraitEff(Transform trPortrait, int idx, bool friendly, bool isHeal)
    {
        if (!isHeal)
        {
            GameObject goPortraitWithHp = (idx == 0 && friendly) ? trPortrait.parent.gameObject : trPortrait.gameObject;
            Any3D.AddGUIQuake(goPortraitWithHp, 16, 0);
            Any3D.AddGUIEffect(trPortrait, "guibuffdot");
        }
        else
        {
            Any3D.AddGUIEffect(trPortrait, "guibuffheal");
        }
    }

    /// <summary>
    /// Runs in the background only inside the editor, and fixes the shadow distance at 22.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
		ShowConmonFrame(false);

        Info.InitReplacer();

        QualitySettings.shadowDistance = 22f;

        Application.runInBackground = Application.isEditor;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (this == obj)
        {
            obj = null;
        }
    }

    protected virtual void OnEnable()
    {
		obj = this;
    }

    protected override void Update()
    {
        base.Update();
    }
    
	/// <summary>
	/// Runs once per frame until the World reports appreciate_complete or delayingReportFinish.
	/// Example: limit 60 and elapsed 51.2 give useTime 9 and the text "009", and "count" plays
	/// because 0 &lt; 9 &lt; 11. The sound plays only when the text changes, so once per second.
	/// </summary>
	IEnumerator _CheckTimeLimit(float timeLimit)
	{
		while(true)
		{
			if(World.single.appreciate_complete || World.single.delayingReportFinish)
				yield break;

            float worldElapsed = World.single.GetElapsed();
            useTime = useReverseTime ? Mathf.CeilToInt(timeLimit - worldElapsed) : worldElapsed;
            if (!useReverseTime && useTime > 999f)
                useTime = 999f;
            int restTime = Mathf.CeilToInt(Mathf.Max(0, useTime));
            string strNew = restTime.ToString("000");
            if (textTime.text != strNew)
            {
                textTime.text = strNew;
                if (0 < restTime && restTime < 11)
                {
                    SoundContainer.single.Play("count");
                }
            }
			// With overTime2Lose set, Raid/TeamRaid and LocalTreasure/LabyrinthField report
			// failure and call DieAllTeam(true, true), and GuildDun terminates the team first. PVP
			// does nothing, and other types call DieAllTeam(true). The two type checks are
			// separate if chains, so Raid and TeamRaid also reach the final DieAllTeam(true).
			if(useReverseTime && timeLimit < worldElapsed)
			{
				overLimitTime = true;

				bool bGreaterHPOurHeroes = false;
				if(overTime2Lose)
				{
                    if (World.single.eWorldType == World.Type.Raid || World.single.eWorldType == World.Type.TeamRaid)
                    {
                        World.single.ReportFinish(false);
                        World.single.DieAllTeam(true, true);
                    }
                    if (World.single.eWorldType == World.Type.LocalTreasure || World.single.eWorldType == World.Type.LabyrinthField)
                    {
                        World.single.ReportFinish(false);
                        World.single.DieAllTeam(true, true);
                    }
                    else if (World.single.eWorldType == World.Type.PVP)
					{
					}
                    else if (World.single.eWorldType == World.Type.GuildDun)
                    {
                        World.single.TerminateTeam();
                        World.single.ReportFinish(false);
                        World.single.DieAllTeam(true, true);
                    }
					else
					    World.single.DieAllTeam(true);
				}
				else
				{
					// Without overTime2Lose, PVP does nothing; other types compare team HP with
					// IsGreaterHeroesHP, calling DieAllTeam(false) and playing "win" when ours is
					// greater, and DieAllTeam(true) otherwise.
					if(World.single.eWorldType == World.Type.PVP)
					{
					}
					else
					{
						if(bGreaterHPOurHeroes = World.single.IsGreaterHeroesHP())
							World.single.DieAllTeam(false);
						else
							World.single.DieAllTeam(true);

						if(bGreaterHPOurHeroes)
						{
							MusicContainer.single.Play("win");
						}
					}
				}
                yield break;
            }

			yield return null;
		}
	}
}
