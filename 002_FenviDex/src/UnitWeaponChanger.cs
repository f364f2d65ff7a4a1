/*
 * Attaches left and right weapon models under two mount transforms on the unit and passes show,
 * hide and particle scaling on to the effect component it adds to each model. Init must run first
 * to find the mounts by name; without them CreateWeapon skips both sides. ChangeWeapon destroys
 * the current models and then builds new ones from the config entry's Model_Left and Model_Right.
 * Each new model gets its own UnitWeaponEffectChanger, which loads that weapon's effects for the
 * given grade.
 */
using FastBuf;
using UnityEngine;


public class UnitWeaponChanger : MonoBehaviour
{
    private GameObject weapon_L;
    private GameObject weapon_R;
    private Transform weapon_TagPoint_L;
    private Transform weapon_TagPoint_R;
    /// <summary>
    /// -1 means no weapon is attached.
    /// </summary>
    private int weaponID = -1;
    public void ShowWeapon(bool bShow)
    {
        // Toggles the mount transforms rather than the models, so each model and the effects under
        // it hide together.
        if (weapon_TagPoint_L != null)
        {
            weapon_TagPoint_L.gameObject.SetActive(bShow);
        }
        if (weapon_TagPoint_R != null)
        {
            weapon_TagPoint_R.gameObject.SetActive(bShow);
        }
    }
    /// <summary>
    /// A side is called only if its model exists and carries the effect component that CreateWeapon
    /// adds.
    /// </summary>
    public void ShowWeaponEff(bool bShow)
    {
        if (weapon_L != null && weapon_L.GetComponent<UnitWeaponEffectChanger>() != null)
        {
            weapon_L.GetComponent<UnitWeaponEffectChanger>().ShowWeaponEff(bShow);
        }
        if (weapon_R != null && weapon_R.GetComponent<UnitWeaponEffectChanger>() != null)
        {
            weapon_R.GetComponent<UnitWeaponEffectChanger>().ShowWeaponEff(bShow);
        }
    }

    public void Init()
    {
        weapon_TagPoint_L = Any.FindDeep(gameObject.transform, "t_left_wuqi");
        weapon_TagPoint_R = Any.FindDeep(gameObject.transform, "t_right_wuqi");

    }

    /// <summary>
    /// Clearing first destroys the old models, so the new ones do not pile up under the same
    /// mounts.
    /// </summary>
    public void ChangeWeapon(int newWeaponID, int weaponEffectGrade)
    {
        ClearWeapon();
        CreateWeapon(newWeaponID, weaponEffectGrade);
    }

    private  void CreateWeapon(int newWeaponID, int weaponEffectGrade)
    {
        weaponID = newWeaponID;

        // An unknown id leaves both sides empty, because ClearWeapon has already run and nothing
        // new is created.
        PerEquip_config weaponDataByConfig = ConfigMgr.getInstance().getByEntry<PerEquip_config>(newWeaponID);
        if (null != weaponDataByConfig)
        {
            if (!string.IsNullOrEmpty(weaponDataByConfig.Model_Left) && weapon_TagPoint_L != null)
            {
                string weaponModelRes = weaponDataByConfig.Model_Left;
                if (!string.IsNullOrEmpty(weaponModelRes))
                {
                    // GetWeapon may return null, and then this side stays without a model.
                    weapon_L = UnitContainer.single.GetWeapon(weaponModelRes);
                    if (weapon_L != null)
                    {
                        // Resetting the local transform snaps the model to the mount's origin,
                        // rotation and unit scale.
                        weapon_L.gameObject.transform.parent = weapon_TagPoint_L;
                        weapon_L.gameObject.transform.localPosition = Vector3.zero;
                        weapon_L.gameObject.transform.localRotation = Quaternion.identity;
                        weapon_L.gameObject.transform.localScale = Vector3.one;
                        // Each new model gets a fresh effect component. Init must run before
                        // ChangeWeaponEffect so that it finds the effect mounts inside this model.
                        UnitWeaponEffectChanger weaponChanger = weapon_L.AddComponent<UnitWeaponEffectChanger>();
                        weaponChanger.Init();
                        weaponChanger.ChangeWeaponEffect(newWeaponID, weaponEffectGrade);
                    }
                }
            }
            if (!string.IsNullOrEmpty(weaponDataByConfig.Model_Right) && weapon_TagPoint_R != null)
            {
                string weaponModelRes = weaponDataByConfig.Model_Right;
                if (!string.IsNullOrEmpty(weaponModelRes))
                {
                    weapon_R = UnitContainer.single.GetWeapon(weaponModelRes);
                    if (weapon_R != null)
                    {
                        weapon_R.gameObject.transform.parent = weapon_TagPoint_R;
                        weapon_R.gameObject.transform.localPosition = Vector3.zero;
                        weapon_R.gameObject.transform.localRotation = Quaternion.identity;
                        weapon_R.gameObject.transform.localScale = Vector3.one;
                        UnitWeaponEffectChanger weaponChanger = weapon_R.AddComponent<UnitWeaponEffectChanger>();
                        weaponChanger.Init();
                        weaponChanger.ChangeWeaponEffect(newWeaponID, weaponEffectGrade);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the left model's component is used, and it scales only its own left-side effects.
    /// </summary>
    public void SetWeaponEffectParticleSizeLeft(float scale)
    {
        if(weapon_L != null)
        {
            UnitWeaponEffectChanger weaponChanger = weapon_L.GetComponent<UnitWeaponEffectChanger>();
            if(weaponChanger != null)
            {
                weaponChanger.SetWeaponEffectParticleSizeLeft(scale);
            }
        }
    }

    public void SetWeaponEffectParticleSizeRight(float scale)
    {
        if (weapon_R != null)
        {
            UnitWeaponEffectChanger weaponChanger = weapon_R.GetComponent<UnitWeaponEffectChanger>();
            if (weaponChanger != null)
            {
                weaponChanger.SetWeaponEffectParticleSizeRight(scale);
            }
        }
    }

    void ClearWeapon()
    {
        weaponID = -1;
        if (weapon_L != null)
        {
            // Unity defers Destroy to the end of the frame, and the fields are not nulled here.
            GameObject.Destroy(weapon_L);
        }
        if(weapon_R != null)
        {
            GameObject.Destroy(weapon_R);
        }
    }
}
