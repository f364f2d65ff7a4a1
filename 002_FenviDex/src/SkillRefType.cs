/// <summary>Whom a magic effect is for (MagicEffect_config.Party): 1 is the own side.</summary>
public enum SkillRefType
{
    ePlayer = 1,
}
