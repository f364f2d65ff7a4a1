namespace TalnoTec.IXRANOWorld.CommonData
{
    /// <summary>
    /// Base of the battle logic's table dictionaries (DictSkill). Nothing in the battle logic
    /// reads through it: the tables it needs come from ConfigMgr.
    /// </summary>
    public abstract class Dict
    {
    }
}
