/*
 * Drives one visible child of a JDREffect. Init reads the child's template entry to link it to the
 * owner, then sets its scale, start position and rotation. One of the Util* methods then picks a
 * positioning mode and stores a target unit with its parameters. Update, called with the current
 * time, derives the time step and moves, scales or turns the transform by that mode. SetRate feeds
 * a rate into the homing, drift and aim steps. PoolClear resets all per-use state so a pooled
 * instance starts fresh, and leaving the state hands the child back to the view.
 */
using System;
using JDRModel;
using TalnoTec.IXRANOWorld.States;
using EngineCore;
using EngineCore.Simulater;

namespace TalnoTec.IXRANOWorld.Elements
{
    public class EffectChild : VisableElement<IEffectChild>
    {
        /// <summary>
        /// Picks which branch of Update moves the transform; None and ThiefDagger leave it
        /// untouched.
        /// </summary>
        private enum UtilPosType
        {
            None,
            UtilTargetDistZ,
            UtilTargetScaleX,
            UtilTargetPos,
            UtilHoming,
            UtilForwardHoming,
            UtilCenterHoming,
            ThiefDagger,
            UtilAim,
            UtilLinkMe,
            UtilTargetPos2,
        }

        #region variables

        /// <summary>
        /// Effect this child belongs to; its transUnit is the unit used for reference positions,
        /// height and facing.
        /// </summary>
        public JDREffect owner;
        public CoreMath.GTransform transform { get { return ElementView.Transform; } }
        /// <summary>
        /// Controllor's perception cast with "as", so it is null if the perception is not a
        /// WorldPerception; used for the raid flag and for releasing this child.
        /// </summary>
        private WorldPerception per { get { return Controllor.Perception as WorldPerception; } }
        public string name = string.Empty;
        public JDREffectTemplate.EffObj template = null;
        public bool link_effect = false;
        public GObject parent = null;
        /// <summary>
        /// Rate from SetRate; scales the homing step and the sideways drift, and sets the aim
        /// blend. While it stays 0, both movement steps are 0.
        /// </summary>
        private float rate_saved = 0f;
        /// <summary>
        /// Target unit stored by the Util* setters; modes that need it stop updating while it is
        /// null or dead.
        /// </summary>
        private JDRUnit tranTarUnit = null;
        private float tarPosLimit = 0f;
        private float tarScaleXAdd = 0f;
        private float homingMaxSpeed = 0f;
        private float deltaTime = 0f;
        /// <summary>
        /// Time of the previous Update; 0 marks the first call, which gives a step of 0.
        /// </summary>
        private float lastTime = 0.0f;
        private float forwardHForward = 0f;
        private float forwardHSpd = 0f;
        private float tarPos2MinDist = 0f;
        private float tarPos2MaxDist = 0f;
        private float ceterHomingSpd = 0f;
        private float aimFront = 0;
        public bool loop = false;

        private UtilPosType utilType = UtilPosType.None;
        #endregion

        #region method
        public EffectChild(GControllor controllor, IEffectChild view)
            : base(controllor, view)
        {
        }

        public void CheckRefUnit()
        {
            if (!this.template.set_pos_on_active)
            {
                return;
            }
            this.transform.position = this.owner.transUnit.ElementView.GetPosistion();
            this.transform.rotation = CoreMath.GQuaternion.LookRotation(this.owner.transUnit.ElementView.GetDir());
        }

        /// <summary>
        /// Templates whose parent name contains "Target_" keep their current position. With
        /// ref_unit, the offset is turned by the unit's rotation and moved to the unit's position;
        /// for example, offset (0,1,2) with no rotation and the unit at (5,0,0) gives (5,1,2).
        /// </summary>
        protected void Set_start_pos(CoreMath.GVector3 pos)
        {
            if (this.template.parent.Contains("Target_"))
            {
                return;
            }
            if (this.template.ref_unit)
            {
                pos *= this.owner.transUnit.ElementView.Transform.rotation;
                pos += this.owner.transUnit.ElementView.Transform.position;
                this.transform.localPosition = pos;
            }
            else
            {
                this.transform.localPosition = pos;
            }
        }

        /// <summary>
        /// Owner and template must be stored first, because every later step reads them.
        /// </summary>
        public void Init(JDREffect o, JDREffectTemplate.EffObj t)
        {
            this.owner = o;
            this.template = t;
            this.name = this.template.name;
            // A positive delayed_remove puts this child on the owner's delayed-removal list.
            if (this.template.delayed_remove > 0f)
            {
                this.owner.listDelayedRemove.Add(this);
            }
            this.owner.LinkChild(this.template.parent, this);
            CoreMath.GVector3 size = this.template.size;
            // Under "UnitRef" the template size is multiplied by the local x scale as it stands
            // after LinkChild; for example, size (1,1,1) with x scale 2 becomes (2,2,2).
            if (this.template.parent == "UnitRef")
            {
                size *= this.transform.localScale.x;
            }
            this.SetScale(size);

            // Without ref_unit the local rotation is cleared, so the template euler below is
            // applied from identity. With ref_unit the euler is added on top of the existing
            // rotation.
            if (!this.template.ref_unit)
            {
                this.transform.localRotation = CoreMath.GQuaternion.identity;
            }
            CoreMath.GVector3 pos = this.template.pos;
            // Height comes from the unit top (the transUnit's Height, or 1 when there is no unit),
            // else from the template float named by y_name, else from the template pos.
            if (this.template.y_use_unit_top)
            {
                float height = 1f;
                JDRUnit tran_unit = this.owner.transUnit;
                if (tran_unit != null)
                {
                    height = tran_unit.Height;
                }
                pos.y = height;

            }
            else if (this.template.y_name.Length > 0)
            {
                pos.y = this.template.GetFloat(this.template.y_name);
            }
            this.Set_start_pos(pos);
            CoreMath.GVector3 euler = this.template.euler;
            // An axis value of exactly 365 is replaced by a random angle from Randomer.Range(0,
            // 360).
            if (euler.x == 365)
            {
                euler.x = JDRModel.Randomer.Range(0f, 360f);
            }
            if (euler.y == 365)
            {
                euler.y = JDRModel.Randomer.Range(0f, 360f);
            }
            if (euler.z == 365)
            {
                euler.z = JDRModel.Randomer.Range(0f, 360f);
            }
            // An all-zero euler skips the extra rotation.
            if (euler.Length > 0.0000001f)
                this.transform.localRotation *= CoreMath.GQuaternion.Euler(euler);
        }

        /// <summary>
        /// Each call works out the step since the last call; for example, a first call at 10.0
        /// gives 0 and a next call at 10.05 gives 0.05.
        /// </summary>
        public void Update(float time)
        {
            if (this.lastTime == 0f)
            {
                this.lastTime = time;
            }
            this.deltaTime = time - this.lastTime;
            this.lastTime = time;
            // Sets the local z to the distance from the parent to the target, which pushes the
            // child that far out along the parent's z axis.
            if (this.utilType == UtilPosType.UtilTargetDistZ)
            {
                if (this.tranTarUnit == null || this.tranTarUnit.Died())
                {
                    return;
                }
                CoreMath.GVector3 localPosition = this.transform.localPosition;
                localPosition.z = CoreMath.GVector3.Distance(this.transform.parent.position, this.tranTarUnit.ElementView.GetPosistion());
                this.transform.localPosition = localPosition;
            }
            else if (this.utilType == UtilPosType.UtilTargetScaleX)
            {
                if (this.tranTarUnit == null || this.tranTarUnit.Died())
                {
                    return;
                }
                CoreMath.GVector3 localScale = this.transform.localScale;
                // X scale is the parent-to-target distance plus tarScaleXAdd, never below 0.
                // Distance 3 with -1 gives 2; with -5 it gives 0.
                localScale.x = Mathf.Max(0f, CoreMath.GVector3.Distance(this.transform.parent.position, this.tranTarUnit.ElementView.GetPosistion()) + this.tarScaleXAdd);
                this.transform.localScale = localScale;
            }
            else if (this.utilType == UtilPosType.UtilTargetPos)
            {
                if (this.tranTarUnit == null || this.tranTarUnit.Died())
                {
                    return;
                }
                // This mode runs once. It jumps to the target, then shortens the local offset to
                // tarPosLimit: (6,0,8) with limit 5 becomes (3,0,4). The mode then resets to None.
                this.transform.position = this.tranTarUnit.ElementView.GetPosistion();
                CoreMath.GVector3 localPosition2 = this.transform.localPosition;
                if (localPosition2.magnitude > this.tarPosLimit)
                {
                    localPosition2 = localPosition2.normalized * this.tarPosLimit;
                    this.transform.localPosition = localPosition2;
                }
                this.utilType = UtilPosType.None;
            }
            else if (this.utilType == UtilPosType.UtilHoming)
            {
                if (this.tranTarUnit == null || this.tranTarUnit.Died())
                {
                    return;
                }
                // Moves toward a point 0.5 above the target. The step is capped by the remaining
                // distance, so it never overshoots. Distance 2, rate 1, speed 10 and step 0.05
                // move 0.5.
                CoreMath.GVector3 position = this.transform.position;
                CoreMath.GVector3 posistion = this.tranTarUnit.ElementView.GetPosistion();
                posistion.y += 0.5f;
                CoreMath.GVector3 a = posistion - position;
                float magnitude = a.magnitude;
                float d = Mathf.Min(magnitude, this.rate_saved * this.homingMaxSpeed * this.deltaTime);
                this.transform.position = position + a.normalized * d;
            }
            else if (this.utilType == UtilPosType.UtilForwardHoming)
            {
                if (this.tranTarUnit == null || this.tranTarUnit.Died())
                {
                    return;
                }
                CoreMath.GVector3 position2 = this.transform.position;
                // The sideways direction is the cross of this forward with world forward,
                // flattened. The child drifts along it by forwardHForward × step × rate.
                CoreMath.GVector3 vector = CoreMath.GVector3.Cross(this.transform.forward, CoreMath.GVector3.forward);
                vector.y = 0f;
                vector.Normalize();
                CoreMath.GVector3 b = vector * this.forwardHForward * this.deltaTime * this.rate_saved;
                this.transform.position = position2 + b;
                CoreMath.GVector3 posistion2 = this.tranTarUnit.ElementView.GetPosistion();
                // Direction to the target is taken from the position before the drift, and
                // flattened.
                CoreMath.GVector3 a2 = posistion2 - position2;
                a2.y = 0f;
                a2.Normalize();
                // The child turns only when the drift direction and the target direction are less
                // than 120° apart.
                if (CoreMath.GVector3.Dot(vector, a2) > -0.5f)
                {
                    CoreMath.GVector3 fwd = this.transform.forward;
                    fwd.y = 0f;
                    fwd.Normalize();
                    // Atan2 of the flattened cross and dot gives the signed yaw to the target in
                    // degrees. It is clamped to forwardHSpd × step; for example, 30° with speed 90
                    // and step 0.1 turns 9°.
                    float turnAngle = (float)(Math.Atan2(CoreMath.GVector3.Cross(fwd, a2).y, CoreMath.GVector3.Dot(fwd, a2)) * 180.0 / Math.PI);
                    if (turnAngle > 180f)
                    {
                        turnAngle -= 360f;
                    }
                    float maxTurn = this.forwardHSpd * this.deltaTime;
                    turnAngle = Mathf.Clamp(turnAngle, -maxTurn, maxTurn);
                    this.transform.rotation = this.transform.rotation * CoreMath.GQuaternion.AxisAngle(turnAngle, CoreMath.GVector3.up);
                }
            }
            else if (this.utilType == UtilPosType.UtilCenterHoming)
            {
                // Pulls the child toward the owner's unit by a Lerp fraction of ceterHomingSpd ×
                // step while keeping its height. Speed 2 and step 0.1 close 20% of the gap.
                if (this.owner.transUnit == null)
                {
                    return;
                }
                float y = this.transform.position.y;
                CoreMath.GVector3 pulledPos = CoreMath.GVector3.Lerp(this.transform.position, this.owner.transUnit.ElementView.GetPosistion(), this.ceterHomingSpd * this.deltaTime);
                pulledPos.y = y;
                this.transform.position = pulledPos;
            }
            else if (this.utilType != UtilPosType.ThiefDagger)
            {
                if (this.utilType == UtilPosType.UtilAim)
                {
                    // The aim point is the target's nearest unit when it has one, else the target
                    // itself.
                    CoreMath.GVector3 aimPoint = CoreMath.GVector3.zero;
                    if (this.tranTarUnit != null)
                    {
                        aimPoint = ((this.tranTarUnit.tarNearest != null) ? this.tranTarUnit.tarNearest.ElementView.GetPosistion() : this.tranTarUnit.ElementView.GetPosistion());
                    }
                    if (this.aimFront > 0f)
                    {
                        // aimBlend grows as rate_saved falls, and at a rate of 0 the aim point is the
                        // nearest target itself.
                        float aimBlend = 1f - this.rate_saved;
                        // Without a nearest unit, the child looks aimFront ahead along the
                        // target's facing.
                        CoreMath.GVector3 a3 = this.tranTarUnit.ElementView.GetDir() * this.aimFront;
                        if (this.tranTarUnit.tarNearest != null)
                        {
                            CoreMath.GVector3 posistion3 = this.tranTarUnit.tarNearest.ElementView.GetPosistion();
                            aimPoint = ((aimBlend < 1f) ? (aimPoint + (posistion3 - aimPoint) * aimBlend) : posistion3);
                            a3 = aimPoint - this.tranTarUnit.ElementView.GetPosistion();
                            // An offset longer than aimFront squared is cut to length aimFront;
                            // with aimFront 2, anything over 4 becomes 2.
                            if (a3.magnitude > this.aimFront * this.aimFront)
                            {
                                a3 = a3.normalized * this.aimFront;
                            }
                        }
                        this.transform.LookAt(this.tranTarUnit.ElementView.GetPosistion() + a3);
                        CoreMath.GQuaternion rotation = this.transform.rotation;
                        CoreMath.GQuaternion rotation2 = this.transform.rotation;
                        this.transform.rotation = CoreMath.GQuaternion.Slerp(rotation, rotation2, this.deltaTime * 4f);
                    }
                    else
                    {
                        // With no positive aimFront, the child looks straight at the target.
                        this.transform.LookAt(this.tranTarUnit.ElementView.GetPosistion());
                    }
                    // The owner's "target" child is placed where this child's forward ray reaches
                    // the target's height. This happens only when the ray points down and the x
                    // scale is positive. From local y 5 with forward (0,-0.6,0.8), target y 0
                    // gives the offset (0,-5,6.67).
                    EffectChild child = this.owner.GetChild("target");
                    if (child != null && this.transform.localScale.x > 0f)
                    {
                        CoreMath.GTransform tf = child.transform;
                        CoreMath.GVector3 localPosition3 = this.transform.localPosition;
                        CoreMath.GVector3 forward = this.transform.forward;
                        if (forward.y < -0.01f)
                        {
                            float heightDiff = this.tranTarUnit.ElementView.GetPosistion().y - localPosition3.y;
                            tf.localPosition = localPosition3 + forward * heightDiff / forward.y;
                        }
                    }
                }
                else if (this.utilType == UtilPosType.UtilLinkMe)
                {
                    // The unit's position value is written to localPosition. In raid mode the
                    // unit's nearest target is used instead, when it has one.
                    if (this.owner.transUnit == null)
                        return;
                    JDRUnit transUnit = this.owner.transUnit;
                    if (transUnit == null || transUnit.Died())
                    {
                        return;
                    }
                    if (this.per.for_raid && transUnit.tarNearest != null)
                        this.transform.localPosition = transUnit.tarNearest.ElementView.GetPosistion();
                    else
                        this.transform.localPosition = transUnit.ElementView.GetPosistion();
                }
                else if (this.utilType == UtilPosType.UtilTargetPos2)
                {
                    if (this.tranTarUnit == null || this.tranTarUnit.Died())
                    {
                        return;
                    }
                    // Places the child along the line from the parent toward the target, with its
                    // y set to 0. The distance is clamped by any bound that is above 0: with min 2
                    // and max 6, a distance of 10 gives 6 and 1 gives 2.
                    CoreMath.GVector3 position3 = this.transform.parent.position;
                    CoreMath.GVector3 position4 = this.transform.position;
                    CoreMath.GVector3 b2 = this.tranTarUnit.ElementView.GetPosistion();
                    CoreMath.GVector3 a4 = b2 - position3;
                    float f = a4.magnitude;
                    if (this.tarPos2MinDist > 0f || this.tarPos2MaxDist > 0f)
                    {
                        if (this.tarPos2MinDist > 0f)
                        {
                            f = Mathf.Max(this.tarPos2MinDist, f);
                        }
                        if (this.tarPos2MaxDist > 0f)
                        {
                            f = Mathf.Min(this.tarPos2MaxDist, f);
                        }
                        a4 = a4.normalized * f;
                    }
                    CoreMath.GVector3 position5 = position3 + a4;
                    position5.y = 0f;
                    this.transform.position = position5;
                }
            }
        }

        public void SetRate(float rate)
        {
            this.rate_saved = rate;
        }

        /// <summary>
        /// In both branches the assigned scale equals the given one, since the divisor is the unit
        /// vector.
        /// </summary>
        public virtual void SetScale(CoreMath.GVector3 scale)
        {
            if (this.template.global_size && this.owner.transUnit != null)
            {
                CoreMath.GVector3 localScale = CoreMath.GVector3.one;
                this.transform.localScale = new CoreMath.GVector3(scale.x / localScale.x, scale.y / localScale.y, scale.z / localScale.z);
            }
            else
            {
                this.transform.localScale = scale;
            }
        }

        /// <summary>
        /// Replaces one axis of localScale and keeps the other two; the Y and Z versions below work
        /// the same way.
        /// </summary>
        public virtual void SetScaleX(float scale_x)
        {
            CoreMath.GVector3 localScale = this.transform.localScale;
            localScale.x = scale_x;
            this.transform.localScale = localScale;
        }

        public virtual void SetScaleY(float scale_y)
        {
            CoreMath.GVector3 localScale = this.transform.localScale;
            localScale.y = scale_y;
            this.transform.localScale = localScale;
        }

        public virtual void SetScaleZ(float scale_z)
        {
            CoreMath.GVector3 localScale = this.transform.localScale;
            localScale.z = scale_z;
            this.transform.localScale = localScale;
        }

        /// <summary>
        /// Texture hooks do nothing here; they are virtual for overriding.
        /// </summary>
        public virtual void SetTexOffset(CoreMath.GVector2 offsetTex)
        {
        }

        public virtual void SetTexScale(CoreMath.GVector2 scaleTex)
        {
        }

        public virtual void SetUV(CoreMath.GVector2 uv)
        {
        }

        /// <summary>
        /// Each Util* setter ignores a null target and keeps the current mode. A new setter
        /// replaces the mode, but values stored by earlier modes stay until PoolClear.
        /// </summary>
        public void UtilTargetDistZ(JDRUnit trTar)
        {
            if (trTar == null)
            {
                return;
            }
            this.utilType = UtilPosType.UtilTargetDistZ;
            this.tranTarUnit = trTar;
        }

        public void UtilTargetPos(JDRUnit trTar, float limit)
        {
            if (trTar == null)
            {
                return;
            }
            this.tranTarUnit = trTar;
            this.tarPosLimit = limit;
            this.utilType = UtilPosType.UtilTargetPos;
        }

        public void UtilTargetScaleX(JDRUnit trTar, float additional)
        {
            if (trTar == null)
            {
                return;
            }
            this.tranTarUnit = trTar;
            this.tarScaleXAdd = additional;
            this.utilType = UtilPosType.UtilTargetScaleX;
        }

        public void UtilHoming(JDRUnit trTar, float maxSpeed)
        {
            if (trTar == null)
            {
                return;
            }
            this.tranTarUnit = trTar;
            this.homingMaxSpeed = maxSpeed;
            this.utilType = UtilPosType.UtilHoming;
        }

        /// <summary>
        /// The turn speed is made positive because it serves as a symmetric clamp bound.
        /// </summary>
        public void UtilForwardHoming(JDRUnit trTar, float forward, float spd)
        {
            if (trTar == null)
            {
                return;
            }
            this.tranTarUnit = trTar;
            this.utilType = UtilPosType.UtilForwardHoming;
            this.forwardHForward = forward;
            this.forwardHSpd = Mathf.Abs(spd);
        }

        /// <summary>
        /// No target is needed; each Update reads the owner's transUnit.
        /// </summary>
        public void UtilLinkMe()
        {
            this.utilType = UtilPosType.UtilLinkMe;
        }

        /// <summary>
        /// A bound of 0 or less means no bound on that side.
        /// </summary>
        public void UtilTargetPos2(JDRUnit trTar, float min_dist, float max_dist)
        {
            if (trTar == null)
            {
                return;
            }
            this.tranTarUnit = trTar;
            this.utilType = UtilPosType.UtilTargetPos2;
            this.tarPos2MaxDist = max_dist;
            this.tarPos2MinDist = min_dist;
        }
        /// <summary>
        /// Does nothing while the owner's unit exists and is alive, so the mode is set only when
        /// there is no unit or it has died.
        /// </summary>
        public void UtilCenterHoming(float spd)
        {
            if (this.owner.transUnit != null && !this.owner.transUnit.Died())
                return;
            ceterHomingSpd = spd;
            this.utilType = UtilPosType.UtilCenterHoming;
        }

        /// <summary>
        /// A front of 0 or less makes Update look straight at the target.
        /// </summary>
        public void UtilAim(JDRUnit trTar, float front)
        {
            if (trTar == null)
            {
                return;
            }
            this.aimFront = front;
            this.utilType = UtilPosType.UtilAim;
            this.tranTarUnit = trTar;
        }

        /// <summary>
        /// Ends only once the base reports the end and RefCount has dropped below 1.
        /// </summary>
        public override bool IsRealEnd()
        {
            return base.IsRealEnd() && RefCount < 1;
        }
        #endregion

        public EffectChild()
        {
        }

        #region Pool
        public override void PoolInit(params object[] paras)
        {
            base.PoolInit(paras);
        }

        /// <summary>
        /// After the base exit, this child is handed back to the view through ReleaseEffectChild.
        /// </summary>
        protected override void OnExitState()
        {
            base.OnExitState();
            per.View.ReleaseEffectChild(this);
        }
        protected override void OnExeDestroy()
        {
            base.OnExeDestroy();
        }
        /// <summary>
        /// Returns every per-use field to its default, so a reused child starts in mode None with
        /// lastTime 0. Init sets name again on the next use.
        /// </summary>
        public override void PoolClear()
        {
            base.PoolClear();
            this.owner = null;
            this.parent = null;
            this.template = null;
            this.rate_saved = 0f;
            this.tranTarUnit = null;
            this.tarPosLimit = 0f;
            this.tarScaleXAdd = 0f;
            this.homingMaxSpeed = 0f;
            this.deltaTime = 0f;
            this.lastTime = 0f;
            this.forwardHForward = 0f;
            this.forwardHSpd = 0f;
            this.tarPos2MinDist = 0f;
            this.tarPos2MaxDist = 0f;
            this.ceterHomingSpd = 0f;
            this.aimFront = 0;
            this.loop = false;
            this.utilType = UtilPosType.None;
        }
        #endregion
    }
}
