namespace JDict
{
    /// <summary>
    /// A guild war user's state (JGuildWarUser.m_byState) as the war page names it: the same
    /// codes as EGuildWarUserState.
    /// </summary>
    public enum EGWarState
    {
        eNormal = EGuildWarUserState.eNormal,
        eDie = EGuildWarUserState.eDie,
    }
}
