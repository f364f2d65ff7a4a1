/*
 * Keeps the character near a set distance from its blackboard target for durtionTime, then stops
 * it and succeeds. On each pass the outer loop takes the vector to the target and turns it by
 * offsetAngle around the up axis. It then moves the character along that heading, calls SetMoveDir
 * with the extra true flag, or stops the character when it is inside the band. The inner loop
 * holds that choice for up to 0.8 time units and ends early once a moving character re-enters the
 * band. Stop halts movement if the node is interrupted while Running.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorTree;
using CoreMath;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;
using JDRModel;
using Proto;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    [TreeNodeParse(typeof(KeepDistanceOfTargetActionNode))]
    public class KeepDistanceOfTargetActionComposite : ActionComposite<KeepDistanceOfTargetActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            AITreeRoot treeRoot = context as AITreeRoot;
            JDRUnit Character = treeRoot.Character;
            // offsetQ is built once, so every heading is the target direction turned by the same
            // angle; an angle of 0 points straight along the target line.
            GQuaternion offsetQ = GQuaternion.AxisAngle((int)this.Node.offsetAngle, GVector3.up);
            int target = 0;
            float campareDistance = this.Node.distance.CMToM();
            if (!AITreeRoot.TryGetTarget(treeRoot, out target))
            {
                yield return RunStatus.Failure;
                yield break;
            }

            JDRUnit targetObj = treeRoot.Perception.State.Get<JDRUnit>(target);

            if (!(targetObj != null && targetObj.Enable && !targetObj.Died()) || targetObj.UnTargetable(Character))
            {
                yield return RunStatus.Failure;
                yield break;
            }

            // Timing starts from treeRoot.Time; durtionTime is converted with MilToSecond, and the
            // loop runs until Time passes beginTime plus that value.
            float beginTime = treeRoot.Time;
            float durtionTime = this.Node.durtionTime.MilToSecond();

            float change = beginTime;
            bool isSetMove = false;
            // Half-width of the band. With a converted distance of 3, the character moves when
            // farther than 3.8, calls SetMoveDir with the true flag when nearer than 2.2, and
            // holds in between.
            float overHeight = 0.8f;
            for (; durtionTime + beginTime > treeRoot.Time; )
            {
                change = treeRoot.Time;

                var targetDir = (targetObj.ElementView.GetPosistion() - Character.ElementView.GetPosistion());

                var dir =(targetDir * offsetQ);
                if (targetDir.magnitude > campareDistance + overHeight)
                {
                    Character.SetMoveDir(dir.normalized, Character.ElementView.GetPosistion());

                    isSetMove = true;
                }
                else if (targetDir.magnitude < campareDistance - overHeight)
                {
                    Character.SetMoveDir(dir.normalized, Character.ElementView.GetPosistion(), true);

                    isSetMove = true;
                }
                else
                {
                    // isSetMove makes StopMove fire only on the pass where a move ends, not on
                    // every pass spent inside the band.
                    if(isSetMove)
                    {
                        isSetMove = false;
                        Character.ElementView.StopMove((PVector2)Character.ElementView.GetDir(),(PVector2)Character.ElementView.GetPosistion());
                    }
                }

                // change holds the time this pass began, so each choice lasts until Time reaches
                // change + 0.8 unless the break below ends it early.
                while (change + 0.8f > treeRoot.Time)
                {
                    yield return RunStatus.Running;

                    if(isSetMove)
                    {
                        targetDir = (targetObj.ElementView.GetPosistion() - Character.ElementView.GetPosistion());
                        // The early break applies only while moving; a character already inside
                        // the band waits the full 0.8.
                        if (targetDir.magnitude > campareDistance - overHeight && targetDir.magnitude < campareDistance + overHeight)
                            break;
                    }
                }
            }

            // Movement is stopped once the time runs out, whatever the last choice was.
            Character.ElementView.StopMove((PVector2)Character.ElementView.GetDir(),(PVector2)Character.ElementView.GetPosistion());

            yield return RunStatus.Success;
        }

        public override void Stop(ITreeRoot context)
        {
            // A node stopped while still Running halts any move it started; a node that finished
            // normally has already stopped the character itself.
            if (LastStatus == RunStatus.Running)
            {
                AITreeRoot treeRoot = context as AITreeRoot;
                JDRUnit Character = treeRoot.Character;
                Character.ElementView.StopMove((PVector2)Character.ElementView.GetDir(),(PVector2)Character.ElementView.GetPosistion());
            }

            base.Stop(context);
        }
    }
}
