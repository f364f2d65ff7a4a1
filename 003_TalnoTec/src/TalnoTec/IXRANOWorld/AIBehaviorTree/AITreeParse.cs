/*
 * Builds a runtime behavior tree of Composite nodes from a tree of JDRModel.AITree data nodes. The
 * static constructor runs once and fills a map from data node type to Composite type, using the
 * TreeNodeParseAttribute on Composite subclasses in the assembly that holds AITreeRoot. CreateFrom
 * works depth first. Probability selectors are handled before everything else; for any other node,
 * all children are built before the node's own type is checked against the built-in composites and
 * decorators. Nodes that match none of these go to Parse, which creates them through the attribute
 * map. Every created node takes the guid of the data node it came from.
 */
using System;
using System.Collections.Generic;
using BehaviorTree;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree
{
    public class AITreeParse
    {
        /// <summary>
        /// Key is the data node type named in the attribute; value is the Composite subclass that
        /// carries the attribute.
        /// </summary>
        static Dictionary<Type, Type> _handler;
        static AITreeParse()
        {
            _handler = new Dictionary<Type, Type>();
            _handler.Clear();
            // Only types declared in the assembly of AITreeRoot are scanned, so parser classes
            // placed elsewhere are never registered.
            Type[] types = typeof(AITreeRoot).Assembly.GetTypes();
            foreach (Type t in types)
            {
                if (t.IsSubclassOf(typeof(Composite)))
                {
                    // Only the first attribute is used, and inherited attributes are not read, so
                    // a subclass must declare its own.
                    TreeNodeParseAttribute[] atts = t.GetCustomAttributes(typeof(TreeNodeParseAttribute), false) as TreeNodeParseAttribute[];
                    if (atts.Length == 0)
                        continue;
                    // Two Composite types that name the same ParserType make Add throw, and that
                    // exception surfaces from the static constructor when AITreeParse is first
                    // used.
                    _handler.Add(atts[0].ParserType, t);
                }
            }
        }

        /// <summary>
        /// The order of the type checks decides the result: a node type that passes two checks
        /// becomes whichever is tested first.
        /// </summary>
        public static Composite CreateFrom(TreeNode node)
        {
            if (node is TreeNodeProbabilitySelector)
            {
                // Each child here is a probability wrapper: its weight comes from the wrapper, and
                // the real subtree is the wrapper's first child.
                List<ProbabilitySelection> chooses = new List<ProbabilitySelection>();
                foreach (TreeNode t in node.childs)
                {
                    // Children of a probability selector are expected to be
                    // TreeNodeProbabilityNode, since pNode.probability is read without a null
                    // check.
                    JDRModel.AITree.TreeNodeProbabilityNode pNode = t as JDRModel.AITree.TreeNodeProbabilityNode;
                    Composite c = CreateFrom(t.childs[0]);
                    ProbabilitySelection s = new ProbabilitySelection(c, pNode.probability);
                    // The ProbabilitySelection takes the wrapper's guid, and the inner composite
                    // keeps its own.
                    s.Guid = t.guid;
                    chooses.Add(s);
                }
                var root = new ProbabilitySelector(chooses.ToArray());
                root.Guid = node.guid;
                return root;
            }
            else
            {
                // Children are built before the node type is known, so leaf and custom nodes also
                // have their childs converted recursively.
                List<Composite> children = new List<Composite>();
                foreach (TreeNode t in node.childs)
                {
                    children.Add(CreateFrom(t));
                }
                if (node is TreeNodeSequence)
                {
                    var root = new Sequence(children.ToArray());
                    root.Guid = node.guid;
                    return root;
                }
                if (node is TreeNodeSelector)
                {
                    var root = new PrioritySelector(children.ToArray());
                    root.Guid = node.guid;
                    return root;
                }
                if (node is TreeNodeParallelSelector)
                {

                    var root = new ParallelPrioritySelector(children.ToArray());
                    root.Guid = node.guid;
                    return root;
                }
                if (node is TreeNodeParallelSequence)
                {
                    var root = new ParallelSequence(children.ToArray());
                    root.Guid = node.guid;
                    return root;
                }
                if (node is TreeNodeTick)
                {
                    TreeNodeTick nodeTick = node as TreeNodeTick;
                    // Decorators use only children[0], so further children are built but dropped,
                    // and a decorator with no children throws on the index.
                    var tick = new DecoratorTick(children[0]);
                    // Tick, TickUntilSuccess and CoolDown decorators keep the data node so they
                    // can read its settings at run time.
                    tick.Node = nodeTick;
                    tick.Guid = node.guid;
                    return tick;
                }
                if (node is TreeNodeNegation)
                {
                    var negat = new DecoratorNegation(children[0]);
                    negat.Guid = node.guid;
                    return negat;
                }
                if (node is TreeNodeRunUnitlSuccess)
                {
                    var runUntilSuccess = new DecoratorRunUntilSuccess(children[0]);
                    runUntilSuccess.Guid = node.guid;
                    return runUntilSuccess;
                }
                if (node is TreeNodeRunUnitlFailure)
                {
                    var run = new DecoratorRunUnitlFailure(children[0]);
                    run.Guid = node.guid;
                    return run;
                }
                if (node is TreeNodeTickUntilSuccess)
                {
                    TreeNodeTickUntilSuccess trueNode = node as TreeNodeTickUntilSuccess;
                    var tickSuccess = new DecoratorTickUntilSuccess(children[0]);
                    tickSuccess.Guid = node.guid;
                    tickSuccess.Node = trueNode;
                    return tickSuccess;
                }
                if (node is TreeNodeSuccess)
                {
                    var success = new DecoratorSuccess(children[0]);
                    success.Guid = node.guid;
                    return success;
                }
                if (node is CoolDown)
                {
                    var cold= new DecoratorCoolDown(children[0]);
                    cold.Guid = node.guid;
                    cold.Node=node as CoolDown;
                    return cold;
                }
                if (node is TreeNodeBreakTreeAndRunChild)
                {
                    var breakRun= new DecoratonBreakTreeAndRunChild(children[0]);
                    breakRun.Guid = node.guid;
                    return breakRun;
                }
                // Anything not matched above must be registered through TreeNodeParseAttribute, or
                // Parse throws.
                return Parse(node);
            }

        }

        private static Composite Parse(TreeNode node)
        {
            Type parseType;
            // Lookup is by exact runtime type, so a subclass of a registered data node type is not
            // found.
            if (_handler.TryGetValue(node.GetType(), out parseType))
            {
                // The registered type needs a parameterless constructor and must implement
                // ITreeNodeHandle, as ActionComposite<T> does; it then receives the data node
                // through SetTreeNode.
                ITreeNodeHandle nodeHandle = Activator.CreateInstance(parseType) as ITreeNodeHandle;
                nodeHandle.SetTreeNode(node);
                Composite node1 = nodeHandle as Composite;
                node1.Guid = node.guid;
                return node1;
            }
            // Reached only when no Composite type was registered for this data node type.
            throw new Exception("Not parsed TreeNode:" + node.GetType());
        }
        
    }
}
