// Stand-in for the game server's extra pack download: BundlePackLoader's ConfirmDownloadPack
// (LJDownloadRescore_C2S) names how many packs the client has unlocked once its download starts;
// the download gift (static_var's DownloadGift, the rewards the page shows) goes to the account
// once for each pack count above the one it had (the base pack is 1).
using System.Collections.Generic;
using FastBuf;
using JClass;
using JEvtSys;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>The packs the account's client has unlocked (1: the base pack).</summary>
        public int PackCount = 1;
    }

    static partial class Handlers
    {
        [Handles(EEventID.LJDownloadRescore_C2S)]
        static void DownloadRescore(Request r)
        {
            int count = Read<DownloadRescore_C2S>(r).PackCount;
            Account a = r.Account;
            if (count > a.PackCount)
            {
                a.PackCount = count;
                var vars = ConfigMgr.getInstance().getList<static_var_config>();
                string gift = vars.Count > 0 ? ((static_var_config)vars[0]).DownloadGift : "";
                GiveRewards(a, gift, new JDropInfo(), new List<JMoneyInfo>());
                Server.Log($"GameServer: {a.Nick} unlocks pack {count}, download gift {gift}");
            }
            new DownloadRescore_S2C().Serialize(r.Out);
        }
    }
}
