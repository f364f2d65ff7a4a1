/*
 * Drives the view of one gem socket. Init binds the child widgets inside whatever Smart search
 * scope the caller has opened; PageGemUpgrade.Start opens "Back/Gem" before calling it. Lock shows
 * the locked panel with its unlock level, and PlugGem shows either a gem's details or an empty
 * socket that can take one. Both record CurGemID, which OnClickGem reads to decide whether to open
 * the gem upgrade popup and with which static parameters.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;
internal class EquipGemWrapper
{
    private GameObject GemInfoRoot;
    private GameObject UnLockInfoRoot;
    private Image GemIcon;
    private Text GemTypeText;
    private Text GemAddText;
    private Text CanPlugText;
    private Image UpgradeIcon;
    private Image CanPlugIcon;
    private Text UnLockLevelText;
    // -1 means unplugged
    private int CurGemID = -1;
    /// <summary>
    /// Passed to the upgrade popup as LocationIndex; it stays -1 unless the owner assigns it.
    /// </summary>
    public int SlotIndex = -1;

    public EquipGemWrapper()
    {

    }

    /// <summary>
    /// Must run before Lock or PlugGem, because both use these fields. The paths are relative to
    /// the current Smart scope.
    /// </summary>
    public void Init()
    {
        GemInfoRoot = Smart.CHILD("GemInfo").gameObject;
        UnLockInfoRoot = Smart.CHILD("UnLockInfo").gameObject;
        GemIcon = Smart.CHILD<Image>("GemInfo/GemIcon");
        GemTypeText = Smart.CHILD<Text>("GemInfo/GemTypeText");
        GemAddText = Smart.CHILD<Text>("GemInfo/GemAddText");
        CanPlugText = Smart.CHILD<Text>("GemInfo/CanPlugText");
        UpgradeIcon = Smart.CHILD<Image>("GemInfo/UpdateIcon");
        CanPlugIcon = Smart.CHILD<Image>("GemInfo/CanPlugGem");

        UnLockLevelText = Smart.CHILD<Text>("UnLockInfo/UnLockLevelText");
    }

    /// <summary>
    /// Hides the gem panel and clears CurGemID. A click on a locked slot then does nothing, because
    /// OnClickGem sees the unlock panel active.
    /// </summary>
    public void Lock(GemBloodLineType type, int slot_pos)
    {
        GemInfoRoot.SetActive(false);
        UnLockInfoRoot.SetActive(true);
        UnLockLevelText.text = string.Format(STR.Get("UI21474"), GetLockLevel(type, slot_pos));

        CurGemID = -1;
    }

    /// <summary>
    /// Collects OpenLv from every stone config row whose TattooingType matches, in list order, and
    /// returns the entry at slot_pos. For example, if the matching rows have 10, 20 and 30, slot 1
    /// gives 20 and slot 3 gives -1.
    /// </summary>
    public int GetLockLevel(GemBloodLineType type, int slot_pos)
    {
        var list = ConfigMgr.getInstance().getList<FastBuf.MagicLinesStone_config>();
        var dict = new List<int>();
        foreach (FastBuf.MagicLinesStone_config item in list)
        {
            if (item.TattooingType == (int)type)
            {
                dict.Add(item.OpenLv);
            }
        }
        if (slot_pos < dict.Count)
            return dict[slot_pos];
        else
            return -1;
    }

    public void PlugGem(int gem_id)
    {
        GemInfoRoot.SetActive(true);
        UnLockInfoRoot.SetActive(false);
        // A gem_id of -1 shows an empty socket with the "can plug" text and icon instead of gem
        // details.
        if (gem_id == -1)
        {
            GemIcon.gameObject.SetActive(false);
            GemTypeText.gameObject.SetActive(false);
            GemAddText.gameObject.SetActive(false);
            CanPlugText.gameObject.SetActive(true);
            CanPlugIcon.gameObject.SetActive(true);

            UpgradeIcon.gameObject.SetActive(false);

        }
        else
        {
            GemIcon.gameObject.SetActive(true);
            GemTypeText.gameObject.SetActive(true);
            GemAddText.gameObject.SetActive(true);
            CanPlugText.gameObject.SetActive(false);
            CanPlugIcon.gameObject.SetActive(false);

            FastBuf.Gem_config cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(gem_id);
            if (cfg == null)
            {
                GameDebug.LogError("Can't find gem id " + gem_id);
            }
            GemTypeText.text = string.Format("Lv.{0}{1}", cfg.GemLv, STR.Get(cfg.GemName));
            ContainerSys.TexContainer.single.SetSprite(cfg.Icon, GemIcon);

            Dictionary<JClass.LJAttrTypeEnum, float> dict = JDict.LJStringToAttr.ToAttr(cfg.GemMainAttribute, 1);

            // Attribute name and value pairs are appended one after another, with no separator
            // between entries.
            StringBuilder s = new StringBuilder();
            foreach (KeyValuePair<JClass.LJAttrTypeEnum, float> pair in dict)
            {
                s.Append(Info.GetAttrName(pair.Key) + " " + pair.Value);
            }
            GemAddText.text = s.ToString();

            CheckUpgrade(gem_id);
        }

        // Set in both branches, so an empty socket also records -1.
        CurGemID = gem_id;
    }
    private void CheckUpgrade(int id)
    {
    }
    /// <summary>
    /// A plugged gem opens the popup with its ID. An empty but unlocked socket opens it with GemID
    /// -1. A locked socket does nothing. The statics are assigned before PageMgr.Add so the popup
    /// can read them when it starts.
    /// </summary>
    public void OnClickGem()
    {
        if (CurGemID != -1)
        {
            PageGemUpgrade.GemID = CurGemID;
            PageGemUpgrade.LocationIndex = SlotIndex;
            PageGemUpgrade.FuncType = (short)PageEquipment.Instance.CurBloodLine;
            PageMgr.Add("PopupEquipGemUpgrade");
        }
        else
        {
            if (!UnLockInfoRoot.activeSelf)
            {
                PageGemUpgrade.GemID = -1;
                PageGemUpgrade.LocationIndex = SlotIndex;
                PageGemUpgrade.FuncType = (short)PageEquipment.Instance.CurBloodLine;
                PageMgr.Add("PopupEquipGemUpgrade");
            }
        }
    }
}
