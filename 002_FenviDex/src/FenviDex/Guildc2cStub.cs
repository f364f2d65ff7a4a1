/*
 * Wires this GuildC2C.Stub's ReportControl and BroadCastAction callbacks to the matching C2CStub
 * handlers on construction.
 */
using XNet.Libs.Net;
using JDRModel;
using UnityEngine;

namespace FenviDex
{
	class GuildC2CStub
	{
		public GuildC2C.Stub stub = new GuildC2C.Stub();

		public GuildC2CStub()
		{
			stub.ReportControl = (GuildC2C.Stub.ReportControlDelegate)C2CStub.ReportControl;
			stub.BroadCastAction = (GuildC2C.Stub.BroadCastActionDelegate)C2CStub.BroadCastAction;
		}
	}
}
