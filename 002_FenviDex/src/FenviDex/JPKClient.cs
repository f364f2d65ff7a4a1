/*
 * Serves as a single, lazily created client for PK matches, built on the JP2PClient base and the
 * Proud networking library. Each request method first checks that the event sink is connected and
 * that the client-to-server proxy is attached. If so, it sends a secure reliable call to the
 * server host; if not, it returns false without sending. _SetEventSink creates both proxies and
 * the event sink and attaches them with the receiving stubs to m_jClient, so requests made before
 * it runs return false. Peer messages go through the client-to-client proxy to group members other
 * than the local host.
 */
#define _DEBUG_SETTING
#define _UNMATCHING_SETTING

namespace FenviDex
{
    using System;
    using System.Collections.Generic;

    using Nettention.Proud;
    using JEvtSys;

    /***
        desc    PK용 Proud Client
    */
    public class JPKClient : JP2PClient
    {
        /// <summary>
        /// Created by Obj on first read and reused for every later read.
        /// </summary>
        private static JPKClient m_jInstance;
        /// <summary>
        /// Stays null until _SetEventSink runs; BroadCastAuto and the two overridden send hooks
        /// call it without a null check.
        /// </summary>
        private PKC2C.Proxy m_jPKC2Cproxy;
        /// <summary>
        /// Stays null until _SetEventSink runs, which is why each server request checks it before
        /// sending.
        /// </summary>
        private PKC2S.Proxy m_jPKC2Sproxy;
        /// <summary>
        /// Every server-bound request is addressed to this host ID.
        /// </summary>
        private HostID m_HostIDServer = HostID.HostID_Server;

        public static JPKClient Obj
        {
            get
            {
                if (m_jInstance == null)
                {
                    m_jInstance = new JPKClient();
                }
                return m_jInstance;
            }
        }

        /// <summary>
        /// Only forwards to the base class, which keeps the member list that BroadCastAuto reads.
        /// </summary>
        public override void AddP2PGroupMemeber(HostID nHostID)
        {
            base.AddP2PGroupMemeber(nHostID);
        }

        /// <summary>
        /// Sets the server endpoint fields held by the base class.
        /// </summary>
        public JPKClient ()
        {
            m_strIP         = "203.0.113.10";
            m_usPort        = 10257;
        }

        #region REQUEST 이벤트들..
        /***
            방에 조인한다. (TEST)
         */
        public bool PKLogin_REQ(int nRoomUID)
        {
            if( m_jEventSink == null || m_jEventSink.IsConnected() == false || m_jPKC2Sproxy == null)
                return false;

            // Sends the selected server ID, the account UID, the account auth code cast to short,
            // and the room to join.
            return m_jPKC2Sproxy.PKLogin_REQ(m_HostIDServer, RmiContext.SecureReliableSend, Info._nSelectServerID, Info.jAccountInfo.m_nAccountUID, (short)Info.jAccountInfo.m_sAuthCode, nRoomUID);
        }

        public bool PKSetTeam_REQ (System.Collections.Generic.List<short> listUnitUID)
        {
            if( m_jEventSink == null || m_jEventSink.IsConnected() == false || m_jPKC2Sproxy == null)
                return false;

            // The proxy takes a JEventBuff rather than a List, so the unit UIDs are packed into a
            // buffer first.
            JEventBuff jBuff        = new JEventBuff();
            jBuff.Put(listUnitUID);

            return m_jPKC2Sproxy.PKSetTeam_REQ(m_HostIDServer, RmiContext.SecureReliableSend, jBuff);
        }

        public bool PKStart_REQ ()
        {
            if( m_jEventSink == null || m_jEventSink.IsConnected() == false || m_jPKC2Sproxy == null)
                return false;

            return m_jPKC2Sproxy.PKStart_REQ(m_HostIDServer, RmiContext.SecureReliableSend);
        }

        public bool PKLeave_NOT ()
        {
            if( m_jEventSink == null || m_jEventSink.IsConnected() == false || m_jPKC2Sproxy == null)
                return false;

            return m_jPKC2Sproxy.PKLeave_NOT(m_HostIDServer, RmiContext.SecureReliableSend);
        }

        public bool PKBattleEnd_REQ (bool bSuccess, int nStar)
        {
            if( m_jEventSink == null || m_jEventSink.IsConnected() == false || m_jPKC2Sproxy == null)
                return false;
            return m_jPKC2Sproxy.PKBattleEnd_REQ(m_HostIDServer, RmiContext.SecureReliableSend, bSuccess, nStar);
        }

        public bool PKLoadingFinish_NOT()
        {
            if (m_jEventSink == null || m_jEventSink.IsConnected() == false || m_jPKC2Sproxy == null)
                return false;

            return m_jPKC2Sproxy.PKLoadingFinish_NOT(m_HostIDServer, RmiContext.SecureReliableSend);
        }

        /// <summary>
        /// Tells every other peer in the group the auto state for an account. It checks only that
        /// the event sink exists, not that it is connected, and it uses ReliableSend rather than
        /// SecureReliableSend.
        /// </summary>
        public bool BroadCastAuto(int uidAcc, int isAuto)
        {
            if (m_jEventSink == null)
                return false;

            List<HostID> listHostID = new List<HostID>();
            foreach (HostID jID in m_listMember)
            {
                if (jID != m_jClient.GetLocalHostID())
                {
                    listHostID.Add(jID);
                    continue;
                }
            }

            // With no other members, the call succeeds without sending anything.
            if (listHostID.Count == 0)
                return true;

            // The account UID is widened to Int64 for the proxy call.
            if (!m_jPKC2Cproxy.BroadCastAuto(listHostID.ToArray(), RmiContext.ReliableSend, (Int64)uidAcc, isAuto))
            {
                JLog.FATAL("[P2P] BroadCastAuto to others(" + listHostID.Count + ")");
                return false;
            }

            return true;
        }

        /***
            서버에 heartbeat 보낸다.
         */
        public override bool HeartBeat_NOT()
        {
            if (m_jEventSink == null)
                return false;

            if( m_jEventSink == null || m_jEventSink.IsConnected() == false || m_jPKC2Sproxy == null)
                return false;

            return m_jPKC2Sproxy.HeartBeat_NOT(m_HostIDServer, RmiContext.SecureReliableSend);
        }

        /***
            로딩 완료한다.
         */
        public override bool LoadingFinish()
        {
            // Sends the same message as PKLoadingFinish_NOT, for callers that go through the
            // base-class override.
            if( m_jEventSink == null || m_jEventSink.IsConnected() == false || m_jPKC2Sproxy == null)
                return false;

            return m_jPKC2Sproxy.PKLoadingFinish_NOT( m_HostIDServer, RmiContext.SecureReliableSend);
        }
        #endregion

        /// <summary>
        /// After the base class removes the member, the raid matching page, if it exists, shows the
        /// remaining member count as its party size.
        /// </summary>
        public override void RemoveP2PGroupMemeber(HostID nHostID)
        {
            base.RemoveP2PGroupMemeber(nHostID);
            if (PageRaidMatching.obj != null)
                PageRaidMatching.obj.curPartyNum = m_listMember.Count;
        }

        #region UNIT CONTROL ACTION
        /// <summary>
        /// Base-class hook that routes unit action broadcasts through the PK client-to-client
        /// proxy.
        /// </summary>
        protected override bool _BroadCastAction(HostID[] remotes, RmiContext rc, List<Byte> list)
        {
            return m_jPKC2Cproxy.BroadCastAction(remotes, rc, list);
        }
        /// <summary>
        /// Base-class hook that routes single-peer control reports through the PK client-to-client
        /// proxy.
        /// </summary>
        protected override bool _ReportControl(HostID nHostID, RmiContext rc, string strUIDChar, byte btn, byte angle)
        {
            return m_jPKC2Cproxy.ReportControl(nHostID, rc, strUIDChar, btn, angle);
        }
        #endregion

        #region Server 접속 시 환경 셋팅 함수
        /// <summary>
        /// Proxies and stubs must be attached to m_jClient before any send. The event sink wraps
        /// the same m_jClient.
        /// </summary>
        protected override void _SetEventSink()
        {
            m_jPKC2Sproxy       = new PKC2S.Proxy();
            m_jPKC2Cproxy       = new PKC2C.Proxy();
            m_jEventSink        = new PKClientEventSink(m_jClient);

            m_jClient.AttachProxy(m_jPKC2Sproxy);
            m_jClient.AttachProxy(m_jPKC2Cproxy);
            m_jClient.AttachStub(new PKS2CStub().stub);
            m_jClient.AttachStub(new PKC2CStub().stub);
        }
        #endregion
    }
}
