/*
 * Holds one hit's numbers for the client, covering the hit's chunk, skill, slow, shake and effect
 * bytes, and the attacker's new energy, HP ratio and HP change. The parameterless constructor plus
 * Set and ClearData let one instance be refilled and reset in place instead of reallocated. The
 * constructor and Set assign the same nine fields in the same order.
 */
using System;


namespace TalnoTec.IXRANOWorld.CommonData
{
    //客户端刷血数据
    public class HitInfo
    {
        public UInt32 hit_chunk;             //承伤chunk
        public Int32 skillID;                //技能id
        /// <summary>
        /// The byte fields (slow, quake, eff, energy, hpRate) hold only 0 to 255; a larger source
        /// value has to be reduced before it is stored.
        /// </summary>
        public byte hit_data_slow;          //受击减速数值
        public byte hit_data_quake;      //受击屏震数值
        public byte hit_data_eff;           //受击特效编号
        public Int32 attacker_index;       //攻击者编号
        public byte attacker_energy;            //攻击者新的能量值
        public byte attacker_hpRate;      //攻击者新的血量比
        /// <summary>
        /// Int16, so the change is limited to the range -32768 to 32767.
        /// </summary>
        public Int16 attacker_changeHP;          //攻击者加血

        /// <summary>
        /// Leaves every field at 0 for a later Set call.
        /// </summary>
        public HitInfo()
        {

        }
        public HitInfo(UInt32 hit_chunk, Int32 skillID, byte hit_data_slow, byte hit_data_quake, byte hit_data_eff, Int32 attacker_index, byte attacker_energy, byte attacker_hpRate, Int16 attacker_changeHP)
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
        /// Overwrites every field, so nothing from an earlier hit remains.
        /// </summary>
        public void Set(UInt32 hit_chunk, Int32 skillID, byte hit_data_slow, byte hit_data_quake, byte hit_data_eff, Int32 attacker_index, byte attacker_energy, byte attacker_hpRate, Int16 attacker_changeHP)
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
        /// Returns every field to 0, the same state the parameterless constructor gives.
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
