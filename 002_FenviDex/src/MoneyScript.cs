/*
 * Keeps the top bar's gold, diamond and dragon gold labels in step with the account and wires its
 * buttons. Start finds the labels and buttons under fixed child paths and adds click handlers.
 * Update then compares each account amount with the last one written and rewrites a label only
 * when it changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyScript : MonoBehaviour
{
    private Text textGold;

    private Text _textDragonGold;

    private Text textDimond;

    /// <summary>
    /// The cached values start at -1 so the first Update with a real amount differs and writes the
    /// label.
    /// </summary>
    private int goldValue = -1;

    private int _dragonGoldValue = -1;

    private int dimondValue = -1;

    private void Start()
    {
        Transform transform = base.transform.FindChild("img_dimond_bg/text_dimond");
        if (transform != null)
        {
            textDimond = transform.GetComponent<Text>();
        }
        transform = base.transform.FindChild("img_gold_bg/text_gold");
        if (transform != null)
        {
            textGold = transform.GetComponent<Text>();
        }
        transform = base.transform.FindChild("img_dragonGold_bg/text_dragonGold");
        if (transform != null)
        {
            _textDragonGold = transform.GetComponent<Text>();
        }
        // Both gold and dragon gold add buttons lead to BuyGold.
        Button component = base.transform.FindChild("img_gold_bg/btn_add_gold").GetComponent<Button>();
        if (component != null)
        {
            component.onClick.AddListener(delegate
            {
                BuyGold();
            });
        }
        Button addDragonGoldBtn = base.transform.FindChild("img_dragonGold_bg/btn_add_dragonGold").GetComponent<Button>();
        if (addDragonGoldBtn != null)
        {
            addDragonGoldBtn.onClick.AddListener(delegate
            {
                BuyGold();
            });
        }
        Button addDimondBtn = base.transform.FindChild("img_dimond_bg/btn_add_dimond").GetComponent<Button>();
        if (addDimondBtn != null)
        {
            addDimondBtn.onClick.AddListener(delegate
            {
                BuyDimond();
            });
        }
        Button settingBtn = base.transform.FindChild("Btn_Setting").GetComponent<Button>();
        if (settingBtn != null)
        {
            settingBtn.onClick.AddListener(delegate
            {
                PageMgr.Add("PopupSystemOption");
            });
        }
    }

    /// <summary>
    /// Opens the shop mall only when no shop page exists; an already open shop is left as it is,
    /// even on another tab.
    /// </summary>
    public void BuyGold()
    {
        if (PageShop.obj == null)
        {
            Info.openShopUIType = JClass.LJFunType.ShopMall;
            PageShop pageShop = (PageShop)PageMgr.Add("PopupShop");
            pageShop.SetType(JDict.EShopType.eShopMall, 0);
        }
    }

    public void BuyDimond()
    {
        CommonFun.OpenModuleByType(JClass.LJFunType.RechargeActivity);
    }

    /// <summary>
    /// Runs every frame but skips the whole update while account info is not yet loaded.
    /// </summary>
    private void Update()
    {
        if (Info.jAccountInfo != null)
        {
            UpdateValue(textGold, ref goldValue, Info.jAccountInfo.m_nGold, 1);
            UpdateValue(textDimond, ref dimondValue, Info.jAccountInfo.m_nCubic, 2);
            UpdateValue(_textDragonGold, ref _dragonGoldValue, Info.jAccountInfo.m_nDragonCoin, 4);
        }
    }

    /// <summary>
    /// oldValue is passed by ref so the cache in the calling field is updated. Negative amounts are
    /// shown as 0. Flags 1, 2 and 4 use ChangeToNewShowValue, any other flag plain ToString; each
    /// call in Update passes one of the three.
    /// </summary>
    private void UpdateValue(Text text, ref int oldValue, int newValue, int flg = -1)
    {
        if (oldValue != newValue)
        {
            if (newValue < 0)
            {
                newValue = 0;
            }
            string shownText = string.Empty;
            if (flg == 1 || flg == 2 || flg == 4)
            {
                shownText = CommonFun.ChangeToNewShowValue(newValue);
            }
            else
            {
                shownText = newValue.ToString();
            }
            if (text != null)
            {
                text.text = shownText;
            }
            oldValue = newValue;
        }
    }
}
