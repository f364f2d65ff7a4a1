/*
 * Draws one star icon whose sprite follows an EquipStarStatus, attaches a localized tooltip, and
 * plays an upgrade effect with sound on success.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipStar : MonoBehaviour {
    public enum EquipStarStatus {
        Normal,
        Light,
        Disable,

    }
    public Sprite NormalImg;
    public Sprite DisableImg;
    public Sprite LightImg;
    public Image Icon;

    GUIEffect gui_eff;
    public void SetData(string name, string desc)
    {
        TooltipCreator.Add(STR.Get(name), desc, this.transform);
    }

    public void PlaySucEff()
    {

        // The GUIEffect is added once and reused; its fields are set while it is disabled and then
        // it is enabled again.
        if (gui_eff == null)
        {
            gui_eff = this.gameObject.AddComponent<GUIEffect>();
        }
        gui_eff.enabled = false;
        gui_eff.eff = "UpgradeIcon";
        gui_eff.sound = "Reward";
        gui_eff.volume = 1.0f;
        gui_eff.enabled = true;
    }

    /// <summary>
    /// Sprites are loaded by name through the texture container, not taken from the sprite fields;
    /// Normal and Disable use the same sprite name.
    /// </summary>
    public void SetStatus(EquipStarStatus status) {
        switch (status) {
            case EquipStarStatus.Normal:
                ContainerSys.TexContainer.single.SetSprite("Dynamic_Star_Disable", Icon);
                break;
            case EquipStarStatus.Light:
				ContainerSys.TexContainer.single.SetSprite("Dynamic_Star_Light", Icon);
                break;
            case EquipStarStatus.Disable:
				ContainerSys.TexContainer.single.SetSprite("Dynamic_Star_Disable", Icon);
                break;
        }
    }
}
