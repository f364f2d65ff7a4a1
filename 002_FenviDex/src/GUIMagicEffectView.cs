using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of buff icons beside a portrait in the battle page. Its child Images are the icon slots,
/// filled in order with the icons of owner's buffs that show one; slots left over are hidden.
/// JDRPagePlay sets owner and calls Refresh whenever that unit's buffs change.
/// </summary>
public class GUIMagicEffectView : MonoBehaviour
{
    public JDRUnitView owner;

    public void Refresh()
    {
        List<JDRBuffView> buffs = owner != null ? owner.TryGetUnitBuffForIcon() : new List<JDRBuffView>();
        int slot = 0;
        foreach (Transform child in transform)
        {
            Image img = child.GetComponent<Image>();
            if (img == null)
                continue;
            // Buffs whose config was not found have no icon to show.
            while (slot < buffs.Count && buffs[slot].info == null)
                slot++;
            if (slot < buffs.Count)
            {
                ContainerSys.TexContainer.single.SetSprite(buffs[slot].info.Icon, img);
                child.gameObject.SetActive(true);
                slot++;
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
