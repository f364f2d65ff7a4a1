/*
 * Runs a JDRSkill each tick: when the skill reports IsEnd it gets OnDestroy, otherwise it is
 * advanced with Update. The controller itself always returns the empty action.
 */
using EngineCore.Simulater;
using TalnoTec.IXRANOWorld.States;
using TalnoTec.IXRANOWorld.Elements;
using EngineCore;

namespace TalnoTec.IXRANOWorld.Controllors
{
    public class JDRSkillControllor : GControllor
    {
        WorldPerception world = null;
        internal JDRSkillControllor(WorldPerception per) : base(per) { world = per; }
        public override GAction GetAction(GTime time, GObject current)
        {
            JDRSkill skill = current as JDRSkill;
            if (skill.IsEnd())
            {
                skill.OnDestroy();
            }
            else
            {
                skill.Update();
            }
            return GAction.Empty;
        }
    }
}
