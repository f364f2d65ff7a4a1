/*
 * Declares the CallEvent callback, which hands a unit, its effect child, an event key, an effect
 * animation and the skill to a handler together.
 */
using EngineCore;
using EngineCore.Simulater;
using CoreMath;
using FastBuf;
using TalnoTec.IXRANOWorld.CommonData;
using Proto;

namespace TalnoTec.IXRANOWorld.Elements
{
	public delegate void CallEvent(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill);
}
