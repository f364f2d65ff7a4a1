/*
 * Shows one gem slot of a tattoo: whether it is locked, the gem set into it and whether it is
 * selected. SetGemRabbetInfo reads the slot's config entry for the given ID, which supplies the
 * tattoo type, slot position and required gem type. It then calls InitWidget, which writes the
 * unlock-level label, clears the selection and calls ImplantGem(null). ImplantGem works out the
 * lock again from the player's equipment and shows the gem icon only when the gem fits. Awake must
 * run first, because it finds the child widgets by name and wires the gem button that asks PageGem
 * to open the gem's info page.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;

///---宝石纹路组件，显示宝石纹路信息，镶嵌宝石信息
public class GemRabbetElt : MonoBehaviour {
    DynamicSlot slotGem = null;
    GameObject objLock = null;
    GameObject objSelect = null;
    Button btnElt = null;
    Text textRabbetName = null;

    LJGemstoneInfo gemInfo = null;
    int tattooType = -1;
    int rabbetType = -1;
    int gemImplantType = -1;
    int tattooID = -1;
    bool isLock = true;

    public bool IsRabbetLock { get{ return isLock; }}
    public int GemRabbetID { get { return tattooID; } }
    public LJGemstoneInfo ImplantedGem { get { return gemInfo; } }
    public int TatooType { get { return tattooType; } }
    public int RabbetType { get { return rabbetType; } }
    public int GemImplantType { get { return gemImplantType; } }

    //根据纹路ID获取纹身类型，纹路类型，镶嵌宝石类型
    public void SetGemRabbetInfo(int tattooID)
    {
        // If the ID has no config entry, all four fields keep their earlier values, and InitWidget
        // still runs with the old tattooID.
        FastBuf.MagicLinesStone_config rabbetConfig =  ConfigMgr.getInstance().getByEntry<FastBuf.MagicLinesStone_config>(tattooID);
        if (rabbetConfig != null)
        {
            this.tattooID = tattooID;

            this.tattooType = rabbetConfig.TattooingType;
            this.rabbetType = rabbetConfig.GemPlace;
            this.gemImplantType = rabbetConfig.GemType;
        }

        InitWidget(null);
    }

    //镶嵌宝石
    public void ImplantGem(LJGemstoneInfo gemInfo)
    {
        // The lock is worked out again on every call, so a slot opens as soon as the matching
        // equipment reaches the level in the config.
        isLock = IsLockRabbet(tattooType);

        objLock.SetActive(isLock);

        // The gem is stored even when the slot is locked or the type does not match. It only stays
        // hidden, and the click handler can still open its info page.
        this.gemInfo = gemInfo;

        bool gemObjActive = false;

        if (!isLock && gemInfo != null) 
        {
            var cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(gemInfo.ConfigId);
            if (cfg != null)
            {
                // The gem is drawn only when its config GemType equals the type this slot needs.
                // Otherwise the slot object is hidden.
                if(gemImplantType == cfg.GemType)
                {
                    gemObjActive = true;
                    slotGem.SetNewCommonID(JDict.ERandomBoxRewardType.eGemstone, (short)gemInfo.ConfigId, 1);
                }
            }
        }

        slotGem.gameObject.SetActive(gemObjActive);
        // The name label holds the unlock level, so it is shown only while the slot is locked.
        textRabbetName.gameObject.SetActive(isLock);
    }

    public void RemoveGem()
    {
        // Calling ImplantGem(null) clears the stored gem, hides the icon and refreshes the lock
        // state. If no gem is set, nothing happens.
        if (gemInfo != null)
        {
            ImplantGem(null);
        }
    }

    public void Slected(bool isSlected)
    {
        objSelect.SetActive(isSlected);
    }

    void InitWidget(LJGemstoneInfo gemInfo)
    {
        FastBuf.MagicLinesStone_config rabbetConfig = ConfigMgr.getInstance().getByEntry<FastBuf.MagicLinesStone_config>(tattooID);
 
        if (rabbetConfig != null)
        {
            // The label text comes from the string table entry "UI21513", filled with the slot's
            // OpenLv.
            textRabbetName.text = STR.Get("UI21513", rabbetConfig.OpenLv.ToString());
        }
               
        objSelect.SetActive(false);

        ImplantGem(gemInfo);
    }

    //锁定设置
    bool IsLockRabbet(int tattooType)
    {
        bool isLockRabbet = true;
        // Only the first equip whose EquipID equals the tattoo type is checked. For example, with
        // OpenLv 20, an equip at level 20 unlocks the slot and one at level 19 does not. If no
        // equip matches, or the config is missing, the slot stays locked.
        foreach (var equipInfo in Info.EquipsInfo)
        {
            if (equipInfo.EquipID == tattooType)
            {
                var cfg = ConfigMgr.getInstance().getByEntry<FastBuf.MagicLinesStone_config>(tattooID);
                if(cfg == null)
                {
                    break;
                }

                if (equipInfo.Level >= cfg.OpenLv)
                {
                    isLockRabbet = false;
                }
                break;
            }
        }

        return isLockRabbet;
    }

    /// <summary>
    /// Runs the same steps as the button listener set up in Awake.
    /// </summary>
    void Onclick() {
        if (gemInfo != null) {
            Slected(true);
            if (PageGem.obj != null )
            {
                PageGem.obj.RabbetSelected(tattooID);
                PageGem.obj.OpenGemInfoPage(GemInfoDisPlayType.eGemImplanted, gemInfo, tattooID);
            }

        }
    }

    #region unity函数
    void Awake()
    {
        var tfSlot = transform.FindChild("Slot_Gem");
        if (tfSlot != null)
        {
            slotGem = tfSlot.GetComponent<DynamicSlot>();
            //增加宝石选中点击事件
            btnElt = slotGem.GetComponent<Button>();
            if (btnElt != null)
            {
                // The click does something only when a gem is stored. It marks this slot selected,
                // then tells PageGem which slot ID was chosen before opening the implanted-gem
                // info page.
                btnElt.onClick.AddListener(() =>
                {
                    if (gemInfo != null)
                    {
                        Slected(true);
                        if (PageGem.obj != null)
                        {
                            PageGem.obj.RabbetSelected(tattooID);
                            PageGem.obj.OpenGemInfoPage(GemInfoDisPlayType.eGemImplanted, gemInfo, tattooID);
                        }

                    }
                });
            }
        }

        tfSlot = transform.FindChild("Img_Lock");
        if (tfSlot != null)
        {
            objLock = tfSlot.gameObject;
        }

        tfSlot = transform.FindChild("Img_Select");
        if (tfSlot != null)
        {
            objSelect = tfSlot.gameObject;
        }

        tfSlot = transform.FindChild("Text_GemImName");
        if (tfSlot != null)
        {
            textRabbetName = tfSlot.GetComponent<Text>();
        }
    }

	void Start () {
	
	}
    #endregion
}
