/*
 * Handles a start-room task by asking the server whether the scene is ready for its simulator
 * index. The current gate must be a NotifyGate, or the as-cast gives null.
 */
using UnityEngine;

using Proto;
using JEvtSys;
using XNet.Libs.Net;

[ServerTask(typeof(Task_M2C_StartRoom))]
public class Task_M2C_StartRoom_Handler : TaskHandler<Task_M2C_StartRoom>
{
    public override void DoTask(Task_M2C_StartRoom task)
    {
        Debug.Log("Server Task Start Room:" + task.SimulaterIndex);

        // Send Scene Ready Command.
        var go = (XSingleton<JDRAppliaction>.S.Current as NotifyGate).Client.C<C2M_IsSceneReady, M2C_IsSceneReady>();

        go.RequestMessage.BattleIndex = task.SimulaterIndex;
        go.SendRequest();
    }
}
