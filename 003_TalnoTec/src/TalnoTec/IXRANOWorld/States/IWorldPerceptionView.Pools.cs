/*
 * Adds the pooling contract: Get or Create calls hand out pooled objects such as units, skills,
 * effects, buffs, animators, hit shapes and rich clones. Most of them have a matching Release.
 * Several Release calls take a collection so many objects can be returned at once. Clear and
 * ObjectPoolUpdate act on the pools as a whole.
 */
using System.Collections.Generic;
using TalnoTec.IXRANOWorld.CommonData;
using TalnoTec.IXRANOWorld.Elements;
using CoreMath;
using EngineCore;
using FastBuf;
using static FastBuf.Unit_config;
using EngineCore.Simulater;
using JDRModel;
using Proto;

namespace TalnoTec.IXRANOWorld.States
{
    public partial interface IWorldPerceptionView
    {
        JDRUnit CreateUnit();
        void ReleaseUnit(JDRUnit unit);
        void ReleaseUnit(IEnumerable<JDRUnit> units);

        BehaviorTree.Composite GetAIRoot(JDRModel.AITree.TreeNode node);
        /// <summary>
        /// Takes the same tree node given to GetAIRoot, along with the root being returned.
        /// </summary>
        void ReleaseAIRoot(JDRModel.AITree.TreeNode node, BehaviorTree.Composite root);

        /// <summary>
        /// A skill is drawn for a specific unit, type, controller and skill manager.
        /// </summary>
        JDRSkill GetSkill(int id, JDRUnit unit, int type, GControllor controllor, JDRSkillManager manager);
        void ReleaseSkill(JDRSkill skill);

        JDREffect CreateEff(GControllor controllor, JDRSkillManager manager, IEffectChild child);
        
        void ReleaseEff(JDREffect effect);
        void ReleaseEffectView(IEffectChild childEffect);

        /// <summary>
        /// 创建动画器，用于播放技能流
        /// </summary>
        /// <returns></returns>
        

		Animator GetAnimator();
		/// <summary>
		/// Only a collection overload exists, so a single animator must be wrapped in a sequence
		/// before it is released.
		/// </summary>
		void ReleaseAnimator(IEnumerable<Animator> animators);
        

        EffectChild GetEffectChild();
        void ReleaseEffectChild(EffectChild effectChild);

        JDRBuff GetBuff();
        void ReleaseBuff(JDRBuff buff);

        TalnoTec.IXRANOWorld.AIBehaviorTree.AITreeRoot GetAITreeRoom();
        void ReleaseAITreeRoom(TalnoTec.IXRANOWorld.AIBehaviorTree.AITreeRoot aiTreeRoom);

        PUnitInfo GetPUnitInfo();
        void ReleasePUnitInfo(PUnitInfo info);

        Slash GetSlash();
        void ReleaseSlash(Slash slash);

        Capsule GetCapsule();
        void ReleaseCapsule(Capsule capsule);

        Painer GetPainer();
        void ReleasePainere(Painer painer);
        /// <summary>
        /// Takes a List, while the single overload above is spelled ReleasePainere.
        /// </summary>
        void ReleasePaineres(List<Painer> painers);

        JDRRichClone GetRich();
        void ReleaseRich(JDRRichClone rich);
        void ReleaseRich(IEnumerable<JDRRichClone> riches);


        BoundReal GetBoundReal();
        /// <summary>
        /// As with animators, bound reals can only be released in a collection.
        /// </summary>
        void ReleaseBoundReal(IEnumerable<BoundReal> boundReals);

        #region 对象池

        void Clear();
        void ObjectPoolUpdate();

		/// <summary>
		/// Builds derived data from a config, and no release call exists for it.
		/// </summary>
		List<MagicEffectInfo> GetMagicEffectInfo(MagicEffect_config cfg);
        Unit_configExtend GetUnitConfigExtend(Unit_config cfg);

        long GetSimulaterId();
        #endregion
    }

}
