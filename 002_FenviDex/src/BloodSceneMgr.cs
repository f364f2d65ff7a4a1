/*
 * Scene manager for the blood brother city scene, built on PageMgr: it holds city players by host
 * id and by account id, NPC creators and on-screen joystick settings. Awake forces 30 fps, the
 * shadow distance and the pad mode. OnDestroy decides whether the player's position is remembered,
 * leaves the chat city and releases every player. The static Ready flag reads true only when the
 * instance exists, the popup flag is set and only the root page is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using Nettention.Proud;
using FenviDex;
using JClass;

//继承自非单例
public class BloodSceneMgr : PageMgr
{
    public static bool show_auto_popup_finish = false;
    public static BloodSceneMgr obj = null;
    bool m_foundBirth = false;

    Vector3 m_curBirth;

    public CityPlayer CurPlayer
    {
        get
        {
            // Returns null rather than throwing when CurPlayerID has no entry in Players.
            if (Players.ContainsKey(CurPlayerID))
            {
                return Players[CurPlayerID];
            }
            return null;
        }
    }

    Dictionary<HostID, CityPlayer> Players = new Dictionary<HostID, CityPlayer>();
    Dictionary<long, CityPlayer> accountIdToCitylayerDic = new Dictionary<long, CityPlayer>();

    public Dictionary<string, NpcCreator> Npcs = new Dictionary<string, NpcCreator>();

    /// <summary>
    /// 摇杆中心位置
    /// </summary>
    [HideInInspector]
    public Vector2 centerMoving;
    Vector2 centerMovingTouch = Vector2.zero;
    /// <summary>
    /// 出摇杆无效范围
    /// </summary>
    [HideInInspector]
    public float distInvalideMoving;
    /// <summary>
    /// 出摇杆有效范围
    /// </summary>
    [HideInInspector]
    public float distValideMoving;
    /// <summary>
    /// 摇杆背景本体
    /// </summary>
    public Image imgMoving;
    /// <summary>
    /// 摇杆背景自身
    /// </summary>
    public RectTransform trMoving;
    /// <summary>
    /// 座标点自身
    /// </summary>
    public RectTransform trPoint;

    bool DYNAMIC_PAD = true;
    int idMovingTouch = -1;
    bool animatingMoving;
    bool pushMoving;
    float rateAniMoving;
    [HideInInspector]
    public Vector2 scrTouchPos = Vector2.zero;

	HostID CurPlayerID;

	protected override void Awake()
	{
        //不太合理的修改, 先这样进入游戏
        if (Application.targetFrameRate != 30)
        {
            Application.targetFrameRate = 30;
        }
        base.Awake();

        // Reset on every scene load, so Ready stays false until the flag is set again through
        // Ready's setter.
        show_auto_popup_finish = false;
        Info.InitReplacer();

		QualitySettings.shadowDistance = 80f;
        // The dynamic pad is on only when the ControlPad option equals exactly 1.
        DYNAMIC_PAD = Info.optionInfo.Get(JOptionInfo.EOptionType.ControlPad) == 1;
	}

    public Dictionary<LJFunType, GameObject> Content2WalkPoint = new Dictionary<LJFunType, GameObject>();
    protected override void OnDestroy()
    {
        //离开过程中保存玩家位置记录，如果切换场景，就清这个记录
        if (CurPlayer != null)
        {
            // The position is marked as remembered only when there is a current player and no real
            // scene change; without a current player the previous UseRemeberPos value is kept.
            if (ChangeRealScene == true)
            {                
                UseRemeberPos = false;
            }
            else 
            {
                UseRemeberPos = true;             
            }
        }     

        base.OnDestroy();

        if (obj == this)
        {
            obj = null;
        }
		FenviDex.JDRChatClient.single.EnterCity(false, 1);

        // Each player is released before Players is cleared.
        foreach (var p in Players)
        {
            p.Value.Release();
        }
        Players.Clear();
    }

    private CityBirthPoint CameraBirthPoint;
    private CityHeightCollider HeightCollider;
    private static bool UseRemeberPos = false;
    private static Vector3 RemeberPos = default(Vector3);
    public static bool ChangeRealScene = false;
    public Camera MainCamera;
	public override void ExcuteCommand(string cmd)
	{
		base.ExcuteCommand(cmd);
	}

	public static bool Ready
	{
        get
        {
            // The setter only writes show_auto_popup_finish, so Ready can still read false after
            // being set true if obj is null or other pages are open.
            return obj != null && show_auto_popup_finish && PageMgr.onlyRootPage;
        }
		set
		{
			show_auto_popup_finish = value;
		}

	}
}
