/// <summary>
/// Effect types of the magic effect table that change HP or skill energy on every tick. The values
/// are the attribute codes (JClass.LJAttrTypeEnum) under which they are summed into buffVal.
/// </summary>
public enum EFFECT_TYPE
{
    CHANGE_HP_OVER_TICK = (int)JClass.LJAttrTypeEnum.ChangeHP_Per5s,
    CHANGE_SP_OVER_TICK = (int)JClass.LJAttrTypeEnum.SkEnergyChange_Per5s,
    CHANGE_SP_RECOVER_OVER_TICK = (int)JClass.LJAttrTypeEnum.SkEnergyReco_Ratio,
    CHANGE_SP_MAX_OVER_TICK = (int)JClass.LJAttrTypeEnum.SkEnergyChange,
}
