namespace FenviDex
{
    /// <summary>
    /// Commands the boss/room server names in RoomError: the RMI id of the request that failed.
    /// </summary>
    public enum N2SREQ
    {
        cm_RoomList = (int)BossC2S.Common.RoomList_REQ,
    }
}
