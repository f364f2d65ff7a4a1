/*
 * BoundInfo holds one hit bound read from '|'-separated text: bone, radius, second bone and two
 * "x,y,z" offsets, and ToString writes them back in that order. BoundReal is a pooled object that
 * scales those offsets and the radius by one factor and turns them into a Capsule placed at a
 * target position. Set reparses its owned BoundInfo on reuse, and PoolClear resets everything
 * before the base pool reset.
 */
using System;
using TalnoTec;


namespace EngineCore
{
    public class BoundReal : ObjectPoolBase
    {
        public CoreMath.GVector3 pos;
        public CoreMath.GVector3 pos_ex;
        public float radius;

       /// <summary>
       /// Created by the parameterless constructor and reparsed in place by Set.
       /// </summary>
       public BoundInfo BoundInfo { get; private set; }
        public float last_time_hit = -1f;
        /// <summary>
        /// True when the scaled offset is exactly zero; recomputed whenever the offsets are set.
        /// </summary>
        public bool zero_pos = false;
        public bool zero_pos_ex = false;

        public BoundReal(float scale, BoundInfo info)
        {
            pos = info.pos * scale;
            pos_ex = info.pos_ex * scale;
            radius = info.radius * scale;
            zero_pos = pos.sqrMagnitude == 0;
            zero_pos_ex = pos_ex.sqrMagnitude == 0;
        }

        public BoundReal()
        {
            BoundInfo = new BoundInfo();
        }

        /// <summary>
        /// Parses the text and then scales both offsets and the radius by the same factor, e.g.
        /// radius 0.5 at scale 2 gives 1.
        /// </summary>
        public void Set(float scale, string boundInfoData)
        {
            BoundInfo.Parse(boundInfoData);
            pos = BoundInfo.pos * scale;
            pos_ex = BoundInfo.pos_ex * scale;
            radius = BoundInfo.radius * scale;
            zero_pos = pos.sqrMagnitude == 0;
            zero_pos_ex = pos_ex.sqrMagnitude == 0;
        }

        /// <summary>
        /// Only adds targetPos to both scaled offsets; no rotation is applied to them.
        /// </summary>
        public Capsule GetCapsule(CoreMath.GVector3 targetPos)
        {
            CoreMath.GVector3 s = pos + targetPos;
            CoreMath.GVector3 e = pos_ex + targetPos;
            return new Capsule(s, e, radius);
		}


        public override void PoolClear()
        {
            last_time_hit = -1f;
            pos.Init();
            pos_ex.Init();
            radius = 0f;
            zero_pos = false;
            zero_pos_ex = false;
            BoundInfo.Clear();
            base.PoolClear();
        }
    }

    public class BoundInfo
    {
        public string bone = string.Empty;
        public CoreMath.GVector3 pos = CoreMath.GVector3.zero;
        public float radius = 1;

        public string bone_ex = string.Empty;
        public CoreMath.GVector3 pos_ex = CoreMath.GVector3.zero;

        public BoundInfo(string data)
        {
            Parse(data);
        }

        public BoundInfo()
        {

        }

        /// <summary>
        /// Needs at least five '|' fields in the order bone, radius, bone_ex, pos, pos_ex, and
        /// fewer throws on indexing. The radius is read with the invariant culture, so '.' is its
        /// decimal point.
        /// </summary>
        public void Parse(string data)
        {
            string[] list = data.Split('|');
            bone = list[0];
            radius = float.Parse(list[1], System.Globalization.CultureInfo.InvariantCulture);
            bone_ex = list[2];
            pos.SetVal( GTool.ReadStrVec3( list[3]) );
            pos_ex.SetVal(GTool.ReadStrVec3(list[4]));
        }

        public void Clear()
        {
            bone = string.Empty;
            bone_ex = string.Empty;
            pos.Init();
            pos_ex.Init();
            // Resets radius to 1, matching the field default, whereas BoundReal.PoolClear sets its
            // own radius to 0.
            radius = 1;
        }

        public override string ToString()
        {
            string ret = "";
            ret += bone;
            ret += "|";
            ret += radius;
            ret += "|";
            ret += bone_ex;
            ret += "|";
            ret += pos.x + "," + pos.y + "," + pos.z;
            ret += "|";
            ret += pos_ex.x + "," + pos_ex.y + "," + pos_ex.z;
            return ret;
        }
    }
}
