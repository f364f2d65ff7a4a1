/*
 * Fills one recommended-player row from an LJRecommendedInfo and sends a friend request for that
 * account when its single button is clicked. Awake must run before SetFriendInfo, which writes
 * into the widgets it looks up.
 */
using UnityEngine;
using System.Security;
using FenviDex;
using JClass;
using UnityEngine.UI;

public class FriendRecommendElt : MonoBehaviour
{
    Button btnRequest;
    Text textRequest;
    Image imgRequestIcon;
    ButtonEffect btnRequestEffect;

    DynamicSlot Slot;
    Text textName;
    Text textFightScore;
    Text textGuild;

    /// <summary>
    /// Stays -1 until SetFriendInfo runs; it is the id sent by the request button.
    /// </summary>
    long nFriendId = -1;
    public void SetFriendInfo(LJRecommendedInfo info)
    {
        nFriendId = info.AccountId;
        Slot.SetUnitID((short)info.IconId, 0, 0);
        Slot.SetUnitLv((short)info.Level);
        textName.text = info.CharName;
        textFightScore.text = info.FightValue.ToString();
        textGuild.text = info.GuildName;
    }

    void Awake()
    {
        Smart.BeginSearch(this);
        btnRequest = Smart.CHILD<Button>("BtnRequest");
        textRequest = Smart.CHILD<Text>("BtnRequest/Text");
        imgRequestIcon = Smart.CHILD<Image>("BtnRequest");
        btnRequestEffect = Smart.CHILD<ButtonEffect>("BtnRequest");

        Slot = Smart.CHILD<DynamicSlot>("Slot");
        textName = Smart.CHILD<Text>("Name");
        textFightScore = Smart.CHILD<Text>("Fight/Value");
        textGuild = Smart.CHILD<Text>("Guild/Value");

        btnRequest.onClick.AddListener(() => { OnClickGive(); });
    }

    void OnClickGive()
    {
        FenviDex.JNetClient.Obj.SendFriendRequest_C2S(nFriendId);
    }

    public void SetBtnGrey()
    {
        btnRequest.interactable = false;
        CommonFun.SetBtnStateBase(btnRequest, false);
    }
}
