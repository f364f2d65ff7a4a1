using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The adventure screen that shows one of the AdAShowType panels (distribute, shop, sell platform,
/// market, ...). ShowType is chosen before the page opens; the panel itself is the AdA_Common_Type
/// under the page. The page keeps the wanted target picked on the map, the tokens in the bag and the
/// market listing of the last cancel-market reply.
/// </summary>
public class PageAdA_Common : Page
{
    public static PageAdA_Common obj = null;
    public static AdAShowType ShowType = AdAShowType.None;

    public CancelMarketGetInfo_S2C ConsignSaleTokenInMarket = null;
    public Dictionary<long, int> dicToknesInBag = new Dictionary<long, int>();

    private AdA_Common_Type commonType = null;
    private AdAShowType lastShowType = AdAShowType.None;
    private long selectedWantedUID = -1;
    private int selectedWantedID = -1;

    /// <summary>
    /// A raid party can be sent as it is when the current fight team is full (three heroes, as
    /// the entrance demands).
    /// </summary>
    public static bool GetDefaultTeamRaidParty()
    {
        return Info.jAccountInfo.RealyFightTeam != null && Info.jAccountInfo.RealyFightTeam.Count >= 3;
    }

    protected override void Awake()
    {
        base.Awake();
        obj = this;
        commonType = GetComponentInChildren<AdA_Common_Type>(true);
    }

    protected override void Start()
    {
        base.Start();
        RefreshMap();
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
    /// Re-reads the token bag and refreshes the panel of the current show type.
    /// </summary>
    public void RefreshMap()
    {
        dicToknesInBag = Info.GetWantedTokenInBag();
        if (commonType == null)
        {
            return;
        }
        commonType.SetPlayerAllInfo();
        commonType.RefreshPartyInfo();
        commonType.RefreshWarPower();
        if (ShowType == AdAShowType.Distribute)
        {
            commonType.SetDistributeMyInfo(dicToknesInBag.Count);
        }
    }

    public void RefreshWarPower()
    {
        if (commonType != null)
        {
            commonType.RefreshWarPower();
        }
    }

    public void SelectWanted(long nWantedUID, int nWantedID)
    {
        selectedWantedUID = nWantedUID;
        selectedWantedID = nWantedID;
    }

    /// <summary>
    /// Asks the adventure server for a room of the given kind against the selected wanted target.
    /// </summary>
    public void CreateRoom(JClass.GroupWarType type)
    {
        if (selectedWantedID < 0)
        {
            return;
        }
        AdventureBossClient.single.Request_AdventureRoomCreate_C2S((byte)type, selectedWantedID, string.Empty, false, 0);
    }

    /// <summary>
    /// Switches to the given panel, remembering the one shown before; asking for the panel already
    /// shown goes back to the one before it.
    /// </summary>
    public void OnClickBackToLastShowType(AdAShowType type)
    {
        if (ShowType == type && lastShowType != AdAShowType.None)
        {
            type = lastShowType;
        }
        lastShowType = ShowType;
        ShowType = type;
        RefreshMap();
    }
}
