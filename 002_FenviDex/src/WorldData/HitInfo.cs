/*
 * Holds one hit entry of a battle report as public fields. The nine-argument constructor and Set
 * fill every field, and ClearData zeroes them all so one instance can be reused.
 */
using System;


namespace WorldData
{
    /// <summary>
    /// 战报：受伤数据。
    /// 由战斗服返回。
    /// </summary>
    public class HitInfo
    {
        public uint hit_chunk; //是否格挡
        public int skillID; //攻击技能

        /// <summary>
        /// Each byte field holds 0 to 255.
        /// </summary>
        public byte hit_data_slow; //硬直
        public byte hit_data_quake; //抖动
        public byte hit_data_eff; //受击效果ID

        public int attacker_index; //攻击者唯一ID

        public byte attacker_energy; //受击者怒气
        public byte attacker_hpRate; //受击者HP百分比
        /// <summary>
        /// Int16 spans -32768 to 32767, so the change can be negative.
        /// </summary>
        public Int16 attacker_changeHP; //受击者HP比变化量

        /// <summary>
        /// Leaves every field at its default of zero, the same state ClearData produces.
        /// </summary>
        public HitInfo()
        {

        }

        public HitInfo(uint hit_chunk, int skillID, byte hit_data_slow, byte hit_data_quake, byte hit_data_eff, int attacker_index, byte attacker_energy, byte attacker_hpRate, Int16 attacker_changeHP)
        {
            this.hit_chunk = hit_chunk;
            this.skillID = skillID;
            this.hit_data_slow = hit_data_slow;
            this.hit_data_quake = hit_data_quake;
            this.hit_data_eff = hit_data_eff;
            this.attacker_index = attacker_index;
            this.attacker_energy = attacker_energy;
            this.attacker_hpRate = attacker_hpRate;
            this.attacker_changeHP = attacker_changeHP;
        }

        /// <summary>
        /// Overwrites all nine fields in one call, so an existing instance can be refilled without
        /// allocating a new one.
        /// </summary>
        public void Set(uint hit_chunk, int skillID, byte hit_data_slow, byte hit_data_quake, byte hit_data_eff, int attacker_index, byte attacker_energy, byte attacker_hpRate, Int16 attacker_changeHP)
        {
            this.hit_chunk = hit_chunk;
            this.skillID = skillID;
            this.hit_data_slow = hit_data_slow;
            this.hit_data_quake = hit_data_quake;
            this.hit_data_eff = hit_data_eff;
            this.attacker_index = attacker_index;
            this.attacker_energy = attacker_energy;
            this.attacker_hpRate = attacker_hpRate;
            this.attacker_changeHP = attacker_changeHP;
        }

        /// <summary>
        /// Resets all nine fields to zero.
        /// </summary>
        public void ClearData()
        {
            hit_chunk = 0;
            skillID = 0;

            hit_data_slow = 0;
            hit_data_quake = 0;
            hit_data_eff = 0;

            attacker_index = 0;

            attacker_energy = 0;
            attacker_hpRate = 0;
            attacker_changeHP = 0;
        }
    }
}
