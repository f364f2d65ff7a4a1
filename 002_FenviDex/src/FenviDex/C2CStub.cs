/*
 * Binds peer-to-peer RPC callbacks on a C2C.Stub to static handlers: received actions and control
 * inputs go to Watcher, and ping messages update JP2PClient's P2PPing or are passed back to
 * JP2PClient. The stub must come from a constructed instance so that the delegates are assigned.
 */
#region C2C
using C2C;
using Nettention.Proud;
using UnityEngine;
using System.Collections.Generic;

namespace FenviDex
{
	class C2CStub
	{
		public C2C.Stub stub = new C2C.Stub();

		public C2CStub()
		{
			// These assignments replace any handler already on the stub, so whichever C2CStub is
			// constructed last owns the callbacks.
			stub.ReportControl = ReportControl;
			stub.BroadCastAction = BroadCastAction;
			stub.SendPingTime = SendPingTime;
			stub.RecievePingTime = RecievePingTime;
		}

		public static bool BroadCastAction(HostID nHostID, RmiContext rmiContext, List<byte> list)
		{
			Watcher.RecvAction(list);
			return true;
		}

		public static bool BroadCastAuto(HostID nHostID, RmiContext rmiContext, long uidAcc, int isAuto)
		{
			if (World.single == null)
			{
				return true;
			}

			World.single.RecvAutoState(uidAcc, isAuto);
			return true;
		}

		public static bool RecievePingTime(HostID nHostID, RmiContext rmiContext, float time)
		{
			// Elapsed seconds since the received timestamp times 500, which is milliseconds
			// halved; for example, 0.1 s elapsed gives 50.
			JP2PClient.Obj.P2PPing = (int)((Time.realtimeSinceStartup - time) * 500);
			return true;
		}

		public static bool SendPingTime(HostID nHostID, RmiContext rmiContext, float time)
		{
			JP2PClient.Obj.RecievePingTime(rmiContext, time);
			return true;
		}

		public static bool ReportControl(HostID nHostID, RmiContext rmiContext, string strUIDChar, byte btn, byte angle)
		{
			Watcher.RecvInput(strUIDChar, btn, angle);
			return true;
		}
	}
}
#endregion
