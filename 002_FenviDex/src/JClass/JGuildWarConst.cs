namespace JClass
{
    /// <summary>
    /// Byte values of a guild war user's job, team and state (JGuildWarUser.m_byJob, m_byTeam,
    /// m_byState), taken from JDict's EGWarJob, EGuildWarTeam and EGuildWarUserState. A watching
    /// user's state comes after the last of those states.
    /// </summary>
    public static class JGuildWarConst
    {
        public const byte WAR_JOB_COMMANDER = (byte)JDict.EGWarJob.eCommander;

        public const byte WAR_TEAM_A = (byte)JDict.EGuildWarTeam.eRed;
        public const byte WAR_TEAM_B = (byte)JDict.EGuildWarTeam.eBlue;

        public const byte WAR_STATE_NOR = (byte)JDict.EGuildWarUserState.eNormal;
        public const byte WAR_STATE_MOV = (byte)JDict.EGuildWarUserState.eMove;
        public const byte WAR_STATE_OBS = (byte)JDict.EGuildWarUserState.eDie + 1;
    }

    /// <summary>
    /// Structures that stand on a guild war map tile (JGuildWarMapTile.m_sValue). Like the other
    /// special tiles (JDict.EGuildWarTileType) they are negative; point tiles are positive.
    /// </summary>
    public enum EGWarMapFeature
    {
        eStructureHQ = -4,
        eStructureHasteTower = -5,
    }
}
