// Stand-in for the game server's account requests: login (the account made at the first login from
// the platform id), the nick of a new account, the gate-entry burst of EnterContentsGate and the
// town's polls, each answered from the account.
using System;
using System.Collections.Generic;
using System.Linq;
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
                a.GiveMoney(EMoneyType.eGogi, Account.MaxGogi);     // a new account starts with its stamina at the cap
                Server.Log("GameServer: new account " + a.UID + " for " + platformId);
            }
            else Server.Log("GameServer: account " + a.UID + " \"" + a.Nick + "\" logs in again");
            // each login opens a new session: the auth code later requests must carry
            a.AuthCode = (short)(a.AuthCode + 1);
            r.Account = a;
            JAccountInfo info = a.Info();
            info.CommonItemDetails.AddRange(a.ItemPieceDetails());   // the item pieces ride with the bag
            r.Out.Put(info).Put(DateTime.Now.ToBinary());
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
    
        // GetFightingState (once the town is up): the match battle the account is still in, if any
        [Handles(EEventID.eCB_GetFightingState_C2S)]
        static void GetFightingState(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var s2c = new GetFightingState_S2C();
            s2c.info.DunType = a.FightingDunType;
            s2c.info.begin = a.FightingSince;
            s2c.info.IsFighting = a.FightingDunType != 0;
            s2c.Serialize(r.Out);
        }

        // --- the gate-entry burst of EnterContentsGate and PageMainUi's polls (the others of the
        // burst are answered in their groups' files: gems, equipment, friends, guild, attend, troop)

        // TopbarNewCheck_REQ (at gate entry and PageMainUi's poll): the town's alarm flags, in the
        // order OnTopbarNewCheck_ACK reads them
        [Handles(EEventID.eTopbarNewCheck_REQ)]
        static void TopbarNewCheck(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            // the mail (Shop.cs) the account holds, and a mail not read yet; a quest step done but
            // not rewarded (Heroes.cs); no group keeps events, guild quests or guild war on the
            // account yet: nothing of them to show
            bool newMail = a.Mails.Exists(m => !m.Read), mailExist = a.Mails.Count > 0,
                getQuest = a.Quests.Values.Any(q => q.RewardStep < q.Step - 1), dayEvent = false, eventExist = false,
                achieveEvent = false, guildQuestNew = false, accrueExist = false, accrueNew = false, accListRead = false, guildWar = false;
            int teamBossRemain = -1;    // no team boss open
            r.Out.Put(newMail).Put(mailExist).Put(getQuest).Put(dayEvent).Put(eventExist).Put(achieveEvent).Put(guildQuestNew)
                .Put(accrueExist).Put(accrueNew).Put(accListRead).Put(teamBossRemain).Put(guildWar);
        }

        // DynamicDataUpdate_REQ (the timed polls of TopBar and PageMainUi): stamina and skill points with their refill
        // timers (the stamina's seconds to its next point, Account.RecoverGogi)
        [Handles(EEventID.eDynamicDataUpdate_REQ)]
        static void DynamicDataUpdate(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            r.Out.Put(a.Gogi).Put(a.GogiRemainSec()).Put(a.SkillPoint).Put(0);
        }

        // GetStrongestForce: the best fight power of the account's fight team so far, by the
        // client's own rule (Info.Dict.GetUnitBattleScore)
        [Handles(EEventID.LJGetStrongestForce_C2S)]
        static void GetStrongestForce(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var team = new List<JUnitInfo>();
            foreach (long uid in a.FightTeam)
                if (a.Units.TryGetValue(uid, out Unit u)) team.Add(u.Info());
            a.StrongestForce = Math.Max(a.StrongestForce, Info.Dict.GetUnitBattleScore(team));
            new GetStrongestForce_S2C { force = a.StrongestForce }.Serialize(r.Out);
        }

        // Top100AvgLv: the world level, the average level of the (at most) 100 highest accounts
        [Handles(EEventID.eTop100AvgLv_C2S)]
        static void Top100AvgLv(Request r)
        {
            var levels = new List<int>();
            foreach (Account a in r.Accounts.All) if (!string.IsNullOrEmpty(a.Nick)) levels.Add(a.Level);
            levels.Sort((x, y) => y.CompareTo(x));
            if (levels.Count > 100) levels.RemoveRange(100, levels.Count - 100);
            int sum = 0;
            foreach (int lv in levels) sum += lv;
            new LJTop100AvgLv_S2C { Lv = levels.Count == 0 ? 0 : sum / levels.Count }.Serialize(r.Out);
        }
    }

    public partial class Account
    {
        /// <summary>The match battle the account is in (EDunType, 0: none) and since when; the match groups set it.</summary>
        public int FightingDunType;
        public DateTime FightingSince;
        /// <summary>The best fight power the fight team has had (GetStrongestForce).</summary>
        public int StrongestForce;
    }
}
