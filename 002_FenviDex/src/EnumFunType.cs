/// <summary>
/// Function ids checked with CommonFun.CheckFunLevelIsCanOpenWithTips; the values are LJFunType's
/// (the adventure boss rooms open with UnLockAdA).
/// </summary>
public enum EnumFunType
{
    AdventureBoss = (int)JClass.LJFunType.UnLockAdA,
}
