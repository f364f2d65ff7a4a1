/// <summary>
/// Function ids checked with ConfigMgrHelper.IsFuncOpenByType; the values are LJFunType's.
/// </summary>
public enum EBasicConfig
{
    Noble = (int)JClass.LJFunType.Nobility,
}
