/*
 * Handles one row of the gem upgrade list. Init binds the widgets under the given root and wires
 * the row and button clicks. SetData fills the row from the gem config and the bag entry. Clicking
 * the row calls back into PageGemUpgrade.obj.ClickUpgradeOpt, which toggles the highlight through
 * Sel. Release destroys the row's GameObject; PageGemUpgrade.Refresh calls it on every row before
 * rebuilding the list.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using JClass;
using System.Collections.Generic;
using System.Text;

public class GemNeedWrapper
{
    Image   GemIcon;
    Text    GemText;
    Text    HasNumText;
    Text    AttrText;
    Text    CurEquipText;
    Image   Selected;
    Button  TakeOffButton = null;
    Button  EquipButton = null;
    Button UpgradeButton = null;
    Image FrameImg = null;
    Transform Root;
    public BagItemDetail info;

    public GemNeedWrapper()
    {

    }

    /// <summary>
    /// The root itself must carry a Button, since the whole row's click is hooked to OnClick here.
    /// </summary>
    public void Init(Transform root)
    {
        GemIcon = Any.CHILD<Image>(root, "GemFrame/Icon");
        GemText = Any.CHILD<Text>(root, "GemNameText");
        HasNumText = Any.CHILD<Text>(root, "HasNumText");
        AttrText = Any.CHILD<Text>(root, "AttrText");
        CurEquipText = Any.CHILD<Text>(root, "CurEquipText");
        Selected = Any.CHILD<Image>(root, "SelectBack");
        TakeOffButton = Any.CHILD<Button>(root, "TakeOffButton");
        EquipButton = Any.CHILD<Button>(root, "EquipButton");
        UpgradeButton = Any.CHILD<Button>(root, "UpgradeButton");
        FrameImg = Any.CHILD<Image>(root, "GemFrame/FrameImage");
        Root = root;

        root.gameObject.GetComponent<Button>().onClick.AddListener(OnClick);
        TakeOffButton.onClick.AddListener(OnTakeOff);
        EquipButton.onClick.AddListener(OnEquip);
    }

    /// <summary>
    /// id selects the gem config and baginfo supplies the owned count. is_cur_equip chooses the
    /// buttons: the equipped gem shows TakeOff, any other gem shows Equip, and Upgrade is hidden in
    /// both cases.
    /// </summary>
    public void SetData(int id, BagItemDetail baginfo, bool is_cur_equip)
    {
        info = baginfo;
        FastBuf.Gem_config cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(id);
        ContainerSys.TexContainer.single.SetSprite(cfg.Icon, GemIcon);
        ContainerSys.TexContainer.single.SetSprite(cfg.Frame, FrameImg);

        // Produces, for example, "<gem name> Lv.3".
        GemText.text = STR.Get(cfg.GemName) + " Lv." + cfg.GemLv;

        HasNumText.text = baginfo.Num.ToString();
        Dictionary<JClass.LJAttrTypeEnum, float> dict = JDict.LJStringToAttr.ToAttr(cfg.GemMainAttribute, 1);

        StringBuilder s = new StringBuilder();
        foreach (KeyValuePair<JClass.LJAttrTypeEnum, float> pair in dict)
        {
            s.Append(Info.GetAttrName(pair.Key) + " +" + pair.Value);
        }
        AttrText.text = s.ToString();

        // TakeOff and Equip are shown or hidden as a pair, so exactly one of them is visible.
        if (!is_cur_equip)
        {
            TakeOffButton.gameObject.SetActive(false);
            UpgradeButton.gameObject.SetActive(false);
            EquipButton.gameObject.SetActive(true);
        }
        else
        {
            TakeOffButton.gameObject.SetActive(true);
            UpgradeButton.gameObject.SetActive(false);
            EquipButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each call adds a new TutorialTag named "PlugInGem" plus the index. For example, index 2
    /// gives "PlugInGem2".
    /// </summary>
    public void SetTutoTag(int nIndex)
    {
        EquipButton.gameObject.AddComponent<TutorialTag>().SetTag("PlugInGem"+nIndex.ToString(), null);
    }

    public void Release()
    {
        UnityEngine.Object.Destroy(Root.gameObject);
    }

    /// <summary>
    /// Depends on PageGemUpgrade.obj, which is set in that page's Awake.
    /// </summary>
    private void OnClick()
    {
        PageGemUpgrade.obj.ClickUpgradeOpt(this);
    }

    public void Sel(bool sel)
    {
        Selected.gameObject.SetActive(sel);
    }

    private void OnUpgrade()
    {
    }

    private void OnEquip()
    {
    }

    private void OnTakeOff()
    {
    }
}
