namespace METAMON
{
    /// <summary>
    /// Attribute keys for UnitBattle.PutAttrData: the attribute codes of JClass.LJAttrTypeEnum.
    /// </summary>
    public enum AttrType
    {
        Strength = (int)JClass.LJAttrTypeEnum.STR,
        Speed = (int)JClass.LJAttrTypeEnum.DEX,
    }
}
