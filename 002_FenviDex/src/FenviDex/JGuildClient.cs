/*
 * Guild war networking client: each request method forwards its arguments to a server-bound RMI
 * proxy addressed to HostID_Server and returns that proxy's send result. Some requests pack their
 * arguments into a JEventBuff and send its byte list instead of typed parameters. Both proxies and
 * the event sink are created only in _SetEventSink, and most request methods use the proxies
 * without a null check, so that setup must run before them. Peer-to-peer actions required by the
 * base class go through the client-to-client proxy, and one shared instance is reached through
 * Obj.
 */
using JEvtSys;
using Nettention.Proud;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FenviDex
{
    public class JGuildClient : JP2PClient
    {
        private static JGuildClient m_jInstance = null;
        private GuildC2C.Proxy m_jGuildC2Cproxy;
        private GuildC2S.Proxy m_jGuildC2Sproxy;

        /// <summary>
        /// Sets the server endpoint fields inherited from JP2PClient, which the base connection
        /// logic is expected to read.
        /// </summary>
        public JGuildClient()
        {
            m_strIP = "203.0.113.10";
            m_usPort = 10256;
        }

        /// <summary>
        /// Creates the instance on first access and returns that same object on every later access.
        /// </summary>
        public static JGuildClient Obj
        {
            get
            {
                if (m_jInstance == null)
                {
                    m_jInstance = new JGuildClient();
                }

                return m_jInstance;
            }
        }

        public bool GWarBattleJoin_REQ()
        {
            // Like the other plain requests, this uses SecureReliableSend, so the message is
            // delivered in order and encrypted.
            return m_jGuildC2Sproxy.GWarBattleJoin_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend);
        }

        public bool GWarBattleLeave_REQ()
        {
            return m_jGuildC2Sproxy.GWarBattleLeave_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend);
        }

        public bool GWarBattleMove_REQ(byte byPosX, byte byPosY)
        {
            return m_jGuildC2Sproxy.GWarBattleMove_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend, byPosX, byPosY);
        }

        public bool GWarBattlePVPFinish_REQ(Dictionary<long, float> dictWinUnitHP)
        {
            bool isError = false;

            // PVP전투 처리는 호스트가 진행한다. 
            // 1. 호출자가 호스트가 아니고 
            // 2. 내가 죽었다면!
            if (!Watcher.isHost && World.mainHero && World.mainHero.recvHitToDie < 5)
            {
                isError = true;
            }

            // The dictionary of unit IDs to remaining HP is serialized into the buffer, and only
            // its byte list is sent to the server.
            var jBuff = new JEventBuff();
            jBuff.Put(dictWinUnitHP);
            return m_jGuildC2Sproxy.GWarBattlePVPFinish_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend, jBuff.m_listBuff);
        }

        public bool GWarBattleSkillCast_REQ(byte byBuffIdx, byte byPosX, byte byPosY)
        {
            return m_jGuildC2Sproxy.GWarBattleSkillCast_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend, byBuffIdx, byPosX, byPosY);
        }

        public bool GWarBuffDonate_REQ(byte byBuffIdx, Int32 nGWarDonate)
        {
            return m_jGuildC2Sproxy.GWarBuffDonate_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend, byBuffIdx, nGWarDonate);
        }

        public bool GWarBuffDonateList_REQ()
        {
            return m_jGuildC2Sproxy.GWarBuffDonateList_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend);
        }

        public bool GWarLogin_REQ(Int32 nServerID)
        {
            // The account UID and auth code come from the global account info, and the auth code
            // is narrowed to short to match the proxy signature.
            return m_jGuildC2Sproxy.GWarLogin_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend, Info.jAccountInfo.m_nAccountUID, (short)Info.jAccountInfo.m_sAuthCode, nServerID);
        }

        public bool GWarMatchApply_REQ(byte byMatchHour, byte byMatchMinute)
        {
            return m_jGuildC2Sproxy.GWarMatchApply_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend, byMatchHour, byMatchMinute);
        }

        public bool GWarMatchCancel_REQ()
        {
            return m_jGuildC2Sproxy.GWarMatchCancel_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend);
        }

        public bool GWarUserHistory_REQ(Int32 nServerID, Int32 nGuildUID, DateTime dt)
        {
            // Values are written in the order server ID, guild UID, date, so the receiver must
            // read them back in that same order.
            var jBuff = new JEventBuff();
            jBuff.Put(nServerID).Put(nGuildUID).Put(dt);
            return m_jGuildC2Sproxy.GWarUserHistory_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend, jBuff.m_listBuff);
        }


        public override bool HeartBeat_NOT()
        {
            // Returns false without sending if setup has not run or the connection is down, so
            // this can be called at any time without throwing.
            if (m_jEventSink == null)
            {
                return false;
            }

            if (!m_jEventSink.IsConnected() || m_jGuildC2Sproxy == null)
            {
                return false;
            }

            return m_jGuildC2Sproxy.HeartBeat_NOT(HostID.HostID_Server, RmiContext.SecureReliableSend);
        }

        public override bool LoadingFinish()
        {
            // Uses ReliableSend rather than SecureReliableSend, so this notification goes out
            // without encryption.
            return m_jGuildC2Sproxy.GWarBattlePVPLoadingFinish_NOT(HostID.HostID_Server, RmiContext.ReliableSend);
        }

        protected override bool _BroadCastAction(  HostID[] remotes,RmiContext rc, List<byte> list)
        {
            // Base class hook: peer-to-peer broadcasts go through the client-to-client proxy, not
            // the server proxy.
            return m_jGuildC2Cproxy.BroadCastAction( remotes,   rc,  list);
        }

        protected override bool _ReportControl(HostID nHostID, RmiContext rc, string strUIDChar, byte btn, byte angle)
        {
            return m_jGuildC2Cproxy.ReportControl( nHostID,   rc,  strUIDChar, btn, angle);
        }

        protected override void _SetEventSink()
        {
            // The proxies must exist before AttachProxy registers them with m_jClient, because
            // every request method sends through these same instances.
            m_jGuildC2Sproxy = new GuildC2S.Proxy();
            m_jGuildC2Cproxy = new GuildC2C.Proxy();

            // 1. EventHandler 세팅
            m_jEventSink = new GuildClientEventSink(m_jClient);

            // 2. To-Remote stub (proxy) : RMI를 이용해서 다른 C 또는 S를 호출하는 부분
            m_jClient.AttachProxy(m_jGuildC2Sproxy);
            m_jClient.AttachProxy(m_jGuildC2Cproxy);

            // 3. From-Remote stub : 다른 C 또는 S가 나를 호출하는 부분
            m_jClient.AttachStub(new GuildS2CStub().stub);
            m_jClient.AttachStub(new GuildC2CStub().stub);
        }
    }
}
