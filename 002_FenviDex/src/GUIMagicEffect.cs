using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Row of buff icons for one battle unit (hero frame, enemy frame, boss frame). Refresh rebuilds
/// the row from the world's icon buffs of the owner: one MagicEffectElt per buff, laid out from
/// the left.
/// </summary>
public class GUIMagicEffect : MonoBehaviour
{
    [HideInInspector]
    public UnitBattle owner = null;

    public float iconSize = 40f;
    public float spacing = 44f;

    private List<MagicEffectElt> elts = new List<MagicEffectElt>();

    public void Refresh()
    {
        foreach (MagicEffectElt elt in elts)
        {
            if (elt != null)
            {
                Destroy(elt.gameObject);
            }
        }
        elts.Clear();

        if (owner == null || World.single == null)
        {
            return;
        }

        List<Buff> buffs = World.single.TryGetUnitBuffForIcon(owner);
        for (int i = 0; i < buffs.Count; ++i)
        {
            Buff buff = buffs[i];
            MagicEffectElt elt = CreateElt(i);
            elt.SetEff(buff.uid, buff.curStack, buff.info, buff.lv, buff.timeLength, owner);
            // The countdown runs from the moment the buff started, not from this refresh.
            elt.RefreshData(buff.timeToStart, buff.curStack);
        }
    }

    private MagicEffectElt CreateElt(int idx)
    {
        GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("MagicEffectElt"));
        obj.name = "Buff_" + idx.ToString();
        RectTransform tr = obj.transform as RectTransform;
        tr.SetParent(transform);
        UtilSys.JUtil.InitTransform(tr);
        tr.sizeDelta = new Vector2(iconSize, iconSize);
        tr.localPosition = new Vector3(spacing * idx, 0.0f, 0.0f);

        MagicEffectElt elt = obj.GetComponent<MagicEffectElt>();
        elts.Add(elt);
        return elt;
    }
}
