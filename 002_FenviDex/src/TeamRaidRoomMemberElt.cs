/*
 * Drives one member slot of a team raid room: it shows either a filled player card or an empty
 * slot. Awake looks up every child widget by a fixed hierarchy path and wires the button handlers.
 * The room page then calls SetUserInfo with a member, or with null, and that call switches between
 * the Fill and Empty branches. The handlers read m_JbossUserInfo and m_intCostGogi, which the
 * refresh methods store. The handlers send requests through AdventureBossClient.single and do not
 * change the slot; it changes only when the next SetUserInfo call redraws it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using IndexList = System.Collections.Generic.List<int>;

public class TeamRaidRoomMemberElt : MonoBehaviour
{
    GameObject m_objFill;
    GameObject m_objOwner;
    GameObject m_objMember;
    Text m_txtNick;
    Text m_txtWarPowerVal;
    DynamicSlot m_slotHead;
    DynamicSlot[] m_slotParty = new DynamicSlot[3];
    Button m_btnKick;
    Button m_btnChangeParty;
    Text m_txtChangePartyName;

    GameObject m_objEmpty;
    Text m_txtHint;
    Image m_imgPosState;
    Button m_btnEmployOther;
    Text m_textEmployCost;
    Text m_textEmployBtnName;

    //------------------
    Button m_btnReady;
    Text m_txtReady;
    Text m_txtHeadReady;
    Image m_imgHeadReadyOk;
    Image m_imgHeadReadyNo;
    GameObject m_objPing;
    //------------------
    int m_intCostGogi;

    /// <summary>
    /// Starts as a non-null instance, so the ready, kick and change-party handlers can read it
    /// before the first SetUserInfo call stores a real member.
    /// </summary>
    JClass.JBossUserInfo m_JbossUserInfo = new JClass.JBossUserInfo();
    bool m_bLocked;

    protected void Start()
    {

    }

    protected void Awake()
    {
        // Every lookup in this method uses a fixed child path, so renaming or moving a node in the
        // prefab hierarchy breaks this slot.
        m_objFill = transform.FindChild("Fill").gameObject;
        m_objOwner = transform.FindChild("Fill/Owner").gameObject;
        m_objMember = transform.FindChild("Fill/Member").gameObject;
        m_txtNick = transform.FindChild("Fill/Nick").GetComponent<Text>();
        m_txtWarPowerVal = transform.FindChild("Fill/WarPower/Value").GetComponent<Text>();
        m_slotHead = transform.FindChild("Fill/Head").GetComponent<DynamicSlot>();

        for (int i = 0; i < 3; i++)
        {
            // The party slots are expected under the names party1, party2 and party3.
            m_slotParty[i] = this.transform.FindChild("Fill/party" + (i + 1)).GetComponent<DynamicSlot>();
        }


        m_btnKick = transform.FindChild("Fill/Kick").GetComponent<Button>();
        m_btnChangeParty = transform.FindChild("Fill/ChangeParty").GetComponent<Button>();
        m_txtChangePartyName = m_btnChangeParty.GetComponentInChildren<Text>();

        m_objEmpty = transform.FindChild("Empty").gameObject;
        m_txtHint = transform.FindChild("Empty/Hint").GetComponent<Text>();
        m_imgPosState = transform.FindChild("Empty/PosState").GetComponent<Image>();
        m_btnEmployOther = transform.FindChild("Empty/EmployOther").GetComponent<Button>();
        m_textEmployCost = transform.FindChild("Empty/EmployOther/strength/cost").GetComponent<Text>();
        m_textEmployBtnName = transform.FindChild("Empty/EmployOther/Text").GetComponent<Text>();

        //ready-------------------------
        m_btnReady = transform.FindChild("Fill/BtnReady").GetComponent<Button>();
        m_btnReady.onClick.AddListener(() => { OnClickReadyBtn(); });
        m_txtReady = transform.FindChild("Fill/BtnReady/Text").GetComponent<Text>();
        m_imgHeadReadyOk = transform.FindChild("Fill/imgHeadReadyOk").GetComponent<Image>();
        m_imgHeadReadyNo = transform.FindChild("Fill/imgHeadReadyNo").GetComponent<Image>();
        m_objPing = transform.FindChild("Fill/Ping").gameObject;
        //---------------------------

        m_btnKick.onClick.AddListener(() => { OnKickMember(); });
        m_btnChangeParty.onClick.AddListener(() => { OnChangeParty(); });
        m_btnEmployOther.onClick.AddListener(() => { OnClickEmployOther(); });
    }

    void OnEnable()
    {

    }

    /// <summary>
    /// Redraws the slot for one room member, or switches to the empty layout when info is null.
    /// bIsOwner marks whether this slot's user is the room owner, and it chooses between the owner
    /// and member badges.
    /// </summary>
    public void SetUserInfo(JClass.JBossUserInfo info, bool bIsOwner)
    {
        if (null == info)
        {
            RefreshEmptyInfo();
            return;
        }
        // The member is stored only on the non-null path, so after an empty refresh the handlers
        // still see the last member shown.
        m_JbossUserInfo = info;

        m_objFill.SetActive(true);
        m_objEmpty.SetActive(false);

        m_objOwner.SetActive(bIsOwner);
        m_objMember.SetActive(!bIsOwner);


        //粗赋值
        m_txtNick.text = info.IsRobot ? STR.Get(info.m_strNick) : info.m_strNick;

        m_txtWarPowerVal.text = info.WarPower.ToString();
        m_btnKick.gameObject.SetActive(false);

        // The head portrait uses the first unit of the member's list, so the list must hold at
        // least one unit.
        m_slotHead.SetUnitID((short)info.m_listUnitList[0].m_sUnitID, 0, 0);
        m_slotHead.SetAccountLvReal(info.m_sAccountLv);
        m_btnKick.gameObject.SetActive(false);
        // The local player's own slot offers only the change-party button. Other players' slots
        // instead get the kick button, which is shown only to the room admin and never for robots.
        if (info.m_nAccountUID == Info.jAccountInfo.m_nAccountUID)
        {
            m_btnChangeParty.gameObject.SetActive(true);

            m_txtChangePartyName.text = STR.Get("UI21907");
        }
        else
        {
            m_btnChangeParty.gameObject.SetActive(false);
            m_btnKick.GetComponentInChildren<Text>().text = STR.Get("UI21917");      //这是管理功能 是指队长管理房间内其他成员
            m_btnKick.gameObject.SetActive(AdventureBossClient.single.isAdmin && !info.IsRobot);
        }

        // Fills at most three party slots, and fewer if the member lists fewer units.
        for (int i = 0; i < 3 && i < info.m_listUnitList.Count; i++)
        {
            m_slotParty[i].SetUnitInfo(info.m_listUnitList[i], false);
        }

        ShowNetPingState(info, bIsOwner);
        ShowReadyState(info, bIsOwner);
    }
    /// <summary>
    /// Rebuilds this slot from the local account's fight team rather than from m_JbossUserInfo.
    /// Each party slot takes a unit UID, the head shows the first team member, and the chosen party
    /// is then sent to the server.
    /// </summary>
    public void RefreshPartyInfo()
    {
        for (int i = 0; i < Info.jAccountInfo.RealyFightTeam.Count; i++)
        {
            m_slotParty[i].SetUnitUID(Info.jAccountInfo.RealyFightTeam[i]);
        }

        JClass.JUnitInfo unitInfo = Info.GetUnitInfo(Info.jAccountInfo.RealyFightTeam[0], false);
        m_slotHead.SetUnitID((short)unitInfo.m_sUnitID, 0, 0);
        AdventureBossClient.single.Request_AdventureRoomSetTeam_C2S(Info.listAdAParty);
    }

    public void RefreshWarPower()
    {
        // Shows "0" when the local player's raid info is not loaded yet.
        if (m_txtWarPowerVal != null)
            m_txtWarPowerVal.text = Info.AdASelfInfo != null ? Info.AdASelfInfo.WarPower.ToString() : "0";
    }

    void OnKickMember()
    {
        if (PageTeamRaidRoomInfo.RoomInfo == null)
            return;
        if (m_JbossUserInfo == null)
            return;

        // Asks the server to kick the member this slot last showed; the slot itself is redrawn
        // only when a new room state arrives.
        AdventureBossClient.single.Request_AdventureRoomKick_C2S(m_JbossUserInfo.m_nAccountUID);
    }

    /// <summary>
    /// Toggles the local player's ready flag: 0 sends 1 and 1 sends 0, and any other stored value
    /// also sends 0.
    /// </summary>
    void OnClickReadyBtn()
    {
        int nRedyState = 0;
        switch (m_JbossUserInfo.m_bReadyState)
        {
            case 0://unready
                nRedyState = 1;
                break;
            case 1:
                nRedyState = 0;
                break;
            default:
                nRedyState = 0;
                break;
        }

        AdventureBossClient.single.Request_AdventureRoomReady_C2S(nRedyState);
    }

    /// <summary>
    /// Sets the ready markers and the ready button. Robots always show the ready mark and no
    /// button. The owner's slot shows nothing, because the owner does not ready up. A non-owner's
    /// own slot shows the button, labelled by the current state. Other players' slots show only the
    /// ready or not-ready mark.
    /// </summary>
    public void ShowReadyState(JClass.JBossUserInfo info, bool bIsOwner)
    {
        //for robot role
        if (info.IsRobot)
        {
            m_imgHeadReadyOk.gameObject.SetActive(true);
            m_imgHeadReadyNo.gameObject.SetActive(false);
            m_btnReady.gameObject.SetActive(false);

            return;
        }


        if (info.m_nAccountUID == Info.jAccountInfo.m_nAccountUID)//mine role
        {
            if (bIsOwner)// mine is the owner
            {
                m_imgHeadReadyOk.gameObject.SetActive(false);
                m_imgHeadReadyNo.gameObject.SetActive(false);
                m_btnReady.gameObject.SetActive(false);
            }
            else
            {
                // With state 1 the button shows the key UI24159, and with any other state it shows
                // UI24158; clicking it sends the opposite state through OnClickReadyBtn.
                if (info.m_bReadyState == 1)
                {
                    m_imgHeadReadyOk.gameObject.SetActive(true);
                    m_imgHeadReadyNo.gameObject.SetActive(false);
                    m_btnReady.gameObject.SetActive(true);
                    m_txtReady.text = STR.Get("UI24159");
                }
                else
                {
                    m_imgHeadReadyOk.gameObject.SetActive(false);
                    m_imgHeadReadyNo.gameObject.SetActive(true);
                    m_btnReady.gameObject.SetActive(true);
                    m_txtReady.text = STR.Get("UI24158");
                }

            }
        }
        else//other role
        {
            if (bIsOwner)// mine is the owner
            {
                m_imgHeadReadyOk.gameObject.SetActive(false);
                m_imgHeadReadyNo.gameObject.SetActive(false);
                m_btnReady.gameObject.SetActive(false);
            }
            else
            {
                m_imgHeadReadyOk.gameObject.SetActive(info.m_bReadyState == 1);
                m_imgHeadReadyNo.gameObject.SetActive(info.m_bReadyState != 1);
                m_btnReady.gameObject.SetActive(false);
            }
        }

    }


    /// <summary>
    /// Takes the local player's ping from the client connection and every other member's ping from
    /// the room data. It then lights one of three icons: below 100 gives green, 100 to 199 gives
    /// yellow, and 200 or more gives red. For example, a ping of 150 fails the first test, passes
    /// the second and shows yellow.
    /// </summary>
    public void ShowNetPingState(JClass.JBossUserInfo info, bool bIsOwner)
    {
        int nPing = -1;
        if (info.m_nAccountUID == Info.jAccountInfo.m_nAccountUID)
        {
            nPing = AdventureBossClient.single.nPing;
        }
        else
        {
            nPing = info.m_nPing;
        }

        GameDebug.Log("TeamRaidRoomMemberElt ShowNetPingState nPing " + nPing);

        if (nPing < 100)
        {
            m_objPing.transform.FindChild("ImageR").gameObject.SetActive(false);
            m_objPing.transform.FindChild("ImageG").gameObject.SetActive(true);
            m_objPing.transform.FindChild("ImageY").gameObject.SetActive(false);
            return;
        }
        if (nPing < 200)
        {
            m_objPing.transform.FindChild("ImageR").gameObject.SetActive(false);
            m_objPing.transform.FindChild("ImageG").gameObject.SetActive(false);
            m_objPing.transform.FindChild("ImageY").gameObject.SetActive(true);
            return;
        }
        {
            m_objPing.transform.FindChild("ImageR").gameObject.SetActive(true);
            m_objPing.transform.FindChild("ImageG").gameObject.SetActive(false);
            m_objPing.transform.FindChild("ImageY").gameObject.SetActive(false);
            return;
        }
    }

    void OnChangeParty()
    {
        // 不是房主 且已准备  无法改变阵容
        if (!AdventureBossClient.single.isAdmin && m_JbossUserInfo.m_bReadyState == 1)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24160"), string.Empty, string.Empty, string.Empty);
            return;
        }
        PageMgr.Add("PopupUnitInfo");
    }

    /// <summary>
    /// Hires a bot into the room. The cost comes from the last RefreshEmptyInfo call, and a cost of
    /// zero or less, such as when no config was found, makes the click do nothing.
    /// </summary>
    void OnClickEmployOther()
    {
        if (m_intCostGogi <= 0)
            return;
        // When the account's Gogi is below the cost, a system message is shown and no request is
        // sent.
        if (Info.jAccountInfo.m_sGogi < m_intCostGogi)
        {
            PageMgr.AddSystemMessage("UI24118", string.Empty, string.Empty, string.Empty);
            return;
        }

        if (PageTeamRaidRoomInfo.RoomInfo != null)
            AdventureBossClient.single.Request_AdventureRoomAddBot_C2S(PageTeamRaidRoomInfo.RoomInfo.roomUID);
    }

    /// <summary>
    /// Shows the empty-slot layout, with a lock or add icon and hint chosen by m_bLocked. It then
    /// reads the hire cost for the current room's wanted config.
    /// </summary>
    void RefreshEmptyInfo()
    {
        m_objFill.SetActive(false);
        m_objEmpty.SetActive(true);

        ContainerSys.TexContainer.single.SetSprite(m_bLocked ? "Dynamic_Pos_Lock" : "Dynamic_Pos_Add", m_imgPosState);
        m_txtHint.text = STR.Get(m_bLocked ? "UI21920" : "UI21918");

        GroupWarRoomInfo roomInfo = PageTeamRaidRoomInfo.RoomInfo;
        // Without a room, or without a matching config, the hire controls keep their previous
        // state and the cost is not updated.
        if (roomInfo == null)
            return;

        FastBuf.Wanted_config wantedInfo = ConfigMgr.getInstance().getByEntry<FastBuf.Wanted_config>(roomInfo.wantedId);
        if ((object)wantedInfo == null)
        {
            GameDebug.LogError("Wanted_config is null  wantedId :" + roomInfo.wantedId);
            return;
        }

        // Stored so that OnClickEmployOther can check the player's balance against the same value
        // that is displayed.
        m_intCostGogi = wantedInfo.AI_Pay;

        m_textEmployCost.text = wantedInfo.AI_Pay.ToString();
        m_textEmployBtnName.text = STR.Get("UI24116");
        // Only the room admin sees the cost and the hire button.
        m_textEmployCost.gameObject.SetActive(AdventureBossClient.single.isAdmin);
        m_btnEmployOther.gameObject.SetActive(AdventureBossClient.single.isAdmin);
        m_textEmployBtnName.gameObject.SetActive(AdventureBossClient.single.isAdmin);

    }
}
