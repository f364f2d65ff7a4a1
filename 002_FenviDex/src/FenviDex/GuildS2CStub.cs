using Nettention.Proud;

namespace FenviDex
{
    /// <summary>
    /// Guild war server-to-client handlers for JGuildClient. Only the connection-level messages are
    /// bound; the guild war replies have no handlers in the client and keep the stub's defaults.
    /// </summary>
    internal class GuildS2CStub
    {
        public GuildS2C.Stub stub = new GuildS2C.Stub();

        public GuildS2CStub()
        {
            stub.GWarBattlePVPAllLoadingFinish_NOT = GWarBattlePVPAllLoadingFinish_NOT;
            stub.GWarLoginDualConnect_NOT = GWarLoginDualConnect_NOT;
        }

        protected bool GWarBattlePVPAllLoadingFinish_NOT(HostID remote, RmiContext rmiContext)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);

            if (null != JGuildClient.Obj) JGuildClient.Obj.isAllLoading = true;
            GameDebug.Log("[Guild] Recv GWarBattlePVPAllLoadingFinish_NOT");
            return true;
        }

        // The same account logged in elsewhere: the same box as a wrong auth code on the game server.
        protected bool GWarLoginDualConnect_NOT(HostID remote, RmiContext rmiContext)
        {
            PageMgr.AddDoubleConnecMsgBox();
            return true;
        }
    }
}
