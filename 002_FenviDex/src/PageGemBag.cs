/*
 * Shows the gem bag popup and details of the selected gem. The static fields are set by the caller
 * before PageMgr.Add opens the page, as PageGemUpgrade.ChangeEquipGem does, and obj points at the
 * live page from Awake until OnDestroy. Start binds the detail widgets. SelGem moves the selection
 * highlight, and ShowGemInfo fills the selected gem's attributes and those of the next level, or
 * hides the panel when nothing is selected.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using UnityEngine.UI;
using JClass;

public class PageGemBag : PageTiny
{
    public static int LocationIndex = 0;
    public static int ConfigId = 0;
    public static PageGemBag obj;
    public static short AttributeType = -1;
    public static GemBagOpenType OpenType = GemBagOpenType.Both;

    /// <summary>
    /// Holds the currently highlighted gem, or null when none is selected.
    /// </summary>
    GemInBagWrapper                     CurGemSel = null;
    GameObject                          SelectedGemInfoObj;
    Image                               GemIcon;
    Text                                GemName;
    Text                                NumText;
    Text                                AttrText;
    Text                                NextAttrText;
    GameObject                          NoNextLevelObj;
    List<GemInBagWrapper>               Gems = new List<GemInBagWrapper>();

    public PageGemBag()
    {
        
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        obj = this;
    }

    protected override void Start()
    {
        base.Start();
        Init();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    /// <summary>
    /// Opens two nested Smart scopes, Back and then Back/SelectedGem, and the two OUT calls close
    /// both. This runs in Start, so ShowGemInfo can only use these widgets afterwards.
    /// </summary>
    private void Init()
    {
        Smart.BeginSearch(this);
        Smart.IN("Back");
        SelectedGemInfoObj = Smart.CHILD("SelectedGem").gameObject;
        Smart.IN("SelectedGem");
        GemIcon = Smart.CHILD<Image>("IconBack/QualityFrame/Icon");
        GemName = Smart.CHILD<Text>("GemName");
        NumText = Smart.CHILD<Text>("NumText");
        AttrText = Smart.CHILD<Text>("AttrText");
        NextAttrText = Smart.CHILD<Text>("NextLevel/NextAttrText");
        NoNextLevelObj = Smart.CHILD("NoNextLevelText").gameObject;
        Smart.OUT();
        Smart.OUT();
    }

    /// <summary>
    /// Unhighlights the previous gem before highlighting the new one. Passing null clears the
    /// selection and hides the detail panel.
    /// </summary>
    public void SelGem(GemInBagWrapper gem)
    {
        if (CurGemSel != null)
        {
            CurGemSel.Select(false);
        }
        CurGemSel = gem;
        if (CurGemSel != null)
        {
            CurGemSel.Select(true);
            ShowGemInfo(CurGemSel);
        }
        else
        {
            ShowGemInfo(null);
        }
    }

    public void ShowGemInfo(GemInBagWrapper gem)
    {
        if (gem == null)
        {
            SelectedGemInfoObj.SetActive(false);
            return;
        }
        SelectedGemInfoObj.SetActive(true);
        // The config is looked up by the wrapper's ConfigId.
        FastBuf.Gem_config cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(gem.CurInfo.ConfigId);
        ContainerSys.TexContainer.single.SetSprite(cfg.Icon, GemIcon);
        GemName.text = STR.Get(cfg.GemName) + " Lv" + cfg.GemLv;

        Dictionary<LJAttrTypeEnum, float> dict = JDict.LJStringToAttr.ToAttr(cfg.GemMainAttribute, 1);
        StringBuilder s = new StringBuilder();
        foreach (KeyValuePair<LJAttrTypeEnum, float> pair in dict)
        {
            s.Append(Info.GetAttrName(pair.Key) + " +" + pair.Value);
        }
        AttrText.text = s.ToString();
        // GemLv 9 is treated as the top level: the next-level panel is hidden and the "no next
        // level" text is shown instead.
        if (cfg.GemLv == 9)
        {//无下一级
            NextAttrText.gameObject.transform.parent.gameObject.SetActive(false);
            NoNextLevelObj.SetActive(true);
        }
        else
        {
            NextAttrText.gameObject.transform.parent.gameObject.SetActive(true);
            NoNextLevelObj.SetActive(false);
            FastBuf.Gem_config nextCfg = null;
            // The next level is the row of the same gem type one level up.
            foreach (FastBuf.Gem_config c in ConfigMgr.getInstance().getList<FastBuf.Gem_config>())
            {
                // Scans the whole gem config list without breaking, so if several rows match, the
                // last one is used.
                if (c.GemType == cfg.GemType && c.GemLv == cfg.GemLv + 1)
                    nextCfg = c;
            }
            dict = JDict.LJStringToAttr.ToAttr(nextCfg.GemMainAttribute, 1);
            StringBuilder s1 = new StringBuilder();
            foreach (KeyValuePair<LJAttrTypeEnum, float> pair in dict)
            {
                s1.Append(Info.GetAttrName(pair.Key) + " +" + pair.Value);
            }
            // Lines use the same "name +value" format as the current attributes, so the two
            // columns line up.
            NextAttrText.text = s1.ToString();
        }
    }

    /// <summary>
    /// When a gem is selected, shows message UI21565 and returns. With no selection, it does
    /// nothing.
    /// </summary>
    public void OnClickUpgrade()
    {
        if (CurGemSel != null)
        {
            PageMgr.AddSystemMessage("UI21565",string.Empty,string.Empty,string.Empty);
            return;
        }
    }

    public void OnEquipGem()
    {
        if (CurGemSel != null)
        {
        }
    }

    public void Close()
    {
        // Closes through the page's own command, not through the "back" command.
        ExcuteCommand("close_page");
    }
}
