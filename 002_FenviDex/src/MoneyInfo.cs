/*
 * Shows one currency or item amount in a UI widget and wires its optional "add" button. Awake
 * looks up the icon, value text, light background, title text and add button among named children,
 * and any of them may be missing. Set, SetMoneyInfo and SetNeedMoneyInfo then fill the found
 * parts, using the static lookups to turn an EMoneyType into sprite names and string keys.
 * SetAddAction clears the button's listeners and binds a handler for the shown type, which either
 * opens the shop mall, opens recharge, or asks to buy stamina. The static lookups need no instance
 * and can be called from elsewhere.
 */
using JClass;
using UnityEngine;
using UnityEngine.UI;

public class MoneyInfo : MonoBehaviour
{
    /// <summary>
    /// Every UI field below is set only in Awake, from a child with a fixed name, and stays null
    /// when that child is absent, so each use checks for null first.
    /// </summary>
    private Image imgIcon;
    private Image imgIconLightBg;
    private Text textVal;
    private Text txtTitleName;
    private Button btnAdd;
    /// <summary>
    /// Lives on the same child as imgIconLightBg; the background sprite is changed by name through
    /// this selector, not by writing to the Image directly.
    /// </summary>
    private UUISpriteSelector uUISpriteSelector;

    /// <summary>
    /// Only cubic, gold and dragon coin have a background sprite name; every other type returns an
    /// empty string, which callers treat as "leave the background unchanged".
    /// </summary>
    public static string GetIconLightBgName(EMoneyType type)
    {
        string text = string.Empty;
        switch (type)
        {
            case EMoneyType.eCubic:
                text = "Currency_Color_Bg_Cubic";
                break;
            case EMoneyType.eGold:
                text = "Currency_Color_Bg_Gold";
                break;
            case EMoneyType.eDragonCoin:
                text = "Currency_Color_Bg_Dragon";
                break;
        }
        return text;
    }

    /// <summary>
    /// Returns a sprite name for the type's large icon. sItemID is only read for eConsumeItem,
    /// where the icon comes from that item's config row. Any type not listed, and a consume item
    /// with no config row, falls back to the gold icon.
    /// </summary>
    public static string GetIconName(EMoneyType type, int sItemID = -1)
    {
        switch (type)
        {
            case EMoneyType.eGold:
                return "Dynamic_Currency_Icon_Gold_Big";
            case EMoneyType.eCubic:
                return "Dynamic_Currency_Icon_Cubic_Big";
            case EMoneyType.eArenaPoint:
                return "Dynamic_Currency_Icon_PVPking_Big";
            // Some types share a sprite: guild donate and guild war points use the same icon, and
            // labyrinth, group war and gem crystal all use the dragon icon.
            case EMoneyType.eGuildDonatePoint:
                return "Dynamic_Currency_Icon_GuildWar_Big";
            case EMoneyType.eUserDonatePoint:
                return "Dynamic_Currency_Icon_Guildpoint_Big";
            case EMoneyType.eAbyssPoint:
                return "Dynamic_Currency_Icon_Avis_Big";
            case EMoneyType.eLenusPoint:
                return "Dynamic_Currency_Icon_Lenus_Big";
            case EMoneyType.eGogi:
                return "Dynamic_Currency_Icon_PhysicalPower_Big";
            case EMoneyType.eExp:
                return "Dynamic_Currency_Icon_Exp_Big";
            case EMoneyType.eLabyrinthPoint:
                return "Dynamic_Currency_Icon_Dragon_Big";
            case EMoneyType.eMineCandle:
                return "Dynamic_Currency_Icon_Candle_Big";
            case EMoneyType.eRestPoint:
                return "Dynamic_Currency_Icon_Restpoint_Big";
            case EMoneyType.eGuildWarPoint:
                return "Dynamic_Currency_Icon_GuildWar_Big";
            case EMoneyType.eGroupWarPoint:
                return "Dynamic_Currency_Icon_Dragon_Big";
            case EMoneyType.eGemCrystal:
                return "Dynamic_Currency_Icon_Dragon_Big";
            case EMoneyType.eFriendshipPoint:
                return "Dynamic_Currency_Icon_FriendShip_Big";
            case EMoneyType.eConsumeItem:
                // The default -1 is passed straight to the config lookup, so callers must supply a
                // real entry id for consume items.
                FastBuf.ConsumeItem_config byEntry2 = ConfigMgr.getInstance().getByEntry<FastBuf.ConsumeItem_config>(sItemID);
                if (byEntry2 != null)
                {
                    return byEntry2.Icon;
                }
                // Breaking here instead of returning sends a missing config row to the gold
                // fallback below.
                break;
            case EMoneyType.eDragonCoin:
                return "Dynamic_Currency_Icon_DragonGold_Big";
            case EMoneyType.eRenownFight:
                return "Dynamic_Currency_Icon_RenownFight_Big";
            case EMoneyType.eRenownExp:
                return "Dynamic_Currency_Icon_RenownExp_Big";
            case EMoneyType.eRenownWealth:
                return "Dynamic_Currency_Icon_RenownWealth_Big";
            case EMoneyType.eUnitExp:
                return "Dynamic_Currency_Icon_HeroExp_Big";
        }
        return "Dynamic_Currency_Icon_Gold_Big";
    }

    /// <summary>
    /// Maps the type to a description string key and resolves it through STR.Get. sID is not read.
    /// Types not listed, including item-like types, pass an empty key.
    /// </summary>
    public static string GetMoneyDesc(EMoneyType type, short sID = -1)
    {
        string empty = string.Empty;
        switch (type)
        {
            case EMoneyType.eGold:
                empty = "UI25363";
                break;
            case EMoneyType.eCubic:
                empty = "UI25364";
                break;
            case EMoneyType.eArenaPoint:
                empty = "UI0481";
                break;
            case EMoneyType.eGuildDonatePoint:
                empty = "UI1063";
                break;
            case EMoneyType.eUserDonatePoint:
                empty = "UI1063";
                break;
            case EMoneyType.eAbyssPoint:
                empty = "UI0480";
                break;
            case EMoneyType.eLenusPoint:
                empty = "UI0433";
                break;
            case EMoneyType.eGogi:
                empty = "UI0482";
                break;
            case EMoneyType.eExp:
                empty = "UI1080";
                break;
            case EMoneyType.eLabyrinthPoint:
                empty = "UI0076";
                break;
            case EMoneyType.eMineCandle:
                empty = "UI0535";
                break;
            case EMoneyType.eRestPoint:
                empty = "UI0523";
                break;
            case EMoneyType.eGuildWarPoint:
                empty = "UI1065";
                break;
            case EMoneyType.eGroupWarPoint:
                empty = "UI21855";
                break;
            case EMoneyType.eFriendshipPoint:
                empty = "UI24249";
                break;
            case EMoneyType.eDragonCoin:
                empty = "UI24271";
                break;
            case EMoneyType.eRenownFight:
                empty = "UI24273";
                break;
            case EMoneyType.eRenownWealth:
                empty = "UI24277";
                break;
            case EMoneyType.eRenownExp:
                empty = "UI24275";
                break;
            case EMoneyType.eGemCrystal:
                empty = "UI25362";
                break;
            case EMoneyType.eUnitExp:
                empty = "UI25414";
                break;
        }
        // Every path resolves here, so the result is always whatever STR.Get gives for the chosen
        // key.
        return STR.Get(empty);
    }

    /// <summary>
    /// Returns the display name for a reward type. Unit, item, consume item and personal equipment
    /// types read the Name key from their config row for sID; the currency types use fixed keys.
    /// Several currency keys differ from GetMoneyDesc (gold, cubic, dragon coin, the renown types
    /// and gem crystal), so name and description are separate strings for those.
    /// </summary>
    public static string GetTypeName(EMoneyType type, int sID = -1)
    {
        string empty = string.Empty;
        switch (type)
        {
            // eMinItem and eUnitPiece do the same unit-or-monster lookup, so a piece is named
            // after its unit. When no row is found the name stays empty.
            case EMoneyType.eMinItem:
                {
                    FastBuf.Unit_config unitOrMonsterInfo2 = ConfigMgrHelper.GetUnitOrMonsterInfo(sID);
                    if (unitOrMonsterInfo2 != null)
                    {
                        empty = STR.Get(unitOrMonsterInfo2.Name);
                    }
                    break;
                }
            case EMoneyType.eUnitPiece:
                {
                    FastBuf.Unit_config unitOrMonsterInfo = ConfigMgrHelper.GetUnitOrMonsterInfo(sID);
                    if (unitOrMonsterInfo != null)
                    {
                        empty = STR.Get(unitOrMonsterInfo.Name);
                    }
                    break;
                }
            // Whole items and item pieces share the Item_config table and therefore the same name.
            case EMoneyType.eItem:
            case EMoneyType.eItemPiece:
                {
                    FastBuf.Item_config byEntry3 = ConfigMgr.getInstance().getByEntry<FastBuf.Item_config>(sID);
                    if (byEntry3 != null)
                    {
                        empty = STR.Get(byEntry3.Name);
                    }
                    break;
                }
            case EMoneyType.eConsumeItem:
                {
                    FastBuf.ConsumeItem_config byEntry2 = ConfigMgr.getInstance().getByEntry<FastBuf.ConsumeItem_config>(sID);
                    if (byEntry2 != null)
                    {
                        empty = STR.Get(byEntry2.Name);
                    }
                    break;
                }
            case EMoneyType.ePersonEquip:
                {
                    FastBuf.PerEquip_config byEntry = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(sID);
                    if (byEntry != null)
                    {
                        empty = STR.Get(byEntry.Name);
                    }
                    break;
                }
            case EMoneyType.eGold:
                empty = "UI0101";
                break;
            case EMoneyType.eCubic:
                empty = "UI0369";
                break;
            case EMoneyType.eArenaPoint:
                empty = "UI0481";
                break;
            case EMoneyType.eGuildDonatePoint:
                empty = "UI1063";
                break;
            case EMoneyType.eUserDonatePoint:
                empty = "UI1063";
                break;
            case EMoneyType.eAbyssPoint:
                empty = "UI0480";
                break;
            case EMoneyType.eLenusPoint:
                empty = "UI0433";
                break;
            case EMoneyType.eGogi:
                empty = "UI0482";
                break;
            case EMoneyType.eExp:
                empty = "UI1080";
                break;
            case EMoneyType.eLabyrinthPoint:
                empty = "UI0076";
                break;
            case EMoneyType.eMineCandle:
                empty = "UI0535";
                break;
            case EMoneyType.eRestPoint:
                empty = "UI0523";
                break;
            case EMoneyType.eGuildWarPoint:
                empty = "UI1065";
                break;
            case EMoneyType.eGroupWarPoint:
                empty = "UI21855";
                break;
            case EMoneyType.eFriendshipPoint:
                empty = "UI24249";
                break;
            case EMoneyType.eDragonCoin:
                empty = "UI24270";
                break;
            case EMoneyType.eRenownFight:
                empty = "UI24272";
                break;
            case EMoneyType.eRenownWealth:
                empty = "UI24276";
                break;
            case EMoneyType.eRenownExp:
                empty = "UI24274";
                break;
            case EMoneyType.eGemCrystal:
                empty = "UI25335";
                break;
            case EMoneyType.eUnitExp:
                empty = "UI25414";
                break;
        }
        return STR.Get(empty);
    }

    /// <summary>
    /// Fills the widget for one amount. The icon is always set. The value text colour is picked in
    /// order: isYellow wins; otherwise red when a positive needVal is above val; otherwise grey.
    /// For example, val 30 with needVal 50 is red, while needVal -1 never turns red. When maxVal is
    /// positive the text is "shown/max": val goes through ChangeToNewShowValue but maxVal is
    /// appended as a raw integer. Ends by rebinding the add button for this type.
    /// </summary>
    public void Set(EMoneyType type, int val, int sItemID = -1, int maxVal = -1, int needVal = -1, bool isYellow = false)
    {
        ContainerSys.TexContainer.single.SetSprite(GetIconName(type, sItemID), imgIcon);
        string empty = string.Empty;
        // The background changes only when both the Image and the selector exist and the type has
        // a background name; otherwise the sprite left by an earlier call stays.
        if (imgIconLightBg != null && uUISpriteSelector != null)
        {
            empty = GetIconLightBgName(type);
            if (!string.IsNullOrEmpty(empty))
            {
                uUISpriteSelector.SetSpriteName(empty);
            }
        }
        if (textVal != null)
        {
            if (isYellow)
            {
                textVal.color = new Color(1f, 237f / 255f, 84f / 255f, 1f);
            }
            else if (needVal > 0 && val < needVal)
            {
                textVal.color = Color.red;
            }
            else
            {
                // Equal red, green and blue channels give a neutral grey for the normal state.
                textVal.color = new Color(179f / 255f, 179f / 255f, 179f / 255f, 1f);
            }
            if (maxVal > 0)
            {
                textVal.text = CommonFun.ChangeToNewShowValue(val) + "/" + maxVal;
            }
            else
            {
                textVal.text = CommonFun.ChangeToNewShowValue(val);
            }
        }
        SetAddAction(type);
    }

    /// <summary>
    /// m_sRewardID becomes sItemID, so it only affects the icon of consume-item rewards; max, need
    /// and yellow stay at their defaults.
    /// </summary>
    public void Set(JRewardInfo infoReward)
    {
        Set(infoReward.m_eMoneyType, infoReward.m_nRewardValue, infoReward.m_sRewardID);
    }

    /// <summary>
    /// Children are searched only once, here, so the widget must be Awake before any Set call; a
    /// child added later is never picked up.
    /// </summary>
    private void Awake()
    {
        Transform transform = base.transform.FindChild("img_money");
        if (transform != null)
        {
            imgIcon = transform.GetComponent<Image>();
        }
        Transform txtMoneyTrans = base.transform.FindChild("txt_money");
        if (txtMoneyTrans != null)
        {
            textVal = txtMoneyTrans.GetComponent<Text>();
        }
        Transform imgMoneyBgTrans = base.transform.FindChild("img_money_bg");
        if (imgMoneyBgTrans != null)
        {
            imgIconLightBg = imgMoneyBgTrans.GetComponent<Image>();
            uUISpriteSelector = imgMoneyBgTrans.GetComponent<UUISpriteSelector>();
        }
        if (base.transform.FindChild("txt_spend_title") != null)
        {
            txtTitleName = base.transform.FindChild("txt_spend_title").GetComponent<Text>();
        }
        if (base.transform.FindChild("btn_add") != null)
        {
            btnAdd = base.transform.FindChild("btn_add").GetComponent<Button>();
        }
    }

    /// <summary>
    /// Same as Set plus a title. The short sItemID is widened to int for Set. SetAddAction already
    /// ran inside Set; because it clears listeners first, calling it again still leaves a single
    /// listener.
    /// </summary>
    public void SetMoneyInfo(EMoneyType type, int val, string titleName = "", short sItemID = -1, int maxVal = -1, int needVal = -1, bool isYellow = false)
    {
        Set(type, val, sItemID, maxVal, needVal, isYellow);
        if (txtTitleName != null)
        {
            txtTitleName.text = titleName;
        }
        // Rebinds the add button for the same type that Set just used.
        SetAddAction(type);
    }

    /// <summary>
    /// Shows "have/need" with the amount tinted by rich-text colour tags and both numbers formatted
    /// through ChangeToNewShowValue. It sets no Text.color and does not touch the add button, which
    /// keeps whatever listener an earlier call gave it.
    /// </summary>
    public void SetNeedMoneyInfo(EMoneyType type, int val, string titleName = "", int needVal = -1, int sItemID = -1)
    {
        if (txtTitleName != null)
        {
            txtTitleName.text = titleName;
        }
        ContainerSys.TexContainer.single.SetSprite(GetIconName(type, sItemID), imgIcon);
        string empty = string.Empty;
        if (imgIconLightBg != null && uUISpriteSelector != null)
        {
            empty = GetIconLightBgName(type);
            if (!string.IsNullOrEmpty(empty))
            {
                uUISpriteSelector.SetSpriteName(empty);
            }
        }
        // Meeting the requirement counts as enough: val 100 with needVal 100 is green, 99 is red.
        if (val >= needVal)
        {
            textVal.text = "<color='#00ff00'>" + CommonFun.ChangeToNewShowValue(val) + "</color>/" + CommonFun.ChangeToNewShowValue(needVal);
        }
        else
        {
            textVal.text = "<color='#ff0000'>" + CommonFun.ChangeToNewShowValue(val) + "</color>/" + CommonFun.ChangeToNewShowValue(needVal);
        }
    }

    /// <summary>
    /// Does nothing when there is no add button. Listeners are cleared first so a reused widget
    /// never keeps a handler from a previous type; types other than the four below leave the button
    /// with no listener.
    /// </summary>
    private void SetAddAction(EMoneyType type)
    {
        if (!(btnAdd == null))
        {
            btnAdd.onClick.RemoveAllListeners();
            switch (type)
            {
                case EMoneyType.eCubic:
                    btnAdd.onClick.AddListener(delegate
                    {
                        CommonFun.OpenModuleByType(LJFunType.RechargeActivity);
                    });
                    break;
                // Gold and dragon coin both open the shop mall.
                case EMoneyType.eGold:
                    btnAdd.onClick.AddListener(OpenShopMall);
                    break;
                case EMoneyType.eGogi:
                    btnAdd.onClick.AddListener(delegate
                    {
                        BuyPhysicalStrength();
                    });
                    break;
                case EMoneyType.eDragonCoin:
                    btnAdd.onClick.AddListener(OpenShopMall);
                    break;
            }
        }
    }

    /// <summary>
    /// Opens the shop on the mall tab. With no shop page it adds one; with a shop open on another
    /// tab it removes that page and adds a fresh one; with the mall already open it does nothing.
    /// openShopUIType is set before PageMgr.Add in both paths.
    /// </summary>
    private void OpenShopMall()
    {
        if (PageShop.obj == null)
        {
            Info.openShopUIType = LJFunType.ShopMall;
            PageShop pageShop = (PageShop)PageMgr.Add("PopupShop");
            pageShop.SetType(JDict.EShopType.eShopMall, 0);
        }
        else if (Info.openShopUIType != LJFunType.ShopMall)
        {
            PageMgr.RemoveTop(PageShop.obj);
            Info.openShopUIType = LJFunType.ShopMall;
            PageShop pageShop2 = (PageShop)PageMgr.Add("PopupShop");
            pageShop2.SetType(JDict.EShopType.eShopMall, 0);
        }
    }

    /// <summary>
    /// Builds and shows the confirm box for buying stamina. The message has three parts: cost as
    /// cubic name plus VIP refresh price, gain as stamina name plus the "BuyGogi" static config
    /// value cast to short, and count as purchases made so far over the VIP allowance. Nothing
    /// happens when no PageMgr exists.
    /// </summary>
    public void BuyPhysicalStrength()
    {
        byte buyGogiCnt = Info.jAccountInfo.m_byBuyGogiCnt;
        byte vIPCount = Info.GetVIPCount(JDict.ERefreshBuyType.eBuyGogiCnt);
        string typeName = GetTypeName(EMoneyType.eCubic);
        int vIPRefreshPrice = Info.GetVIPRefreshPrice(JDict.ERefreshBuyType.eBuyGogiCnt, -1, 0);
        string typeString = typeName + " " + vIPRefreshPrice;
        string typeName2 = GetTypeName(EMoneyType.eGogi);
        short oldStaticConfig = (short)ConfigMgrHelper.GetOldStaticConfig("BuyGogi");
        string typeString2 = typeName2 + " " + oldStaticConfig;
        string text = STR.Get("UI0559", typeString, typeString2, buyGogiCnt + " / " + vIPCount);
        if (PageMgr.obj != null)
        {
            // The command string carries the title key, message text and two buttons;
            // "finish_buy_gogi" is attached to the yes button, so the purchase happens only when
            // that command is handled.
            PageMgr.obj.ExcuteCommand("+MsgBox,Title:UI0568,Text:" + text + ",BtnYes:UI0003/finish_buy_gogi,BtnNo:UI0118");
        }
    }
}
