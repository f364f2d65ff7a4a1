/*
 * Plays a timed unit-reveal sequence in its own camera view. StartAnimation resets state, spawns
 * the opening effects, locks the other UI, turns off every other camera and starts the ShowUnits
 * coroutine, which steps through thunder, drama and unit display on configurable delays. At the
 * end the coroutine restores the saved cameras, unblocks the UI, hides the scene root and clears
 * the spawned objects. The UI lock is released after a short extra wait. The cameras, m_bPlaying
 * and the anchor transforms found in Awake are shared by these steps, and OnDestroy undoes
 * whatever a sequence still in progress had changed.
 */
using UnityEngine;
using System.Collections;
using UtilSys;
using UnityEngine.UI;
using System.Collections.Generic;
using ContainerSys;

public class RandomBoxScene : MonoBehaviour {

    public int m_nTestcount;

    private GameObject m_objControl;

    private Camera m_camDisplay;

    /// <summary>
    /// Ten unit anchors and four fire anchors, filled by Awake from child paths numbered 1 to 10
    /// and 1 to 4. The fixed loop counts in AddUnits and ClearEffects rely on these sizes.
    /// </summary>
    private Transform[] m_UnitPos = new Transform[10];
    private Transform[] m_BlueFireBuringPos = new Transform[4];

    /// <summary>
    /// Each non-display camera with the enabled flag it had before the sequence turned it off. The
    /// dictionary is emptied when the cameras are restored.
    /// </summary>
    private Dictionary<Camera, bool> m_dictCameraBackUp = new Dictionary<Camera, bool>();

    /// <summary>
    /// True from StartAnimation until the UI lock is released, so OnDestroy knows whether cameras
    /// and UI still need restoring.
    /// </summary>
    private bool m_bPlaying = false;


    private Transform m_MagicPos;
    public float m_fMagicTime = 1;
    private Transform m_ThunderPos;
    public float m_fThunderTime = 4;
    private Transform m_DramaPos;
    public float m_fDramaTime = 0.1f;

	public float m_fShowTime = 5;

    private Button btnHideClick;
    private GameObject objParent;

	//const var
	private const string SOUND_EXPLORENAME = "zhaomu";
	private const int SOUND_VOLUME = 1;
	private AudioSource bgAudioSource;

	//singleton 
	[HideInInspector]
	public static RandomBoxScene single = null;

    public void StartAnimation()
	{
        StopAllCoroutines();
        // Restoring first matters when a sequence restarts midway: BackUpAllOtherCamera clears the
        // saved states, and it would otherwise record the cameras as already disabled and lose
        // their earlier flags.
        ResumeAllOtherCamera();
        m_bPlaying = true;
        List<int> units = PageGate.GetUnits;
        CommonFun.ShowSkyBox(false);
		ClearEffects ();
		AddMagicEffect ();
        AddBlueFireBurning();
        AddHideUIRayCastBtn();
        m_objControl.SetActive(true);
        // Cameras are backed up and disabled only after the scene root is active, so the display
        // camera under it is the one left rendering.
        BackUpAllOtherCamera();
		StartCoroutine(ShowUnits (units));

		foreach (var id in units) {
			PushMgr.SetTDMsg(id,"HeroUnit");
		}
	}

    private void BackUpAllOtherCamera()
    {
        m_dictCameraBackUp.Clear();
        // Every camera except the scene's own display camera is recorded and disabled.
        Camera[] cams = FindObjectsOfType<Camera>();
        foreach (Camera cam in cams)
        {
            if (cam == m_camDisplay)
            {
                continue;
            }
            m_dictCameraBackUp.Add(cam, cam.enabled);
            cam.enabled = false;
        }
    }

    private void ResumeAllOtherCamera()
    {
        foreach (KeyValuePair<Camera, bool> keyValue in m_dictCameraBackUp)
        {
            // Unity's overloaded null test also catches cameras destroyed since the backup, and
            // those are skipped.
            if (!keyValue.Key)
            {
                continue;
            }
            keyValue.Key.enabled = keyValue.Value;
        }
        m_dictCameraBackUp.Clear();
    }

	/// <summary>
	/// With the default timings, the magic effect starts at 0 s, thunder and sound at 1 s, drama at
	/// 5 s and the units at 5.1 s. Teardown comes at 10.1 s and the UI unlock about 0.2 s after
	/// that.
	/// </summary>
	private IEnumerator ShowUnits(List<int> units)
    {
		yield return new WaitForSeconds (m_fMagicTime);


		AddThunderEffect ();
		StartExploreSound();

		yield return new WaitForSeconds (m_fThunderTime);


		AddDramaEffect ();

		yield return new WaitForSeconds (m_fDramaTime);

        AddUnits(units);

        yield return new WaitForSeconds(m_fShowTime);

        ResumeAllOtherCamera();

        PageMgr.BlockUI(false);

		m_objControl.SetActive (false);

		ClearEffects ();

        // The UI lock and the playing flag are released in a separate short coroutine, not at the
        // moment of teardown.
        StartCoroutine(WaitToRemoveHideUIRayCastBtn());
	}

    private IEnumerator WaitToRemoveHideUIRayCastBtn()
    {
        float totalTime = 0.2f;
        float rate = 0f;
        while (true)
        {
            // Unscaled time keeps this wait advancing even when Time.timeScale is 0.
            rate += Time.unscaledDeltaTime;
            if (rate >= totalTime)
            {
                RemoveHideUIRayCastBtn();
                m_bPlaying = false;
                break;
            }
            else
            {
                yield return null;
            }
        }
        yield return null;
    }

    private void AddUnits(List<int> units)
    {

		if (null == units){
			return;
		}

        int index = 0;
        foreach (int entry in units)
        {
            // Only ten slots exist, so extra ids are dropped. Ids with no config are skipped
            // without taking a slot: the ids [5, unknown, 7] fill UnitPos1 and UnitPos2.
            if (index >= 10)
            {
                break;
            }
			FastBuf.Unit_config unity = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(entry);
            if (null == unity)
            {
                continue;
            }
            GameObject unit = UnitContainer.single.Get(unity.Res, 1, unity.IsNew==1);

            // Units flagged IsNew are fetched in that mode and also get their default personal
            // weapon, keyed by the entry id.
            if (unity.IsNew == 1)
            {
                UnitContainer.single.AddDefaultPersonalWeaponForHero(unit, (short)entry);
            }

            unit.transform.SetParent(m_UnitPos[index]);
			unit.transform.localPosition = Vector3.zero;
			unit.transform.localScale = Vector3.one;
            UnitBase ub = unit.AddComponent<UnitBase>();
            ub.info = unity;
            // The added UnitBase carries the config and uses "lobby" as its normal animation.
            ub.custom_nor_ani = "lobby";
            ++index;
        }
    }

    private void ClearEffects()
    {
        // Children are gathered from every anchor first and destroyed afterwards. This removes the
        // units and effects of any earlier run before new ones are spawned.
        List<GameObject> itemsNeedDel = new List<GameObject>();
        for (int i = 0; i < 10; ++i)
        {
            for (int j = 0; j < m_UnitPos[i].childCount; ++j)
            {
                itemsNeedDel.Add(m_UnitPos[i].GetChild(j).gameObject);
            }
        }

        for (int i = 0; i < 4; ++i)
        {
            for (int j = 0; j < m_BlueFireBuringPos[i].childCount; ++j)
            {
                itemsNeedDel.Add(m_BlueFireBuringPos[i].GetChild(j).gameObject);
            }
        }

        for (int i = 0; i < m_MagicPos.childCount; ++i)
        {
            itemsNeedDel.Add(m_MagicPos.GetChild(i).gameObject);
        }

        for (int i = 0; i < m_ThunderPos.childCount; ++i)
        {
            itemsNeedDel.Add(m_ThunderPos.GetChild(i).gameObject);
        }

        for (int i = 0; i < m_DramaPos.childCount; ++i)
        {
            itemsNeedDel.Add(m_DramaPos.GetChild(i).gameObject);
        }
        foreach (GameObject del in itemsNeedDel)
        {
            if (null != del)
            {
                GameObject.Destroy(del);
            }
        }
    }

    void AddBlueFireBurning()
    {
        // One prefab is fetched once and cloned into each of the four fire anchors.
        var fire = UIContainer.single.Get("blue_fire_dianran");
        for (int i = 0; i < 4; ++i)
        {
            var obj = ContainerMonitor.Instantiate<GameObject>(fire);
            obj.transform.SetParent(m_BlueFireBuringPos[i]);
            JUtil.InitTransform(obj.transform);
        }
    }


	void AddMagicEffect()
    {
        var mgieff = UIContainer.single.Get("Lucky_House_tx02");
        var obj = ContainerMonitor.Instantiate<GameObject>(mgieff);
        obj.transform.SetParent(m_MagicPos);
        JUtil.InitTransform(obj.transform);
    }

    void AddThunderEffect()
    {
        var mgeff = UIContainer.single.Get("Lucky_House_tx");
        var obj = ContainerMonitor.Instantiate<GameObject>(mgeff);
        obj.transform.SetParent(m_ThunderPos);
        JUtil.InitTransform(obj.transform);
    }

    void AddDramaEffect()
    {
        var mgeff = UIContainer.single.Get("Lucky_House_tx01");
        var obj = ContainerMonitor.Instantiate<GameObject>(mgeff);
        obj.transform.SetParent(m_DramaPos);
        JUtil.InitTransform(obj.transform);
    }

	protected void Awake()
	{
		// The paths must match the prefab hierarchy, since the other methods use these transforms
		// without checks.
		m_objControl = transform.FindChild("Control").gameObject;
        m_camDisplay = transform.FindChild("Control/Lucky_House_Camera").GetComponent<Camera>();
        for (int i = 0; i < 10; ++i)
        {
            m_UnitPos[i] = transform.FindChild("Control/DynamicPoses/UnitPos" + (i + 1).ToString());
        }

        for (int i = 0; i < 4; ++i)
        {
            m_BlueFireBuringPos[i] = transform.FindChild("Control/DynamicPoses/blue_fire_burning_pos" + (i + 1).ToString());
        }
        m_MagicPos = transform.FindChild("Control/DynamicPoses/MagicPos");
        m_ThunderPos = transform.FindChild("Control/DynamicPoses/ThunderPos");
        m_DramaPos = transform.FindChild("Control/DynamicPoses/DramaPos");
		single = this;

	}

	private void AddHideUIRayCastBtn()
	{
        // The UI lock is applied only when a PageMgr object exists.
        if (null != PageMgr.obj)
        {
            PageMgr.obj.LockFocusedAndMainUi(true);
        }
	}

	private void RemoveHideUIRayCastBtn()
	{
        if (null != PageMgr.obj)
        {
            PageMgr.obj.LockFocusedAndMainUi(false);
            // The sky box comes back here only when PageMgr.obj exists; OnDestroy shows it in
            // every case.
            CommonFun.ShowSkyBox(true);
        }
	}

	protected void OnDestroy()
	{
		single = null;
		// If the scene is destroyed mid-sequence, the cameras, UI block and UI lock that the
		// coroutine would have restored are put back here.
		if (m_bPlaying)
		{
			ResumeAllOtherCamera();
			PageMgr.BlockUI(false);
			RemoveHideUIRayCastBtn();
			m_bPlaying = false;
		}
		CommonFun.ShowSkyBox(true);
	}

	private void StartExploreSound()
	{
		// Any sound still playing is stopped first; the name is resolved under the "Sound/"
		// prefix.
		SoundContainer.single.PlaySourceWithStopLastSound(
			RandomBoxScene.SOUND_EXPLORENAME,
			RandomBoxScene.SOUND_VOLUME,
			"Sound/");
	}
}
