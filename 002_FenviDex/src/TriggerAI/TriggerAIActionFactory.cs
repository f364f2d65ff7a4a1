/*
 * Maps an action type read from config to a new action instance for TriggerAIBase.Deserialize. Any
 * type outside the four handled cases returns null and creates no action.
 */
namespace TriggerAI
{
    public class TriggerAIActionFactory
    {
        public TriggerAIActionFactory()
        {

        }

        public static TriggerAIActionBase CreateAction(TriggerAIActionType type)
        {
            TriggerAIActionBase all = null;
            switch (type)
            {
                case TriggerAIActionType.TriggerAIActionType_DoSkill:
                    all = new TriggerAIActionDoSkill();
                    break;

                case TriggerAIActionType.TriggerAIActionType_PlayAni:
                    all = new TriggerAIActionPlayAni();
                    break;

                case TriggerAIActionType.TriggerAIActionType_Talk:
                    all = new TriggerAIActionTalk();
                    break;

                case TriggerAIActionType.TriggerAIActionType_SetTar:
                    all = new TriggerAIActionSetTar();
                    break;
            }
            return all;
        }
    }
}
