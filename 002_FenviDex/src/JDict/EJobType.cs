namespace JDict
{
    /// <summary>
    /// Guild war jobs by fighting style, compared with JGuildWarUser.m_byJob: the archer is the
    /// scout (EGWarJob.eScout), who steers by looking at tiles.
    /// </summary>
    public enum EJobType
    {
        eArcher = (int)EGWarJob.eScout,
    }

    /// <summary>
    /// Check types of World.CheckAssistFun; DunType checks the dungeon id and zone.
    /// </summary>
    public static class AssistType
    {
        public const byte DunType = 41;
    }
}
