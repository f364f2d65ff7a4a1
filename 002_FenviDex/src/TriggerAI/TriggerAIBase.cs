/*
 * Defines one config-driven trigger. Deserialize copies the condition and action parameters from a
 * TrigAI_config and creates the action through the factory. Fire asks the subclass's IsFire and,
 * when it holds, runs the action and then the AfterFire hook. Subclasses supply only the
 * condition, the parsing of _arg0 and any bookkeeping after firing.
 */
namespace TriggerAI
{
    public class TriggerAIBase
    {
        public TriggerAIGroup _group;
        private TriggerAIActionBase _action; //!< action object
        private int _AIID;
        private TriggerAIType _triggerAIType;

        protected string _arg0;
        protected string _actionArg;
        protected string _actionArgEx1;
        protected string _actionArgEx2;
        
        private bool _enable;

        public TriggerAIBase()
        {
            AIID = -1;
            Enable = true;
        }

        public int AIID
        {
            get { return _AIID; }
            set { _AIID = value; }
        }

        public TriggerAIType TriggerAIType
        {
            get { return _triggerAIType; }
            set { _triggerAIType = value; }
        }

        public string GetArg()
        {
            return _arg0;
        }
        virtual public bool Enable
        {
            get { return _enable; }
            set { _enable = value; }
        }

        virtual public void Deserialize(FastBuf.TrigAI_config config)
        {
            AIID = config.Id;
            _arg0 = config.SpecialParameter;
            _actionArg = config.BehaviorParameter;
			_actionArgEx1 = config.BehaviorEx1;
            _actionArgEx2 = config.BehaviorEx2;
            _triggerAIType = (TriggerAIType)(config.SpecialType);
            // The action type comes from BehaviorType, whereas the subclass itself was already
            // chosen from SpecialType by TriggerAIGroup.CreateTriggerAI.
            _action = TriggerAIActionFactory.CreateAction((TriggerAIActionType)(config.BehaviorType));
        }

        virtual public void Update(UnitBattle unit)
        {

        }

        virtual public bool IsFire(UnitBattle unit, string arg)
        {
            return false;
        }

        /// <summary>
        /// arg is null when the group's periodic poll calls this and carries event data when
        /// FireEvent does. Returns true only if the action ran.
        /// </summary>
        virtual public bool Fire(UnitBattle unit, string arg = null)
        {
            if (IsFire(unit, arg))
                return Excute(unit);
            return false;
        }

        virtual public void AfterFire(UnitBattle unit)
        {

        }

        private bool Excute(UnitBattle unit)
        {
            _action.DoAction(unit, _actionArg, _actionArgEx1, _actionArgEx2);
            AfterFire(unit);
            return true;
        }
    }
}
