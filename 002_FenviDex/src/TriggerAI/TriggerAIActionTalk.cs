/*
 * An arg containing '#' is stripped of it and shown as a STR system message; any other arg makes
 * the unit pop a random talk line.
 */
namespace TriggerAI
{
    public class TriggerAIActionTalk : TriggerAIActionBase
    {
        public TriggerAIActionTalk()
        {
            _type = TriggerAIActionType.TriggerAIActionType_Talk;
        }

        override public void DoAction(UnitBattle unit, string arg, string argex1, string argex2)
        {
            if (arg.Contains("#"))
                PageMgr.AddSystemMessage(STR.Get(arg.Replace("#", string.Empty)), string.Empty, string.Empty, string.Empty);
            else
                unit.MakePoptalkByRandom(arg);
        }
    }
}
