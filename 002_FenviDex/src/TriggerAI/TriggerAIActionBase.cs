/*
 * Base for trigger actions: each subclass sets _type and overrides DoAction with string arguments.
 */
namespace TriggerAI
{
    public class TriggerAIActionBase
    {
        public TriggerAIActionType _type;

        public TriggerAIActionBase()
        {

        }

        virtual public void DoAction(UnitBattle unit, string arg, string argex1, string argex2)
        {
        }
    }
}
