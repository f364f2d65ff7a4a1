using System;
using System.Collections.Generic;
using TalnoTec;

namespace BehaviorTree
{
    /// <summary>
    /// Runtime node of a behaviour tree. Execute is a coroutine: Start creates it, each Tick steps
    /// it once, and the node stops itself when it yields Success or Failure.
    /// </summary>
    public abstract class Composite : ObjectPoolBase
    {
        IEnumerator<RunStatus> current;

        public string Guid;

        public RunStatus? LastStatus { get; protected set; }

        /// <summary>
        /// Debug values a node attached on its last run (key, value).
        /// </summary>
        public Dictionary<string, object> DebugValues { get; private set; }

        public abstract IEnumerable<RunStatus> Execute(ITreeRoot context);

        public virtual void Start(ITreeRoot context)
        {
            LastStatus = null;
            if (DebugValues != null)
                DebugValues.Clear();
            current = Execute(context).GetEnumerator();
        }

        /// <summary>
        /// Steps the coroutine once. A coroutine that ends without a result counts as Failure.
        /// </summary>
        public RunStatus Tick(ITreeRoot context)
        {
            if (LastStatus.HasValue && LastStatus.Value != RunStatus.Running)
                return LastStatus.Value;
            if (current == null)
                throw new InvalidOperationException("Composite ticked before Start: " + GetType().Name);
            if (context.EnableDebug)
                context.Chanage(this);
            LastStatus = current.MoveNext() ? current.Current : RunStatus.Failure;
            if (LastStatus.Value != RunStatus.Running)
                Stop(context);
            return LastStatus.Value;
        }

        /// <summary>
        /// Ends the coroutine; a node stopped while running ends as Failure.
        /// </summary>
        public virtual void Stop(ITreeRoot context)
        {
            if (current != null)
            {
                current.Dispose();
                current = null;
            }
            if (LastStatus.HasValue && LastStatus.Value == RunStatus.Running)
                LastStatus = RunStatus.Failure;
        }

        public virtual Composite FindGuid(string id)
        {
            return Guid == id ? this : null;
        }

        public void Attach(string key, object value)
        {
            if (DebugValues == null)
                DebugValues = new Dictionary<string, object>();
            DebugValues[key] = value;
        }

        public override void PoolInit(params object[] paras)
        {
            base.PoolInit(paras);
            current = null;
            LastStatus = null;
        }

        public override void PoolClear()
        {
            base.PoolClear();
            if (current != null)
                current.Dispose();
            current = null;
            LastStatus = null;
            if (DebugValues != null)
                DebugValues.Clear();
        }
    }

    /// <summary>
    /// A node with children; pooling and guid lookup reach every child.
    /// </summary>
    public abstract class GroupComposite : Composite
    {
        public Composite[] Children { get; private set; }

        protected GroupComposite(Composite[] children)
        {
            Children = children ?? new Composite[0];
        }

        public override Composite FindGuid(string id)
        {
            if (Guid == id)
                return this;
            foreach (var c in Children)
            {
                var found = c.FindGuid(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        public override void Stop(ITreeRoot context)
        {
            foreach (var c in Children)
            {
                if (c.LastStatus == RunStatus.Running)
                    c.Stop(context);
            }
            base.Stop(context);
        }

        public override void PoolInit(params object[] paras)
        {
            base.PoolInit(paras);
            foreach (var c in Children)
                c.PoolInit(paras);
        }

        public override void PoolClear()
        {
            foreach (var c in Children)
                c.PoolClear();
            base.PoolClear();
        }

        /// <summary>
        /// Runs one child from start to end, yielding Running while it runs.
        /// </summary>
        protected static IEnumerable<RunStatus> RunChild(Composite child, ITreeRoot context)
        {
            child.Start(context);
            while (child.Tick(context) == RunStatus.Running)
                yield return RunStatus.Running;
        }
    }

    /// <summary>
    /// Tries the children in order and succeeds with the first that succeeds.
    /// </summary>
    public class PrioritySelector : GroupComposite
    {
        public PrioritySelector(params Composite[] children) : base(children) { }

        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            foreach (var child in Children)
            {
                foreach (var s in RunChild(child, context))
                    yield return s;
                if (child.LastStatus == RunStatus.Success)
                {
                    yield return RunStatus.Success;
                    yield break;
                }
            }
            yield return RunStatus.Failure;
        }
    }

    /// <summary>
    /// Runs the children in order and fails with the first that fails.
    /// </summary>
    public class Sequence : GroupComposite
    {
        public Sequence(params Composite[] children) : base(children) { }

        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            foreach (var child in Children)
            {
                foreach (var s in RunChild(child, context))
                    yield return s;
                if (child.LastStatus != RunStatus.Success)
                {
                    yield return RunStatus.Failure;
                    yield break;
                }
            }
            yield return RunStatus.Success;
        }
    }

    /// <summary>
    /// Ticks every child each tick. succeedOn decides the result: the first child ending with
    /// it ends the node with it (the others are stopped); when all children end otherwise, the
    /// node ends with the other result.
    /// </summary>
    public abstract class ParallelComposite : GroupComposite
    {
        readonly RunStatus decisive;

        protected ParallelComposite(RunStatus decisive, Composite[] children) : base(children)
        {
            this.decisive = decisive;
        }

        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            foreach (var child in Children)
                child.Start(context);
            while (true)
            {
                bool running = false;
                foreach (var child in Children)
                {
                    RunStatus s = child.Tick(context);
                    if (s == decisive)
                    {
                        foreach (var other in Children)
                        {
                            if (other.LastStatus == RunStatus.Running)
                                other.Stop(context);
                        }
                        yield return decisive;
                        yield break;
                    }
                    if (s == RunStatus.Running)
                        running = true;
                }
                if (!running)
                {
                    yield return decisive == RunStatus.Success ? RunStatus.Failure : RunStatus.Success;
                    yield break;
                }
                yield return RunStatus.Running;
            }
        }
    }

    /// <summary>
    /// Runs the children side by side and succeeds as soon as one succeeds.
    /// </summary>
    public class ParallelPrioritySelector : ParallelComposite
    {
        public ParallelPrioritySelector(params Composite[] children) : base(RunStatus.Success, children) { }
    }

    /// <summary>
    /// Runs the children side by side and fails as soon as one fails.
    /// </summary>
    public class ParallelSequence : ParallelComposite
    {
        public ParallelSequence(params Composite[] children) : base(RunStatus.Failure, children) { }
    }

    /// <summary>
    /// One weighted branch of a ProbabilitySelector; it ends with its branch's result.
    /// </summary>
    public class ProbabilitySelection : GroupComposite
    {
        public int Probability { get; private set; }

        public ProbabilitySelection(Composite branch, int probability) : base(new Composite[] { branch })
        {
            Probability = probability;
        }

        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var branch = Children[0];
            foreach (var s in RunChild(branch, context))
                yield return s;
            yield return branch.LastStatus.Value;
        }
    }

    /// <summary>
    /// Picks one branch at random, each weighted by its probability, and ends with its result.
    /// With no positive weight it fails.
    /// </summary>
    public class ProbabilitySelector : GroupComposite
    {
        public ProbabilitySelector(params ProbabilitySelection[] children) : base(children) { }

        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            int total = 0;
            foreach (ProbabilitySelection c in Children)
                total += Math.Max(0, c.Probability);
            if (total <= 0)
            {
                yield return RunStatus.Failure;
                yield break;
            }
            int roll = JDRModel.Randomer.Range(0, total);
            ProbabilitySelection chosen = null;
            foreach (ProbabilitySelection c in Children)
            {
                int w = Math.Max(0, c.Probability);
                if (roll < w)
                {
                    chosen = c;
                    break;
                }
                roll -= w;
            }
            foreach (var s in RunChild(chosen, context))
                yield return s;
            yield return chosen.LastStatus.Value;
        }
    }
}
