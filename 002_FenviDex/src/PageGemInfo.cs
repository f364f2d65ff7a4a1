/*
 * Fills one gem's popup from its Gem_config entry and its own extra attributes, and routes the two
 * buttons: Implant hands the stored gem to PageGem's GemImplantCallBack, and Remove sends an
 * unequip request for the stored slot. Either button then closes the popup. SetGemInfo must be
 * called after Awake, because Awake looks up the widgets and wires the buttons that SetGemInfo
 * fills and shows. The static obj is shared with the code that opens the popup.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

/// <summary>
/// The gem detail popup: icon, frame, name, level, main and extra attributes of one gem. A gem in
/// the bag (eGemInBag) gets an Implant button that sets it into a free slot through PageGem; a gem
/// already set (eGemImplanted) gets a Remove button that takes it out of slot rabbetID. Only one
/// is open at a time (obj).
/// </summary>
public class PageGemInfo : PageTiny
{
    public static PageGemInfo obj = null;

    private GemInfoDisPlayType displayType = GemInfoDisPlayType.eNone;
    private LJGemstoneInfo gemInfo = null;
    private int rabbetID = -1;

    private Image imgIcon;
    private Image imgFrame;
    private Text txtName;
    private Text txtLevel;
    private Text txtAttr;
    private Button btnImplant;
    private Button btnRemove;

    protected override void Awake()
    {
        base.Awake();
        // The reference is cleared in OnDestroy only while it still points here, so destroying an
        // older popup cannot wipe a newer one's reference.
        obj = this;
        imgIcon = Any.CHILD<Image>(transform, "Board/img_icon");
        imgFrame = Any.CHILD<Image>(transform, "Board/img_frame");
        txtName = Any.CHILD<Text>(transform, "Board/txt_name");
        txtLevel = Any.CHILD<Text>(transform, "Board/txt_level");
        txtAttr = Any.CHILD<Text>(transform, "Board/txt_attr");
        btnImplant = Any.CHILD<Button>(transform, "Board/btn_implant");
        btnRemove = Any.CHILD<Button>(transform, "Board/btn_remove");
        // Any child missing from the prefab stays null, and every later use checks for null, so
        // that part is just skipped.
        if (btnImplant != null) btnImplant.onClick.AddListener(OnClickImplant);
        if (btnRemove != null) btnRemove.onClick.AddListener(OnClickRemove);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    public void SetGemInfo(GemInfoDisPlayType type, LJGemstoneInfo info, int rabbet = -1)
    {
        displayType = type;
        gemInfo = info;
        rabbetID = rabbet;
        // The buttons are set before the null and config checks, so they match the type even when
        // nothing else is shown; eNone hides both.
        if (btnImplant != null) btnImplant.gameObject.SetActive(type == GemInfoDisPlayType.eGemInBag);
        if (btnRemove != null) btnRemove.gameObject.SetActive(type == GemInfoDisPlayType.eGemImplanted);
        // On a null gem or an unknown ConfigId the method returns early, so the icon and texts
        // from the previous call stay on screen.
        if (info == null)
        {
            return;
        }
        Gem_config cfg = ConfigMgr.getInstance().getByEntry<Gem_config>(info.ConfigId);
        if (cfg == null)
        {
            return;
        }
        if (imgIcon != null) ContainerSys.TexContainer.single.SetSprite(cfg.Icon, imgIcon);
        if (imgFrame != null) ContainerSys.TexContainer.single.SetSprite(cfg.Frame, imgFrame);
        if (txtName != null) txtName.text = STR.Get(cfg.GemName);
        if (txtLevel != null) txtLevel.text = cfg.GemLv.ToString();
        if (txtAttr != null)
        {
            StringBuilder desc = new StringBuilder();
            // The main attributes of the gem's config come first, then the gem's own AttrInfos.
            // Each line ends in a newline, so the text ends with one as well.
            foreach (LJGemstoneAttrInfo attr in ConfigMgrHelper.GetGemsMainPropertyToList(cfg.GemID))
            {
                desc.Append(_attrLine(attr));
            }
            foreach (LJGemstoneAttrInfo attr in info.AttrInfos)
            {
                desc.Append(_attrLine(attr));
            }
            txtAttr.text = desc.ToString();
        }
    }

    private static string _attrLine(LJGemstoneAttrInfo attr)
    {
        // The name comes from the attribute type's text key, and the value is passed as the
        // argument of the UI24292 format string. For AttrValue 25, the line is the name, a space,
        // that format filled with "25", and "\n".
        return STR.Get(ConfigMgrHelper.GetGemPropertyText((JClass.LJAttrTypeEnum)attr.AttrType)) + " " + STR.Get("UI24292", attr.AttrValue.ToString()) + "\n";
    }

    void OnClickImplant()
    {
        if (gemInfo != null && PageGem.obj != null)
        {
            PageGem.obj.GemImplantCallBack(gemInfo);
        }
        // The popup closes even when PageGem is not open, and in that case the implant is dropped.
        PageMgr.RemoveTop(this);
    }

    void OnClickRemove()
    {
        // -1 is SetGemInfo's default when no slot was passed, so nothing is sent then.
        if (rabbetID != -1)
        {
            FenviDex.JNetClient.Obj.GemUnEquip((short)rabbetID);
        }
        PageMgr.RemoveTop(this);
    }
}
