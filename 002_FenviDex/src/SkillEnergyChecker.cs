/*
 * Gates attack buttons on skill energy. Set stores an energy cost and whether the sheep state is
 * ignored, and Check compares that cost with the main unit's energy. OnPressAtk forwards a press
 * to PagePlayAtk only when the check passes, except for buttons 6 and 7, which need a live,
 * non-summoned tag target instead.
 */
using System.Collections.Generic;
using UnityEngine;
using FastBuf;

public class SkillEnergyChecker : MonoBehaviour {

    float useSkillEnergy;
    bool ignoreSheep = false;

    Dictionary<string, float> messageTimer = new Dictionary<string, float>(); 

    /// <summary>
    /// Reads the main unit from WorldView while JDRPagePlay exists, and from World.mainHero
    /// otherwise; no unit means false. Passing checkAll false skips the sheep test. A cost of 30
    /// with energy 30 passes.
    /// </summary>
    public bool Check(bool checkAll = true) {

        if (null != JDRPagePlay.obj) {
            if (null == XSingleton<WorldView>.Singleton || XSingleton<WorldView>.Singleton.mainUnitView == null) {
                return false;
            } else {
                if (checkAll && !ignoreSheep && XSingleton<WorldView>.Singleton.mainUnitView.Sheep) {
                    return false;
                } else {
                    return useSkillEnergy <= XSingleton<WorldView>.Singleton.mainUnitView.Energy;
                }
            }
        } else {
            if (World.mainHero == null) {
                return false;
            } else {
                if (checkAll && !ignoreSheep && World.mainHero.sheep) {
                    return false;
                } else {
                    return useSkillEnergy <= World.mainHero.CurSkillEnergy;
                }
            }
        }
    }

    public void OnPressAtk(int btn) {
        if (World.mainHero && !World.mainHero.CheckInputFromUI(btn))
            return;

        // The message appears only when energy itself is short, so a press that fails only on the
        // sheep state does nothing.
        if (!Check(true) && btn != 6 && btn != 7) {
            if (!Check(false)) {
                NotEnoughSkillEnergy(btn);
            }
            return;
        }
        
        if (PagePlayAtk.obj) {
            if (btn == 6 || btn == 7) {
                World.mainHero.tag_to_first = btn == 6;
                UnitBattle target = World.single.GetUnitTagIn(World.mainHero);
                if (target == null || target.summoned || target.hp <= 0)
                    return;
            }
            
            PagePlayAtk.obj.OnPressAtk(btn);
        }
    }

    public void OnReleaseAtk(int btn) {
        if (PagePlayAtk.obj) {
            PagePlayAtk.obj.OnReleaseAtk(btn);
        }
    }

    public void Set(float use, bool ignoreSheep = false) {
        this.useSkillEnergy = use;
        this.ignoreSheep = ignoreSheep;
    }

    /** 연속으로 퍼지시도하는 것을 막자 **/
    void NotEnoughSkillEnergy(int btn) {

        // The key is fixed, so all buttons share one timer: after a message at 10.0s of unscaled
        // time, presses stay silent until 11.0s.
        string key = btn.ToString();
        key = "sameKey";

        if (messageTimer.ContainsKey(key) == false) {
            messageTimer.Add(key, Time.unscaledTime);
        } else {
            if (messageTimer[key] + 1f > Time.unscaledTime) {
                return;
            } else {
                messageTimer[key] = Time.unscaledTime;
            }
        }

        PageMgr.AddSystemMessage("UI0404");
    }

}
