/*
 * Puts the character into the normal-attack operation for three ticks, then resets the operation
 * to `None`. It then yields `Running` until `waitTimes` has passed since the node started, and
 * succeeds. `timeOrigin` is taken before the three attack ticks, so those ticks count toward the
 * wait.
 */
using BehaviorTree;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;
using System.Collections;
using System.Collections.Generic;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    [TreeNodeParse(typeof(NormalAttackActionNode))]
    public class NormalAttackActionComposite : ActionComposite<NormalAttackActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var treeContext = context as AITreeRoot;
            var role = treeContext.Character;

            //攻击操作,会设置角色是否进入攻击状态,当非周期性结束时，会自动设置为非攻击状态
            role.SetOperator(JDRUnit.PlayerOperation.Atk, CoreMath.GVector3.zero, false);

            var time = Node.waitTimes.MilToSecond();//等待时间
            var timeOrigin = treeContext.Time;//当前时间

            //1秒2个攻击（移动帧），则占小于0.5的时间（这里的帧已经包含了技能段的延迟时间）,此回合
            //等待1秒，等待完成后攻击帧开始，攻击状态已经释放
            //或者打了0.1秒被推开，两者解释是合法的

            //0.5秒2个攻击（移动帧），则占总时间1/2，此回合必然2次攻击帧已经ok
            //等待1秒，攻击帧开始,攻击帧状态释放，完毕

            //0.2秒2个攻击（移动帧），则占总时间1/5，此回合必然5次攻击帧已经ok
            //等待1秒，攻击帧开始,攻击帧状态释放，完毕
            yield return RunStatus.Running;
            yield return RunStatus.Running;
            yield return RunStatus.Running;

            role.SetOperator(JDRUnit.PlayerOperation.None, CoreMath.GVector3.zero, false);
            // With `waitTimes` 1000 converted by `MilToSecond`, the node keeps yielding `Running`
            // until the context time passes the start time plus that interval.
            while (timeOrigin + time > treeContext.Time)
            {
                yield return RunStatus.Running;
            }

            yield return RunStatus.Success;
        }

        /// <summary>
        /// 环将结束，释放该角色的动作权限
        /// </summary>
        /// <param name="context"></param>
        public override void Stop(ITreeRoot context)
        {
            // If the node is stopped while still running, `ReleaseOperation` is called instead of
            // resetting the operation with `SetOperator`.
            if(LastStatus == RunStatus.Running)
            {
                var treeContext = context as AITreeRoot;
                var role = treeContext.Character;
                role.ReleaseOperation();
            }
            base.Stop(context);
        }
    }
}
