namespace JDict
{
    /// <summary>
    /// Buff slots read by the hit logic. Each value is the attribute code (JClass.LJAttrTypeEnum)
    /// under which buffs of that kind are summed into UnitBattle.buffVal, so it indexes that array.
    /// </summary>
    public enum AbState
    {
        PARRY = (int)JClass.LJAttrTypeEnum.Parry_Ratio,                  // 格挡
        REFLECTDMG = (int)JClass.LJAttrTypeEnum.ReflectDmg_Ratio,        // 反弹伤害(比例)
        DRAINHP = (int)JClass.LJAttrTypeEnum.DrainHP_Ratio,              // 伤害吸血(比例)
        REFLECTPOISION = (int)JClass.LJAttrTypeEnum.SelfDamageByHit_Ratio, // 攻击者自伤
        DRAINHP_FIXED = (int)JClass.LJAttrTypeEnum.DrainDmg,             // 伤害吸血(固定)
        REFLECTDMG_FIXED = (int)JClass.LJAttrTypeEnum.ReflectDmg,        // 反弹伤害(固定)
        QUEUE = (int)JClass.LJAttrTypeEnum.StopMotion,                   // 静止: 受击不产生硬直
        CUBE = (int)JClass.LJAttrTypeEnum.NoDamage,                      // 立方体: 无伤
    }
}
