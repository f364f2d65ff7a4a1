/*
 * Declares the world-level perception calls. Most carry a NeedNotify attribute that maps
 * parameters in order onto a notice's fields. They cover skill start, random start, effect removal
 * and stop, loading and readiness, tag swaps, hit broadcasts, NPC buff refresh, riots, slowdowns
 * and results. The interface also exposes the simulator, an effect-view factory and a hit wrapper.
 */
using System.Collections.Generic;
using CoreMath;
using EngineCore.Simulater;
using FastBuf;
using JDRModel;
using TalnoTec.IXRANOWorld.CommonData;
using TalnoTec.IXRANOWorld.Elements;
using Proto;
namespace TalnoTec.IXRANOWorld.States
{
    public partial interface IWorldPerceptionView
    {
        /// <summary>
        /// typeId fills SkillID and selfIndex fills Index; that Index is what StopSkill and
        /// OnSkillRemoveEffect later refer to.
        /// </summary>
        [NeedNotify(typeof(Notify_CreateSkill), "SkillID", "OwnerIndex", "AITargetIndex", "Index", "StartTime", "UnitForward")]
        void StartSkill(int typeId, int ownerIndex, int aiTargetIndex, int selfIndex, float startTime, PVector2 unitForward);

        /// <summary>
        /// Carries the same fields as StartSkill plus a byte list sent as TargetKeyArray.
        /// </summary>
        [NeedNotify(typeof(Notify_CreateSkillRandom), "SkillID", "OwnerIndex", "AITargetIndex", "Index", "StartTime", "UnitForward", "TargetKeyArray")]
        void StartSkillRandom(int typeId, int ownerIndex, int aiTargetIndex, int selfIndex, float startTime, PVector2 unitForward, List<byte> targetArray);

        /// <summary>
        /// Names the skill by its Index together with the effect's own index.
        /// </summary>
        [NeedNotify(typeof(Notify_OnSkillRemoveEffect), "Index", "effectIndex")]
        void OnSkillRemoveEffect(int index, int effectIndex);

        [NeedNotify(typeof(Notify_StopSkill), "Index")]
        void StopSkill(int index);

        /// <summary>
        /// Is read-only; the simulator cannot be replaced through this interface.
        /// </summary>
        ITimeSimulater Simulater
		{
			get;
		}

		/// <summary>
		/// totalTimeLength is a short, so it holds values up to 32767.
		/// </summary>
		[NeedNotify(typeof(Notify_AllLoadingFinish), "Groups", "totalTimeLength", "PreOperateEnabled")]
		void AllLoadingFinish(List<StartGroup> startGroups, short totalTimeLength, bool PreOperateEnabled);
        
        [NeedNotify(typeof(Notify_ShowNextNode), "monsterUIDs", "nodeIdx")]
        void ShowNextNode(List<int> monsterUIDs, byte nodeIdx);

        [NeedNotify(typeof(Notify_AllUnitsReady), "startTime")]
		void AllUnitsReady(float startTime);
  
		/// <summary>
		/// The coolTime parameter fills the CdTime field.
		/// </summary>
		[NeedNotify(typeof(Notify_TagIn), "TagInIndex", "TagOutIndex", "CdTime", "Summon")]
		void TagIn(int tagInIndex, int tagOutIndex, float coolTime, bool summon);
        
		/// <summary>
		/// Takes the protocol types PHitInfo and PPainer, while BroadcastHitWrapper below takes
		/// HitInfo and Painer and has no NeedNotify attribute.
		/// </summary>
		[NeedNotify(typeof(Notify_PerBroadcastHit), "hit_info", "listPainer")]
		void BroadcastHit(PHitInfo hit_info, List<PPainer> listPainer);

		[NeedNotify(typeof(Notify_PerRefreshNPCBuff))]
		void RefreshNPCBuff();

		[NeedNotify(typeof(Notify_PerStartRiot), "riotRatio")]
		void StartRiot(float riotRatio);

        [NeedNotify(typeof(Notify_PerBattleResult), "results", "time_over")]
        void CompleteWithResult(List<BattleResult> results, bool time_over);

		IEffectChild CreateEffectChildView(string name);

		/// <summary>
		/// Maps onto the SlowDown notice: a time scale, a delay, a hold time and a fade time.
		/// </summary>
		[NeedNotify(typeof(Notify_SlowDown), "scaleTime", "delay", "timeMainTain", "timeFade")]
		void AddTimerEventDelay(float scaleTime, float delay, float timeMainTain, float timeFade);

		void BroadcastHitWrapper(HitInfo hit_info, List<Painer> listHitPainer);
    }
}
