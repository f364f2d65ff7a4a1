using System.Collections.Generic;
using JDRModel.AITree;

namespace BehaviorTree
{
    /// <summary>
    /// A node with one child that changes when or how the child runs.
    /// </summary>
    public abstract class Decorator : GroupComposite
    {
        protected Decorator(Composite child) : base(new Composite[] { child }) { }

        public Composite DecoratedChild { get { return Children[0]; } }
    }

    /// <summary>
    /// Waits tickTime milliseconds, then runs the child and ends with its result, so a tree that
    /// restarts runs the child once per interval.
    /// </summary>
    public class DecoratorTick : Decorator
    {
        public TreeNodeTick Node;

        public DecoratorTick(Composite child) : base(child) { }

        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            float end = context.Time + Node.tickTime / 1000f;
            while (context.Time < end)
                yield return RunStatus.Running;
            foreach (var s in RunChild(DecoratedChild, context))
                yield return s;
            yield return DecoratedChild.LastStatus.Value;
        }
    }

    /// <summary>
    /// Runs the child and swaps Success and Failure.
    /// </summary>
    public class DecoratorNegation : Decorator
    {
        public DecoratorNegation(Composite child) : base(child) { }

        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            foreach (var s in RunChild(DecoratedChild, context))
                yield return s;
            yield return DecoratedChild.LastStatus == RunStatus.Success ? RunStatus.Failure : RunStatus.Success;
        }
    }

    /// <summary>
    /// Runs the child and succeeds whatever it ends with.
    /// </summary>
    public class DecoratorSuccess : Decorator
    {
        public DecoratorSuccess(Composite child) : base(child) { }

        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            foreach (var s in RunChild(DecoratedChild, context))
                yield return s;
            yield return RunStatus.Success;
        }
    }

    /// <summary>
    /// Runs the child again (next tick) until it ends with the wanted result, then ends with it.
    /// </summary>
    public abstract class DecoratorRunUntil : Decorator
    {
        readonly RunStatus wanted;

        protected DecoratorRunUntil(Composite child, RunStatus wanted) : base(child)
        {
            this.wanted = wanted;
        }

        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            while (true)
            {
                foreach (var s in RunChild(DecoratedChild, context))
                    yield return s;
                if (DecoratedChild.LastStatus == wanted)
                {
                    yield return wanted;
                    yield break;
                }
                yield return RunStatus.Running;
            }
        }
    }

    public class DecoratorRunUntilSuccess : DecoratorRunUntil
    {
        public DecoratorRunUntilSuccess(Composite child) : base(child, RunStatus.Success) { }
    }

    public class DecoratorRunUnitlFailure : DecoratorRunUntil
    {
        public DecoratorRunUnitlFailure(Composite child) : base(child, RunStatus.Failure) { }
    }

    /// <summary>
    /// Runs the child until it succeeds, waiting tickTime milliseconds after each failure.
    /// </summary>
    public class DecoratorTickUntilSuccess : Decorator
    {
        public TreeNodeTickUntilSuccess Node;

        public DecoratorTickUntilSuccess(Composite child) : base(child) { }

        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            while (true)
            {
                foreach (var s in RunChild(DecoratedChild, context))
                    yield return s;
                if (DecoratedChild.LastStatus == RunStatus.Success)
                {
                    yield return RunStatus.Success;
                    yield break;
                }
                float end = context.Time + Node.tickTime / 1000f;
                do
                {
                    yield return RunStatus.Running;
                } while (context.Time < end);
            }
        }
    }

    /// <summary>
    /// Fails while the cooldown that follows the child's last run lasts; with Once, the child
    /// runs only once per tree root. The time of the last run is kept in the root under the guid.
    /// </summary>
    public class DecoratorCoolDown : Decorator
    {
        public CoolDown Node;

        public DecoratorCoolDown(Composite child) : base(child) { }

        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            if (context.HaveKey(Guid))
            {
                if (Node.Once)
                {
                    yield return RunStatus.Failure;
                    yield break;
                }
                float readyAt = context.GetFloat(Guid, 0f);
                if (context.Time < readyAt)
                {
                    yield return RunStatus.Failure;
                    yield break;
                }
            }
            context.SetValue(Guid, context.Time + Node.CdTime.MilToSecond());
            foreach (var s in RunChild(DecoratedChild, context))
                yield return s;
            yield return DecoratedChild.LastStatus.Value;
        }
    }

    /// <summary>
    /// Stops the whole tree and runs the child alone in its place; the tree starts again once the
    /// child ends.
    /// </summary>
    public class DecoratonBreakTreeAndRunChild : Decorator
    {
        public DecoratonBreakTreeAndRunChild(Composite child) : base(child) { }

        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var root = context as TalnoTec.IXRANOWorld.AIBehaviorTree.AITreeRoot;
            if (root == null)
            {
                foreach (var s in RunChild(DecoratedChild, context))
                    yield return s;
                yield return DecoratedChild.LastStatus.Value;
                yield break;
            }
            root.BreakAndRun(DecoratedChild);
            yield return RunStatus.Running;
        }
    }
}
