using EngineCore;
using JDRModel.AITree;
using FastBuf;

namespace TalnoTec.IXRANOWorld.Elements
{
}
