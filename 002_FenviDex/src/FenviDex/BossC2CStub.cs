/*
 * Wires a new BossC2C.Stub's three callbacks to the matching C2CStub handlers when this wrapper is
 * constructed.
 */
namespace FenviDex
{
    class BossC2CStub
    {
        public BossC2C.Stub stub = new BossC2C.Stub();

        public BossC2CStub()
        {
            stub.ReportControl = C2CStub.ReportControl;
            stub.BroadCastAction = C2CStub.BroadCastAction;
            stub.BroadCastAuto = C2CStub.BroadCastAuto;
        }
    }
}
