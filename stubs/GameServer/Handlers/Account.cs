// Stand-in for the game server's account requests: login (the account made at the first login from
// the platform id), the nick of a new account, the gate-entry burst of EnterContentsGate and the
// town's polls, each answered from the account.
using System;
using System.Collections.Generic;
using JClass;
using JEvtSys;

namespace GameServer
{
    static partial class Handlers
    {
        // AccountLogin_REQ: platform id, login type, token, channel, OS type, OS version, device, mac
        [Handles(EEventID.eAccountLogin_REQ)]
        static void AccountLogin(Request r)
        {
            string platformId = string.Empty, token = string.Empty, channel = string.Empty, osVer = string.Empty, dev = string.Empty, mac = string.Empty;
            byte loginType = 0, osType = 0;
            r.In.Get(ref platformId).Get(ref loginType).Get(ref token).Get(ref channel).Get(ref osType).Get(ref osVer).Get(ref dev).Get(ref mac);
            if (string.IsNullOrEmpty(platformId)) { r.Error = JError.eFRET_InvalidArgument; return; }

            Account a = r.Accounts.ByPlatform(platformId);
            if (a == null)
            {
                a = r.Accounts.Create(platformId);
                Server.Log("GameServer: new account " + a.UID + " for " + platformId);
            }
            else Server.Log("GameServer: account " + a.UID + " \"" + a.Nick + "\" logs in again");
            // each login opens a new session: the auth code later requests must carry
            a.AuthCode = (short)(a.AuthCode + 1);
            r.Account = a;
            r.Out.Put(a.Info()).Put(DateTime.Now.ToBinary());
        }

        // AccountNickCreate_REQ: the nick, then the hero picked on CreateAccount (m_sUnitID).
        // Reply: the nick, the fight team, the units.
        [Handles(EEventID.eAccountNickCreate_REQ)]
        static void AccountNickCreate(Request r)
        {
            string nick = string.Empty;
            short unitId = -1;
            r.In.Get(ref nick).Get(ref unitId);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            if (string.IsNullOrEmpty(nick)) { r.Error = JError.eFRET_ACCOUNT_NICK_CREATE_EMPTY; return; }
            if (!string.IsNullOrEmpty(a.Nick)) { r.Error = JError.eFRET_ACCOUNT_NICK_CREATE_ALREADY; return; }
            if (r.Accounts.ByNick(nick) != null) { r.Error = JError.eFRET_ACCOUNT_NICK_CREATE_OVERLAP; return; }
            if (a.Units.Count == 0)
            {
                if (ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(unitId) == null) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
                a.GiveUnit(unitId);
            }
            if (a.FightTeam.Count == 0) a.FightTeam.AddRange(a.Units.Keys);
            a.Nick = nick;
            Server.Log("GameServer: account " + a.UID + " named \"" + nick + "\"");
            r.Out.Put(a.Nick).Put(a.FightTeam).Put(a.UnitInfos());
        }
    }
}
