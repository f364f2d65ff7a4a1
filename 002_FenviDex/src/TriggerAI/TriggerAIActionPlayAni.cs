/*
 * Makes the unit drop forced attack and movement, return to Normal, and play the AniCat number in
 * arg, recording it as AIPlayingAni.
 */
namespace TriggerAI
{
    public class TriggerAIActionPlayAni : TriggerAIActionBase
    {
        public TriggerAIActionPlayAni()
        {
            _type = TriggerAIActionType.TriggerAIActionType_PlayAni;
        }

        override public void DoAction(UnitBattle unit, string arg, string argex1, string argex2)
        {
            unit.CancelMustAttack();
            unit.mustMoving = false;
            unit.ChangeState(UnitBattle.State.Normal, -1);
            unit.PlayAnimation((UnitBase.AniCat)int.Parse(arg));
            unit.AIPlayingAni = (UnitBase.AniCat)int.Parse(arg);
        }
    }
}
