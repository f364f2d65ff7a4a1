using UnityEngine;
using UnityEngine.UI;
using FastBuf;

/// <summary>
/// One recipe row of the gem forge list (GemMake_config): icon, frame, name and the crystal cost.
/// Clicking it highlights the row and tells the open forge page (PageGem or PageEquipForge) which
/// recipe is selected; the page switches the previous row off.
/// </summary>
public class GemForgeElt : MonoBehaviour
{
    private int gemForgeID = -1;

    private Image imgIcon;
    private Image imgFrame;
    private Text txtName;
    private Text txtCost;
    private GameObject objSelected;

    void Awake()
    {
        imgIcon = Any.CHILD<Image>(transform, "img_icon");
        imgFrame = Any.CHILD<Image>(transform, "img_frame");
        txtName = Any.CHILD<Text>(transform, "txt_name");
        txtCost = Any.CHILD<Text>(transform, "txt_cost");
        Transform sel = Any.CHILD(transform, "img_selected");
        objSelected = sel != null ? sel.gameObject : null;
        Button btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(OnClick);
        }
    }

    public void SetGemForgeInfo(int id)
    {
        gemForgeID = id;
        GemMake_config cfg = ConfigMgr.getInstance().getByEntry<GemMake_config>(id);
        if (cfg == null)
        {
            return;
        }
        if (imgIcon != null) ContainerSys.TexContainer.single.SetSprite(cfg.Icon, imgIcon);
        if (imgFrame != null) ContainerSys.TexContainer.single.SetSprite(cfg.Frame, imgFrame);
        if (txtName != null) txtName.text = STR.Get(cfg.GemName);
        if (txtCost != null) txtCost.text = cfg.ExpendCount.ToString();
    }

    public void OnSelected(bool selected)
    {
        if (objSelected != null) objSelected.SetActive(selected);
    }

    void OnClick()
    {
        OnSelected(true);
        if (PageGem.obj != null)
        {
            PageGem.obj.GemForgeSelected(gemForgeID);
        }
        else if (PageEquipForge.Obj != null)
        {
            PageEquipForge.Obj.GemForgeSelected(gemForgeID);
        }
    }
}
