/*
 * Fetches the game's server list over HTTP with a retry-and-timeout loop. It also records drop and
 * money rewards on the account and announces them, and formats small helper values.
 * JCommonFunctions is a lazily created singleton component on its own GameObject that persists
 * across scene loads, and its coroutines run on that instance. StartInitServerList drives
 * GetServerList, which repeatedly launches GetServerList_ and watches the getServerList and
 * getServerListFail fields that the worker resets when it ends. SetReward turns a drop and a money
 * list into one flat reward list and writes them into the account. It then hands the list to the
 * SetRewardInfo coroutine, which pauses one second before each message.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using UnityEngine.UI;
using UtilSys;
using System.Collections.Generic;
using FastBuf;
using JClass;
using MiniJSON;

/// <summary>
/// 有关游戏的功能
/// </summary>
public class GameObjectActive : MonoBehaviour
{
	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Toggles the whole GameObject this component sits on, not just this component.
	/// </summary>
	public void SetShow(bool isShow)
	{
		gameObject.SetActive (isShow);
	}
}

public class JCommonFunctions : MonoBehaviour
{

    static JCommonFunctions _instance;


    /// <summary>
    /// Creates the singleton on first access: a new GameObject gets this component and is kept
    /// across scene loads, so coroutines started on it survive scene changes. Unity's overloaded
    /// bool test on _instance also treats a destroyed component as missing, so a fresh one is built
    /// after destruction.
    /// </summary>
    public static JCommonFunctions Instance
    {
        get
        {
            if (!_instance)
            {
                GameObject go = new GameObject("MsdkMgr");
                go.name = "JCommonFunctions";

                _instance = go.AddComponent<JCommonFunctions>();

                DontDestroyOnLoad(go);
            }

            return _instance;
        }
    }


	void Start () {
	
	}
	
	void Update () {
	
	}


	public void OnEnable()
	{
	}

	public void OnDisable()
	{
	}

    /// <summary>
    /// Clears the static reference so the next Instance access builds a new object instead of
    /// returning this destroyed one.
    /// </summary>
    protected void OnDestroy()
    {
        _instance = null;
    }


    #region 服务器列表相关

    /// <summary>
    /// Waits until the server list has loaded successfully, and only then lets Info finish its
    /// setup. Because GetServerList retries without limit, InitAfterServerList does not run while
    /// every attempt keeps failing.
    /// </summary>
    public IEnumerator StartInitServerList()
    {
        yield return StartCoroutine(GetServerList());
        Info.InitAfterServerList();
    }

    
    /// <summary>
    /// Each pass arms a timeout of 15 in RemainTime and starts one fetch. The inner loop polls once
    /// per frame until the worker clears getServerList or the budget reaches zero. On timeout the
    /// worker is stopped and the pass counts as failed. The outer loop repeats until a pass ends
    /// with getServerListFail false.
    /// </summary>
    public IEnumerator GetServerList()
    {
        while (true)
        {
            RemainTime.Set(RemainTime.EType.eGetServerListTimeout, 15);
            getServerList = StartCoroutine(GetServerList_());
            while (getServerList != null)
            {
                if (RemainTime.Get(RemainTime.EType.eGetServerListTimeout) <= 0)
                {
                    StopCoroutine(getServerList);
                    getServerList = null;
                    getServerListFail = true;
                    break;
                }
                yield return null;
            }

            // The worker sets this flag false on success and true on any error, so a failed or
            // timed-out pass immediately starts another attempt.
            if (!getServerListFail)
            {
                break;
            }
        } 
    }

    /// <summary>
    /// Shared with GetServerList_: the worker clears getServerList when it ends either way, which
    /// is what ends GetServerList's polling loop.
    /// </summary>
    private bool getServerListFail = false;
    private Coroutine getServerList;

    /// <summary>
    /// Builds the URL, downloads it, parses the JSON and fills Info. Every failure path goes
    /// through GetServerListFail and stops, and only reaching the end marks success.
    /// </summary>
    private IEnumerator GetServerList_()
    {
        FPSShow.CurServerIP = Info.ServerListURL;
        string url = string.Empty;
        StringBuilder url_sb = new StringBuilder(Info.ServerListURL);
        url_sb.Append(PlatformDefine.Instance.GameId);
        url_sb.Append("/" + Info.GetVersionString());
        url_sb.Append("/" + PlatformDefine.Instance.GetPlatformChannelId());
        url_sb.Append("/index.html");
        // Random.Range with int bounds excludes the upper value, so the suffix is 0 to 9998, and
        // varying the query keeps caches from serving an old list. The result is ServerListURL
        // directly followed by GameId, then /version/channel/index.html?nocache=4271 for example.
        url_sb.Append("?nocache=" + UnityEngine.Random.Range(0, 9999));
        url = url_sb.ToString();
        GameDebug.Log("serverListURL: " + url);
        WWW www = new WWW(url);
        yield return www;
        // A transport error ends the attempt before any Info state is touched.
        if (!string.IsNullOrEmpty(www.error))
        {
            GameDebug.LogError("RecommendServer www : " + www.error);
            GetServerListFail();
            yield break;
        }

        try
        {
            string content = www.text;
            GameDebug.Log(" GameConfig Content :  " + content);

            Dictionary<string, object> dictResult = new Dictionary<string, object>();
            dictResult = Json.Deserialize(content) as Dictionary<string, object>;
            object obj;
            // GameConfigInfo is required; without it nothing is cleared or added.
            if (!dictResult.TryGetValue("GameConfigInfo", out obj))
            {
                GameDebug.LogError("GameConfig dictResult.TryGetValue GameConfigInfo Error! | " + url);
                GetServerListFail();
                yield break;
            }

            Dictionary<string, object> singleDict = new Dictionary<string, object>();
            singleDict = obj as Dictionary<string, object>;
            // Every key in GameConfigInfo is stored through AddGameUrlByKey with its value
            // converted to a string.
            foreach (KeyValuePair<string, object> pair in singleDict)
            {
                Info.AddGameUrlByKey(pair.Key, System.Convert.ToString(pair.Value));
            }

            GameDebug.Log("Get GameConfig Info success");
            int nRecommendServerID = 0;
            // Existing server entries are cleared only after the config block has parsed, so a
            // failure before this point keeps the old list, while a failure later can leave it
            // partly filled.
            Info.ClearServerInfo();
            dictResult.TryGetValue("GameServerInfo", out obj);
            List<object> list = new List<object>();
            // A missing or non-list GameServerInfo leaves list null, and the foreach then throws
            // into the catch below, failing the attempt.
            list = obj as List<object>;
            foreach (object value in list)
            {
                Dictionary<string, object> info = new Dictionary<string, object>();
                info = value as Dictionary<string, object>;
                Info.ServerInfo serverInfo = new Info.ServerInfo();
                // Each entry uses single-letter keys: D id, A area, N name, P address, T port, S
                // state and B backups. A missing key or an unconvertible value throws and fails
                // the whole attempt.
                serverInfo.ID = System.Convert.ToInt32(info["D"]);
                serverInfo.Area = System.Convert.ToString(info["A"]);
                serverInfo.Name = System.Convert.ToString(info["N"]);
                serverInfo.IP = System.Convert.ToString(info["P"]);
                serverInfo.Port = (ushort)System.Convert.ToUInt16(info["T"]);
                serverInfo.State = (Info.ServerState)System.Convert.ToInt32(info["S"]);
                // 解析  服务器信息 
                Info.AddServerInfo(serverInfo);

                // 红色的服务器是 推荐服务器
                if (nRecommendServerID == 0 && serverInfo.State == Info.ServerState.Recommend)
                {
                    nRecommendServerID = serverInfo.ID;
                }

                // B lists backup endpoints as host:port pairs joined by '|'. A piece without ':'
                // is skipped and a non-numeric port becomes 0, so "hostA:8001|hostB" yields one
                // backup at port 8001. An empty B yields an empty list, which is still stored.
                string strBaks = (string)info["B"];
                string[] backips = strBaks.Split('|');
                List<Info.OtherServerInfo> infos = new List<Info.OtherServerInfo>();
                for (int ibakip = 0; ibakip < backips.Length; ibakip++)
                {
                    string backip = backips[ibakip];
                    string[] ipport = backip.Split(':');
                    if (ipport.Length >= 2)
                    {
                        Info.OtherServerInfo others = new Info.OtherServerInfo();
                        others.IP = ipport[0];
                        int _port;
                        int.TryParse(ipport[1], out _port);
                        others.Port = (ushort)_port;
                        infos.Add(others);
                    }
                }

                Info.SetOtherServerInfo(serverInfo.ID, infos);
            }

            // Only the first server flagged Recommend is chosen. If none is, the previous
            // RecommendServerID stays as it was.
            if (nRecommendServerID > 0)
            {
                Info.RecommendServerID = nRecommendServerID;
            }

        }
        catch (System.Exception ex)
        {
            // Any parse or conversion exception, such as an unexpected JSON shape, fails this
            // attempt so the outer loop retries.
            GameDebug.LogError("Get GameConfig ex : " + ex.ToString() + " | " + url);
            GetServerListFail();
            yield break;
        }

        // Reaching here is the only success path, and clearing getServerList is what ends the
        // polling loop.
        getServerListFail = false;
        getServerList = null;
    }

    /// <summary>
    /// Sets both fields GetServerList polls: the cleared handle ends its wait and the flag makes it
    /// start another attempt.
    /// </summary>
    void GetServerListFail()
    {
        getServerListFail = true;
        getServerList = null;
    }
    #endregion


    #region 自己包装的 相关功能

    /// <summary>
    /// 获取额外经验的时间
    /// </summary>
    /// <param name="expDif"></param>
    /// <param name="time"></param>
    public void GetExpTime(out int expDif, out float time)
    {
        time = 0;
        // The gap is world level minus account level, so it is negative when the account is ahead.
        // The first ExpAdd_config row whose inclusive Begin..End range holds the gap supplies the
        // time. For example, world level 50 and account level 45 give a gap of 5, which a row
        // 1..10 matches. With no match, time stays 0.
        expDif = Info.jAccountInfo.m_WorldLevel - Info.accountLv;
        ArrayList allDatas = ConfigMgr.getInstance().getList<ExpAdd_config>();
        foreach (ExpAdd_config item in allDatas)
        {
            if (expDif >= item.Begin && expDif <= item.End)
            {
                time = item.Times;
                break;
            }
        }
    }

    /// <summary>
    /// 将时间以一定模式显示
    /// </summary>
    /// <param name="timeSpend"></param>
    /// <returns></returns>
    public string FormatTime(int timeSpend)
    {
        string time = string.Empty;
        // 分钟
        int minInt = timeSpend / 60;

        // 秒
        int secInt = timeSpend - minInt * 60;
        // Integer division splits whole minutes from the remaining seconds: 125 gives 2 and 5,
        // shown as 02:05. D2 only pads, so 6000 shows as 100:00.
        time = string.Format("{0:D2}:{1:D2}", minInt, secInt);
        return time;
    }
    #endregion

    #region 通用 奖励

    /// <summary>
    /// Flattens everything granted into one JRewardInfo list in a fixed order: money first with
    /// reward ID -1, then Commons, SingleItems, units and personal equipment. From Commons and
    /// SingleItems only types 2, 3, 4, 5 and 8 are listed. The whole drop still goes to InsertItem
    /// regardless of type.
    /// </summary>
    public void SetReward(JDropInfo infoDrop, List<JMoneyInfo> listMoney, bool bNeedSelect = false, int nQuestID = -1, byte bStep = 0)
    {
        List<int> needSelectIndex = new List<int>();
        Dictionary<int, byte> pieceStar = new Dictionary<int, byte>();
        List<JRewardInfo> JRewardInfos = new List<JRewardInfo>();
        // A null money list only skips this step; it is still passed to InsertMoney below.
        if (listMoney != null)
        {
            foreach (JMoneyInfo moneyInfo in listMoney)
            {
                JRewardInfo rewardInfo = new JRewardInfo();
                rewardInfo.m_sRewardID = -1;
                rewardInfo.m_byRewardType = moneyInfo.m_byRewardType;
                rewardInfo.m_nRewardValue = moneyInfo.m_nGetValue;
                JRewardInfos.Add(rewardInfo);
            }

        }

        // The item type number is copied as the reward type, and the int config ID is cast to
        // short, which in unchecked C# wraps values above 32767.
        foreach (BagItemDetail common in infoDrop.Commons)
        {
            if (common.Type == 5)
            {
                JRewardInfo rewardInfo = new JRewardInfo();
                rewardInfo.m_sRewardID = (short)common.ConfigId;
                rewardInfo.m_byRewardType = 5;
                rewardInfo.m_nRewardValue = common.ChangeNum;
                JRewardInfos.Add(rewardInfo);
                continue;
            }
            else if (common.Type == 4)
            {
                JRewardInfo rewardInfo = new JRewardInfo();
                rewardInfo.m_sRewardID = (short)common.ConfigId;
                rewardInfo.m_byRewardType = 4;
                rewardInfo.m_nRewardValue = common.ChangeNum;
                JRewardInfos.Add(rewardInfo);
                continue;
            }
            else if (common.Type == 3)
            {
                JRewardInfo rewardInfo = new JRewardInfo();
                rewardInfo.m_sRewardID = (short)common.ConfigId;
                rewardInfo.m_byRewardType = 3;
                rewardInfo.m_nRewardValue = common.ChangeNum;
                JRewardInfos.Add(rewardInfo);
                continue;
            }
            else if (common.Type == 2)
            {
                JRewardInfo rewardInfo = new JRewardInfo();
                rewardInfo.m_sRewardID = (short)common.ConfigId;
                rewardInfo.m_byRewardType = 2;
                rewardInfo.m_nRewardValue = common.ChangeNum;
                needSelectIndex.Add(JRewardInfos.Count);
                JRewardInfos.Add(rewardInfo);
                continue;
            }
            else if (common.Type ==8)
            {
                JRewardInfo rewardInfo = new JRewardInfo();
                rewardInfo.m_sRewardID = (short)common.ConfigId;
                rewardInfo.m_byRewardType = 8;
                rewardInfo.m_nRewardValue = common.ChangeNum;
                JRewardInfos.Add(rewardInfo);
                continue;
            }

        }

        foreach (SingleItemDetail single in infoDrop.SingleItems)
        {
            if (single.ItemType == 5)
            {
                JRewardInfo rewardInfo = new JRewardInfo();
                rewardInfo.m_sRewardID = (short)single.ConfigId;
                rewardInfo.m_byRewardType = 5;
                rewardInfo.m_nRewardValue = single.ChangeNum;
                JRewardInfos.Add(rewardInfo);
                continue;
            }
            else if (single.ItemType == 4)
            {
                JRewardInfo rewardInfo = new JRewardInfo();
                rewardInfo.m_sRewardID = (short)single.ConfigId;
                rewardInfo.m_byRewardType = 4;
                rewardInfo.m_nRewardValue = single.ChangeNum;
                JRewardInfos.Add(rewardInfo);
                continue;
            }
            else if (single.ItemType == 3)
            {
                JRewardInfo rewardInfo = new JRewardInfo();
                rewardInfo.m_sRewardID = (short)single.ConfigId;
                rewardInfo.m_byRewardType = 3;
                rewardInfo.m_nRewardValue = single.ChangeNum;
                JRewardInfos.Add(rewardInfo);
                continue;
            }
            else if (single.ItemType == 2)
            {
                JRewardInfo rewardInfo = new JRewardInfo();
                rewardInfo.m_sRewardID = (short)single.ConfigId;
                rewardInfo.m_byRewardType = 2;
                rewardInfo.m_nRewardValue = single.ChangeNum;
                needSelectIndex.Add(JRewardInfos.Count);

                JRewardInfos.Add(rewardInfo);
                continue;
            }
            else if (single.ItemType == 8)
            {
                JRewardInfo rewardInfo = new JRewardInfo();
                rewardInfo.m_sRewardID = (short)single.ConfigId;
                rewardInfo.m_byRewardType = 8;
                rewardInfo.m_nRewardValue = single.ChangeNum;
                JRewardInfos.Add(rewardInfo);
                continue;
            }

        }


        // Each unit counts as one reward of type 1 with amount 1, whatever its grade.
        foreach (JUnitInfo unitinfo in infoDrop.UnitInfos)
        {
            JRewardInfo rewardInfo = new JRewardInfo();
            rewardInfo.m_sRewardID = (short)unitinfo.m_sUnitID;
            rewardInfo.m_byRewardType = 1;
            rewardInfo.m_nRewardValue = 1;

            pieceStar.Add(JRewardInfos.Count, (byte)unitinfo.m_byUnitGrade);

            JRewardInfos.Add(rewardInfo);

        }

        // Personal equipment becomes type 7, with its count as the amount.
        foreach (JPersonalEquipInfo equip in infoDrop.Equips)
        {
            JRewardInfo rewardInfo = new JRewardInfo();
            rewardInfo.m_sRewardID = equip.EquipID;
            rewardInfo.m_byRewardType = 7;
            rewardInfo.m_nRewardValue = (int)equip.m_nPersonalEquipCnt;

            JRewardInfos.Add(rewardInfo);
        }

        // The account is updated here before any message appears; the coroutine below only
        // announces.
        Info.jAccountInfo.InsertItem(infoDrop);
        Info.jAccountInfo.InsertMoney(listMoney, false);

        StartCoroutine(SetRewardInfo(JRewardInfos));
    }

    /// <summary>
    /// Shows one system message per reward and waits one second before each, so three rewards
    /// finish after about three seconds. The stored byte is read as EMoneyType. Types with no case,
    /// and entries whose config lookup returns null, show nothing but still cost their wait.
    /// </summary>
    public IEnumerator SetRewardInfo(List<JRewardInfo> JRewardInfos)
    {
        foreach (JRewardInfo JRewardInfo in JRewardInfos)
        {
            yield return new WaitForSeconds(1f);
            switch ((EMoneyType)JRewardInfo.m_byRewardType)
            {

                case EMoneyType.eMinItem:
                    {
                        // Every message uses the same UI24247 template, filled with the localized
                        // name and the amount as text.
                        Unit_config unit = ConfigMgrHelper.GetUnitOrMonsterInfo(JRewardInfo.m_sRewardID);
                        if (unit != null)
                        {
                            PageMgr.AddSystemMessage(STR.Get("UI24247", STR.Get(unit.Name), JRewardInfo.m_nRewardValue.ToString()), string.Empty, string.Empty, string.Empty);
                        }
                    }
                    break;
                case EMoneyType.eUnitPiece:
                    {
                        Unit_config unit = ConfigMgrHelper.GetUnitOrMonsterInfo(JRewardInfo.m_sRewardID);
                        if (unit != null)
                        {
                            PageMgr.AddSystemMessage(STR.Get("UI24247", STR.Get(unit.Name), JRewardInfo.m_nRewardValue.ToString()), string.Empty, string.Empty, string.Empty);
                        }
                    }
                    break;
                case EMoneyType.eItem:
                case EMoneyType.eItemPiece:
                    {
                        Item_config item = ConfigMgr.getInstance().getByEntry<Item_config>(JRewardInfo.m_sRewardID);
                        if (item != null)
                        {
                            PageMgr.AddSystemMessage(STR.Get("UI24247", STR.Get(item.Name), JRewardInfo.m_nRewardValue.ToString()), string.Empty, string.Empty, string.Empty);
                        }
                    }
                    break;
                case EMoneyType.eConsumeItem:
                    {
                        ConsumeItem_config item = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(JRewardInfo.m_sRewardID);
                        if (item != null)
                        {
                            PageMgr.AddSystemMessage(STR.Get("UI24247", STR.Get(item.Name), JRewardInfo.m_nRewardValue.ToString()), string.Empty, string.Empty, string.Empty);
                        }
                    }
                    break;
                case EMoneyType.eGemstone:
                    {
                        Gem_config item = ConfigMgr.getInstance().getByEntry<Gem_config>(JRewardInfo.m_sRewardID);
                        if (item != null)
                        {
                            PageMgr.AddSystemMessage(STR.Get("UI24247", STR.Get(item.GemName), JRewardInfo.m_nRewardValue.ToString()), string.Empty, string.Empty, string.Empty);
                        }
                    }
                    break;
                case EMoneyType.ePersonEquip:
                    {
                        PerEquip_config equip = ConfigMgr.getInstance().getByEntry<PerEquip_config>(JRewardInfo.m_sRewardID);
                        if (equip != null)
                        {
                            PageMgr.AddSystemMessage(STR.Get("UI24247", STR.Get(equip.Name), JRewardInfo.m_nRewardValue.ToString()), string.Empty, string.Empty, string.Empty);
                        }
                    }
                    break;
                // Currency rewards have no config entry, so a fixed localized key supplies the
                // name.
                case EMoneyType.eGold:
                    {
                        PageMgr.AddSystemMessage(STR.Get("UI24247", STR.Get("UI0101"), JRewardInfo.m_nRewardValue.ToString()), string.Empty, string.Empty, string.Empty);
                    }
                    break;
                case EMoneyType.eDragonCoin:
                    {
                        PageMgr.AddSystemMessage(STR.Get("UI24247", STR.Get("UI24270"), JRewardInfo.m_nRewardValue.ToString()), string.Empty, string.Empty, string.Empty);
                    }
                    break;
                case EMoneyType.eGemCrystal:
                    {
                        PageMgr.AddSystemMessage(STR.Get("UI24247", STR.Get("UI25335"), JRewardInfo.m_nRewardValue.ToString()), string.Empty, string.Empty, string.Empty);
                    }
                    break;
            }
        }
        yield return null;
    }
    #endregion

}
