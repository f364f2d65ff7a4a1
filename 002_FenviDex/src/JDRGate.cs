/*
 * Abstract base that subclasses fill in with login, loading, enter, exit and per-tick handling,
 * plus requests for movement, operations, skill casts, quitting and debug commands; it holds no
 * logic of its own.
 */
using Proto;
using XNet.Libs.Utility;
using UnityEngine;

using TalnoTec.IXRANOWorld;
using TalnoTec;
using TalnoTec.IXRANOWorld.Elements;
using TalnoTec.IXRANOWorld.States;

public abstract class JDRGate
{
    /// <summary>
    /// Neither field is read or written in this class, so subclasses own both.
    /// </summary>
    protected bool preExit;
    protected IWorldPerceptionView Per;

    public abstract void Login();

    public abstract void DoLoad();

    public abstract void OnEnter();

    public abstract void OnExit();

    public abstract void OnTick();

    public abstract void OnMoveUnitTo(Vector3 moveDir);

    public abstract void RequestOperation(JDRUnit.PlayerOperation op, Vector3 dir);

    /// <summary>
    /// 请求释放技能
    /// </summary>
    public abstract void RequestFireSkill(int skillID,JDRUnit.PlayerOperation op,Vector3 dir,float startTime);

    public abstract void RequestQuit();

    public abstract void SetDebugCommand(byte command);

    public abstract JDRUnitView GetMainUnitView();

}
