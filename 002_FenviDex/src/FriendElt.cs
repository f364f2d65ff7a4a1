/*
 * Fills one friend-list row from either an LJFriendInfo or an LJRequestInfo, showing give/get or
 * agree/refuse buttons, and turns clicks into JNetClient.Obj calls keyed by the stored account id.
 * Awake resolves every widget and wires the listeners, so the Set methods must run after it.
 * bRequest remembers which Set method ran last and gates OpenLook.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using FenviDex;
using JClass;
using UnityEngine.UI;

public class FriendElt : MonoBehaviour
{
    Button btnGive;
    Text textGive;
    Image imgGiveIcon;
    ButtonEffect btnOneKeyGiveEffect;

    Button btnGet;
    Text textGet;
    Image imgGetIcon;
    ButtonEffect btnOneKeyGetEffect;

    Button btnAgree;
    Button btnRefuse;

    DynamicSlot Slot;
    Text textName;
    Text textFightScore;
    Text textGuild;

    bool bRequest = false;
    List<LJAccountBaseInfo> listRewardInfo = new List<LJAccountBaseInfo>();

    /// <summary>
    /// Sent with every click; stays -1 until a Set method assigns it.
    /// </summary>
    long nFriendId = -1;
    /// <summary>
    /// Only SetFriendInfo replaces this, so after SetRequestInfo it still holds the default or an
    /// earlier friend.
    /// </summary>
    LJFriendInfo friendInfo = new LJFriendInfo();
    public void SetFriendInfo(LJFriendInfo info)
    {
        bRequest = false;
        friendInfo = info;
        nFriendId = info.AccountId;
        Slot.SetUnitID((short)info.IconId, 0, 0);
        Slot.SetAccountLvReal(info.Level);
        Slot.SetBtnEnable(false);
        textName.text = info.CharName;
        textFightScore.text = info.FightValue.ToString();
        // Only an exact empty string falls back to the text under key UI0237.
        textGuild.text = info.GuildName == string.Empty ? STR.Get("UI0237") : info.GuildName;

        btnGive.gameObject.SetActive(true);
        btnGet.gameObject.SetActive(true);
        btnAgree.gameObject.SetActive(false);
        btnRefuse.gameObject.SetActive(false);

        textGive.text = (info.IsPresentToFriend == true) ? STR.Get("UI21685") : STR.Get("UI21684");
        // Give is enabled only while IsPresentToFriend is false; once true, the button greys out
        // and its label switches to key UI21685.
        btnGive.interactable = info.IsPresentToFriend == false;
        CommonFun.SetBtnStateBase(btnGive, info.IsPresentToFriend == false);

        // Example: IsPresentToMe true and IsReward false enables Get; IsReward true disables it
        // and shows key UI21687 whatever IsPresentToMe is.
        bool bInteractableGet = (info.IsPresentToMe == true && info.IsReward == false);
        textGet.text = info.IsReward == true ? STR.Get("UI21687") : STR.Get("UI21686");
        btnGet.interactable = bInteractableGet;
        CommonFun.SetBtnStateBase(btnGet, bInteractableGet);
    }

    public void SetRequestInfo(LJRequestInfo info)
    {
        bRequest = true;
        nFriendId = info.AccountId;
        Slot.SetUnitID((short)info.IconId, 0, 0);
        Slot.SetUnitLv((short)info.Level);
        textName.text = info.CharName;
        textFightScore.text = info.FightValue.ToString();
        textGuild.text = info.GuildName;

        btnGive.gameObject.SetActive(false);
        btnGet.gameObject.SetActive(false);
        btnAgree.gameObject.SetActive(true);
        btnRefuse.gameObject.SetActive(true);
    }

    void Awake()
    {
        Smart.BeginSearch(this);
        btnGive = Smart.CHILD<Button>("BtnGive");
        textGive = Smart.CHILD<Text>("BtnGive/Text");
        btnGet = Smart.CHILD<Button>("BtnGet");
        textGet = Smart.CHILD<Text>("BtnGet/Text");
        btnAgree = Smart.CHILD<Button>("BtnAgree");
        btnRefuse = Smart.CHILD<Button>("BtnRefuse");

        Slot = Smart.CHILD<DynamicSlot>("Slot");
        textName = Smart.CHILD<Text>("Name");
        textFightScore = Smart.CHILD<Text>("Fight/Value");
        textGuild = Smart.CHILD<Text>("Guild/Value");

        imgGiveIcon = transform.FindChild("BtnGive").GetComponent<Image>();
        imgGetIcon = transform.FindChild("BtnGet").GetComponent<Image>();
        btnOneKeyGiveEffect = Smart.CHILD<ButtonEffect>("BtnGive");
        btnOneKeyGetEffect = Smart.CHILD<ButtonEffect>("BtnGet");

        btnGive.onClick.AddListener(() => { OnClickGive(); });
        btnGet.onClick.AddListener(() => { OnClickGet(); });
        btnAgree.onClick.AddListener(() => { OnClickAgree(); });
        btnRefuse.onClick.AddListener(() => { OnClickRefuse(); });
    }

    void OnClickGive()
    {
        FenviDex.JNetClient.Obj.FriendPresentGogi_C2S(nFriendId);
    }
    void OnClickGet()
    {
        FenviDex.JNetClient.Obj.FriendGetGogi_C2S(nFriendId);
    }
    void OnClickAgree()
    {
        // Agree and refuse share one call and differ only in the second argument: 1 here, 2 in
        // OnClickRefuse.
        FenviDex.JNetClient.Obj.FriendRequestAcceptOrRefuse_C2S(nFriendId, 1);
    }
    void OnClickRefuse()
    {
        FenviDex.JNetClient.Obj.FriendRequestAcceptOrRefuse_C2S(nFriendId, 2);
    }

    public void OpenLook()
    {
        // Request rows carry no LJFriendInfo, so the popup is skipped rather than opened with
        // stale data.
        if (bRequest)
            return;
        PageFriendLook pfl = (PageFriendLook)PageMgr.Add("PopupFriendLook");
        pfl.SetInfo(friendInfo);
    }
}
