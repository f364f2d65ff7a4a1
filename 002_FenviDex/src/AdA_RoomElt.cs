/*
 * Fills one room entry in the room list from a GroupWarRoomInfo and sends the join request when
 * its button is clicked. SetRoomInfo looks up the wanted and dungeon configs, writes the labels,
 * cost, rewards and ping icon, and stores the room for MsgOkJoin and ShowNetPingState. The join
 * button's listener captures that room's type, UID and power requirement. OnClickJoin copies them
 * into fields, then joins either directly or through CheckStrength. MsgOkJoin reads the room,
 * wanted config and required power that the two earlier steps set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FastBuf;
using JClass;

public class AdA_RoomElt : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance being woken, so with several room entries alive it holds
    /// whichever woke last.
    /// </summary>
    public static AdA_RoomElt obj = null;

    private AdA_WantedElt       m_WantedInfo = null;

    private Text                m_txtName = null;
    private Text                m_txtPowerLimit = null;
    private Text                m_txtPowerLimitValue = null;
    private Text                m_txtMemberCount = null;

    private MoneyInfo           m_costStamina = null;
    private MoneyInfo           m_getAdAPoint = null;

	private DynamicSlot[]       m_slotRewards = new DynamicSlot[3];
    private Button              m_btnJoin = null;

    private GameObject          m_objPing = null;

    // 房间内容
    private Wanted_config m_wantedInfo = null;      //  悬赏配置
    private GroupWarRoomInfo    m_roomInfo = null;
    /// <summary>
    /// Filled in OnClickJoin from the values the clicked button captured, not in SetRoomInfo.
    /// </summary>
    private string              m_roomUID = string.Empty;
    private int                 m_requireWarPower = -1;     // 战力
    private int                 m_wantedId  = -1;   //  悬赏ID

    public void SetRoomInfo(GroupWarRoomInfo info)
    {
        // All three reward slots are hidden first so that slots from a previously shown room do
        // not stay visible; below, only rooms whose type is not 2 turn some back on.
        for (int i = 0; i < 3; ++i)
        {
            m_slotRewards[i].gameObject.SetActive(false);
        }

        // A null room or an unknown wanted ID hides the whole entry; an unknown dungeon only
        // returns, leaving the earlier texts in place.
        if (info == null)
        {
            GameDebug.LogError("Nonsense room info.");
            this.gameObject.SetActive(false);
            return;
        }
        m_roomInfo = info;
        m_wantedId = info.wantedId;

        Wanted_config wantedCfg = ConfigMgr.getInstance().getByEntry<Wanted_config>(info.wantedId);
        if (wantedCfg == null)
        {
            GameDebug.LogError("Invalid Wanted ID | " + info.wantedId);
            this.gameObject.SetActive(false);
            return;
        }

        m_wantedInfo = wantedCfg;

        Dungeon_config dunCfg = ConfigMgr.getInstance().getByEntry<Dungeon_config>(wantedCfg.RaidID);
        if (dunCfg == null)
        {
            GameDebug.LogError("Nonsense Dungeon Info");
            return;
        }

        m_WantedInfo.SetWantedID(-1, info.wantedId, (GroupWarType)info.roomType, false);

        m_txtName.text = info.roomName;

        // The label differs when the room sets no power requirement of its own (zero) and the
        // dungeon's recommended power is shown instead.
        m_txtPowerLimit.text = STR.Get(info.requireWarPower == 0 ? "UI21521" : "UI21803");

        // Example: requireWarPower 0 with RecommendAbility 5000 shows 5000, and requireWarPower
        // 8000 shows 8000.
        int iPowerLimit = info.requireWarPower == 0 ? dunCfg.RecommendAbility : info.requireWarPower;
        m_txtPowerLimitValue.text = iPowerLimit.ToString();
        if(Info.AdASelfInfo != null && Info.AdASelfInfo.WarPower < iPowerLimit)
            m_txtPowerLimitValue.color = Color.red;

        m_txtMemberCount.text = info.currentNum + "/3";   // 队伍人数

        // Room type 2 hides the Gogi cost and shows the wanted config's gold reward; every other
        // type shows the Gogi cost, a renown value and the drop rewards.
        if (info.roomType == 2)
        {
            m_costStamina.gameObject.SetActive(false);
            m_getAdAPoint.SetMoneyInfo((EMoneyType)(wantedCfg.Gold_rewardtype), wantedCfg.Gold_rewardvalue, string.Empty, -1, -1, -1, false);
        }
        else
        {
            m_costStamina.gameObject.SetActive(true);
            m_costStamina.SetMoneyInfo(EMoneyType.eGogi, wantedCfg.Gogi, string.Empty, -1, -1, -1, false);

            List<int> praes = StrParser.ParseDecIntListEx(wantedCfg.Prestige_New, 0, '|');
            // Uses the third '|'-separated value of Prestige_New, so that string needs at least
            // three entries.
            m_getAdAPoint.SetMoneyInfo(EMoneyType.eRenownExp, praes[2], string.Empty, -1, -1, -1, false);

            // 加载悬赏
            List<JRewardInfo> rewards = ConfigMgrHelper.GetRewardFromString(wantedCfg.Drop_itemID);
            // Shows at most three rewards: with five rewards only the first three appear, and with
            // one reward the second and third slots stay hidden from the reset above.
            for (int i = rewards.Count, j = 0; j < i && j < 3; j++)
            {
                m_slotRewards[j].gameObject.SetActive(true);
                m_slotRewards[j].SetRewardInfo(rewards[j], false);
            }

        }
        ShowNetPingState();

        // Replaces any earlier runtime listener so a click joins only the room shown now.
        m_btnJoin.onClick.RemoveAllListeners();
        // The lambda captures this call's info, so a click joins the room this entry displays.
        m_btnJoin.onClick.AddListener(() => { OnClickJoin(info.roomType, info.roomUID, info.requireWarPower); });
    }

    /// <summary>
    /// Cooperate rooms join at once. Employ rooms join at once when Info.StrengthToggle is set and
    /// otherwise go through CheckStrength. Any other type does nothing.
    /// </summary>
    private void OnClickJoin(int roomType, string nRoomUID, int requireWarPower)
    {
        m_roomUID = nRoomUID;
        m_requireWarPower = requireWarPower;

        if ((byte)roomType == (byte)GroupWarType.Cooperate)
            MsgOkJoin();
        else if ((byte)roomType == (byte)GroupWarType.Employ)
        {
            if(!Info.StrengthToggle)
                CheckStrength();
            else
                MsgOkJoin();
        }
        
    }

    /// <summary>
    /// When the wanted config's Gogi cost exceeds the account's m_sGogi and the toggle is off, a
    /// message box with a toggle opens instead of joining. Its yes button is tagged Join_Room and
    /// its no button close_page.
    /// </summary>
    private void CheckStrength()
    {
        int nGogi = m_wantedInfo.Gogi;

        if (nGogi > Info.jAccountInfo.m_sGogi)
        {

            if (!Info.StrengthToggle)
            {

                PageMsgBox msgbox = PageMgr.AddMsgBox();
                msgbox.SetTitle(STR.Get("UI0000"));
                msgbox.SetText(STR.Get("UI25506"));
                
                msgbox.SetToggleActive(true);
                msgbox.SetBtnYes("UI0004", "Join_Room");
                msgbox.SetBtnNo("UI0005", "close_page");
            }
            else
                MsgOkJoin();
        }
        else
        {
            MsgOkJoin();
        }
    }

    /// <summary>
    /// Missing room, player info or wanted config gives one system message, and a WarPower below
    /// m_requireWarPower gives another. A room whose requirement is 0 therefore accepts any
    /// WarPower of 0 or more, even though its label showed the dungeon's recommended power.
    /// </summary>
    public void MsgOkJoin()
    {
        if (m_roomInfo == null || Info.AdASelfInfo == null || m_wantedInfo == null)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21304"), string.Empty, string.Empty, string.Empty);
            return;
        }
        if(Info.AdASelfInfo.WarPower < m_requireWarPower)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21506"), string.Empty, string.Empty, string.Empty);
            return;
        }
        AdventureBossClient.single.Request_AdventureRoomEnter_C2S(Info.jAccountInfo.m_strNick, m_roomUID);

        if (null != PageAdA_RoomList.obj)
            PageAdA_RoomList.obj.SetSelectRoomUID(m_roomUID);
    }

    /// <summary>
    /// Exactly one child image is shown: ImageG below 100, ImageY from 100 to 199 and ImageR from
    /// 200 up. For example, a ping of 150 shows ImageY.
    /// </summary>
    public void ShowNetPingState()
    {
        int nPing = m_roomInfo.roomPing;

        GameDebug.Log("AdA_RoomElt ShowNetPingState nPing " + nPing);

        if (nPing < 100)
        {
            m_objPing.transform.FindChild("ImageR").gameObject.SetActive(false);
            m_objPing.transform.FindChild("ImageG").gameObject.SetActive(true);
            m_objPing.transform.FindChild("ImageY").gameObject.SetActive(false);
        }
        else if (nPing < 200)
        {
            m_objPing.transform.FindChild("ImageR").gameObject.SetActive(false);
            m_objPing.transform.FindChild("ImageG").gameObject.SetActive(false);
            m_objPing.transform.FindChild("ImageY").gameObject.SetActive(true);
        }
        else
        {
            m_objPing.transform.FindChild("ImageR").gameObject.SetActive(true);
            m_objPing.transform.FindChild("ImageG").gameObject.SetActive(false);
            m_objPing.transform.FindChild("ImageY").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Caches child components by fixed hierarchy paths; a missing path makes the chained
    /// GetComponent call throw a NullReferenceException.
    /// </summary>
    protected void Awake()
    {
        m_WantedInfo = transform.FindChild("WantedInfo").GetComponent<AdA_WantedElt>();

        for (int i = 0; i < 3; ++i)
        {
            m_slotRewards[i] = transform.FindChild("slot" + (i + 1).ToString()).GetComponent<DynamicSlot>();
        }

        m_txtName           = transform.FindChild("Name").GetComponent<Text>();
        m_txtPowerLimit     = transform.FindChild("Power").GetComponent<Text>();
        m_txtPowerLimitValue = transform.FindChild("Power/Value").GetComponent<Text>();
        m_txtMemberCount    = transform.FindChild("MemberCount/Value").GetComponent<Text>();

        m_costStamina = transform.FindChild("Stamina").GetComponent<MoneyInfo>();
        m_getAdAPoint = transform.FindChild("AdAPoint").GetComponent<MoneyInfo>();

        m_btnJoin = transform.FindChild("Join").GetComponent<Button>();

        m_objPing = transform.FindChild("WantedInfo/Ping").gameObject;

        obj = this;
    }
}
