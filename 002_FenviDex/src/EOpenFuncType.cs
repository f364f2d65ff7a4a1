using JClass;

/// <summary>
/// Function-limit ids (function_limitlevel) of the four tabs of the exclusive weapon popup, for
/// ConfigMgrHelper.IsFuncOpenByType. The ids are the LJFunType values: recasting belongs to the
/// exclusive weapon function itself, the other tabs have their own.
/// </summary>
public static class EOpenFuncType
{
    public const int WeaponRecast = (int)LJFunType.ExclusiveWeapon;
    public const int Forge = (int)LJFunType.WeaponForge;
    public const int WeaponHeritage = (int)LJFunType.WeaponInherit;
    public const int WeaponSmelt = (int)LJFunType.WeaponSmelt;
}
