/*
 * Holds one received hit record and applies it to the matching battle unit. Process looks the unit
 * up by network id and snaps its position. It spends damage on the shield, then on hp. Depending
 * on the option bits and the world's current hit settings, it turns and pushes the unit, kills it,
 * or plays a pain or knock-down animation. Feedback follows: text, body colour, hit effect,
 * consumption of the attacker's effect, a damage number and an optional buff. ClearData restores
 * every field so one instance can be reused; Process itself overwrites dmg with what is left after
 * the shield.
 */
using UnityEngine;
using System.Collections;
using FastBuf;

namespace WorldData
{
    public class Painer
    {
        /// <summary>
        /// Single-bit flags OR-ed into option and tested with option &amp; flag.
        /// </summary>
        public static ushort option_cri					= 1;
        public static ushort option_def					= 2;
        public static ushort option_tuff				= 4;
        public static ushort option_die					= 8;
        public static ushort option_prev_jump			= 32;
        public static ushort option_blocking			= 16;
        public static ushort option_dodge				= 64;
        public static ushort option_immune				= 128;
        public static ushort option_drainhp				= 512;
        public static ushort option_pierce              = 256;
        public static ushort option_immune_buff         = 1024;
        public static ushort option_freeze              = 2048;
        public static ushort option_success_buff = 4096;
        public static ushort option_parry = 8192;

        /// <summary>
        /// Any one of tuff, dodge or freeze blocks push; adding def gives the mask that blocks the
        /// pain or down animation change.
        /// </summary>
        public static ushort option_do_not_push = (ushort)(option_tuff | option_dodge | option_freeze);
        public static ushort option_do_not_change_ani = (ushort)(option_def | option_tuff | option_dodge | option_freeze);

        public int dmg = 0;
        public byte[] hit_dir = new byte[] { 100, 100, 100 };
        public ushort[] hit_pos = new ushort[3];
        public byte jump = 0;
        public byte hp_rate = 0;
        public string uidNetChar = string.Empty;
        public int unitIndex = -1;
        public ushort option = 0;
        public ushort[] unit_pos = new ushort[3];
        public byte hit_push = 100;
        public short change_hp = 0;
        public short idBuff = -1;
        public short idSkill = -1;
        public byte skill_lv = 1;
        public byte grade = 1;

        public byte energy = 0;

        public Painer() { }

        public void Process()
        {
            UnitBattle unit = null;
            // An unknown id leaves unit null, and the hit is dropped before any state changes.
            World.single.dicCharUID.TryGetValue(uidNetChar, out unit);
            if(null==unit)
            {
                return;
            }

            // Hit Deny Check
            if(unit==World.mainHero)
            {
                // This counter includes the current hit; a die flag while it is still below 4 sets
                // strangeWinner further down.
                ++unit.recvHitToDie;
            }


            unit.transform.localPosition = Watcher.ExtractPos3(unit_pos[0], unit_pos[1], unit_pos[2]);

            Vector3 hit_to_dir = Watcher.ExtractDir(hit_dir[0], hit_dir[1], hit_dir[2]);
            Vector3 text_pos = Watcher.ExtractPos3(hit_pos[0], hit_pos[1], hit_pos[2]);

            // Skill Energy
            unit.SetSkillEnergy(energy);

            // Process : pain, die...
            unit.slowDown = World.hit_real_slow;
            // Check Shield
            if(unit.Shield> 0f)
            {
                // The shield soaks damage first. Shield 80 with dmg 50 leaves shield 30 and dmg 0;
                // shield 30 with dmg 50 leaves shield -20 and dmg 20, which carries on to hp.
                var nxtShield = unit.Shield - dmg;
                unit.Shield = nxtShield;
                if(nxtShield>=0f)
                {
                    dmg = 0;
                }
                else
                {
                    // The overflow is negated and cast through ushort, dropping any fraction.
                    dmg = (ushort)-nxtShield;
                }
            }

            unit.hp -= dmg;
            if (unit.hp<0f)
            {
                unit.hp = 0f;
            }
            unit.RefreshHpUI(false, false, false);

            // Check Important Ani
            bool importantAni = false;
            // Important animations suppress turning, push and the pain or down change; damage,
            // death and effects still apply.
            if (unit.IsImportantAni(unit.cat))
            {
                importantAni = true;
            }

            if(false == importantAni)
            {
                // Facing from the hit direction: acos(-z) gives 0 to 180 degrees, and the sign of
                // x picks the half. Direction (1,0,0) gives 90, and because x isn't negative, the
                // result is 270.
                float angle = UnityEngine.Mathf.Acos(-hit_to_dir.z) * Mathf.Rad2Deg;
                bool freezePain = (option & option_freeze) != 0;
                if(false==freezePain && false == ActionInfo.single.GetUnit(unit.info.ActionID).heavy)
                {
                    // Turning is allowed unless tuff is set without die.
                    if ((option & option_tuff) == 0 || ((option & option_die) != 0))
                    {
                        // The default push of 100, together with the world's no-damage chunk bit,
                        // skips turning.
                        if (hit_push != 100 || (World.hit_chunk & World.hit_chunk_no_dmg)==0)
                        {
                            unit.target_angle = ((hit_to_dir.x < 0) ? angle : 360 - angle);
                            // Turn speed follows world slow-down: a slow-down of 0.5 gives 0.1,
                            // and 1 or more gives 1.
                            unit.speed_angle = World.hit_real_slow < 1f ? World.hit_real_slow * (1f / 5f) : 1f;
                            unit._adjust_angle();
                        }
                    }
                }

                // Hit Push
                if ((option & option_do_not_push) == 0)
                {
                    // Adds the hit direction's x and z as a 2D vector, scaled by the decoded push.
                    var ipush = Watcher.ExtractPush(hit_push);
                    unit.push += new Vector2(hit_to_dir.x, hit_to_dir.z) * ipush;
                }
            }

            if ((option & option_die) != 0)
            {
                if ( unit==World.mainHero && unit.recvHitToDie<4 )
                {
                    World.single.strangeWinner = true;
                }

                unit.Die();
                unit.hp = 0f;
                unit.RefreshHpUI(false, false, false);
                // Only on raid grids, and only for enemy bosses.
                if(World.grid.for_raid &&  false == unit.friendly &&  unit.isBoss )
                {
                    unit.FinalizeEffectForLoser();
                }
            }
            else if ((option & option_do_not_change_ani) == 0)
            {
                // Reached only when die is off and none of def, tuff, dodge or freeze is set;
                // no-damage chunks skip it too.
                if (false == importantAni)
                {
                    if ((World.hit_chunk & World.hit_chunk_no_dmg) == 0)
                    {
                        float _jump = Watcher.ExtractPush(jump);
                        bool prevJump = (option & option_prev_jump) != 0;
                        // The down chunk bit, or a decoded jump of 1 or more, turns plain pain
                        // into a knock-down.
                        bool strongDown = ((World.hit_chunk & World.hit_chunk_down) != 0) || (_jump >= 1f);

                        // Units without a down animation only play pain, whatever the flags say.
                        if( false == unit.existDown)
                        {
                            // only Pain
                            _jump = 0f;
                            prevJump = false;
                            strongDown = false;
                        }
                        else if (prevJump && _jump == 0f )
                        {
                            // prev_jump with no jump value forces a knock-down with jump 1.
                            strongDown = true;
                            _jump = 1f;
                        }

                        if (strongDown)
                        {
                            unit.PlayAnimation(UnitBase.AniCat.Down);
                            // A positive jump launches the unit; otherwise the down animation just
                            // runs at the world slow-down speed.
                            if (_jump > 0f)
                            {
                                unit.JumpDown(_jump);
                            }
                            else
                            {
                                unit.SetAniSpd(World.hit_real_slow);
                            }
                        }
                        else
                        {
                            unit.PlayAnimation(UnitBase.AniCat.Pain);
                            unit.SetAniSpd(World.hit_real_slow);
                        }
                        // Both branches leave the unit in the Pain state.
                        unit.ChangeState(UnitBattle.State.Pain);
                    }
                }
            }

            // Immune buff message
            if( (option & option_immune_buff)!=0 && PagePlay.obj )
            {
                PagePlay.obj.AddWord(text_pos, STR.Get("UI0696"));
            }

            // Hit Body Color
            if ((World.hit_chunk & World.hit_chunk_body_col) != 0)
            {
                // The body-colour chunk bit wins. Otherwise, unless effects are suppressed, the
                // unit flashes, but only if it isn't already being coloured.
                unit.BodyColor(World.hit_real_col);
            }
            else if ( (World.hit_chunk & World.hit_chunk_no_eff) == 0 )
            {
                if ( false == unit.IsBodyColoring())
                {
                    unit.Twinkle(World.hit_real_col);
                }
            }

            // Hit Effects
            if ((option & option_def) != 0)
            {
                // A defended hit shows the defence effect instead of the normal hit effect. With
                // blocking, it goes to World.Blocking; otherwise the unit flashes and the camera
                // shakes.
                string eff = "hit_defence";
                EffectSys.EffManager.single.Add(eff, unit.transform, false);

                if ((option & option_blocking) != 0)
                {
                    World.single.Blocking(World.m_attacker, unit);
                }
                else
                {
                    unit.Twinkle(0.15f, 2);
                    World.cam.StartQuake( 0.4f );
                }
            }
            else if ( (World.hit_chunk & World.hit_chunk_no_eff) == 0 )
            {
                string strEff = string.Empty;
                // Values below 255 pick a numbered custom effect, so 7 gives hit_custom07. At 255,
                // the name is slash, inverse slash or blow, plus the world colour suffix.
                if (World.hit_data_eff < 255)
                {
                    strEff = "hit_custom" + World.hit_data_eff.ToString("00");
                }
                else
                {
                    if ((World.hit_chunk & World.hit_chunk_slash) != 0)
                    {
                        strEff = (World.hit_chunk & World.hit_chunk_inv) != 0 ? "hit_slashinv" : "hit_slash";
                    }
                    else
                    {
                        strEff = "hit_blow";
                    }
                    strEff += World.hit_real_str_col;
                }

                EffectSys.Effect effdata = EffectSys.EffManager.single.Add(strEff, text_pos);
                if (effdata)
                {
                    // Aims the effect at a point one unit from text_pos toward the attacker's
                    // core, so it faces the attacker.
                    var dir = World.m_attacker.core.position - text_pos;
                    dir.Normalize();
                    effdata.transStarter.LookAt(text_pos + dir);
                }
            }


            // Consume
            if ((World.hit_chunk & World.hit_chunk_consume_one) != 0)
            {
                // With consume_one, the consumption happens at once near text_pos; otherwise it is
                // queued in listRemoveEff.
                World.single.ConsumeNearst(World.m_attacker.transform, World.hit_real_consume_uid, text_pos);
            }
            else
            {
                World.single.listRemoveEff.Add(new World.ConsumeUID(World.m_attacker.transform, World.hit_real_consume_uid));
            }

            // Queue Damage Number
            if ((World.hit_chunk & World.hit_chunk_no_dmg) == 0)
            {
                // Shows dmg as left after the shield, negated, so a fully absorbed hit shows 0.
                PagePlay.obj.AddDamage(text_pos, -UnityEngine.Mathf.RoundToInt(dmg), unit.friendly, (option & option_cri) != 0, (option & option_dodge) != 0, (option & option_immune) != 0, (option & option_pierce) != 0, false );
            }

            // Success Buff
            if( (option & option_success_buff)!=0)
            {
                // The skill config is looked up by idSkill; skill_lv and grade default to 1.
                World.Hit_2_Buff(idBuff, World.m_attacker, unit, ConfigMgr.getInstance().getByEntry<UnitSkill_config>(idSkill), skill_lv, grade);
            }
        }

        /// <summary>
        /// Resets each field to its declared default and refills the arrays in place instead of
        /// allocating new ones.
        /// </summary>
        public void ClearData()
        {
            grade = 1;
            skill_lv = 1;
            idSkill = -1;
            idBuff = -1;
            change_hp = 0;

            hit_push = 100;

            for (int ii = 0; ii < unit_pos.Length; ++ii)
            {
                unit_pos[ii] = 0;
            }	
            unitIndex = -1;
            uidNetChar = string.Empty;
            option = 0;
            jump = 0;
            hp_rate = 0;
            dmg = 0;
            energy = 0;


            for (int ii = 0; ii < hit_dir.Length; ++ii)
            {
                hit_dir[ii] = 100;
            }

            for (int ii = 0; ii < hit_pos.Length; ++ii)
            {
                hit_pos[ii] = 0;
            }
        }

    }
}
