/*
 * Declares IWorldView, whose only member, CreatePerView, returns an IWorldPerceptionView.
 */
using EngineCore.Simulater;
using TalnoTec.IXRANOWorld.Elements;
using Proto;
using TalnoTec.IXRANOWorld.CommonData;
using FastBuf;
using CoreMath;
using BehaviorTree;
using JDRModel.AITree;

namespace TalnoTec.IXRANOWorld.States
{
    public interface IWorldView
    {
        IWorldPerceptionView CreatePerView();
    }
}
