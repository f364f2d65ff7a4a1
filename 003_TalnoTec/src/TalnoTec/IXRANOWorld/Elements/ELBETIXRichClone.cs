/*
 * Drives a pooled clone of a unit that slides under a decaying push and then expires. Update is
 * called each frame with the current time and returns true once the clone has taken itself off its
 * owner through RemoveClone. A real clone also moves the owner's view during the second half of
 * its slide, and a clone with fake_tar set copies its position into fake_pos of the owner's camp
 * units. DoStart sets the start time and position, and PoolClear resets the fields before reuse.
 */
namespace TalnoTec.IXRANOWorld.Elements
{
    using CoreMath;
    using EngineCore;
    using EngineCore.Simulater;

    public class JDRRichClone : ObjectPoolBase
    {
        private float timeLength = 0.5f;
        private float timeToStart = 0f;
        public bool fake_tar = false;
        public JDRUnit owner;
        public GVector2 push;
        public bool real;
        private GVector3 localPosition;

        /// <summary>
        /// Skipped in team raid, boss adventure and king challenge dungeons; otherwise each unit
        /// that GetUnitsCamp returns for the owner gets the position.
        /// </summary>
        private void _set_fake_pos(GVector3 fake_pos)
        {
            if ((this.owner != null)
                && (TalnoTec.IXRANOWorld.CommonData.EDunType.eTeamRaid != this.owner._world.DunType)
                && (TalnoTec.IXRANOWorld.CommonData.EDunType.eBossAdventure != this.owner._world.DunType)
                && (TalnoTec.IXRANOWorld.CommonData.EDunType.eKingChallenge != this.owner._world.DunType))
            {
                System.Collections.Generic.List<JDRUnit> unitsCamp = this.owner._world.GetUnitsCamp(this.owner);
                if (unitsCamp != null)
                {
                    int count = unitsCamp.Count;
                    for (int i = 0; i < count; i++)
                    {
                        unitsCamp[i].fake_pos = fake_pos;
                    }
                }
            }
        }

        public void SetTime(float length)
        {
            this.timeLength = length;
        }

        public void DoStart(float _timeToStart, GVector3 _position)
        {
            this.timeToStart = _timeToStart;
            this.localPosition = _position;
        }

        public bool Update(GTime now)
        {
            float elapsed = now.Time - this.timeToStart;
            if (elapsed < this.timeLength)
            {
                // Each frame moves by DeltaTime*10 of the remaining push and takes that share off
                // the push, so steps shrink: push (1,0) at DeltaTime 0.02 moves 0.2, then 0.16,
                // and the total travel approaches the starting push.
                GVector2 vector = (now.DeltaTime * 10f) * this.push;
                this.push -= vector;
                GVector3 localPosition = this.localPosition;
                localPosition.x += vector.x;
                localPosition.z += vector.y;
                this.localPosition = localPosition;
                if (this.real && (elapsed > (this.timeLength * 0.5f)))
                {
                    this.owner.ElementView.SetPosWithoutSync(this.localPosition);
                }
                if (this.fake_tar)
                {
                    this._set_fake_pos(this.localPosition);
                }
                return false;
            }
            if (this.real)
            {
                this.owner.RemoveClone(this);
                return true;
            }
            // Non-real clones linger after the slide: progress counts in 0.4 s units, scale eases
            // from 1 up to 1.5 by progress 1, stays at 1.5 until 1.3, then drops by 2 per unit and
            // reaches 0 at progress 2.05, about 0.82 s after timeLength. At that point the clone
            // resets fake_pos to zero and removes itself.
            elapsed -= this.timeLength;
            float progress = elapsed / 0.4f;
            float clamped = Mathf.Min(1f, progress);
            float ease = 1f - Mathf.Cos((clamped * 3.1415927f) * 0.5f);
            float scale = 1f;
            if (progress > 1.3f)
            {
                scale = Mathf.Max(0f, 1.5f - ((progress - 1.3f) * 2f));
            }
            else
            {
                scale = 1f + (ease * 0.5f);
            }
            if (scale == 0f)
            {
                if (this.fake_tar)
                {
                    this._set_fake_pos(GVector3.Zero);
                }
                this.owner.RemoveClone(this);
                return true;
            }
            return false;
        }

        public override void PoolClear()
        {
            this.owner = null;
            this.push.Init();
            this.fake_tar = false;
            this.timeLength = 0.5f;
            this.timeToStart = 0f;
            this.localPosition.Init();
            base.PoolClear();
        }
    }
}
