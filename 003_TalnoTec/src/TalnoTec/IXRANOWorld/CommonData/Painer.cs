/*
 * Carries one unit's hit result: damage, energy, HP ratio, push and jump, positions, and an option
 * bitmask built from the static flags. ClearData returns every field to its initializer value, so
 * a pooled instance reads like a new one.
 */
using System;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public class Painer
    {
        /// <summary>
        /// Each flag is a distinct bit from 0 (option_cri) to 13 (option_parry). Combine them with
        /// | and test them with &amp; against option.
        /// </summary>
        public static UInt16 option_blocking = (1 << 4);
        public static UInt16 option_cri = (1 << 0);
        public static UInt16 option_def = (1 << 1);
        public static UInt16 option_die = (1 << 3);
        public static UInt16 option_dodge = (1 << 6);
        public static UInt16 option_drainhp = (1 << 9);
        public static UInt16 option_immune = (1 << 7);
        public static UInt16 option_immune_buff = (1 << 10);
        public static UInt16 option_pierce = (1 << 8);
        public static UInt16 option_prev_jump = (1 << 5);
        public static UInt16 option_tuff = (1 << 2);
        public static UInt16 option_freeze = (1 << 11);
        public static UInt16 option_success_buff = (1 << 12);
        public static UInt16 option_parry = (1 << 13);

        /// <summary>
        /// Bits 2, 6 and 11: 4 + 64 + 2048 = 2116. A hit with any of these flags should not push.
        /// </summary>
        public static UInt16 option_do_not_push = (UInt16)(option_tuff | option_dodge | option_freeze);
        /// <summary>
        /// The same bits plus bit 1 (option_def), giving 2118.
        /// </summary>
        public static UInt16 option_do_not_change_ani = (UInt16)(option_def | option_tuff | option_dodge | option_freeze);

        public int dmg = 0;                               //当前所受伤害值
        public byte energy = 0;                           //当前能量值
        /// <summary>
        /// Direction components start at 100, not 0, and ClearData restores them to 100.
        /// </summary>
        public byte[] hit_dir = new byte[] { 100, 100, 100 };    //冲击方向(敌我反向)
        public UInt16[] hit_pos = new UInt16[3];       //冲击位置
        /// <summary>
        /// Defaults to 100 and is restored to 100 by ClearData.
        /// </summary>
        public byte hit_push = 100;
        public byte hp_rate = 0;                          //当前血量比
        public byte jump = 0;                             //被击中后击飞编号
        /// <summary>
        /// A bitmask of the option_* flags above.
        /// </summary>
        public UInt16 option;                         //作用选项
        public String uidNetChar = "";                       //与unitIndex对应的区别玩家的唯一uid
        public int unitIndex = -1;                        //受击角色的唯一编号
        public UInt16[] unit_pos = new UInt16[3];      //当前位置
        public short change_hp = 0;
        /// <summary>
        /// -1 means no buff or skill; both ids reset to -1.
        /// </summary>
        public short idBuff = -1;
        public short idSkill = -1;
        public byte skill_lv = 1;
        public byte grade = 1;

        public Painer()
        {

        }
        /// <summary>
        /// The arrays are zeroed or refilled in place rather than reallocated, so their lengths (3)
        /// stay the same.
        /// </summary>
        public void ClearData()
        {
            grade = 1;
            skill_lv = 1;
            idSkill = -1;
            idBuff = -1;
            change_hp = 0;
            hit_push = 100;
            for (int i = 0; i < unit_pos.Length; ++i)
            {
                unit_pos[i] = 0;
            }

            unitIndex = -1;
            uidNetChar = "";
            option = 0;
            jump = 0;
            hp_rate = 0;
            dmg = 0;
            energy = 0;
            for (int i = 0; i < hit_dir.Length; ++i)
            {
                hit_dir[i] = 100;
            }
            for (int i = 0; i < hit_pos.Length; ++i)
            {
                hit_pos[i] = 0;
            }
        }
    }
}
