/*
 * Loads particle effects onto one weapon model and controls their visibility and particle scale.
 * Init finds four effect mounts by name: a first left/right pair and a second left/right pair.
 * ChangeWeaponEffect destroys the current effects and then reads the weapon's config entry. For
 * each side it parses the effect list, takes the entry at the given grade and attaches that effect
 * under the matching mount with a ParticleSize component. The second pair loads only when
 * EffectSecondIsOn is 1. UnitWeaponChanger adds one instance per model and calls Init before
 * ChangeWeaponEffect.
 */
using FastBuf;
using System;
using System.Collections.Generic;
using UnityEngine;


public class UnitWeaponEffectChanger : MonoBehaviour
{
    /// <summary>
    /// One effect instance per mount; the _2 fields belong to the second effect pair.
    /// </summary>
    private GameObject weaponEffect_L;
    private GameObject weaponEffect_R;
    private GameObject weaponEffect_2_L;
    private GameObject weaponEffect_2_R;
    /// <summary>
    /// Set by Init; a null mount makes its side skip both loading and showing.
    /// </summary>
    private Transform weapon_EffectTagPoint_L;
    private Transform weapon_EffectTagPoint_R;

    private Transform weapon_EffectTagPoint_2_L;
    private Transform weapon_EffectTagPoint_2_R;

    /// <summary>
    /// Config id and grade of the loaded effects; both are -1 after ClearWeapon.
    /// </summary>
    private int weaponID = -1;
    private int EffectGrade = -1;
    public void ShowWeaponEff(bool bShow)
    {
        // Toggles the mounts rather than the effects. An effect attached later under a hidden
        // mount therefore stays hidden until the mount is shown again.
        if (weapon_EffectTagPoint_L != null)
        {
            weapon_EffectTagPoint_L.gameObject.SetActive(bShow);
        }
        if (weapon_EffectTagPoint_R != null)
        {
            weapon_EffectTagPoint_R.gameObject.SetActive(bShow);
        }
        if (weapon_EffectTagPoint_2_L != null)
        {
            weapon_EffectTagPoint_2_L.gameObject.SetActive(bShow);
        }
        if (weapon_EffectTagPoint_2_R != null)
        {
            weapon_EffectTagPoint_2_R.gameObject.SetActive(bShow);
        }
    }

    public void Init()
    {
        weapon_EffectTagPoint_L = Any.FindDeep(gameObject.transform, "t_left_wuqi_effect");
        weapon_EffectTagPoint_R = Any.FindDeep(gameObject.transform, "t_right_wuqi_effect");
        weapon_EffectTagPoint_2_L = Any.FindDeep(gameObject.transform, "t_left_wuqi_effect_2");
        weapon_EffectTagPoint_2_R = Any.FindDeep(gameObject.transform, "t_right_wuqi_effect_2");
    }

    /// <summary>
    /// Scales both right-side effects; an effect without a ParticleSize component is left as it is.
    /// </summary>
    public void SetWeaponEffectParticleSizeRight(float scale)
    {
        if (weaponEffect_R != null)
        {
            ParticleSize particleSize = weaponEffect_R.GetComponent<ParticleSize>();
            if (particleSize != null)
            {
                particleSize.ScaleParticleSystem(scale);
            }
        }
        if (weaponEffect_2_R != null)
        {
            ParticleSize particleSize = weaponEffect_2_R.GetComponent<ParticleSize>();
            if (particleSize != null)
            {
                particleSize.ScaleParticleSystem(scale);
            }
        }
    }
    /// <summary>
    /// Left-side counterpart of SetWeaponEffectParticleSizeRight, covering the first and second
    /// left effects.
    /// </summary>
    public void SetWeaponEffectParticleSizeLeft(float scale)
    {
        if (weaponEffect_L != null)
        {
            ParticleSize particleSize = weaponEffect_L.GetComponent<ParticleSize>();
            if (particleSize != null)
            {
                particleSize.ScaleParticleSystem(scale);
            }
        }
        if (weaponEffect_2_L != null)
        {
            ParticleSize particleSize = weaponEffect_2_L.GetComponent<ParticleSize>();
            if (particleSize != null)
            {
                particleSize.ScaleParticleSystem(scale);
            }
        }
    }

    public void ChangeWeaponEffect(int newWeaponID, int weaponEffectGrade)
    {
        // Clearing first keeps the old effects from staying attached beside the new ones.
        ClearWeapon();
        CreateWeaponEffect(newWeaponID, weaponEffectGrade);
    }

    private void CreateWeaponEffect(int newWeaponID, int weaponEffectGrade)
    {
        // These are stored before the config lookup, so they hold the requested values even when
        // no effect gets created.
        weaponID = newWeaponID;
        EffectGrade = weaponEffectGrade;

        // A missing config entry leaves all four slots without effects.
        PerEquip_config weaponDataByConfig = ConfigMgr.getInstance().getByEntry<PerEquip_config>(newWeaponID);
        if (null != weaponDataByConfig)
        {
            if (!string.IsNullOrEmpty(weaponDataByConfig.Effect_Left) && weapon_EffectTagPoint_L != null)
            {
                List<string> weaponEffectList = StrParser.ParseDecStringListEx(weaponDataByConfig.Effect_Left,'|');
                // The list is indexed by grade. With 3 entries, grades 0 to 2 pick one and grade 3
                // or above skips this side, because Count must exceed the grade. A negative grade
                // passes this check, and indexing with it throws ArgumentOutOfRangeException.
                if(null != weaponEffectList &&  weaponEffectList.Count > weaponEffectGrade)
                {
                    string effRes = weaponEffectList[weaponEffectGrade];
                    // "empty" marks a grade that has no effect on this side.
                    if (!string.IsNullOrEmpty(effRes) && !effRes.Equals("empty"))
                    {
                        // The result is used with no null check, so GetWeaponEffect must return an
                        // object for any listed resource.
                        weaponEffect_L = UnitContainer.single.GetWeaponEffect(effRes);
                        weaponEffect_L.gameObject.transform.parent = weapon_EffectTagPoint_L;
                        weaponEffect_L.gameObject.transform.localPosition = Vector3.zero;
                        weaponEffect_L.gameObject.transform.localRotation = Quaternion.identity;
                        weaponEffect_L.gameObject.transform.localScale = Vector3.one;
                        // ParticleSize is added and initialised only when the instance lacks one,
                        // so an instance that already has it keeps its own setup.
                        if (weaponEffect_L.GetComponent<ParticleSize>() == null)
                        {
                            ParticleSize particleSize = weaponEffect_L.AddComponent<ParticleSize>();
                            particleSize.InitParticleSystem();
                        }
                    }
                }
            }
            // Same steps as the left side, using Effect_Right and the right mount.
            if (!string.IsNullOrEmpty(weaponDataByConfig.Effect_Right) && weapon_EffectTagPoint_R != null)
            {
                List<string> weaponEffectList = StrParser.ParseDecStringListEx(weaponDataByConfig.Effect_Right, '|');
                if (null != weaponEffectList && weaponEffectList.Count > weaponEffectGrade)
                {
                    string effRes = weaponEffectList[weaponEffectGrade];
                    if (!string.IsNullOrEmpty(effRes) && !effRes.Equals("empty"))
                    {
                        weaponEffect_R = UnitContainer.single.GetWeaponEffect(effRes);
                        weaponEffect_R.gameObject.transform.parent = weapon_EffectTagPoint_R;
                        weaponEffect_R.gameObject.transform.localPosition = Vector3.zero;
                        weaponEffect_R.gameObject.transform.localRotation = Quaternion.identity;
                        weaponEffect_R.gameObject.transform.localScale = Vector3.one;
                        if (weaponEffect_R.GetComponent<ParticleSize>() == null)
                        {
                            ParticleSize particleSize = weaponEffect_R.AddComponent<ParticleSize>();
                            particleSize.InitParticleSystem();
                        }
                    }
                }
            }
            // Any value other than 1 leaves the second pair unloaded, even when its config strings
            // are set.
            if (weaponDataByConfig.EffectSecondIsOn == 1)
            {
                // The second pair follows the same grade-indexed list rules as the first pair.
                if (!string.IsNullOrEmpty(weaponDataByConfig.EffectSecond_Left) && weapon_EffectTagPoint_2_L != null)
                {
                    List<string> weaponEffectList = StrParser.ParseDecStringListEx(weaponDataByConfig.EffectSecond_Left, '|');
                    if (null != weaponEffectList && weaponEffectList.Count > weaponEffectGrade)
                    {
                        string effRes = weaponEffectList[weaponEffectGrade];
                        if (!string.IsNullOrEmpty(effRes) && !effRes.Equals("empty"))
                        {
                            weaponEffect_2_L = UnitContainer.single.GetWeaponEffect(effRes);
                            weaponEffect_2_L.gameObject.transform.parent = weapon_EffectTagPoint_2_L;
                            weaponEffect_2_L.gameObject.transform.localPosition = Vector3.zero;
                            weaponEffect_2_L.gameObject.transform.localRotation = Quaternion.identity;
                            weaponEffect_2_L.gameObject.transform.localScale = Vector3.one;
                            if (weaponEffect_2_L.GetComponent<ParticleSize>() == null)
                            {
                                ParticleSize particleSize = weaponEffect_2_L.AddComponent<ParticleSize>();
                                particleSize.InitParticleSystem();
                            }
                        }
                    }
                }
                if (!string.IsNullOrEmpty(weaponDataByConfig.EffectSecond_Right) && weapon_EffectTagPoint_2_R != null)
                {
                    List<string> weaponEffectList = StrParser.ParseDecStringListEx(weaponDataByConfig.EffectSecond_Right, '|');
                    if (null != weaponEffectList && weaponEffectList.Count > weaponEffectGrade)
                    {
                        string effRes = weaponEffectList[weaponEffectGrade];
                        if (!string.IsNullOrEmpty(effRes) && !effRes.Equals("empty"))
                        {
                            weaponEffect_2_R = UnitContainer.single.GetWeaponEffect(effRes);
                            weaponEffect_2_R.gameObject.transform.parent = weapon_EffectTagPoint_2_R;
                            weaponEffect_2_R.gameObject.transform.localPosition = Vector3.zero;
                            weaponEffect_2_R.gameObject.transform.localRotation = Quaternion.identity;
                            weaponEffect_2_R.gameObject.transform.localScale = Vector3.one;
                            if (weaponEffect_2_R.GetComponent<ParticleSize>() == null)
                            {
                                ParticleSize particleSize = weaponEffect_2_R.AddComponent<ParticleSize>();
                                particleSize.InitParticleSystem();
                            }
                        }
                    }
                }
            }
        }
    }

    void ClearWeapon()
    {
        // Destroys each loaded effect but does not reset the fields; CreateWeaponEffect overwrites
        // only the slots it fills.
        weaponID = -1;
        EffectGrade = -1;
        if (weaponEffect_L != null)
        {
            GameObject.Destroy(weaponEffect_L);
        }
        if (weaponEffect_R != null)
        {
            GameObject.Destroy(weaponEffect_R);
        }
        if (weaponEffect_2_L != null)
        {
            GameObject.Destroy(weaponEffect_2_L);
        }
        if (weaponEffect_2_R != null)
        {
            GameObject.Destroy(weaponEffect_2_R);
        }
    }
}
