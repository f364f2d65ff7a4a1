/*
 * Receives incoming messages through the Nettention.Proud RMI stub machinery and turns each one
 * into a call on a replaceable handler field. ProcessReceivedMessage reads an RMI ID from the
 * message and picks the matching case among IDs 9001 to 9029. That case reads the message's
 * parameters in a fixed order, then calls the handler delegate with the sender's host ID, a fresh
 * RmiContext and the decoded values. Around that call it can log the decoded values and report
 * before and after summaries with the elapsed time. Every handler field starts as an anonymous
 * method that returns false, so a message whose handler was never assigned is still decoded but
 * triggers the not-implemented warning. A message with an unknown ID is rewound and reported as
 * not handled.
 */
namespace BossC2S
{
    /// <summary>
    /// The flags enableNotifyCallFromStub and enableStubProfiling, the core object,
    /// NotifyCallFromStub and ShowUnknownHostIDWarning are not declared in this class, so they come
    /// from the RmiStub base. A host program assigns the public delegate fields below to receive
    /// calls. They are plain public fields, so the dispatch invokes whichever delegate is stored in
    /// a field at the moment a message is processed. Replacing a field later changes the handling
    /// of later messages only.
    /// </summary>
    public class Stub : Nettention.Proud.RmiStub
    {
        /// <summary>
        /// Each RmiName constant is the text one RMI is known by in PostCheckReadMessage,
        /// NotifyCallFromStub, ShowNotImplementedRmiWarning and the profiling summaries. The
        /// numeric ID is not stored beside it; a name is tied to its ID only by the case in
        /// ProcessReceivedMessage that uses it, which for this one is case 9001. The 29 constants
        /// are listed in the same order as their IDs, ending with RoomPing_NOT at 9029.
        /// </summary>
        private const string RmiName_BossMatchStart_REQ = "BossMatchStart_REQ";
        private const string RmiName_BossLeave_NOT = "BossLeave_NOT";
        private const string RmiName_BossRaidStart_REQ = "BossRaidStart_REQ";
        private const string RmiName_BossRaidFinish_REQ = "BossRaidFinish_REQ";
        /// <summary>
        /// The spelling Revial is used as it stands, and the same spelling appears in the delegate
        /// type and the handler field. Editing only this string would change what the logs and
        /// warnings for case 9005 print, but would not change how that message is dispatched.
        /// </summary>
        private const string RmiName_BossRaidRevial_REQ = "BossRaidRevial_REQ";
        private const string RmiName_BossLoadingFinish_NOT = "BossLoadingFinish_NOT";
        private const string RmiName_BossRaidDie_NOT = "BossRaidDie_NOT";
        private const string RmiName_BossRaidFPS_NOT = "BossRaidFPS_NOT";
        /// <summary>
        /// HeartBeat_NOT carries no parameters after its ID. Case 9009 uses this name while reading
        /// nothing beyond the RMI ID.
        /// </summary>
        private const string RmiName_HeartBeat_NOT = "HeartBeat_NOT";
        private const string RmiName_RoomSetTeam_REQ = "RoomSetTeam_REQ";
        private const string RmiName_RoomList_REQ = "RoomList_REQ";
        private const string RmiName_RoomCreate_REQ = "RoomCreate_REQ";
        private const string RmiName_RoomInvite_REQ = "RoomInvite_REQ";
        private const string RmiName_RoomInviteRefuse_NOT = "RoomInviteRefuse_NOT";
        /// <summary>
        /// TeamSwiftMatchStart_REQ (9015) and BossMatchStart_REQ (9001) carry parameters of the
        /// same types in the same order, so only the ID read first tells the two apart.
        /// </summary>
        private const string RmiName_TeamSwiftMatchStart_REQ = "TeamSwiftMatchStart_REQ";
        private const string RmiName_TeamSwiftMatchCancel_REQ = "TeamSwiftMatchCancel_REQ";
        private const string RmiName_RoomEnter_REQ = "RoomEnter_REQ";
        private const string RmiName_RoomQuickEnter_REQ = "RoomQuickEnter_REQ";
        private const string RmiName_RoomStart_REQ = "RoomStart_REQ";
        private const string RmiName_RoomLeave_NOT = "RoomLeave_NOT";
        private const string RmiName_RoomKick_NOT = "RoomKick_NOT";
        private const string RmiName_TeamBattleLeave_NOT = "TeamBattleLeave_NOT";
        private const string RmiName_TeamBattleEnd_REQ = "TeamBattleEnd_REQ";
        private const string RmiName_RoomLoadingFinish_NOT = "RoomLoadingFinish_NOT";
        private const string RmiName_WantedList_REQ = "WantedList_REQ";
        private const string RmiName_AddRoomBot_REQ = "AddRoomBot_REQ";
        private const string RmiName_BossStateTick_NOT = "BossStateTick_NOT";
        private const string RmiName_RoomReadyState_NOT = "RoomReadyState_NOT";
        /// <summary>
        /// RoomPing_NOT is the last name, used by case 9029. Any message ID above it falls to the
        /// default case of the switch.
        /// </summary>
        private const string RmiName_RoomPing_NOT = "RoomPing_NOT";

        // The method signature as a string
        // AddRoomBot_REQ(int roomId)
        public delegate bool AddRoomBot_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int roomId);

        // The method signature as a string
        // BossLeave_NOT()
        public delegate bool BossLeave_NOTDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext);

        // The method signature as a string
        // BossLoadingFinish_NOT()
        public delegate bool BossLoadingFinish_NOTDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext);

        // The method signature as a string
        // BossMatchStart_REQ(int serverId, long nAccountUID, short sAuthCode, short sBossLv, string strNickTitle, JEvtSys.JEventBuff jBuff)
        public delegate bool BossMatchStart_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int serverId, 
            long nAccountUID, 
            short sAuthCode, 
            short sBossLv, 
            string strNickTitle, 
            JEvtSys.JEventBuff jBuff);

        // The method signature as a string
        // BossRaidDie_NOT()
        public delegate bool BossRaidDie_NOTDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext);

        // The method signature as a string
        // BossRaidFPS_NOT(float fFPS)
        public delegate bool BossRaidFPS_NOTDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            float fFPS);

        // The method signature as a string
        // BossRaidFinish_REQ(int nRoomUID, short sRaidID, bool bSuccess)
        public delegate bool BossRaidFinish_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int nRoomUID, 
            short sRaidID, 
            bool bSuccess);

        // The method signature as a string
        // BossRaidRevial_REQ()
        public delegate bool BossRaidRevial_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext);

        // The method signature as a string
        // BossRaidStart_REQ(int nRoomUID, short sRaidID)
        public delegate bool BossRaidStart_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int nRoomUID, 
            short sRaidID);

        // The method signature as a string
        // BossStateTick_NOT(short tickUID)
        public delegate bool BossStateTick_NOTDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            short tickUID);

        // The method signature as a string
        // HeartBeat_NOT()
        public delegate bool HeartBeat_NOTDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext);

        // The method signature as a string
        // RoomCreate_REQ(int serverId, long nAccountUID, short sAuthCode, byte roomType, int wantedId, string roomName, bool locked, int requireWarPower, JEvtSys.JEventBuff jInfo)
        public delegate bool RoomCreate_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int serverId, 
            long nAccountUID, 
            short sAuthCode, 
            byte roomType, 
            int wantedId, 
            string roomName, 
            bool locked, 
            int requireWarPower, 
            JEvtSys.JEventBuff jInfo);

        // The method signature as a string
        // RoomEnter_REQ(int serverId, long nAccountUID, short sAuthCode, short sDunID, string strNickTitle, int nRoomUID, JEvtSys.JEventBuff jBuff)
        public delegate bool RoomEnter_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int serverId, 
            long nAccountUID, 
            short sAuthCode, 
            short sDunID, 
            string strNickTitle, 
            int nRoomUID, 
            JEvtSys.JEventBuff jBuff);

        // The method signature as a string
        // RoomInviteRefuse_NOT(int nRoomUID, long nAccountUID)
        public delegate bool RoomInviteRefuse_NOTDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int nRoomUID, 
            long nAccountUID);

        // The method signature as a string
        // RoomInvite_REQ(int nRoomUID, long nInviteAccountUID)
        public delegate bool RoomInvite_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int nRoomUID, 
            long nInviteAccountUID);

        // The method signature as a string
        // RoomKick_NOT(int nRoomUID, long nKickedAccountID)
        public delegate bool RoomKick_NOTDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int nRoomUID, 
            long nKickedAccountID);

        // The method signature as a string
        // RoomLeave_NOT(int nRoomUID)
        public delegate bool RoomLeave_NOTDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int nRoomUID);

        // The method signature as a string
        // RoomList_REQ(int serverId, long nAccountUID, short sAuthCode, byte rewardType, byte orderType, int pageIndex, int listCount, JEvtSys.JEventBuff jInfo)
        public delegate bool RoomList_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int serverId, 
            long nAccountUID, 
            short sAuthCode, 
            byte rewardType, 
            byte orderType, 
            int pageIndex, 
            int listCount, 
            JEvtSys.JEventBuff jInfo);

        // The method signature as a string
        // RoomLoadingFinish_NOT()
        public delegate bool RoomLoadingFinish_NOTDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext);

        // The method signature as a string
        // RoomPing_NOT(long accountId, int ping)
        public delegate bool RoomPing_NOTDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            long accountId, 
            int ping);

        // The method signature as a string
        // RoomQuickEnter_REQ(int serverId, long nAccountUID, short sAuthCode, byte rewardType, JEvtSys.JEventBuff jBuff)
        public delegate bool RoomQuickEnter_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int serverId, 
            long nAccountUID, 
            short sAuthCode, 
            byte rewardType, 
            JEvtSys.JEventBuff jBuff);

        // The method signature as a string
        // RoomReadyState_NOT(long accountId, int ready)
        public delegate bool RoomReadyState_NOTDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            long accountId, 
            int ready);

        // The method signature as a string
        // RoomSetTeam_REQ(int serverId, long nAccountUID, short sAuthCode, JEvtSys.JEventBuff jBuff)
        public delegate bool RoomSetTeam_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int serverId, 
            long nAccountUID, 
            short sAuthCode, 
            JEvtSys.JEventBuff jBuff);

        // The method signature as a string
        // RoomStart_REQ(int nRoomUID, short sDunID)
        public delegate bool RoomStart_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int nRoomUID, 
            short sDunID);

        // The method signature as a string
        // TeamBattleEnd_REQ(bool success, int star, int times)
        public delegate bool TeamBattleEnd_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            bool success, int star, int times);

        // The method signature as a string
        // TeamBattleLeave_NOT(int nRoomUID)
        public delegate bool TeamBattleLeave_NOTDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int nRoomUID);

        // The method signature as a string
        // TeamSwiftMatchCancel_REQ(int serverId, long nAccountUID)
        public delegate bool TeamSwiftMatchCancel_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int serverId, 
            long nAccountUID);

        // The method signature as a string
        // TeamSwiftMatchStart_REQ(int serverId, long nAccountUID, short sAuthCode, short sDunID, string strNickTitle, JEvtSys.JEventBuff jBuff)
        public delegate bool TeamSwiftMatchStart_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int serverId, 
            long nAccountUID, 
            short sAuthCode, 
            short sDunID, 
            string strNickTitle, 
            JEvtSys.JEventBuff jBuff);

        // The method signature as a string
        // WantedList_REQ(int serverId, long nAccountUID, short sAuthCode, JEvtSys.JEventBuff jInfo)
        public delegate bool WantedList_REQDelegate(
            Nettention.Proud.HostID remote, 
            Nettention.Proud.RmiContext rmiContext, 
            int serverId, 
            long nAccountUID, 
            short sAuthCode, 
            JEvtSys.JEventBuff jInfo);

        /// <summary>
        /// This callback receives an AfterRmiSummary after each dispatched handler returns, but
        /// only while enableStubProfiling is true. It starts as an empty anonymous method, so the
        /// profiled path can invoke it without checking for null. If a caller assigns null to it,
        /// invoking it on that path would throw a NullReferenceException.
        /// </summary>
        public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate
        {
        };

        /// <summary>
        /// This callback receives a BeforeRmiSummary just before the handler runs, under the same
        /// enableStubProfiling flag. Like AfterRmiInvocation, it starts as an empty anonymous
        /// method that ignores its argument, so profiling can be switched on without anything
        /// subscribed.
        /// </summary>
        public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate
        {
        };

        /// <summary>
        /// This is the handler for ID 9001. An anonymous method written without a parameter list
        /// can convert to any delegate type without out parameters, so the same return-false
        /// default fits every handler field regardless of its parameter count. A false result makes
        /// the dispatch call core.ShowNotImplementedRmiWarning. A handler that returns true avoids
        /// that call.
        /// </summary>
        public BossMatchStart_REQDelegate BossMatchStart_REQ = delegate
        {
            // The false result from the default is the only sign that a handler was never
            // assigned. ProcessReceivedMessage still returns true for the message after its case
            // breaks.
            return false;
        };
        /// <summary>
        /// This constant holds the same text as RmiName_BossMatchStart_REQ, the name of the lowest
        /// ID dispatched here.
        /// </summary>
        private const string RmiName_First = "BossMatchStart_REQ";
        /// <summary>
        /// This is the handler for ID 9002. It receives only the sender and the context, because
        /// that message carries nothing after its ID.
        /// </summary>
        public BossLeave_NOTDelegate BossLeave_NOT = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9003. It receives nRoomUID and sRaidID in the order they are
        /// read from the message.
        /// </summary>
        public BossRaidStart_REQDelegate BossRaidStart_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9004. It receives the same two values as 9003, followed by
        /// bSuccess.
        /// </summary>
        public BossRaidFinish_REQDelegate BossRaidFinish_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9005, with no decoded parameters.
        /// </summary>
        public BossRaidRevial_REQDelegate BossRaidRevial_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9006, with no decoded parameters.
        /// </summary>
        public BossLoadingFinish_NOTDelegate BossLoadingFinish_NOT = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9007, with no decoded parameters.
        /// </summary>
        public BossRaidDie_NOTDelegate BossRaidDie_NOT = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9008. It receives the single float that the message carries.
        /// </summary>
        public BossRaidFPS_NOTDelegate BossRaidFPS_NOT = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9009. It is called for every such message, even though the
        /// message carries no data beyond its ID.
        /// </summary>
        public HeartBeat_NOTDelegate HeartBeat_NOT = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9010. It receives serverId, nAccountUID, sAuthCode and a
        /// JEvtSys.JEventBuff.
        /// </summary>
        public RoomSetTeam_REQDelegate RoomSetTeam_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9011. It receives eight decoded values, ending with the
        /// JEventBuff read last.
        /// </summary>
        public RoomList_REQDelegate RoomList_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9012. It receives nine decoded values, more than any other
        /// handler here.
        /// </summary>
        public RoomCreate_REQDelegate RoomCreate_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9013. It receives a room int and an account long.
        /// </summary>
        public RoomInvite_REQDelegate RoomInvite_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9014. It receives a room int and an account long, the same
        /// types and order as 9013.
        /// </summary>
        public RoomInviteRefuse_NOTDelegate RoomInviteRefuse_NOT = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9015. Its argument types and order match the 9001 handler's.
        /// </summary>
        public TeamSwiftMatchStart_REQDelegate TeamSwiftMatchStart_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9016. It receives serverId and nAccountUID only, with no
        /// sAuthCode.
        /// </summary>
        public TeamSwiftMatchCancel_REQDelegate TeamSwiftMatchCancel_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9017. It receives the 9015 values with nRoomUID placed before
        /// the JEventBuff.
        /// </summary>
        public RoomEnter_REQDelegate RoomEnter_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9018. It receives serverId, nAccountUID, sAuthCode, a byte
        /// rewardType and a JEventBuff.
        /// </summary>
        public RoomQuickEnter_REQDelegate RoomQuickEnter_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9019. It receives an int and a short, the same types as 9003.
        /// </summary>
        public RoomStart_REQDelegate RoomStart_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9020. It receives a single int.
        /// </summary>
        public RoomLeave_NOTDelegate RoomLeave_NOT = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9021. It receives an int followed by a long.
        /// </summary>
        public RoomKick_NOTDelegate RoomKick_NOT = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9022. It receives a single int, like 9020.
        /// </summary>
        public TeamBattleLeave_NOTDelegate TeamBattleLeave_NOT = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9023. It receives a bool and two ints.
        /// </summary>
        public TeamBattleEnd_REQDelegate TeamBattleEnd_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9024, with no decoded parameters.
        /// </summary>
        public RoomLoadingFinish_NOTDelegate RoomLoadingFinish_NOT = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9025. It receives the same value types, in the same order, as
        /// 9010.
        /// </summary>
        public WantedList_REQDelegate WantedList_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9026. It receives a single int named roomId.
        /// </summary>
        public AddRoomBot_REQDelegate AddRoomBot_REQ = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9027. It receives a single short.
        /// </summary>
        public BossStateTick_NOTDelegate BossStateTick_NOT = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9028. It receives a long followed by an int.
        /// </summary>
        public RoomReadyState_NOTDelegate RoomReadyState_NOT = delegate
        {
            return false;
        };
        /// <summary>
        /// This is the handler for ID 9029. It receives a long and an int, the same layout as 9028.
        /// </summary>
        public RoomPing_NOTDelegate RoomPing_NOT = delegate
        {
            return false;
        };

        /// <summary>
        /// The method decodes one received message and dispatches it to a handler. It returns
        /// false, with the message's read offset put back, when no RMI ID can be read or when the
        /// ID has no case here. For every ID from 9001 to 9029 it returns true once the handler has
        /// been called, whether that handler returned true or false. hostTag is never interpreted;
        /// it is only copied into the RmiContext and into the profiling summaries.
        /// </summary>
        public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa,object hostTag)
        {
            // The sender's host ID is read once. It is passed as the handler's first argument and
            // stored as hostID in both summaries, while the RmiContext gets pa.RemoteHostID
            // separately through sentFrom.
            Nettention.Proud.HostID remote=pa.RemoteHostID;
            // A message whose sender is HostID_None is still decoded and dispatched. This check
            // only adds a warning and does not reject the message.
            if (remote==Nettention.Proud.HostID.HostID_None)
            {
                ShowUnknownHostIDWarning(remote);
            }
            
            // The parameter reads below all advance this message's read position in place. Each
            // case therefore consumes its fields in sequence, starting right after the RMI ID.
            Nettention.Proud.Message __msg = pa.ReadOnlyMessage;
            // The offset is saved before the ID is read, so both failure paths can rewind to it
            // and leave the message where it was when this method began.
            int __msgReadOffsetOld=__msg.ReadOffset;
            // The ID starts at 0 and is overwritten by the Read call below, which is what the
            // switch then tests.
            Nettention.Proud.RmiID __msgRmiID=0;
            
            // If the ID itself cannot be read, no case runs and no handler is called.
            if(!__msg.Read(out __msgRmiID))
            {
                // Rewinding undoes any advance made by the failed read, so code that gets the
                // false result can read the message from the same position as before.
                __msg.ReadOffset = __msgReadOffsetOld;
                return false;
            }
            
            // The RmiID is cast to int so that the numeric case labels can match. Each case body
            // is its own block, which lets names such as rmiContext, before, ret and summary be
            // declared again in every case.
            switch((int)__msgRmiID)
            {
            
                // Every case runs the same steps in the same order. It builds the context, reads
                // the parameters, passes the message to PostCheckReadMessage, optionally logs, and
                // optionally reports BeforeRmiInvocation. It then times and calls the handler,
                // warns if the handler returned false, and optionally reports AfterRmiInvocation.
                // This case reads six values after the ID.
                case 9001: // rmi ID
                    {
                        // A new context is made for each message, so anything a handler sets on it
                        // is not seen while handling any other message.
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        // These five assignments copy delivery details from the received message:
                        // the sender, whether the message was relayed, the caller's tag, and the
                        // encryption and compression modes. Apart from remote, they are what a
                        // handler learns about how the message travelled.
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        // Parameters must be read with exactly the types and order the sender
                        // wrote. For example, reading serverId as a short instead of an int would
                        // shift every later read, so nAccountUID and everything after it would
                        // decode from the wrong position.
                        int serverId;Nettention.Proud.Marshaler.Read(__msg, out serverId);
                        long nAccountUID;Nettention.Proud.Marshaler.Read(__msg, out nAccountUID);
                        short sAuthCode;Nettention.Proud.Marshaler.Read(__msg, out sAuthCode);
                        // sBossLv is read as a short between sAuthCode and strNickTitle. It is the
                        // only field in which this layout differs in type or position from
                        // nothing; 9015 puts sDunID, also a short, in the same place.
                        short sBossLv;Nettention.Proud.Marshaler.Read(__msg, out sBossLv);
                        string strNickTitle;Nettention.Proud.Marshaler.Read(__msg, out strNickTitle);
                        // JEvtSys.JEventBuff is the one type in this file read through
                        // JP2P.JMarshaler. Every int, long, short, byte, bool, float and string
                        // goes through Nettention.Proud.Marshaler. In every case that carries a
                        // JEventBuff, it is the last value read.
                        JEvtSys.JEventBuff jBuff;JP2P.JMarshaler.Read(__msg, out jBuff);
                        // This call comes after the last parameter is read and before the handler
                        // runs, and it receives this RMI's name. Every case keeps the same
                        // placement, including the cases that read no parameters.
                        core.PostCheckReadMessage(__msg,RmiName_BossMatchStart_REQ);
                        
                        // The log text is built only while this inherited flag is on, so the
                        // ToString calls and string concatenation are skipped otherwise.
                        if(enableNotifyCallFromStub)
                        {
                            // Each value is appended followed by a comma, including the last one.
                            // With serverId 3, nAccountUID 1001, sAuthCode 7 and sBossLv 2, the
                            // text begins "3,1001,7,2," and continues with the nickname, the jBuff
                            // text and a final comma.
                            string log=string.Empty;
                            log += (serverId).ToString()+",";
                            log += (nAccountUID).ToString()+",";
                            log += (sAuthCode).ToString()+",";
                            log += (sBossLv).ToString()+",";
                            log += (strNickTitle).ToString()+",";
                            // jBuff adds whatever JEvtSys.JEventBuff's ToString returns. If that
                            // type does not override ToString, the result is its type name.
                            log += (jBuff).ToString()+",";
                            // NotifyCallFromStub gets the numeric ID, the name and the
                            // comma-joined values together, so one call describes the whole
                            // decoded message.
                            NotifyCallFromStub(__msgRmiID, RmiName_BossMatchStart_REQ, log);
                        }
                        
                        // The before summary names the call by its ID, name, host and tag. It
                        // carries no timing, because the clock has not been read yet.
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossMatchStart_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            // This callback runs before the clock is read, so time spent in it is
                            // not counted in elapsedTime.
                            BeforeRmiInvocation(summary);
                        }
                        
                        // The clock is read even when profiling is off. The value is used only
                        // inside the after-profiling block.
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // Arguments follow BossMatchStart_REQDelegate's order: the sender, the
                        // context, then the six decoded values in the order they were read.
                        bool ret = BossMatchStart_REQ(remote,rmiContext,serverId,nAccountUID,sAuthCode,sBossLv,strNickTitle,jBuff);
                        // A false result, which is also what the default handler returns, leads
                        // only to a warning. The switch still breaks normally, and the method
                        // still returns true.
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_BossMatchStart_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossMatchStart_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            // elapsedTime is measured in milliseconds from just before the handler
                            // call to this line, so it includes the handler and, when the handler
                            // returned false, the warning call. If before was 5000 and the clock
                            // now reads 5012, elapsedTime is 12.
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            // This summary is sent only after the handler has returned, so it
                            // reflects a completed call.
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    // Breaking here leads to the final return true. Only the default case returns
                    // from inside the switch.
                    break;
                // BossLeave_NOT carries nothing after its ID. PostCheckReadMessage is therefore
                // called right after the context is built, and the text passed to
                // NotifyCallFromStub gets no values appended.
                case 9002: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        core.PostCheckReadMessage(__msg,RmiName_BossLeave_NOT);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            NotifyCallFromStub(__msgRmiID, RmiName_BossLeave_NOT, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossLeave_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // Only the sender and the context reach this handler.
                        bool ret = BossLeave_NOT(remote,rmiContext);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_BossLeave_NOT);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossLeave_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // BossRaidStart_REQ reads nRoomUID as an int, then sRaidID as a short. With
                // nRoomUID 42 and sRaidID 5, the log text is "42,5,".
                case 9003: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int nRoomUID;Nettention.Proud.Marshaler.Read(__msg, out nRoomUID);
                        short sRaidID;Nettention.Proud.Marshaler.Read(__msg, out sRaidID);
                        // For this case the check runs after exactly two reads, an int and then a
                        // short.
                        core.PostCheckReadMessage(__msg,RmiName_BossRaidStart_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (nRoomUID).ToString()+",";
                            log += (sRaidID).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_BossRaidStart_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossRaidStart_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The handler receives the room and raid values in the order they were
                        // read.
                        bool ret = BossRaidStart_REQ(remote,rmiContext,nRoomUID,sRaidID);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_BossRaidStart_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossRaidStart_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // BossRaidFinish_REQ reads the same int and short as 9003, then a bool named
                // bSuccess. With 42, 5 and true, the log text is "42,5,True,", because
                // bool.ToString gives "True" or "False".
                case 9004: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int nRoomUID;Nettention.Proud.Marshaler.Read(__msg, out nRoomUID);
                        short sRaidID;Nettention.Proud.Marshaler.Read(__msg, out sRaidID);
                        // The bool is read last, so a sender must write it after sRaidID for it to
                        // decode as bSuccess.
                        bool bSuccess;Nettention.Proud.Marshaler.Read(__msg, out bSuccess);
                        core.PostCheckReadMessage(__msg,RmiName_BossRaidFinish_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (nRoomUID).ToString()+",";
                            log += (sRaidID).ToString()+",";
                            log += (bSuccess).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_BossRaidFinish_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossRaidFinish_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // bSuccess reaches the handler exactly as decoded; nothing in this case
                        // branches on it.
                        bool ret = BossRaidFinish_REQ(remote,rmiContext,nRoomUID,sRaidID,bSuccess);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_BossRaidFinish_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossRaidFinish_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // BossRaidRevial_REQ carries no parameters. Its case differs from 9002 only in the
                // name it reports and the handler it calls.
                case 9005: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        core.PostCheckReadMessage(__msg,RmiName_BossRaidRevial_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            NotifyCallFromStub(__msgRmiID, RmiName_BossRaidRevial_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossRaidRevial_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The handler receives only the sender and the context.
                        bool ret = BossRaidRevial_REQ(remote,rmiContext);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_BossRaidRevial_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossRaidRevial_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // BossLoadingFinish_NOT carries no parameters. The flow is the same as 9005 under
                // a different name and handler.
                case 9006: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        core.PostCheckReadMessage(__msg,RmiName_BossLoadingFinish_NOT);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            NotifyCallFromStub(__msgRmiID, RmiName_BossLoadingFinish_NOT, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossLoadingFinish_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // A false result from this handler produces the same warning, naming
                        // RmiName_BossLoadingFinish_NOT.
                        bool ret = BossLoadingFinish_NOT(remote,rmiContext);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_BossLoadingFinish_NOT);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossLoadingFinish_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // BossRaidDie_NOT carries no parameters, so the message is complete once the ID
                // has been read.
                case 9007: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        core.PostCheckReadMessage(__msg,RmiName_BossRaidDie_NOT);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            NotifyCallFromStub(__msgRmiID, RmiName_BossRaidDie_NOT, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossRaidDie_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // Only the sender and the context are passed to this handler.
                        bool ret = BossRaidDie_NOT(remote,rmiContext);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_BossRaidDie_NOT);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossRaidDie_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // BossRaidFPS_NOT reads a single float. It is the only case here that reads a
                // float.
                case 9008: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        float fFPS;Nettention.Proud.Marshaler.Read(__msg, out fFPS);
                        core.PostCheckReadMessage(__msg,RmiName_BossRaidFPS_NOT);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            // float.ToString uses the current culture. A value of 59.5 can
                            // therefore log as "59.5," or "59,5," depending on the machine's
                            // settings.
                            log += (fFPS).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_BossRaidFPS_NOT, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossRaidFPS_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The decoded float is passed through unchanged; no range is checked here.
                        bool ret = BossRaidFPS_NOT(remote,rmiContext,fFPS);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_BossRaidFPS_NOT);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossRaidFPS_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // HeartBeat_NOT carries no parameters. Nothing in this case treats it differently
                // from other messages: it builds the same context and goes through the same
                // optional logging and profiling.
                case 9009: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        core.PostCheckReadMessage(__msg,RmiName_HeartBeat_NOT);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            NotifyCallFromStub(__msgRmiID, RmiName_HeartBeat_NOT, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_HeartBeat_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // When profiling is on, each heartbeat also produces a before and an after
                        // summary.
                        bool ret = HeartBeat_NOT(remote,rmiContext);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_HeartBeat_NOT);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_HeartBeat_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // RoomSetTeam_REQ reads serverId, nAccountUID and sAuthCode, then goes straight to
                // a JEventBuff. The cases 9001, 9010, 9011, 9012, 9015, 9017, 9018 and 9025 all
                // start with those same three fields.
                case 9010: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int serverId;Nettention.Proud.Marshaler.Read(__msg, out serverId);
                        long nAccountUID;Nettention.Proud.Marshaler.Read(__msg, out nAccountUID);
                        short sAuthCode;Nettention.Proud.Marshaler.Read(__msg, out sAuthCode);
                        // The JEventBuff directly follows sAuthCode here, with no other field
                        // between them.
                        JEvtSys.JEventBuff jBuff;JP2P.JMarshaler.Read(__msg, out jBuff);
                        core.PostCheckReadMessage(__msg,RmiName_RoomSetTeam_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (serverId).ToString()+",";
                            log += (nAccountUID).ToString()+",";
                            log += (sAuthCode).ToString()+",";
                            log += (jBuff).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_RoomSetTeam_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomSetTeam_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The handler receives four decoded values after the sender and the
                        // context.
                        bool ret = RoomSetTeam_REQ(remote,rmiContext,serverId,nAccountUID,sAuthCode,jBuff);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_RoomSetTeam_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomSetTeam_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // RoomList_REQ reads eight values: three ints or longs for the account, two bytes,
                // two ints, and a JEventBuff. With serverId 1, nAccountUID 1001, sAuthCode 7,
                // rewardType 0, orderType 1, pageIndex 2 and listCount 20, the log begins
                // "1,1001,7,0,1,2,20,".
                case 9011: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int serverId;Nettention.Proud.Marshaler.Read(__msg, out serverId);
                        long nAccountUID;Nettention.Proud.Marshaler.Read(__msg, out nAccountUID);
                        short sAuthCode;Nettention.Proud.Marshaler.Read(__msg, out sAuthCode);
                        // rewardType and orderType are single bytes, read before the two int
                        // fields pageIndex and listCount.
                        byte rewardType;Nettention.Proud.Marshaler.Read(__msg, out rewardType);
                        byte orderType;Nettention.Proud.Marshaler.Read(__msg, out orderType);
                        // pageIndex and listCount are passed to the handler as decoded. No bounds
                        // or sign checks are made on them here.
                        int pageIndex;Nettention.Proud.Marshaler.Read(__msg, out pageIndex);
                        int listCount;Nettention.Proud.Marshaler.Read(__msg, out listCount);
                        JEvtSys.JEventBuff jInfo;JP2P.JMarshaler.Read(__msg, out jInfo);
                        core.PostCheckReadMessage(__msg,RmiName_RoomList_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (serverId).ToString()+",";
                            log += (nAccountUID).ToString()+",";
                            log += (sAuthCode).ToString()+",";
                            log += (rewardType).ToString()+",";
                            log += (orderType).ToString()+",";
                            log += (pageIndex).ToString()+",";
                            log += (listCount).ToString()+",";
                            log += (jInfo).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_RoomList_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomList_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The eight decoded values reach the handler in the order they were read.
                        bool ret = RoomList_REQ(remote,rmiContext,serverId,nAccountUID,sAuthCode,rewardType,orderType,pageIndex,listCount,jInfo);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_RoomList_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomList_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // RoomCreate_REQ reads nine values, more than any other case. The string roomName
                // sits between the int wantedId and the bool locked, so the string's encoded
                // length decides where locked starts.
                case 9012: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int serverId;Nettention.Proud.Marshaler.Read(__msg, out serverId);
                        long nAccountUID;Nettention.Proud.Marshaler.Read(__msg, out nAccountUID);
                        short sAuthCode;Nettention.Proud.Marshaler.Read(__msg, out sAuthCode);
                        // roomType is a single byte that follows the three shared account fields.
                        byte roomType;Nettention.Proud.Marshaler.Read(__msg, out roomType);
                        int wantedId;Nettention.Proud.Marshaler.Read(__msg, out wantedId);
                        string roomName;Nettention.Proud.Marshaler.Read(__msg, out roomName);
                        // locked and requireWarPower follow the name and are read before the final
                        // JEventBuff.
                        bool locked;Nettention.Proud.Marshaler.Read(__msg, out locked);
                        int requireWarPower;Nettention.Proud.Marshaler.Read(__msg, out requireWarPower);
                        JEvtSys.JEventBuff jInfo;JP2P.JMarshaler.Read(__msg, out jInfo);
                        core.PostCheckReadMessage(__msg,RmiName_RoomCreate_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (serverId).ToString()+",";
                            log += (nAccountUID).ToString()+",";
                            log += (sAuthCode).ToString()+",";
                            log += (roomType).ToString()+",";
                            log += (wantedId).ToString()+",";
                            // roomName is appended to the log text as is. A comma inside the name
                            // would therefore look like an extra field in the log text.
                            log += (roomName).ToString()+",";
                            log += (locked).ToString()+",";
                            log += (requireWarPower).ToString()+",";
                            log += (jInfo).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_RoomCreate_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomCreate_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The handler's argument order matches the read order, with the JEventBuff
                        // named jInfo passed last.
                        bool ret = RoomCreate_REQ(remote,rmiContext,serverId,nAccountUID,sAuthCode,roomType,wantedId,roomName,locked,requireWarPower,jInfo);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_RoomCreate_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomCreate_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // RoomInvite_REQ reads an int nRoomUID, then a long nInviteAccountUID. With 42 and
                // 1001, the log text is "42,1001,".
                case 9013: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int nRoomUID;Nettention.Proud.Marshaler.Read(__msg, out nRoomUID);
                        long nInviteAccountUID;Nettention.Proud.Marshaler.Read(__msg, out nInviteAccountUID);
                        core.PostCheckReadMessage(__msg,RmiName_RoomInvite_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (nRoomUID).ToString()+",";
                            log += (nInviteAccountUID).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_RoomInvite_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomInvite_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // Both values reach the handler in the order they were read.
                        bool ret = RoomInvite_REQ(remote,rmiContext,nRoomUID,nInviteAccountUID);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_RoomInvite_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomInvite_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // RoomInviteRefuse_NOT reads an int and then a long, the same layout as 9013. Only
                // the ID separates the two messages.
                case 9014: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int nRoomUID;Nettention.Proud.Marshaler.Read(__msg, out nRoomUID);
                        long nAccountUID;Nettention.Proud.Marshaler.Read(__msg, out nAccountUID);
                        core.PostCheckReadMessage(__msg,RmiName_RoomInviteRefuse_NOT);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (nRoomUID).ToString()+",";
                            log += (nAccountUID).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_RoomInviteRefuse_NOT, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomInviteRefuse_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The handler receives the room and the account in the order they were
                        // read.
                        bool ret = RoomInviteRefuse_NOT(remote,rmiContext,nRoomUID,nAccountUID);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_RoomInviteRefuse_NOT);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomInviteRefuse_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // TeamSwiftMatchStart_REQ reads six values with the same types and order as 9001.
                // sDunID takes the short slot that holds sBossLv in 9001.
                case 9015: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int serverId;Nettention.Proud.Marshaler.Read(__msg, out serverId);
                        long nAccountUID;Nettention.Proud.Marshaler.Read(__msg, out nAccountUID);
                        short sAuthCode;Nettention.Proud.Marshaler.Read(__msg, out sAuthCode);
                        // sDunID is read as a short directly after sAuthCode, the same position
                        // sBossLv has in 9001.
                        short sDunID;Nettention.Proud.Marshaler.Read(__msg, out sDunID);
                        string strNickTitle;Nettention.Proud.Marshaler.Read(__msg, out strNickTitle);
                        JEvtSys.JEventBuff jBuff;JP2P.JMarshaler.Read(__msg, out jBuff);
                        core.PostCheckReadMessage(__msg,RmiName_TeamSwiftMatchStart_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (serverId).ToString()+",";
                            log += (nAccountUID).ToString()+",";
                            log += (sAuthCode).ToString()+",";
                            log += (sDunID).ToString()+",";
                            log += (strNickTitle).ToString()+",";
                            log += (jBuff).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_TeamSwiftMatchStart_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_TeamSwiftMatchStart_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The six decoded values follow the sender and the context, mirroring the
                        // call in case 9001.
                        bool ret = TeamSwiftMatchStart_REQ(remote,rmiContext,serverId,nAccountUID,sAuthCode,sDunID,strNickTitle,jBuff);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_TeamSwiftMatchStart_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_TeamSwiftMatchStart_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // TeamSwiftMatchCancel_REQ reads only serverId and nAccountUID, without sAuthCode.
                // With 1 and 1001, the log text is "1,1001,".
                case 9016: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int serverId;Nettention.Proud.Marshaler.Read(__msg, out serverId);
                        long nAccountUID;Nettention.Proud.Marshaler.Read(__msg, out nAccountUID);
                        core.PostCheckReadMessage(__msg,RmiName_TeamSwiftMatchCancel_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (serverId).ToString()+",";
                            log += (nAccountUID).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_TeamSwiftMatchCancel_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_TeamSwiftMatchCancel_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The handler receives the two account fields and nothing else.
                        bool ret = TeamSwiftMatchCancel_REQ(remote,rmiContext,serverId,nAccountUID);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_TeamSwiftMatchCancel_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_TeamSwiftMatchCancel_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // RoomEnter_REQ reads the 9015 layout with an int nRoomUID inserted between
                // strNickTitle and the JEventBuff, seven values in all.
                case 9017: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int serverId;Nettention.Proud.Marshaler.Read(__msg, out serverId);
                        long nAccountUID;Nettention.Proud.Marshaler.Read(__msg, out nAccountUID);
                        short sAuthCode;Nettention.Proud.Marshaler.Read(__msg, out sAuthCode);
                        short sDunID;Nettention.Proud.Marshaler.Read(__msg, out sDunID);
                        string strNickTitle;Nettention.Proud.Marshaler.Read(__msg, out strNickTitle);
                        // nRoomUID comes after the string, so its position also depends on the
                        // length of strNickTitle.
                        int nRoomUID;Nettention.Proud.Marshaler.Read(__msg, out nRoomUID);
                        JEvtSys.JEventBuff jBuff;JP2P.JMarshaler.Read(__msg, out jBuff);
                        core.PostCheckReadMessage(__msg,RmiName_RoomEnter_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (serverId).ToString()+",";
                            log += (nAccountUID).ToString()+",";
                            log += (sAuthCode).ToString()+",";
                            log += (sDunID).ToString()+",";
                            log += (strNickTitle).ToString()+",";
                            log += (nRoomUID).ToString()+",";
                            log += (jBuff).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_RoomEnter_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomEnter_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // nRoomUID is passed second to last, just before jBuff, matching the read
                        // order.
                        bool ret = RoomEnter_REQ(remote,rmiContext,serverId,nAccountUID,sAuthCode,sDunID,strNickTitle,nRoomUID,jBuff);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_RoomEnter_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomEnter_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // RoomQuickEnter_REQ reads the three account fields, a byte rewardType and a
                // JEventBuff. rewardType is the same byte type that 9011 reads first among its
                // list options.
                case 9018: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int serverId;Nettention.Proud.Marshaler.Read(__msg, out serverId);
                        long nAccountUID;Nettention.Proud.Marshaler.Read(__msg, out nAccountUID);
                        short sAuthCode;Nettention.Proud.Marshaler.Read(__msg, out sAuthCode);
                        byte rewardType;Nettention.Proud.Marshaler.Read(__msg, out rewardType);
                        JEvtSys.JEventBuff jBuff;JP2P.JMarshaler.Read(__msg, out jBuff);
                        core.PostCheckReadMessage(__msg,RmiName_RoomQuickEnter_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (serverId).ToString()+",";
                            log += (nAccountUID).ToString()+",";
                            log += (sAuthCode).ToString()+",";
                            log += (rewardType).ToString()+",";
                            log += (jBuff).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_RoomQuickEnter_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomQuickEnter_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The handler receives five decoded values.
                        bool ret = RoomQuickEnter_REQ(remote,rmiContext,serverId,nAccountUID,sAuthCode,rewardType,jBuff);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_RoomQuickEnter_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomQuickEnter_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // RoomStart_REQ reads an int nRoomUID and a short sDunID, the same types and order
                // as 9003. With 42 and 3, the log text is "42,3,".
                case 9019: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int nRoomUID;Nettention.Proud.Marshaler.Read(__msg, out nRoomUID);
                        short sDunID;Nettention.Proud.Marshaler.Read(__msg, out sDunID);
                        core.PostCheckReadMessage(__msg,RmiName_RoomStart_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (nRoomUID).ToString()+",";
                            log += (sDunID).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_RoomStart_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomStart_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The room and the short value reach the handler in the order they were
                        // read.
                        bool ret = RoomStart_REQ(remote,rmiContext,nRoomUID,sDunID);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_RoomStart_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomStart_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // RoomLeave_NOT reads a single int. With nRoomUID 42, the log text is "42,".
                case 9020: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int nRoomUID;Nettention.Proud.Marshaler.Read(__msg, out nRoomUID);
                        core.PostCheckReadMessage(__msg,RmiName_RoomLeave_NOT);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (nRoomUID).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_RoomLeave_NOT, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomLeave_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The handler receives the one decoded int.
                        bool ret = RoomLeave_NOT(remote,rmiContext,nRoomUID);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_RoomLeave_NOT);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomLeave_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // RoomKick_NOT reads an int nRoomUID and then a long nKickedAccountID, the same
                // layout as 9013 and 9014.
                case 9021: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int nRoomUID;Nettention.Proud.Marshaler.Read(__msg, out nRoomUID);
                        long nKickedAccountID;Nettention.Proud.Marshaler.Read(__msg, out nKickedAccountID);
                        core.PostCheckReadMessage(__msg,RmiName_RoomKick_NOT);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (nRoomUID).ToString()+",";
                            log += (nKickedAccountID).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_RoomKick_NOT, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomKick_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // Both values reach the handler in the order they were read.
                        bool ret = RoomKick_NOT(remote,rmiContext,nRoomUID,nKickedAccountID);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_RoomKick_NOT);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomKick_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // TeamBattleLeave_NOT reads a single int, the same layout as 9020.
                case 9022: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int nRoomUID;Nettention.Proud.Marshaler.Read(__msg, out nRoomUID);
                        core.PostCheckReadMessage(__msg,RmiName_TeamBattleLeave_NOT);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (nRoomUID).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_TeamBattleLeave_NOT, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_TeamBattleLeave_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The handler receives the one decoded int.
                        bool ret = TeamBattleLeave_NOT(remote,rmiContext,nRoomUID);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_TeamBattleLeave_NOT);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_TeamBattleLeave_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // TeamBattleEnd_REQ is the only case whose first value is a bool, followed by two
                // ints. With true, 3 and 2, the log text is "True,3,2,".
                case 9023: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        // The bool is read first, so a sender that writes an int first would shift
                        // every value in this message.
                        bool success;Nettention.Proud.Marshaler.Read(__msg, out success);
                        int star;Nettention.Proud.Marshaler.Read(__msg, out star);
                        int times;Nettention.Proud.Marshaler.Read(__msg, out times);
                        core.PostCheckReadMessage(__msg,RmiName_TeamBattleEnd_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (success).ToString()+",";
                            log += (star).ToString()+",";
                            log += (times).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_TeamBattleEnd_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_TeamBattleEnd_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // success, star and times are passed as decoded; no range checks are made
                        // on star or times here.
                        bool ret = TeamBattleEnd_REQ(remote,rmiContext,success,star,times);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_TeamBattleEnd_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_TeamBattleEnd_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // RoomLoadingFinish_NOT carries no parameters. It follows the same path as 9006
                // under its own name and handler.
                case 9024: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        core.PostCheckReadMessage(__msg,RmiName_RoomLoadingFinish_NOT);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            NotifyCallFromStub(__msgRmiID, RmiName_RoomLoadingFinish_NOT, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomLoadingFinish_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // Only the sender and the context reach this handler.
                        bool ret = RoomLoadingFinish_NOT(remote,rmiContext);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_RoomLoadingFinish_NOT);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomLoadingFinish_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // WantedList_REQ reads the three account fields and a JEventBuff, the same layout
                // as 9010. Only the ID separates the two messages.
                case 9025: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int serverId;Nettention.Proud.Marshaler.Read(__msg, out serverId);
                        long nAccountUID;Nettention.Proud.Marshaler.Read(__msg, out nAccountUID);
                        short sAuthCode;Nettention.Proud.Marshaler.Read(__msg, out sAuthCode);
                        JEvtSys.JEventBuff jInfo;JP2P.JMarshaler.Read(__msg, out jInfo);
                        core.PostCheckReadMessage(__msg,RmiName_WantedList_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (serverId).ToString()+",";
                            log += (nAccountUID).ToString()+",";
                            log += (sAuthCode).ToString()+",";
                            log += (jInfo).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_WantedList_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_WantedList_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The handler receives four decoded values, with jInfo last.
                        bool ret = WantedList_REQ(remote,rmiContext,serverId,nAccountUID,sAuthCode,jInfo);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_WantedList_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_WantedList_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // AddRoomBot_REQ reads a single int named roomId. With roomId 42, the log text is
                // "42,".
                case 9026: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        int roomId;Nettention.Proud.Marshaler.Read(__msg, out roomId);
                        core.PostCheckReadMessage(__msg,RmiName_AddRoomBot_REQ);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (roomId).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_AddRoomBot_REQ, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_AddRoomBot_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The handler receives the one decoded int.
                        bool ret = AddRoomBot_REQ(remote,rmiContext,roomId);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_AddRoomBot_REQ);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_AddRoomBot_REQ;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // BossStateTick_NOT reads a single short, tickUID. Values outside the short range
                // cannot arrive through this read.
                case 9027: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        short tickUID;Nettention.Proud.Marshaler.Read(__msg, out tickUID);
                        core.PostCheckReadMessage(__msg,RmiName_BossStateTick_NOT);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (tickUID).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_BossStateTick_NOT, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossStateTick_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // tickUID is passed through unchanged.
                        bool ret = BossStateTick_NOT(remote,rmiContext,tickUID);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_BossStateTick_NOT);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_BossStateTick_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // RoomReadyState_NOT reads a long accountId and an int ready. With 1001 and 1, the
                // log text is "1001,1,".
                case 9028: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        long accountId;Nettention.Proud.Marshaler.Read(__msg, out accountId);
                        int ready;Nettention.Proud.Marshaler.Read(__msg, out ready);
                        core.PostCheckReadMessage(__msg,RmiName_RoomReadyState_NOT);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (accountId).ToString()+",";
                            log += (ready).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_RoomReadyState_NOT, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomReadyState_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // ready reaches the handler as an int. Nothing here limits it to
                        // particular values.
                        bool ret = RoomReadyState_NOT(remote,rmiContext,accountId,ready);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_RoomReadyState_NOT);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomReadyState_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // RoomPing_NOT reads a long and an int, the same layout as 9028. With accountId
                // 1001 and ping 80, the log text is "1001,80,".
                case 9029: // rmi ID
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        
                        long accountId;Nettention.Proud.Marshaler.Read(__msg, out accountId);
                        int ping;Nettention.Proud.Marshaler.Read(__msg, out ping);
                        core.PostCheckReadMessage(__msg,RmiName_RoomPing_NOT);
                        
                        if(enableNotifyCallFromStub)
                        {
                            string log=string.Empty;
                            log += (accountId).ToString()+",";
                            log += (ping).ToString()+",";
                            NotifyCallFromStub(__msgRmiID, RmiName_RoomPing_NOT, log);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomPing_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation(summary);
                        }
                        
                        System.Int64 before = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // ping is passed as decoded. No range or sign check is made here.
                        bool ret = RoomPing_NOT(remote,rmiContext,accountId,ping);
                        if( !ret )
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_RoomPing_NOT);
                        }
                        
                        if(enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                            summary.rmiID = __msgRmiID;
                            summary.rmiName = RmiName_RoomPing_NOT;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - before;
                            AfterRmiInvocation(summary);
                        }
                        
                    }
                    break;
                // Any ID outside 9001 to 9029 lands here. The message is rewound to the offset
                // saved before the ID read, so its position is the same as when this method began.
                default:
                    {
                        /* When we can't find user RMI ID in the message, we just return false. */
                        __msg.ReadOffset = __msgReadOffsetOld;
                        return false;
                    }
            }
            
            // Every matched case reaches this line after its break, whatever its handler returned.
            return true;
        }

        /// <summary>
        /// This overrides the RmiStub property by returning Common.RmiIDList directly. Nothing in
        /// this class builds that array or compares it with the case labels in
        /// ProcessReceivedMessage.
        /// </summary>
        public override Nettention.Proud.RmiID[] GetRmiIDList
        {
            get
            {
                return Common.RmiIDList;
            }
        }
    }
}
