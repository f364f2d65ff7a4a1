/*
 * Title selection page. Start builds a toggle list: owned titles, read from the '|'-separated
 * Info.RankTitle, come first sorted by TitleID, followed by every other configured title. SetDesc
 * shows a chosen title's name and description and which of the equip, unequip and not-owned
 * buttons appear. The equip and unequip buttons send network requests with the chosen title's
 * RankType. UpdateData records the equipped title in Info.RankTitleUsed, then refreshes each entry
 * and the equipment page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using JDict;
using FastBuf;
using UnityEngine.UI;


public class PageTitletInfo : PageTiny
{
    /// <summary>
    /// Set in OnEnable; OnDestroy clears it only while it still points at this page.
    /// </summary>
    public static PageTitletInfo Instance;

    RectTransform contentScrollRect;
    Button btn_Add;
    Button btn_Sub;
    Button btn_NoGet;
    Text txt_Name;
    Text txt_Desc;
    CommonFrameMini m_commonFrameMini;
    GameObject go_BtnGroup;
    /// <summary>
    /// Config last passed to SetDesc; the button handlers and UpdateData act on it.
    /// </summary>
    AccountTitle_config currentSelectItem;

    protected override void Start()
    {
        base.Start();
        InitData();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (this == Instance)
        {
            Instance = null;
        }
    }

    void OnEnable()
    {
        Instance = this;
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        Smart.BeginSearch(this);
        Smart.IN("Board");
        {
            m_commonFrameMini = Smart.CHILD<CommonFrameMini>("obj_common_frame_mini");
            contentScrollRect = Smart.CHILD<RectTransform>("Scroll_contents/Viewport/Content");
            btn_Add = Smart.CHILD<Button>("Btn_Add");
            btn_Sub = Smart.CHILD<Button>("Btn_Sub");
            btn_NoGet = Smart.CHILD<Button>("Btn_NoGet");
            txt_Name = Smart.CHILD<Text>("txt_titleName");
            txt_Desc = Smart.CHILD<Text>("txt_desc");
            go_BtnGroup = Smart.CHILD("Scroll_contents/Viewport/Content/BtnGroupSecond").gameObject;
        }
        Smart.OUT();

        m_commonFrameMini.SetFrameTitle(STR.Get("UI25675"), this);

        //装备称号
        btn_Add.onClick.AddListener(() =>
        {
            if (null != currentSelectItem)
            {
                // RankType is converted to int for the request; nothing is sent until a title has
                // been chosen.
                FenviDex.JNetClient.Obj.RequestAccountTitleUpdate_REQ(Convert.ToInt32(currentSelectItem.RankType));
            }

        });

        //卸载称号
        btn_Sub.onClick.AddListener(() =>
        {
            if (null != currentSelectItem)
            {
                FenviDex.JNetClient.Obj.RequestAccountTitleDown_REQ(Convert.ToInt32(currentSelectItem.RankType));
            }
        });
    }

    public void InitData()
    {
        // "3|7" gives the owned RankTypes "3" and "7"; matching against configs is by string
        // equality.
        List<string> RankTitleList = Info.RankTitle.Split('|').ToList();
        int index = 1;

        List<AccountTitle_config> titles = ConfigMgr.getInstance().getList<AccountTitle_config>().Cast<AccountTitle_config>().ToList();

        List<AccountTitle_config> useful = new List<AccountTitle_config>();
        foreach (string item in RankTitleList)
        {
            // Owned entries with no matching config are dropped; a RankType listed twice adds its
            // config twice.
            AccountTitle_config found = titles.Find(t => t.RankType == item);
            if (found == null)
            {
                continue;
            }

            useful.Add(found);
        }

        // Subtracting TitleIDs gives ascending TitleID order.
        useful.Sort((t1, t2) => { return t1.TitleID - t2.TitleID; });

        // Unowned titles follow the owned ones in config-list order.
        foreach (AccountTitle_config item in titles)
        {
            if (!useful.Contains(item))
            {
                useful.Add(item);
            }
        }

        foreach (AccountTitle_config item in useful)
        {
            if (null == item)
            {
                continue;
            }

            // index starts at 1 and grows by one per row; isHave is true when the RankType is in
            // RankTitleList.
            CreateItem(index, item, RankTitleList.Any(t => item.RankType == t));
            index += 1;
        }

        // Calls UpdateDataOne on the entry with index 1, the first row.
        foreach (Transform item in go_BtnGroup.transform)
        {
            if (null != item)
            {
                PageTitleInfoElt a = item.GetComponent<PageTitleInfoElt>();
                if (null != a && a.index == 1)
                {
                    a.UpdateDataOne();
                    break;
                }
            }
        }
    }

    void CreateItem(int index, AccountTitle_config item, bool isHave)
    {
        string prefabName = "TitleInfoElt";
        GameObject go_Prefab = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get(prefabName));
        go_Prefab.name = prefabName + index;
        go_Prefab.GetComponent<Toggle>().group = go_BtnGroup.GetComponent<ToggleGroup>();
        RectTransform t = (RectTransform)go_Prefab.transform;
        t.SetParent(go_BtnGroup.transform);
        t.InitTransform();
        // Rows are 55 units apart with the first at y = -25; index 3 gives y = -135.
        Vector2 p = new Vector2(0, (index - 1) * -55 - 25);
        t.anchoredPosition = p;
        // Content grows to index*55 when that exceeds its height, so 3 rows need 165; it never
        // shrinks here.
        if (index * 55 > contentScrollRect.rect.height)
        {
            contentScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, index * 55);
        }

        PageTitleInfoElt spawnItem = go_Prefab.GetComponent<PageTitleInfoElt>();
        if (spawnItem != null)
        {
            spawnItem.InitData(item, isHave, index);
        }
    }

    public void SetDesc(AccountTitle_config config, bool isHave, bool isUsed)
    {
        if (null == config)
        {
            return;
        }

        currentSelectItem = config;
        txt_Name.text = STR.Get(config.InfoTitleText);
        txt_Desc.text = STR.Get(config.TitleDetails);

        // Owned and equipped shows only unequip; owned but not equipped shows only equip; not
        // owned shows only the not-owned button, drawn with the grey UI shader.
        if (isHave)
        {
            if (isUsed)
            {
                btn_Add.gameObject.SetActive(false);
                btn_Sub.gameObject.SetActive(true);
                btn_NoGet.gameObject.SetActive(false);
            }
            else
            {
                btn_Add.gameObject.SetActive(true);
                btn_Sub.gameObject.SetActive(false);
                btn_NoGet.gameObject.SetActive(false);
            }
        }
        else
        {
            btn_Add.gameObject.SetActive(false);
            btn_Sub.gameObject.SetActive(false);
            btn_NoGet.gameObject.SetActive(true);
            // A new Material is created each time an unowned title is shown.
            btn_NoGet.GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
        }
    }

    /// <summary>
    /// isDown sets no equipped title (-1) and re-shows the current title as owned but unused;
    /// otherwise the chosen RankType becomes Info.RankTitleUsed, which needs currentSelectItem to
    /// be set.
    /// </summary>
    public void UpdateData(bool isDown = false)
    {
        if (isDown)
        {
            Info.RankTitleUsed = -1;
        }
        else
        {
            Info.RankTitleUsed = Convert.ToInt32(currentSelectItem.RankType);
        }

        foreach (Transform item in go_BtnGroup.transform)
        {
            if (null != item)
            {
                PageTitleInfoElt a = item.GetComponent<PageTitleInfoElt>();
                if (null != a)
                {
                    // Each entry gets the new equipped ID.
                    a.UpdateData(Info.RankTitleUsed);
                }
            }
        }

        if (isDown)
        {
            SetDesc(currentSelectItem, true, false);
        }

        // The equipment page refreshes its title only while its Instance is set.
        if (null != PageEquipment.Instance)
        {
            PageEquipment.Instance.UpdateTitle();
        }
    }
}
