/*
 * Shows one personal-equipment slot in a grid. Awake finds the child images and text, connects the
 * button click to OnClickWeapon and hides the selection mark. FillData stores the equipment, sets
 * its icon, equipped badge and quality frame from the PerEquip configs, then resets the overlays
 * through SetSlotEmpty. A click is passed, according to curType, to whichever of three static
 * popup or page receivers exists, with either the uid or the equipment object. The other public
 * setters toggle the selection, its colour and the up/down tip.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

public class ExclusiveWeaponItem : MonoBehaviour
{
    protected UnityEngine.UI.Image QualityFrame;
    protected UnityEngine.UI.Image EquipIcon;
    protected UnityEngine.UI.Image BurnChecked;
    protected UnityEngine.UI.Image NewWeapon;
    protected UnityEngine.UI.Text LvText;
    protected UnityEngine.UI.Image UpgTip;
    protected UnityEngine.UI.Image SelectImg;
    protected UnityEngine.UI.Image ImgEmptyFram;
    protected UnityEngine.UI.Image imgEquiped;

    UUISpriteSelector m_uUISpriteSelector;
	
	/// <summary>
	/// Set only when FillData receives non-null equipment; a null call keeps the previous uid.
	/// </summary>
	[HideInInspector]
    public long equipUid = 0;
    public PersonalEquip curPersonalEquip = null;
    protected bool isItemEmpty = false;
	
	/// <summary>
	/// Callers set this value to choose which receiver OnClickWeapon forwards clicks to.
	/// </summary>
	[HideInInspector]
    public ItemHandleType curType = ItemHandleType.TypeReBuild;

    public void Awake()
    {

        // The paths match the prefab's child names. The sprite selector is only fetched when
        // QualityFrame exists, and the SetFrameBy helpers do nothing without it.
        QualityFrame = transform.Find("QualityFrame").GetComponent<UnityEngine.UI.Image>();
        EquipIcon = transform.Find("EquipIcon").GetComponent<UnityEngine.UI.Image>();
        BurnChecked = transform.Find("BurnChecked").GetComponent<UnityEngine.UI.Image>();
        NewWeapon = transform.Find("NewWeapon").GetComponent<UnityEngine.UI.Image>();
        LvText = transform.Find("LvText").GetComponent<UnityEngine.UI.Text>();
        UpgTip = transform.Find("UpgTip").GetComponent<UnityEngine.UI.Image>();
        SelectImg = transform.Find("SelectImg").GetComponent<UnityEngine.UI.Image>();
        ImgEmptyFram = transform.Find("ImgEmptyFram").GetComponent<UnityEngine.UI.Image>();
        imgEquiped = transform.Find("img_equiped").GetComponent<UnityEngine.UI.Image>();

        if (QualityFrame != null)
        {
            m_uUISpriteSelector = QualityFrame.GetComponent<UUISpriteSelector>();
        }
        // This needs a Button on the same GameObject; each Awake adds one listener.
        gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(
            () =>
            {
                OnClickWeapon();
            }
        );

        SetSelect(false);
    }

    public void Start()
    {
    }

    public void OnDestroy()
    {
        Destroy(this.gameObject);
    }

    public void OnEnable()
    {

    }

    public void OnDisable()
    {

    }
	
	/// <summary>
	/// Both frame helpers do nothing when the selector was not found in Awake.
	/// </summary>
	private void SetFrameByName(string spriteName)
    {
        if(QualityFrame != null && m_uUISpriteSelector != null)
        {
            m_uUISpriteSelector.SetSpriteName(spriteName);
        }
    }

    private void SetFrameByIndex(int index)
    {
        if (QualityFrame != null && m_uUISpriteSelector != null)
        {
            m_uUISpriteSelector.SetIndex(index);
        }
    }

    public void FillData(PersonalEquip personalEquip, bool isEmpty = false)
    {
        curPersonalEquip = personalEquip;
        if (curPersonalEquip != null)
        {
            equipUid = personalEquip.Id;
            PerEquip_config perEquipConfig = ConfigMgr.getInstance().getByEntry<PerEquip_config>(personalEquip.EquipID);
            PerEquipColorInfo_config perEquipColorInfo = ConfigMgr.getInstance().getByEntry<PerEquipColorInfo_config>(perEquipConfig.EquipEvo);
            ContainerSys.TexContainer.single.SetSprite( perEquipConfig.Icon, EquipIcon );
            // The equipped badge shows when the equipment belongs to a unit, i.e. when UnitID is
            // above 0.
            imgEquiped.gameObject.SetActive(personalEquip.UnitID > 0);
            LvText.gameObject.SetActive(false);
            // EquipEvo is 1-based while the frame index is 0-based: EquipEvo 3 selects index 2.
            // EquipEvo 0 or lower leaves the previous frame.
            if (perEquipConfig.EquipEvo - 1 >= 0)
            {
                SetFrameByIndex(perEquipConfig.EquipEvo - 1);
            }
        }
        else
        {
            imgEquiped.gameObject.SetActive(false);
        }
        // This runs for both null and non-null equipment, so the overlays and the button's
        // interactable state are always reset.
        isItemEmpty = isEmpty;
        SetSlotEmpty(isEmpty);
    }

    public void OnClickWeapon()
    {
        // Clicks on a slot with no equipment are ignored.
        if (curPersonalEquip==null) return;
        switch (curType)
        {
            // Each case checks that its static receiver exists, so a click is dropped when that
            // target is not open. The unit-info case passes the whole equipment object instead of
            // the uid.
            case ItemHandleType.TypeReBuild:
                if (PopupExclusiveWeaponMain.Obj != null)
                {
                    PopupExclusiveWeaponMain.Obj.OnClickWeaponItem(equipUid);
                }
                break;
            case ItemHandleType.TypeSmeltTo:
            case ItemHandleType.TypeSmeltFrom:
            case ItemHandleType.TypeInheritageTo:
            case ItemHandleType.TypeInheritageFrom:
                if (PopupExclusiveWeaponSelectPanel.obj != null)
                {
                    PopupExclusiveWeaponSelectPanel.obj.OnClickWeaponItem(equipUid);
                }
                break;
            case ItemHandleType.TypeUnitInfoWeaponBag:
                if (PageUnitInfo.obj != null)
                {
                    PageUnitInfo.obj.OnClickObjBagWeaponItem(curPersonalEquip);
                }
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Both branches hide the level, selection, burn, new and tip overlays, so SetSelect or
    /// SetUptipState must be called afterwards to show them again.
    /// </summary>
    public void SetSlotEmpty(bool isEmpty = false)
    {
        if (isEmpty)
        {
            // Interactable follows isEmpty, so an empty slot cannot be clicked until it is filled.
            this.gameObject.GetComponent<Button>().interactable = !isEmpty;
            ImgEmptyFram.gameObject.SetActive(true);
            EquipIcon.gameObject.SetActive(false);
            LvText.gameObject.SetActive(false);
            SelectImg.gameObject.SetActive(false);
            BurnChecked.gameObject.SetActive(false);
            NewWeapon.gameObject.SetActive(false);
            UpgTip.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.GetComponent<Button>().interactable = true;
            ImgEmptyFram.gameObject.SetActive(false);
            EquipIcon.gameObject.SetActive(true);
            LvText.gameObject.SetActive(false);
            SelectImg.gameObject.SetActive(false);
            BurnChecked.gameObject.SetActive(false);
            NewWeapon.gameObject.SetActive(false);
            UpgTip.gameObject.SetActive(false);
        }
    }

    public void SetSelect(bool sel)
    {
        SelectImg.gameObject.SetActive(sel);
    }

    public void SetSelectImagColor(Color color)
    {
        SelectImg.color = color;
    }

    /// <summary>
    /// The arrow sprite is set even when isShow is false; nothing happens if UpgTip was not found.
    /// </summary>
    public void SetUptipState(bool isUp, bool isShow)
    {
        if (UpgTip != null)
        {
            if (isUp)
            {
                ContainerSys.TexContainer.single.SetSprite( "Dynamic_Shop_Arrow_Up" , UpgTip );
            }
            else
            {
                ContainerSys.TexContainer.single.SetSprite( "Dynamic_Shop_Arrow_Down", UpgTip );
            }
            UpgTip.gameObject.SetActive(isShow);
        }
    }
    
    /// <summary>
    /// These values choose the click receiver in OnClickWeapon; TypeReBuild is the default for each
    /// item.
    /// </summary>
    public enum ItemHandleType
    {
        TypeReBuild = 0,
        TypeSmeltTo,
        TypeSmeltFrom,
        TypeInheritageTo,
        TypeInheritageFrom,
        TypeUnitInfoWeaponBag,
    }
}
