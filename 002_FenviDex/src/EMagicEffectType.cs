/// <summary>
/// Effect types (MagicEffect_config.EffType*) that the buff view applies to the unit view's
/// buffVal. Fallen and silence share the attribute codes of stun and silence; the others have
/// no slot of their own in buffVal and come after the last one (LJAttrTypeEnum.ClientMax).
/// </summary>
public enum EMagicEffectType
{
    eFallen = (int)JClass.LJAttrTypeEnum.DisableAttack,
    eSilent = (int)JClass.LJAttrTypeEnum.DisableTag,
    eProtectSetAttack = (int)JClass.LJAttrTypeEnum.ClientMax + 1,
    eProtectCure,
    eSmiteSetAttack,
    eSuckSetAttack,
}
