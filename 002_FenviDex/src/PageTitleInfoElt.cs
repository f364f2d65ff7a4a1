/*
 * Drives one entry in a title list. InitData fills the label from the config, greys out titles the
 * player does not own, and marks the entry whose RankType equals Info.RankTitleUsed. InitData,
 * ClickItem, a matching UpdateData and UpdateDataOne each push the entry's config, ownership and
 * used flag to PageTitletInfo.Instance, which shows the description. Awake must run first, because
 * it caches the label, the Toggle and the used-mark image.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using UtilSys;
using System;
using FenviDex;
using JClass;

public class PageTitleInfoElt: MonoBehaviour
{
    Text m_strText;
    int m_iTitleID;
    Toggle toggle;
    AccountTitle_config itemConfig;
    bool isHave;
    Image imageUsed;
    public int index;
    void Start()
    {

    }

    void Update()
    {

    }
    void Awake()
    {        
        m_strText = transform.FindChild("TextName").GetComponent<Text>();
        toggle = transform.GetComponent<Toggle>();
        imageUsed = transform.FindChild("imageUsed").GetComponent<Image>();
    }

    public  void  InitData(AccountTitle_config config, bool isHave,int index)
    {
        itemConfig = config;
        m_iTitleID = config.TitleID;
        m_strText.text = STR.Get(config.InfoTitleText);
        this.isHave = isHave;
        this.index = index;
        if (isHave == false)
        {
            ((Selectable)toggle).interactable = true;
            ((Graphic)toggle.GetComponent<Image>()).material = new Material(Bundle.single.UiGreyShader);
        }
        
        if (Convert.ToInt32(config.RankType) == Info.RankTitleUsed)
        {
            imageUsed.gameObject.SetActive(true);
            PageTitletInfo.Instance.SetDesc(itemConfig, isHave, true);
        }
        else
        {
            imageUsed.gameObject.SetActive(false);
            PageTitletInfo.Instance.SetDesc(itemConfig, isHave, false);
        }
    }
    public void ClickItem()
    {
        // Calls made while the toggle is off return early, so only a toggle that is on updates the
        // description.
        if (toggle.isOn == false)
        {
            return;
        }
        if (PageTitletInfo.Instance != null)
        {
            PageTitletInfo.Instance.SetDesc(itemConfig, isHave, Convert.ToInt32(itemConfig.RankType) == Info.RankTitleUsed);
        }
    }

    public void UpdateData( int iused)
    {
        // iused is compared with RankType converted to an int; a match turns the toggle on and
        // shows the used mark, and anything else turns both off without touching the description.
        if (Convert.ToInt32(itemConfig.RankType) == iused)
        {           
            toggle.isOn = true;
            imageUsed.gameObject.SetActive(true);
            PageTitletInfo.Instance.SetDesc(itemConfig, isHave, true);

        }
        else
        {
            imageUsed.gameObject.SetActive(false);
            toggle.isOn = false;
        }
    }
    public void UpdateDataOne()
    {
        toggle.isOn = true;
        if (PageTitletInfo.Instance != null)
        {
            PageTitletInfo.Instance.SetDesc(itemConfig, isHave,Convert.ToInt32(itemConfig.RankType) == Info.RankTitleUsed);
        }
    }
}
