/*
 * Persistent singleton that turns network calls into coroutines so callers never block. Most
 * public methods start a coroutine that first yields on _ConnectServer for the target client
 * (JBossClient, JP2PClient or JPKClient). That wait starts the connection if the client is not
 * inited, can show the waiting page, and polls every frame until the client reports connected.
 * Only then is the request or notice sent on that same client. Requests started in the same frame
 * each run their own wait on the shared client. The class also provides delays that ignore time
 * scale, used for deferred shutdowns, plus a scene-load watcher and a delayed charge-order query.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FastBuf;
using UnityEngine.Events;
using Proto;
using FenviDex;
using JClass;
using XNet.Libs.Utility;
using JDict;

/// <summary>
/// Coroutine host that lives across scenes; other code reaches it through single, which is only set
/// once Awake has run on the first instance.
/// </summary>
public class CoroutineMgr : MonoBehaviour
{
	/// <summary>
	/// Set in Awake by the first instance and cleared in OnDestroy; it is null before any instance
	/// wakes, so it must not be used earlier.
	/// </summary>
	public static CoroutineMgr single = null;

	/// <summary>
	/// Set once and never reset in this class, so after the first instance wakes every later
	/// instance destroys itself, even once the first is gone and single is null.
	/// </summary>
	private static bool created = false;

	public CoroutineMgr()
	{

	}

	void Awake()
	{
		//如果已经存在
		if (created)
		{
			// The whole GameObject is destroyed, not just this component, so a copy of the manager
			// placed in a newly loaded scene leaves nothing behind.
			Destroy(this.gameObject);
		}
		else
		{
			created = true;
			//将单例实例给静态变量，以便外界访问
			single = this;
			// Keeps the object through level loads, so coroutines started on it keep running when
			// the scene changes.
			DontDestroyOnLoad(this.gameObject);
		}
	}





	/// <summary>
	/// 忽略时间缩放的协程计时器
	/// </summary>
	public IEnumerator UnscaledWaitForSeconds(float secs)
	{
		// Elapsed time is summed from Time.unscaledDeltaTime each frame, so the wait still ends
		// while Time.timeScale is 0; at 60 fps secs = 1 ends after about 60 frames.
		float time = 0f;
		// Ends on the first check where the total reaches secs, so it can overshoot by up to one
		// frame; with secs 0 or less the loop body never runs.
		while (time < secs)
		{
			time += Time.unscaledDeltaTime;
			yield return null;
		}
	}

	#region Normal Server
	/// <summary>
	/// Routes through PerformAfterSeconds with zero delay, so the shutdown runs inside a coroutine
	/// on this manager rather than directly in the caller.
	/// </summary>
	public void ShutDownServer(JP2PClient server)//主动关闭主服务器
	{
		PerformAfterSeconds(0, () =>
		{
			_ShutDownServer(server);
		});
	}

	private void _ShutDownServer(JP2PClient server)//主动关闭主服务器
	{
		// Shutdown is only requested for a non-null client that currently reports connected;
		// otherwise nothing happens.
		if (server != null)
		{
			if (server.IsConnected())
			{
				server.Shutdown("Client Shutown Connect"); 
			}
		}
	}

	/// <summary>
	/// Shared wait step for every request coroutine here; the caller's next line runs only after
	/// this loop finishes.
	/// </summary>
	private IEnumerator _ConnectServer(JP2PClient server, bool bShowWaiting = true)
	{
		// Connect is only called when the client is not inited; a client that is inited but not
		// connected is not asked again, and the loop just keeps waiting for it.
		if (!server.IsInited())
		{
            server.Connect();
		}

		// Opens the waiting page only when asked to and when no PageWaiting object exists yet, so
		// overlapping requests do not open a second one; this method never hides it.
		if (bShowWaiting && null == PageWaiting.obj)
		{
            PageMgr.OperateWattingPage(true);
		}

		// There is no timeout: the coroutine, and the request after it, stays pending for as long
		// as the client is not connected.
		while (!server.IsConnected())
		{
			yield return null;
		}
	}

    #endregion

	#region Team Battle
	#region RSSetTeam
	/// <summary>
	/// Each team-battle public method below only starts its coroutine; the matching protected
	/// coroutine waits for JBossClient.Obj to connect and then sends the call with the same
	/// arguments.
	/// </summary>
	public void RoomSetTeam_REQ(List<short> listUnits)
	{
		StartCoroutine(_RoomSetTeam_REQ(listUnits));
	}
	protected IEnumerator _RoomSetTeam_REQ(List<short> listUnits)
	{
		// Yielding the nested iterator makes this coroutine resume only after _ConnectServer
		// completes.
		yield return _ConnectServer(JBossClient.Obj);
		JBossClient.Obj.RoomSetTeam_REQ(listUnits);
	}
	#endregion RSSetTeam

	#region RoomList
	public void RoomList_REQ(GroupWarRewardType rewardType,
        						GroupWarRoomPriority orderType,
        						int pageIndex, int listCount)
	{
        // The reward type is mapped to a money type before sending.
        var moneyType = Info.GetRoomRewardMoneyType(rewardType);
		// Both values are narrowed to byte with an unchecked cast, which keeps only the low 8
		// bits, so 260 would become 4.
		StartCoroutine(_RoomList_REQ((byte)moneyType, (byte)orderType, pageIndex, listCount));
	}
	protected IEnumerator _RoomList_REQ(byte moneyType,
        byte orderType, int pageIndex, int listCount)
	{
		yield return _ConnectServer(JBossClient.Obj, true);
        JBossClient.Obj.RoomList_REQ(moneyType, orderType, pageIndex, listCount);
	}
	#endregion RoomList
	
	#region RoomCreate
	public void RoomCreate_REQ(byte roomType,
			int wantedID, string roomName, bool bLocked, int requireWarPower, List<short> listParty)
	{
		StartCoroutine(_RoomCreate_REQ(roomType, wantedID, roomName, bLocked, requireWarPower, listParty));
	}
	protected IEnumerator _RoomCreate_REQ(byte roomType,
        									int wantedID,
        									string roomName,
        									bool bLocked,
        									int requireWarPower,
        									List<short> listParty)
	{
		yield return _ConnectServer(JBossClient.Obj, true);
        JBossClient.Obj.RoomCreate_REQ(roomType, wantedID, roomName, bLocked, requireWarPower, listParty);
	}
	#endregion RoomCreate
	
	#region RoomInvite
	public void RoomInvite_REQ(int nRoomUID, int nInviteAccountUID)
	{
		StartCoroutine(_RoomInvite_REQ(nRoomUID, nInviteAccountUID));
	}
	protected IEnumerator _RoomInvite_REQ(int nRoomUID, int nInviteAccountUID)
	{
		yield return _ConnectServer(JBossClient.Obj);
        JBossClient.Obj.RoomInvite_REQ(nRoomUID, nInviteAccountUID);
	}
	#endregion RoomInvite
	
	#region TSMStart
	public void TeamSwiftMatchStart_REQ(short sDunID, string strNickTitle, List<short> listUnits)
	{
		StartCoroutine(_TeamSwiftMatchStart_REQ(sDunID, strNickTitle, listUnits));
	}
	protected IEnumerator _TeamSwiftMatchStart_REQ(short sDunID, string strNickTitle, List<short> listUnits)
	{
		yield return _ConnectServer(JBossClient.Obj);
        // An empty or null title is replaced by PageRaid.randomNickTitle, read after the
        // connection wait so the value current at send time is used.
        var nickTitle = string.IsNullOrEmpty(strNickTitle) ? PageRaid.randomNickTitle : strNickTitle;
        JBossClient.Obj.TeamSwiftMatchStart_REQ(sDunID, nickTitle, listUnits);
	}
	#endregion TSMStart
	
	#region TSMCancel
	public void TeamSwiftMatchCancel_REQ()
	{
		StartCoroutine(_TeamSwiftMatchCancel_REQ());
	}
	protected IEnumerator _TeamSwiftMatchCancel_REQ()
	{
		yield return _ConnectServer(JBossClient.Obj);
        JBossClient.Obj.TeamSwiftMatchCancel_REQ();
	}
	#endregion TSMCancel
	
	#region RoomEnter
	public void RoomEnter_REQ(short sDunID, string strNickTitle, int nRoomUID, List<short> listUnits)
	{
		StartCoroutine(_RoomEnter_REQ(sDunID, strNickTitle, nRoomUID, listUnits));
	}
	protected IEnumerator _RoomEnter_REQ(short sDunID, string strNickTitle, int nRoomUID, List<short> listUnits)
	{
		yield return _ConnectServer(JBossClient.Obj, true);
        // Unlike the other room requests, entry also waits each frame for PageTeamRaid.TeamReady,
        // and only after the connection is up.
        while (!PageTeamRaid.TeamReady)
        {
            yield return null;
        }

        var nickTitle = string.IsNullOrEmpty(strNickTitle) ? PageRaid.randomNickTitle : strNickTitle;
        JBossClient.Obj.RoomEnter_REQ(sDunID, nickTitle, nRoomUID, listUnits);
    }
    #endregion RoomEnter

    #region RoomQuickEnter
    public void RoomQuickEnter_REQ(GroupWarRewardType rewardType,
								List<short> listUnits)
    {
        var moneyType = Info.GetRoomRewardMoneyType(rewardType);
        StartCoroutine(_RoomQuickEnter_REQ((byte)moneyType, listUnits));
    }
    protected IEnumerator _RoomQuickEnter_REQ(byte moneyType, List<short> listUnits)
    {
        yield return _ConnectServer(JBossClient.Obj, true);
        JBossClient.Obj.RoomQuickEnter_REQ(moneyType, listUnits);
    }
    #endregion RoomQuickEnter

    #region RoomStart
    public void RoomStart_REQ(int nRoomUID, short sDunID)
	{
		StartCoroutine(_RoomStart_REQ(nRoomUID, sDunID));
	}
	protected IEnumerator _RoomStart_REQ(int nRoomUID, short sDunID)
	{
		yield return _ConnectServer(JBossClient.Obj);
        JBossClient.Obj.RoomStart_REQ(nRoomUID, sDunID);
	}
	#endregion RoomStart

    #region AddRoomBot
    public void AddRoomBot_REQ(int nRoomUID)
    {
        StartCoroutine(_AddRoomBot_RREQ(nRoomUID));
    }
    protected IEnumerator _AddRoomBot_RREQ(int nRoomUID)
    {
        // Passes false, so this request is sent without opening the waiting page.
        yield return _ConnectServer(JBossClient.Obj, false);
        JBossClient.Obj.AddRoomBot_REQ(nRoomUID);
    }
    #endregion RoomStart

    #region RoomLeave
    public void RoomLeave_NOT(int nRoomUID)
	{
		StartCoroutine(_RoomLeave_NOT(nRoomUID));
	}
	protected IEnumerator _RoomLeave_NOT(int nRoomUID)
	{
		// The notification coroutines in this class (the _NOT methods) all pass false, so they
		// wait for the connection silently.
		yield return _ConnectServer(JBossClient.Obj, false);
        JBossClient.Obj.RoomLeave_NOT(nRoomUID);
    }
	#endregion RoomLeave
	
	#region RoomKick_C2S
	public void RoomKick_C2S_NOT(int nRoomUID, long nKickedAccountID)
	{
		StartCoroutine(_RoomKick_C2S_NOT(nRoomUID, nKickedAccountID));
	}
	protected IEnumerator _RoomKick_C2S_NOT(int nRoomUID, long nKickedAccountID)
	{
		yield return _ConnectServer(JBossClient.Obj, false);
        JBossClient.Obj.RoomKick_C2S_NOT(nRoomUID, nKickedAccountID);
    }
	#endregion RoomKick_C2S
	
	#region RoomPing_C2S
	public void RoomPing_C2S_NOT(long mAccoutId, int nPing)
	{
		StartCoroutine(_RoomPing_C2S_NOT(mAccoutId, nPing));
	}
	protected IEnumerator _RoomPing_C2S_NOT(long mAccoutId, int nPing)
	{
        yield return _ConnectServer(JBossClient.Obj, false);
        JBossClient.Obj.RoomPing_C2S_NOT(mAccoutId, nPing);
    }
	#endregion RoomPing_C2S
	
	#region RoomReadyState_C2S
	public void RoomReadyState_C2S_NOT(long mAccoutId, int nState)
	{
		StartCoroutine(_RoomReadyState_C2S_NOT(mAccoutId, nState));
	}
	protected IEnumerator _RoomReadyState_C2S_NOT(long mAccoutId, int nState)
	{
		yield return _ConnectServer(JBossClient.Obj, false);
        JBossClient.Obj.RoomReadyState_C2S_NOT(mAccoutId, nState);
	}
	#endregion RoomReadyState_C2S

	#region TeamBattleLeave
	public void TeamBattleLeave_NOT()
	{
		StartCoroutine(_TeamBattleLeave_NOT());
	}
	protected IEnumerator _TeamBattleLeave_NOT()
	{
		yield return _ConnectServer(JBossClient.Obj, false);
        JBossClient.Obj.TeamBattleLeave_NOT();
	}
	#endregion TeamBattleLeave

	#region TeamBattleEnd
	public void TeamBattleEnd_REQ(bool success, int nStar)
	{
		StartCoroutine(_TeamBattleEnd_REQ(success, nStar));
	}
	protected IEnumerator _TeamBattleEnd_REQ(bool success, int nStar)
	{
		yield return _ConnectServer(JBossClient.Obj, true);
        JBossClient.Obj.TeamBattleEnd_REQ(success, nStar);
	}
	#endregion TeamBattleEnd
	
	#region WantedList
	public void WantedList_REQ()
	{
		StartCoroutine(_WantedList_REQ());
	}
	protected IEnumerator _WantedList_REQ()
	{
		yield return _ConnectServer(JBossClient.Obj, true);
        JBossClient.Obj.WantedList_REQ();
	}
	#endregion WantedList
	#endregion Team Battle

	#region 
	public void WaitSceneLoaded(string scene)
	{
		StartCoroutine(_WaitSceneLoaded(scene));
	}

	protected IEnumerator _WaitSceneLoaded(string scene)
	{
		// Polls the loaded level name every frame until it equals scene; if that scene never
		// loads, the coroutine never ends.
		while (Application.loadedLevelName != scene) { yield return null; }
		JLog.WHITE("load scene finish --- UnloadUnusedAssets");

        // The flag is only set when a Bridge object exists, and it is set before the cache is
        // cleared and the scene callbacks run.
        if (null != Bridge.Obj)
        {
            Bridge.Obj.isLoadSenceComplete = true;
        }

		UIContainer.single.ClearCache();

        // Callbacks registered for this scene name run last, after the flag and the UI cache
        // reset.
        CommandMgr.sharedMgr().ExecuteSceneLoadCallBack(scene);
    }
	#endregion

	#region 开始计时器 几秒之后按指定的事件
	/// <summary>
	/// 开始计时器
	/// </summary>
	public Coroutine PerformAfterSeconds(float secs, UnityAction _action)
	{
		// Returns the Coroutine so the caller can stop it with StopCoroutine before the action
		// runs.
		return StartCoroutine(_PerformAfterSeconds(secs, _action));
	}

	protected IEnumerator _PerformAfterSeconds(float secs, UnityAction _action)
	{
		yield return UnscaledWaitForSeconds(secs);
		// The delay uses unscaled time; a null _action throws a NullReferenceException when the
		// delay ends.
		_action();
	}
	#endregion

	#region CombatLogin
	public void CombatLogin_REQ()
	{
		StartCoroutine(_CombatLogin());
	}

	protected IEnumerator _CombatLogin()
	{
		// Uses the default bShowWaiting of true, so the waiting page can appear while JP2PClient
		// connects.
		yield return _ConnectServer(JP2PClient.Obj);
        JP2PClient.Obj.CombatBetLogin();
	}
	#endregion CombatLogin

	#region
	public void CombatBetQucikMatch(int id)
	{
		StartCoroutine(_CombatQuickMatch(id));
	}

	protected IEnumerator _CombatQuickMatch(int id)
	{
		yield return _ConnectServer(JP2PClient.Obj, false);
        JP2PClient.Obj.CombatBetQuickMatch(id);
	}
	#endregion

	#region CombatMatchCancel

	public void CombatBetMatchCancel()
	{
		StartCoroutine(_CombatBetMatchCancel());
	}

	protected IEnumerator _CombatBetMatchCancel()
	{
		yield return _ConnectServer(JP2PClient.Obj, true);
        JP2PClient.Obj.CombatBetMatchCancel();
	}
	#endregion CombatMatchCancel

	#region CombatBetSetTeam
	public void CombatBetSetTeam(byte pos, int unitId)
	{
		StartCoroutine(_CombatBetSetTeam(pos, unitId));
	}
	protected IEnumerator _CombatBetSetTeam(byte pos, int unitId)
	{
		yield return _ConnectServer(JP2PClient.Obj, false);
        JP2PClient.Obj.CombatBetSetTeam(pos, unitId);
	}
	#endregion

	#region CombatBetPrepareFinish

	public void CombatBetPrepareFinish(int unitId_1, int unitId_2, int unitId_3)
	{
		StartCoroutine(_CombatBetPrepareFinish(unitId_1, unitId_2, unitId_3));
	}

	protected IEnumerator _CombatBetPrepareFinish(int unitId_1, int unitId_2, int unitId_3)
	{
		yield return _ConnectServer(JP2PClient.Obj, true);
        JP2PClient.Obj.CombatBetPrepareFinish(unitId_1, unitId_2, unitId_3);
	}
	#endregion CombatBetPrepareFinish

	#region CombatBetLoadingFinish
	public void CombatBetLoadingFinish()
	{
		StartCoroutine(_CombatBetLoadingFinish());
	}

	protected IEnumerator _CombatBetLoadingFinish()
	{
		yield return _ConnectServer(JP2PClient.Obj, false);
		JP2PClient.Obj.CombatBetLoadingFinish();
	}
	#endregion CombatBetLoadingFinish

	#region CombatBetEnd

	public void CombatBetFinish(bool isDraw,long winnerId)
	{
	}

	protected IEnumerator _CombatBetFinish(bool isDraw, long winnerId)
	{
		yield return _ConnectServer(JP2PClient.Obj);
		JP2PClient.Obj.CombatBetFinish(isDraw, winnerId);
	}
	#endregion CombatBetEnd

	#region CombatPVPFinish
	public void CombatPVPFinish()
	{
		StartCoroutine(_CombatPVPFinish());
	}

	protected IEnumerator _CombatPVPFinish()
	{
		yield return _ConnectServer(JP2PClient.Obj);
		JP2PClient.Obj.PVPFinish();
	}

    #endregion CombatPVPFinish

    #region CombatPVPBotFinish
    public void CombatPVPBotFinish(bool bSuccess)
    {
        StartCoroutine(_CombatPVPBotFinish(bSuccess));
    }

    protected IEnumerator _CombatPVPBotFinish(bool bSuccess)
    {
        yield return _ConnectServer(JP2PClient.Obj);
        JP2PClient.Obj.PVPBotFinish(bSuccess);
    }

    #endregion CombatPVPBotFinish

    #region CombatTeamBattleEnd
	public void CombatTeamBattleEnd(bool success, int nStar)
	{
		StartCoroutine(_CombatTeamBattleEnd(success, nStar)); 
	}
	protected IEnumerator _CombatTeamBattleEnd(bool success, int nStar)
	{
		// Waits on JBossClient rather than JP2PClient and sends the same TeamBattleEnd_REQ as
		// _TeamBattleEnd_REQ, with the waiting page allowed.
		yield return _ConnectServer(JBossClient.Obj); 
        JBossClient.Obj.TeamBattleEnd_REQ(success, nStar);
    }
    #endregion CombatBetEnd

    #region PK
    #region PKLogin
    public void PKLogin_REQ(int nRoomUID)
    {
        StartCoroutine(_PKLogin_REQ(nRoomUID));
    }

    protected IEnumerator _PKLogin_REQ(int nRoomUID)
    {
        // The PK methods below follow the same pattern on JPKClient.Obj.
        yield return _ConnectServer(JPKClient.Obj);
        JPKClient.Obj.PKLogin_REQ(nRoomUID);
    }
    #endregion PKLogin

    #region PKSetTeam
    public void PKSetTeam_REQ(List<short> listUnits)
    {
        StartCoroutine(_PKSetTeam_REQ(listUnits));
    }

    protected IEnumerator _PKSetTeam_REQ(List<short> listUnits)
    {
        yield return _ConnectServer(JPKClient.Obj);
        JPKClient.Obj.PKSetTeam_REQ(listUnits);
    }
    #endregion PKSetTeam

    #region PKStart
    public void PKStart_REQ()
    {
        StartCoroutine(_PKStart_REQ());
    }

    protected IEnumerator _PKStart_REQ()
    {
        yield return _ConnectServer(JPKClient.Obj);
        JPKClient.Obj.PKStart_REQ();
    }
    #endregion PKStart

    #region PKLeave
    public void PKLeave_NOT()
	{
		StartCoroutine(_PKLeave_NOT());
	}

	protected IEnumerator _PKLeave_NOT()
	{
		yield return _ConnectServer(JPKClient.Obj, false);
		JPKClient.Obj.PKLeave_NOT();
        
        // The connection is closed one unscaled second after the leave notice is sent, not right
        // away; Shutdown is called directly, with none of the connection checks in
        // _ShutDownServer.
        this.PerformAfterSeconds(1, () =>
        {
            JPKClient.Obj.Shutdown("Client Shutown Connect");
        });
    }
    #endregion PKLeave

    #region PKBattleEnd_REQ
    public void PKBattleEnd_REQ(bool success, int star, bool bFinished=false)
    {
        StartCoroutine(_PKBattleEnd_REQ(success, star, bFinished));
    }

    protected IEnumerator _PKBattleEnd_REQ(bool success, int star, bool bFinished=false)
    {
        yield return _ConnectServer(JPKClient.Obj);
        JPKClient.Obj.PKBattleEnd_REQ(success, star);
        // Only a finished battle schedules the shutdown one second later; otherwise the PK
        // connection stays open.
        if (bFinished)
        {
            this.PerformAfterSeconds(1, () =>
            {
                JPKClient.Obj.Shutdown("Client Shutown Connect");
            });
        }
    }
    #endregion PKBattleEnd_REQ

    #region PKLoadingFinish_NOT
    public void PKLoadingFinish_NOT()
	{
		StartCoroutine(_PKLoadingFinish_NOT());
	}

	protected IEnumerator _PKLoadingFinish_NOT()
	{
		yield return _ConnectServer(JPKClient.Obj, false);
        JPKClient.Obj.PKLoadingFinish_NOT();
	}
	#endregion PKLoadingFinish_NOT
    #endregion PK

    public void StartChargeResultQuerry(string order)
    {
        StartCoroutine(QuerryChargeOrderResult(order));
    }

    protected IEnumerator QuerryChargeOrderResult(string order)
    {
        // WaitForSeconds uses scaled time, so while Time.timeScale is 0 this delay does not
        // elapse; no connection wait is done before the query goes out on JNetClient.
        yield return new WaitForSeconds(3f);
        JNetClient.Obj.RequestChargeCubicFinish_REQ(order);
    }

    protected void OnDestroy()
    {
        // Only the registered instance clears single, so destroying a duplicate in Awake leaves
        // the live reference in place.
        if (single == this) single = null;
    }
}
