/*
 * Runs the play screen for a maze floor on top of the touch-pad movement page. On Start it reads
 * the current floor's config and gathers its enemy effect id and positive field effect ids.
 * RefreshUIBuffList then draws those effects, together with the run's current buffs, as a row of
 * icon elements that are created on demand. The page keeps the enabled instance in a static
 * reference and swaps one command while a labyrinth battle is running. It also adds the time from
 * the end of Start to destruction to a shared play-time counter.
 */
using FastBuf;
using System.Collections.Generic;
using UtilSys;
using UnityEngine;
using UnityEngine.UI;

public class PagePlayMaze : PagePlayMoving
{
	/// <summary>
	/// 인게임 화면에서 생성되는 미니 맵 프리팹
	/// </summary>
	public GameObject prefab_minimap;
	/// <summary>
	/// 감지 아이템 사용시 인게임 화면에서 생성되는 감지 이펙트
	/// </summary>
	public GameObject prefab_reveal;

	/// <summary>
	/// 싱글톤 객체
	/// </summary>
	public static PagePlayMaze obj;

	/// <summary>
	/// Icon elements in creation order. Element i sits 85 units left of the row origin, and the
	/// list only grows.
	/// </summary>
	private List<MagicEffectElt> m_eltFieldBuffs = new List<MagicEffectElt>();
	private Labyrinth_config m_infoLby;
	/// <summary>
	/// Effect ids taken from the floor config in Start. Nothing shown here changes them afterwards.
	/// </summary>
	private List<short> m_fieldBuffs = new List<short>();
	private Text m_textName;
	/// <summary>
	/// realtimeSinceStartup recorded at the end of Start. It stays 0 if Start returns before that
	/// point.
	/// </summary>
	private float m_timestart_for_log = 0.0f;
	private Transform m_trBuffList = null;
	private Transform m_trEnemyBuffList = null;

	#region 프레임웍
	/// <summary>
	/// While a labyrinth battle is running, "&gt;SelectZone" is replaced by "&gt;GreatMazeField"
	/// before the base class handles it. All other commands pass through unchanged.
	/// </summary>
	public override void ExcuteCommand(string cmd)
	{
		if (Info.curLbyBattle.isStart)
		{
			switch (cmd)
			{
			case ">SelectZone":
				cmd = ">GreatMazeField";
				break;
			}
		}
		base.ExcuteCommand(cmd);
	}

	public void RefreshUIBuffList() 
	{
		// The slots needed are the field effects plus the current run buffs. Missing elements are
		// created so that every index below count exists.
		int count = m_fieldBuffs.Count + Info.lbyFieldProg.m_listCurBuff.Count;
		for (int i = 0; i < count; ++i)
		{
			if (i >= m_eltFieldBuffs.Count)
			{
				_create_elt(i);
			}
		}

		// Slots are filled from the highest index down. With 2 field effects and 1 buff, count is
		// 3: the field effects go to elements 2 and 1 and the buff to element 0, so field effects
		// sit farthest left.
		int index = count - 1;
		foreach (short buff in m_fieldBuffs)
		{
			MagicEffectElt elt = m_eltFieldBuffs[index];
			elt.SetEffID(index, buff, (byte)ConfigMgrHelper.GetFieldLv(m_infoLby));
			--index;
		}

		foreach (short buff in Info.lbyFieldProg.m_listCurBuff)
		{
			LabyrinthBuff_config cfgBuff = ConfigMgrHelper.GetLbyBuffInfo(buff);
			// An unknown buff id is logged and skipped without decrementing index, so the next
			// buff takes that slot.
			if (cfgBuff == null)
			{
				GameDebug.LogWarning("Invalid Labyrinth BuffID: " + buff.ToString());
				continue;
			}

			MagicEffectElt elt = m_eltFieldBuffs[index];
			elt.SetEffID(index, (short)cfgBuff.MagicEffID, (byte)ConfigMgrHelper.GetFieldLv(m_infoLby));
			--index;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		// Resolves the buff row and the floor name text under ClipRU. _create_elt parents new
		// icons to m_trBuffList, so this has to run before RefreshUIBuffList.
		Smart.BeginSearch(this);
		Smart.IN("ClipRU");
		m_trBuffList = Smart.CHILD("BuffList");
		m_textName = Smart.CHILD<Text>("FrameFieldName/FieldName");
		Smart.OUT();
		Smart.OUT();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (obj == this)
		{
			obj = null;
		}

		// Adds the seconds since Start finished to the shared log counter.
		Info.lbyPlayTime_for_log += Time.realtimeSinceStartup - m_timestart_for_log;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		obj = this;
	}

	protected override void Start()
	{
		base.Start();

		m_textName.text = Info.GetLbyFloorName(Info.lbyFieldProg.m_sLbyID);
		ContainerSys.MusicContainer.single.Play("defcon");

		// With no floor config, no effects are collected, no icons are drawn and the log start
		// time stays 0.
		m_infoLby = ConfigMgrHelper.GetLabyrinthInfo(Info.lbyFieldProg.m_sLbyID);
		if (m_infoLby == null)
		{
			return;
		}
		// Only positive ids count as effects; 0 or below means none.
		if (m_infoLby.EnemyEffID > 0)
		{
			m_fieldBuffs.Add((short)m_infoLby.EnemyEffID);
		}

		foreach (short buff in ConfigMgrHelper.GetFieldEffIDList(m_infoLby))
		{
			if (buff > 0)
			{
				m_fieldBuffs.Add(buff);
			}
		}

		RefreshUIBuffList();
		m_timestart_for_log = Time.realtimeSinceStartup;
	}
	#endregion

	#region 내부 함수
	private MagicEffectElt _create_elt(int idx)
	{
		// Clones the shared effect element prefab and parents it under the buff row, then adds it
		// to the list so that its index matches idx.
		GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("MagicEffectElt"));
		obj.name = "Buff_" + idx.ToString();
		RectTransform tr = obj.transform as RectTransform;
		tr.SetParent(m_trBuffList);
		UtilSys.JUtil.InitTransform(tr);
		// Icons are 72x72 and spaced 85 units leftward, so index 3 sits at x = -255.
		tr.sizeDelta = new Vector2(72.0f, 72.0f);
		tr.localPosition = new Vector3(-85.0f * idx, 0.0f, 0.0f);

		MagicEffectElt elt = obj.GetComponent<MagicEffectElt>();
		m_eltFieldBuffs.Add(elt);

		return elt;
	}
	#endregion
}
