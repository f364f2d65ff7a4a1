namespace TalnoTec.IXRANOWorld.CommonData
{
}
