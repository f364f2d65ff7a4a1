/*
 * Bag slot in the forging screen that shows one gem and toggles its own selection. FillData stores
 * the item, resolves its Gem_config from ConfigId and draws the icon, evolution frame and level. A
 * click flips isSelected, updates the selected marker and passes the item and this slot to
 * PopupExclusiveWeaponMain.Obj.RefreshSelectedEquipForgeForReSolve.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmithyForgeBagFillSlot : MonoBehaviour
{
    /// <summary>
    /// FillData does not reset this flag and shows the marker from it. A slot refilled with another
    /// item therefore keeps its current selection.
    /// </summary>
    [HideInInspector]
    public bool isSelected = false;
    [HideInInspector]
    public UnitEquipItem equipData;   //item绑定的数据 

    [HideInInspector]
    public int equipCfgId = -1; //配置id 


    private Image img_frame;
    private Image img_icon;
    private Image img_lv_bg;
    private Image img_frame_over;
    private Image img_selected;
    private Text txt_lv;
    private Text txt_amount;
    private Button slotBtn;

    public void Awake()
    {
        img_frame = transform.Find("Frame").GetComponent<Image>();
        img_icon = transform.Find("Icon").GetComponent<Image>();
        img_lv_bg = transform.Find("LvBg").GetComponent<Image>();
        img_selected = transform.Find("Selected").GetComponent<Image>();
        img_frame_over = transform.Find("FrameOver").GetComponent<Image>();
        txt_lv = transform.Find("Lv").GetComponent<Text>();
        txt_amount = transform.Find("Amount").GetComponent<Text>();

        slotBtn = transform.GetComponent<Button>();
        slotBtn.onClick.AddListener(() =>
        {
            this.OnClickSolt();
        });
    }

    /*! 
        @brief填充物品数据函数
        @param UnitEquipItem ueItem
            填充的物品
        */
    public void FillData(UnitEquipItem ueItem)
    {
        equipData = ueItem;
        equipCfgId = equipData.ConfigId;

        // Negative config ids stop here. equipData already points to the new item, but the icon,
        // frame and level from the previous fill stay on screen.
        if (equipCfgId < 0)
        {
            return;
        }

        FastBuf.Gem_config temp = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(equipCfgId);
        if (temp != null)
        {
            ContainerSys.TexContainer.single.SetSprite(temp.Icon, img_icon);
            // The frame sprite index is GemEvo minus one: GemEvo 1 selects index 0, GemEvo 3
            // selects index 2.
            img_frame.GetComponent<UUISpriteSelector>().SetIndex(temp.GemEvo - 1);
            txt_lv.text = temp.GemLv.ToString();
            img_selected.gameObject.SetActive(isSelected);  
        }
    }


    /// <summary>
    /// 背包锻造界面  选中和取消选中
    /// </summary>
    public void OnClickSolt()
    {
        // The flag is flipped before the callback, so the popup receives the new state. Each click
        // also resets the marker colour to white, undoing any earlier SetSelectImagColor.
        isSelected = !isSelected;
        
        SetSelectImagColor(Color.white);
        img_selected.gameObject.SetActive(isSelected);
        PopupExclusiveWeaponMain.Obj.RefreshSelectedEquipForgeForReSolve(equipData, this);
    }

    /// <summary>
    /// Lets other code recolour the selected marker; the next click on this slot sets it back to
    /// white.
    /// </summary>
    public void SetSelectImagColor(Color color)
    {
        img_selected.color = color;
    }
}
