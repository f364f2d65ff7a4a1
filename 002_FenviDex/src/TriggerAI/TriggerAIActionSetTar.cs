/*
 * Sets the unit's target-choice mode from the eSetTar number in arg; a non-numeric arg makes
 * int.Parse throw.
 */
namespace TriggerAI
{
    public class TriggerAIActionSetTar : TriggerAIActionBase
    {
        public TriggerAIActionSetTar()
        {
            _type = TriggerAIActionType.TriggerAIActionType_SetTar;
        }

        override public void DoAction(UnitBattle unit, string arg, string argex1, string argex2)
        {
            unit.TargetWay = (UnitBattle.eSetTar)int.Parse(arg);
        }
    }
}
