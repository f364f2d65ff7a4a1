/*
 * Lists the unit-view calls that are also sent as notices. Each method carries a NeedNotify
 * attribute naming a Notify message type, followed by strings that line up one by one with the
 * method's parameters. Methods with no parameters name only the message type. The calls cover
 * movement and facing, skill-fire failures, buffs, health and energy, status effects, pushes, talk
 * topics and mesh display.
 */
using System;

using JDRModel;
using Proto;
using CoreMath;
using EngineCore.Simulater;
using TalnoTec.IXRANOWorld.CommonData;
using FastBuf;
using EngineCore;

namespace TalnoTec.IXRANOWorld.Elements
{
    public partial interface IJDRUnitView
    {
        /// <summary>
        /// The attribute strings need not match the parameter names: here timeLength stands for
        /// timeLengthToFreeMove.
        /// </summary>
        [NeedNotify(typeof(Notify_StartFreeMove), "timeLength", "spdFreeMove")]
        void StartFreeMove(float timeLengthToFreeMove, float spdFreeMove);

        [NeedNotify(typeof(Notify_UnitSetPosition),"Position")]
        void SetPos(PVector3 pos);

        [NeedNotify(typeof(Notify_UnitForward), "Forward")]
        void SetDir(PVector2 dir);

        /// <summary>
        /// The three floats travel in this order: target angle, current angle, then turn speed.
        /// </summary>
        [NeedNotify(typeof(Notify_UnitSetAngle), "angle", "nowAngle", "AngleSpeed")]
        void SetAngle(float angle, float nowAngle, float AngleSpeed);

        [NeedNotify(typeof(Notify_SetMoveDir), "Forward", "Position")]
        void SetMoveDir(PVector2 dir, PVector2 position);

        /// <summary>
        /// Uses the same Forward and Position fields as SetMoveDir but a separate message type, so
        /// a receiver can tell the two directions apart.
        /// </summary>
        [NeedNotify(typeof(Notify_SetMoveNegDir), "Forward", "Position")]
        void SetMoveNegDir(PVector2 dir, PVector2 position);

        [NeedNotify(typeof(Notify_UnitStopMove), "Forward", "Position")]
        void StopMove(PVector2 forward, PVector2 postion);

        [NeedNotify(typeof(Notify_UnitSetTargetBest), "TargetIndex")]
        void SetTargetBest(int TargetIndex);

        /// <summary>
        /// The three failure notices all carry SkillID and RemainCD. This one adds a state byte,
        /// the next adds the current time, and the default one adds nothing.
        /// </summary>
        [NeedNotify(typeof(Notify_FireSkillFailedState), "SkillID", "State", "RemainCD")]
        void FireSkillFailedState(int skillID, Byte state, float remainCD);

        [NeedNotify(typeof(Notify_FireSkillFailedTime), "SkillID", "CurTime", "RemainCD")]
        void FireSkillFailedTime(int skillID, float curTime, float remainCD);

        [NeedNotify(typeof(Notify_FireSkillFailedDefault), "SkillID", "RemainCD")]
        void FireSkillFailedDefault(int skillID, float remainCD);

        /// <summary>
        /// OnBuffEnd carries only the uid, so the uid sent here is what later identifies the buff
        /// to remove.
        /// </summary>
        [NeedNotify(typeof(Notify_OnBuffAdd), "uid", "typeId", "lv", "curStack", "timeLength", "show_icon")]
        void OnBuffAdd(int uid, short typeId, byte lv, byte curStack, float timeLength, bool show_icon);

        [NeedNotify(typeof(Notify_OnBuffEnd), "uid")]
        void OnBuffEnd(int uid);

        [NeedNotify(typeof(Notify_SetCDRate), "cdType", "rate")]
        void SetCDRate(byte cdType, float rate);

        /// <summary>
        /// byBuff and isHeal default to false, so a caller that omits them sends false for both.
        /// The max parameter fills the maxValue field.
        /// </summary>
        [NeedNotify(typeof(Notify_UnitChangeHP), "amount", "curValue", "maxValue", "byBuff", "isHeal")]
        void ChangeHP(float amount, float curValue, float max, bool byBuff=false,bool isHeal=false);

        [NeedNotify(typeof(Notify_Die), "for_finish")]
        void Die(bool for_finish);

        /// <summary>
        /// All three values are bytes, so each lies in 0 to 255 and amount cannot be negative.
        /// </summary>
        [NeedNotify(typeof(Notify_UnitChangeSkillEnergy), "amount", "curValue", "max")]
        void ChangeSkillEnergy(byte amount, byte curValue, byte max);

        [NeedNotify(typeof(Notify_UnitUpdateShield), "curRate")]
        void UpdateShield(float curRate);

        [NeedNotify(typeof(Notify_UnitChangeSheep))]
        void ChangeSheep();

        /// <summary>
        /// Has no parameters and is paired with EndGhost, so the start and end of ghosting are two
        /// separate notices.
        /// </summary>
        [NeedNotify(typeof(Notify_UnitStartGhost))]
        void StartGhost();

        [NeedNotify(typeof(Notify_UnitEndGhost))]
        void EndGhost();

        [NeedNotify(typeof(Notify_UnitStopMotion))]
        void StopMotion();

        /// <summary>
        /// Is the counterpart of StopMotion; neither call carries data.
        /// </summary>
        [NeedNotify(typeof(Notify_UnitResumeMotion))]
        void ResumeMotion();

        [NeedNotify(typeof(Notify_UnitEndCharge))]
        void EndCharge();

        [NeedNotify(typeof(Notify_UnitEndLifeTimer))]
        void EndLifeTimer();

        /// <summary>
        /// Sends five values in this order: facing, push direction, current position, pushTo, and
        /// the wished-for position.
        /// </summary>
        [NeedNotify(typeof(Notify_UnitPush), "Forward", "PushDir", "Position", "pushTo", "WishPosition")]
        void DoPush(PVector2 forward, PVector2 dir, PVector2 position, float pushTo, PVector2 wishPosition);

        /// <summary>
        /// Carries only facing and position, with no push direction or target.
        /// </summary>
        [NeedNotify(typeof(Notify_ZeroPush), "Forward", "Position")]
        void ZeroPush(PVector2 forward, PVector2 position);

        /// <summary>
        /// The string keyIndex fills the TopicIndex field.
        /// </summary>
        [NeedNotify(typeof(Notify_ShowTopic), "TopicIndex", "ShowType")]
        void ShowTalkTopic(string keyIndex, int showType);

        [NeedNotify(typeof(Notify_ShowMesh), "enable")]
        void ShowMesh(bool enbale);
    }
}
