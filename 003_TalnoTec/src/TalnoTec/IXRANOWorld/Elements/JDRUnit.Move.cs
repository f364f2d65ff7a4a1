using System;
using CoreMath;
using EngineCore;
using EngineCore.Simulater;
using Proto;

namespace TalnoTec.IXRANOWorld.Elements
{
    /// <summary>
    /// Moving, facing and pushes. The view owns the position and moves the unit along the
    /// direction it is given; angles are degrees clockwise from +z around y.
    /// </summary>
    public partial class JDRUnit
    {
        public bool IsCanMove()
        {
            if (Died() || !Enabled || structMove || IsAvoidUnableState())
                return false;
            return state == State.Normal || CanFreeMove();
        }

        /// <summary>
        /// True inside the free-move window a skill opened.
        /// </summary>
        public bool CanFreeMove()
        {
            return state == State.Attack && freeMoveEnd > Now;
        }

        public void StartFreeMove(float timeLength, float spdFreeMove)
        {
            freeMoveEnd = Now + timeLength;
            ElementView.StartFreeMove(timeLength, spdFreeMove);
        }

        /// <summary>
        /// Moves along dir (a zero dir stops); negative walks backward while facing forward.
        /// </summary>
        public void SetMoveDir(GVector3 dir, GVector3 pos, bool negative = false)
        {
            if (dir.sqrMagnitude < 1E-06f)
            {
                StopMove();
                return;
            }
            if (!IsCanMove())
                return;
            moveDir = dir;
            if (negative)
                ElementView.SetMoveNegDir(dir, pos);
            else
                ElementView.SetMoveDir(dir, pos);
        }

        public void StopMove()
        {
            if (moveDir == null)
                return;
            moveDir = null;
            ElementView.StopMove(ElementView.GetDir(), ElementView.GetPosistion());
        }

        /// <summary>
        /// Turns toward the direction the last operation gave.
        /// </summary>
        public void AjustCurOpDir()
        {
            if (curOpDir.sqrMagnitude < 1E-06f)
                return;
            GVector3 d = new GVector3(curOpDir.x, 0f, curOpDir.z).normalized;
            ElementView.SetDir(d);
        }

        static float AngleOf(GVector3 dir)
        {
            float a = (float)(Math.Atan2(dir.x, dir.z) * 180.0 / Math.PI);
            return a < 0f ? a + 360f : a;
        }

        /// <summary>
        /// Turns to the absolute angle at the attack turning speed.
        /// </summary>
        public void SetAngle(float angle)
        {
            ElementView.SetAngle(angle, AngleOf(ElementView.GetDir()), angle_speed_attack);
        }

        public void RotAngle(float delta)
        {
            SetAngle(AngleOf(ElementView.GetDir()) + delta);
        }

        /// <summary>
        /// Turns toward a point; a negative speed turns at once.
        /// </summary>
        public void AngleToTarget(GVector3 target, float speed)
        {
            GVector3 d = target - ElementView.GetPosistion();
            d.y = 0f;
            if (d.sqrMagnitude < 1E-06f)
                return;
            ElementView.SetAngle(AngleOf(d), AngleOf(ElementView.GetDir()), speed);
        }

        /// <summary>
        /// A push along the unit's own facing (a skill's step).
        /// </summary>
        public void AddPush(float push)
        {
            AddPush(push, 0f);
        }

        public void AddPush(float push, float jump)
        {
            AddPush(ElementView.GetDir(), push, jump, false);
        }

        /// <summary>
        /// Pushes the unit push metres along dir; jump lifts it, a knock-down keeps it airborne
        /// until it lands.
        /// </summary>
        public void AddPush(GVector3 dir, float push, float jump, bool down)
        {
            GVector3 pos = ElementView.GetPosistion();
            GVector3 d = new GVector3(dir.x, 0f, dir.z).normalized;
            if (push > 0f)
                RaiseEvent(JDRModel.AITree.UnitEventType.OnPush);
            GVector3 wish = pos + d * push;
            ElementView.DoPush(ElementView.GetDir(), d, pos, push, wish);
            if (jump > 0f || down)
            {
                jumpBegin = Now;
                StartAirMode(Mathf.Max(0.1f, jump), jump);
            }
        }

        public void ZeroPush()
        {
            ElementView.ZeroPush(ElementView.GetDir(), ElementView.GetPosistion());
        }

        /// <summary>
        /// Keeps the unit in the air for length seconds at height.
        /// </summary>
        public void StartAirMode(float length, float height)
        {
            airEnd = Now + length;
            airHeight = height;
            if (jumpBegin < 0f)
                jumpBegin = Now;
            ElementView.SetHeightWithoutSync(height);
        }

        /// <summary>
        /// An afterimage pushed by push; a real one carries the unit, a fake target draws allies'
        /// aim.
        /// </summary>
        public void RichClone(GVector2 push, bool real, bool fakeTar, float life)
        {
            JDRRichClone rich = _world.View.GetRich();
            rich.owner = this;
            rich.push = push;
            rich.real = real;
            rich.fake_tar = fakeTar;
            if (life > 0f)
                rich.SetTime(life);
            rich.DoStart(Now, ElementView.GetPosistion());
            listRich.Add(rich);
        }

        public void RemoveClone(JDRRichClone rich)
        {
            if (listRich.Remove(rich))
                _world.View.ReleaseRich(rich);
        }

        /// <summary>
        /// Ends the effects that live with the unit: at once, or (immediate false) when their
        /// animation next ends, by stopping their loop.
        /// </summary>
        public void ClearLifeEff(bool immediate)
        {
            foreach (var idx in listLifeEff)
            {
                var eff = _world == null ? null : _world.State.Get<JDREffect>(idx);
                if (eff == null)
                    continue;
                if (immediate)
                    GObject.Destroy(eff);
                else
                    eff.is_loop = false;
            }
            listLifeEff.Clear();
        }
    }
}
