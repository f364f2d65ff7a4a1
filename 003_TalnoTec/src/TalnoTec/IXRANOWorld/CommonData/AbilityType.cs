namespace TalnoTec.IXRANOWorld.CommonData
{
    /// <summary>
    /// 特殊属性类型
    /// </summary>
    public enum AbilityType
    {
        //生命
        MaxHP = 1,
        Attack = 2,
        PhysicDefence = 3,
        MagicDefence = 4,        
        Critical = 5,
        Dodge = 6,
        Hit = 7,
        DefenceAll = 8,
        AttackPhysic = 9,
        AttackMagic = 10,

        /// <summary>
        /// 免暴
        /// </summary>
        ImmuneCritical = 11,
        /// <summary>
        /// LJUnitData adds 50 to these values, so ParryReduceDmg reads attribute 75 and ratio 1075.
        /// </summary>
        ParryReduceDmg = 25,
        /// <summary>
        /// Healing received lowered. Test units leave it out of their attributes.
        /// </summary>
        HealDec,
    }
}
