/*
 * Defines an effect view that exposes its own transform and can be attached under another visible
 * element view through SetParent.
 */
using CoreMath;
using EngineCore;
using EngineCore.Simulater;
using FastBuf;
using TalnoTec.IXRANOWorld.CommonData;
using Proto;

namespace TalnoTec.IXRANOWorld.Elements
{
	public interface IEffectChild : IVisableElementView
	{
		GTransform Transform { get; }
		void SetParent(IVisableElementView el);
	}


}
