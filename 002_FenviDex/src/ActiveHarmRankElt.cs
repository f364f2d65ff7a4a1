using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the evil boss damage ranking: the heroes of one record (a portrait each, extra
/// portraits hidden), their total damage and the fight time in seconds.
/// </summary>
public class ActiveHarmRankElt : MonoBehaviour
{
    private DynamicSlot[] slots;
    private Text txtDamage;
    private Text txtTime;

    void Awake()
    {
        txtDamage = Any.CHILD<Text>(transform, "txt_damage");
        txtTime = Any.CHILD<Text>(transform, "txt_time");
        slots = GetComponentsInChildren<DynamicSlot>(true);
    }

    public void SetHarmRankEltInfo(List<DunEvilDamage> listDamage)
    {
        long total = 0;
        short time = 0;
        for (int i = 0; i < slots.Length; ++i)
        {
            bool has = i < listDamage.Count;
            slots[i].gameObject.SetActive(has);
            if (has)
            {
                slots[i].SetUnitID(listDamage[i].unitID, 0, 0);
            }
        }
        foreach (DunEvilDamage dmg in listDamage)
        {
            total += dmg.damageHp;
            if (dmg.time > time) time = dmg.time;
        }
        if (txtDamage != null) txtDamage.text = total.ToString();
        if (txtTime != null) txtTime.text = time.ToString();
    }
}
