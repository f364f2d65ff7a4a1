using System.Collections.Generic;
using BehaviorTree;
using CoreMath;
using EngineCore.Simulater;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;
using TalnoTec.IXRANOWorld.States;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree
{
    /// <summary>
    /// One unit's running AI tree and its blackboard. The unit ticks it; the root restarts the
    /// tree each time it ends.
    /// </summary>
    public class AITreeRoot : ITreeRoot
    {
        public const string TARGET_KEY = "__target__";
        public const string SKILL_KEY = "__skill__";

        readonly Dictionary<string, object> blackboard = new Dictionary<string, object>();

        ITimeSimulater simulater;
        Composite breakTo;

        public JDRUnit Character { get; private set; }

        public Composite Root { get; private set; }

        public TreeNode NodeRoot { get; private set; }

        /// <summary>
        /// The node now running as the tree: the root, or the child a break decorator runs alone.
        /// </summary>
        public Composite ExecuteRoot { get; private set; }

        /// <summary>
        /// The last node stepped while debugging.
        /// </summary>
        public Composite Current { get; private set; }

        /// <summary>
        /// Move input of a user-driven unit; null means no input.
        /// </summary>
        public GVector3? MoveDir { get; private set; }

        public bool IsDebug { get; set; }

        public bool EnableDebug
        {
            get { return IsDebug; }
            set { IsDebug = value; }
        }

        public WorldPerception Perception
        {
            get { return Character == null ? null : Character._world; }
        }

        public object UserState
        {
            get { return Character; }
        }

        public float Time
        {
            get { return simulater.Now.Time; }
        }

        public void InitTree(ITimeSimulater sim, JDRUnit unit, Composite root, TreeNode nodeRoot)
        {
            simulater = sim;
            Character = unit;
            Root = root;
            NodeRoot = nodeRoot;
            ExecuteRoot = root;
            breakTo = null;
            MoveDir = null;
            blackboard.Clear();
        }

        /// <summary>
        /// Steps the running tree once and starts it again when it has ended.
        /// </summary>
        public void Tick()
        {
            if (ExecuteRoot == null)
                return;
            if (ExecuteRoot.LastStatus != RunStatus.Running)
                ExecuteRoot.Start(this);
            RunStatus status = ExecuteRoot.Tick(this);
            if (breakTo != null)
            {
                // The break decorator asked to stop the tree and run its child alone.
                var child = breakTo;
                breakTo = null;
                ExecuteRoot.Stop(this);
                ExecuteRoot = child;
                ExecuteRoot.Start(this);
                return;
            }
            if (status != RunStatus.Running && ExecuteRoot != Root)
                ExecuteRoot = Root;
        }

        public void Stop()
        {
            if (ExecuteRoot != null && ExecuteRoot.LastStatus == RunStatus.Running)
                ExecuteRoot.Stop(this);
            ExecuteRoot = Root;
            breakTo = null;
        }

        internal void BreakAndRun(Composite child)
        {
            breakTo = child;
        }

        public void Chanage(Composite cur)
        {
            Current = cur;
        }

        public bool HaveKey(string key)
        {
            return blackboard.ContainsKey(key);
        }

        public int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public int GetInt(string key, int defaultValue)
        {
            object v;
            if (blackboard.TryGetValue(key, out v) && v != null)
                return System.Convert.ToInt32(v);
            return defaultValue;
        }

        public float GetFloat(string key, float defaultValue)
        {
            object v;
            if (blackboard.TryGetValue(key, out v) && v != null)
                return System.Convert.ToSingle(v);
            return defaultValue;
        }

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        public void SetValue(string key, object value)
        {
            if (value == null)
                blackboard.Remove(key);
            else
                blackboard[key] = value;
        }

        public bool TryGetTarget(out int target)
        {
            return TryGetTarget(this, out target, false);
        }

        /// <summary>
        /// Owner is the character, Target the unit on the blackboard, HitSources the unit that hit
        /// the character last.
        /// </summary>
        public bool TryGetTarget(EventTagert type, out JDRUnit unit)
        {
            unit = null;
            switch (type)
            {
                case EventTagert.Owner:
                    unit = Character;
                    break;
                case EventTagert.Target:
                    int index;
                    if (TryGetTarget(out index) && Perception != null)
                        unit = Perception.State.Get<JDRUnit>(index);
                    break;
                case EventTagert.HitSources:
                    unit = Character == null ? null : Character.lastAttacker;
                    break;
            }
            return unit != null;
        }

        public bool TryGetSkillID(out int skillID)
        {
            return TryGetSkillID(this, out skillID, false);
        }

        /// <summary>
        /// With remove, the target is taken off the blackboard as it is read.
        /// </summary>
        public static bool TryGetTarget(ITreeRoot root, out int target, bool remove = false)
        {
            return TryGetKey(root, TARGET_KEY, out target, remove);
        }

        public static bool TryGetSkillID(ITreeRoot root, out int skillID, bool remove)
        {
            return TryGetKey(root, SKILL_KEY, out skillID, remove);
        }

        static bool TryGetKey(ITreeRoot root, string key, out int value, bool remove)
        {
            value = -1;
            if (root == null || !root.HaveKey(key))
                return false;
            value = root.GetInt(key, -1);
            if (remove)
                root.SetValue(key, null);
            return true;
        }

        public static void SetTarget(ITreeRoot root, int index)
        {
            root.SetValue(TARGET_KEY, index);
        }

        public static void SetSkillBlackbroad(ITreeRoot root, int skillID)
        {
            root.SetValue(SKILL_KEY, skillID);
        }

        public static void SetMoveDir(AITreeRoot root, GVector3? dir)
        {
            if (root != null)
                root.MoveDir = dir;
        }
    }
}
