/*
 * Supplies the default allocation hooks for world perception. Each paired Get method builds a new
 * instance and each Release method does nothing, so callers can always pair a Get with a Release
 * whether or not a subclass reuses objects. The only state is a cache of parsed unit config
 * extensions, keyed by unit id.
 */
using EngineCore;
using FastBuf;
using TalnoTec.IXRANOWorld.AIBehaviorTree;
using TalnoTec.IXRANOWorld.CommonData;
using TalnoTec.IXRANOWorld.Elements;
using Proto;
using System.Collections.Generic;

namespace TalnoTec.IXRANOWorld.States
{
    public abstract class WorldPerceptionViewDefault
    {
        /// <summary>
        /// Keyed by Unit_config.UnitID. Entries are never removed, so a parsed extension lives as
        /// long as this view does.
        /// </summary>
        protected Dictionary<int, Unit_configExtend> unitconfigExtendDict = new Dictionary<int, Unit_configExtend>();

        public virtual Unit_configExtend GetUnitConfigExtend(Unit_config cfg)
        {
            Unit_configExtend extend;
            // Parses only on the first request for a UnitID. A later cfg with the same UnitID gets
            // the earlier result, even if its other fields differ.
            if (!unitconfigExtendDict.TryGetValue(cfg.UnitID, out extend))
            {
                extend = new Unit_configExtend();
                extend.Parse(cfg);
                unitconfigExtendDict[cfg.UnitID] = extend;
            }
            return extend;
        }

        public virtual AITreeRoot GetAITreeRoom()
        {
            return new AITreeRoot();
        }

        public virtual void ReleaseAITreeRoom(AITreeRoot aiTreeRoom)
        {
        }

        public virtual PUnitInfo GetPUnitInfo()
        {
            return new PUnitInfo();
        }

        public virtual void ReleasePUnitInfo(PUnitInfo info)
        {
        }

        public virtual void BroadcastHitWrapper(HitInfo hit_info, List<Painer> listHitPainer)
        {
        }

        public virtual Slash GetSlash()
        {
            return new Slash();
        }

        public virtual void ReleaseSlash(EngineCore.Slash slash)
        {
        }

        public virtual EngineCore.Capsule GetCapsule()
        {
            return new EngineCore.Capsule();
        }

        public virtual void ReleaseCapsule(EngineCore.Capsule capsule)
        {
        }

        public virtual Painer GetPainer()
        {
            return new Painer();
        }

        public virtual void ReleasePaineres(List<Painer> painers)
        {
        }

        public virtual void ReleasePainere(Painer painer)
        {
        }

        public virtual long GetSimulaterId()
        {
            return 0;
        }

        /// <summary>
        /// Unlike the virtual pairs above, the Rich and BoundReal methods can't be overridden, so
        /// they always allocate and their Release calls never do anything.
        /// </summary>
        public JDRRichClone GetRich()
        {
            return new JDRRichClone();
        }

        public void ReleaseRich(JDRRichClone rich)
        {
        }

        public void ReleaseRich(IEnumerable<JDRRichClone> riches)
        {
        }

        public BoundReal GetBoundReal()
        {
            return new BoundReal();
        }

        public void ReleaseBoundReal(IEnumerable<BoundReal> boundReals)
        {
        }
    }
}
