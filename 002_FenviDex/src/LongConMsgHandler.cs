/*
 * Handles LongConMsg traffic for one JDRLongConClient, copying each message's content into a
 * JEventBuff and switching on Flag as an event ID. Every incoming message first lifts the UI block
 * set by sends. Error and login-key events are handled here, and all other events go to the
 * client's Dispatch.
 */
using UnityEngine;
using XNet.Libs.Net;
using System.Linq;
using JEvtSys;
using JDRModel;

public class LongConMsgHandler : ServerMessageHandler
{
    protected JDRLongConClient client;
    public LongConMsgHandler(JDRLongConClient _client)
    {
        client = _client;
    }
    public override void Handle(Message message)
    {
        JEventBuff buff = new JEventBuff();
        buff.m_listBuff = message.Content.ToList<byte>();

        PageMgr.BlockUI(false);
        JDRDebug.Log("Handle Message : " + (EEventID)message.Flag);
        switch ((EEventID)message.Flag)
        {
            case EEventID.eP2P_ERROR_S2C:
                {
                    LJP2PError_S2C rcv = new LJP2PError_S2C();
                    rcv.Deserialize(buff);
                    // Codes 82 and 32 show the double-connection box and return early, skipping
                    // the generic error message and error handling.
                    if (rcv.ErrorCode == 82 || rcv.ErrorCode == 32)
                    {
                        PageMgr.AddDoubleConnecMsgBox();
                        return;
                    }
                    PageMgr.AddSystemMessage(STR.Get(((JError)rcv.ErrorCode).ToString()), string.Empty, string.Empty, string.Empty);
                    CommonFun.HandJErrorCodeEx((JError)rcv.ErrorCode);
                }
                break;
            case EEventID.eP2P_PVP_Update_LoginKey:
                {
                    LJPVPUpdateLoginKey_S2C rcv = new LJPVPUpdateLoginKey_S2C();
                    rcv.Deserialize(buff);

                    // The key is applied only when the current gate is a RoomNotifyGate; otherwise
                    // it is discarded.
                    if (XSingleton<JDRAppliaction>.S.Current is RoomNotifyGate)
                    {
                        ((RoomNotifyGate)XSingleton<JDRAppliaction>.S.Current).SetLoginUserKey(rcv.LoginKey);
                    }
                }
                break;
            default:
                {
                    // A null client makes unhandled events vanish silently.
                    if (client != null)
                    {
                        client.Dispatch(message);
                    }
                }
                break;
        }
    }

    public void StartBattle(int type , int TyrantGroupId)
    {       
    }    

    public override void Update()
    {
        base.Update();
    }
}
