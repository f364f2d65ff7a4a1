/*
 * Shows the mining-ranking reward panel: the reward earned by the player's best (history) rank,
 * the reward for the current rank, and the reward one tier higher. At wake-up it groups the
 * MineRanking_config rows by Level. SetRewardInfo then takes the player's rank data, finds the
 * matching rows and lays out item slots under the three reward containers. Claiming goes through
 * the network client, and UpdateRewardState refreshes the button afterwards. The static obj points
 * to the enabled instance so other code can reach it.
 */
using FastBuf;
using JClass;
using JDict;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PageDwarvenMineReward : PageTiny
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only while it still refers to this instance, so a
    /// newer page is not wiped by an older one being destroyed.
    /// </summary>
    public static PageDwarvenMineReward obj = null;
    private Button btnDraw;
    private Image imgIcon;
    private Text txtDraw;
    private Text txtCurRank;
    private Text txtHistoryRank;
    private Text txtNextRank;

    private Transform trReward;
    private Transform trReward1;
    private Transform trReward2;
    /// <summary>
    /// Group index (0, 1, 2…) to that group's rows; filled once by initConfig.
    /// </summary>
    private Dictionary<int, List<MineRanking_config>> dictRankInfos = new Dictionary<int, List<MineRanking_config>>();
    /// <summary>
    /// Level of each group, at the same index as dictRankInfos; slots past the last group stay 0.
    /// </summary>
    private int[] levels = new int[5];
    protected override void Awake()
    {
        base.Awake();
        // Child lookups below are relative to "Board"; Smart.OUT closes that scope.
        this.SetCommonFrameInfo(STR.Get("UI21269"), "default", null, false, true);
        Smart.BeginSearch(this);
        Smart.IN("Board");
        trReward = Smart.CHILD<Transform>("reward");
        trReward1 = Smart.CHILD<Transform>("reward1");
        trReward2 = Smart.CHILD<Transform>("reward2");
        btnDraw = Smart.CHILD<Button>("BtnDraw");
        // The draw button's own Image, which gets greyed when the reward cannot be claimed.
        imgIcon = Smart.CHILD<Image>("BtnDraw");
        txtDraw = Smart.CHILD<Text>("BtnDraw/Text");
        txtHistoryRank = Smart.CHILD<Text>("text_history");
        txtCurRank = Smart.CHILD<Text>("img1/text");
        txtNextRank = Smart.CHILD<Text>("img2/text");
        btnDraw.onClick.AddListener(() =>
        {
            OnClickDraw();
        });
        Smart.OUT();
        // Must run before SetRewardInfo, which reads dictRankInfos and levels.
        initConfig();
    }
    /// <summary>
    /// Splits the config list into runs of equal Level, in list order. Rows with levels 30,30,60,90
    /// give groups {0:[30,30], 1:[60], 2:[90]} and levels {30,60,90,0,0}. It expects at least one
    /// row, and rows of one level must be next to each other. Room exists for five groups only.
    /// </summary>
    void initConfig()
    {
        var values = ConfigMgr.getInstance().getList<MineRanking_config>();
        MineRanking_config tempConfig = (MineRanking_config)values[0];
        int level = levels[0] = tempConfig.Level;
        List<MineRanking_config> temp = new List<MineRanking_config>();
        int groupIndex = 0;
        for(int i=0;i<values.Count;i++)
        {
            tempConfig =(MineRanking_config)values[i];
            if (tempConfig.Level == level) temp.Add(tempConfig);
            else
            {
                // The list is copied because temp is cleared and reused for the next run.
                dictRankInfos.Add(groupIndex, new List<MineRanking_config>(temp));
                groupIndex++;
                temp.Clear();
                level = levels[groupIndex] = tempConfig.Level;
                temp.Add(tempConfig);
            }
        }
        // Stores the last run, which the loop never closes.
        dictRankInfos.Add(groupIndex, new List<MineRanking_config>(temp));
    }
    //挖矿排行数据展示
    public void SetRewardInfo(LJMyMineInfo myRankInfo)
    {
        bool isHistoryRank = myRankInfo.HistoryRank > 0;
        // Claimable only when a history rank exists (above 0) and it has not been received yet.
        btnDraw.enabled = (!myRankInfo.IsReceive && isHistoryRank);
        imgIcon.material = (myRankInfo.IsReceive || !isHistoryRank) ? new Material(Bundle.single.UiGreyShader) : null;
        txtDraw.text = myRankInfo.IsReceive ? STR.Get("UI21605") : STR.Get("UI21545");
        txtHistoryRank.text = isHistoryRank ? STR.Get("UI21940", myRankInfo.HistoryRank.ToString()) : STR.Get("UI21948");
        CreateHistoryRewardItem(myRankInfo.HistoryRank, myRankInfo.HistoryFloor, trReward);
        // A current rank of -1 means no current rank, so the current and next-tier rewards are
        // left out.
        if(myRankInfo.CurrentRank != -1)
        {
            txtCurRank.text = STR.Get("UI21938", myRankInfo.CurrentRank.ToString());
            CreateRewardItem(myRankInfo.CurrentRank);
        }
    }
    /// <summary>
    /// Called after a claim result, isDraw true meaning received; it also keeps the ranking page in
    /// step if that page is open.
    /// </summary>
    public void UpdateRewardState(bool isDraw)
    {
        btnDraw.enabled = !isDraw;
        imgIcon.material = isDraw ? new Material(Bundle.single.UiGreyShader) : null;
        txtDraw.text = isDraw ? STR.Get("UI21605") : STR.Get("UI21545");
        if (PageDwarvenMineRanking.obj != null)
            PageDwarvenMineRanking.obj.SetMyRankInfo(isDraw);
    }

    protected override void Start()
    {
        base.Start();
        ContainerSys.MusicContainer.single.Play("quantum");
    }
    void OnClickDraw()
    {
        FenviDex.JNetClient.Obj.MineReceiveTopReward_C2S();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
            obj = null;
    }
    private void OnEnable()
    {
        obj = this;
    }
    #region 奖励展示
    /// <summary>
    /// Finds the group whose Level equals floor exactly; if none matches, rankInfos stays empty and
    /// nothing is drawn. A Rank of "5" matches only rank 5, and "4|10" matches 4 through 10
    /// inclusive. The first matching row wins.
    /// </summary>
    void CreateHistoryRewardItem(int rank,int floor,Transform trans)
    {
        MineRanking_config mineRankInfo = null;
        List<MineRanking_config> rankInfos = new List<MineRanking_config>();
        for(int i=0;i< levels.Length;i++)
        {
            if(floor == levels[i] && dictRankInfos.ContainsKey(i))
            {
                rankInfos = dictRankInfos[i];
                break;
            }
        }
        foreach(var _config in rankInfos)
        {
            string[] rankRange = _config.Rank.Split('|');
            if (rankRange.Length == 1)
            {
                if (int.Parse(rankRange[0]) == rank)
                {
                    mineRankInfo = _config;
                    break;
                }
            }
            else if(rankRange.Length==2)
            {
                if(rank >= int.Parse(rankRange[0]) && rank <= int.Parse(rankRange[1]) )
                {
                    mineRankInfo = _config;
                    break;
                }
            }
        }
        if (mineRankInfo != null)
        {
            // Reward holds entries joined by '_', each "type|id|count"; "3|12|1_60|0|500" gives
            // two slots.
            string[] reward = mineRankInfo.Reward.Split('_');
            int idx = 0;
            foreach( string itemStr in reward)
            {
                string[] items = itemStr.Split('|');
                int rewardType = int.Parse(items[0]);
                short sID = (short)int.Parse(items[1]);
                int nCnt = int.Parse(items[2]);
                CreateItemSlot(ref idx, rewardType, sID, nCnt, trans);
            }
        }
    }
    /// <summary>
    /// Unlike the history reward, the group is the first one whose Level is at least the account
    /// level, so account level 45 with levels {30,60,90} uses group 1.
    /// </summary>
    void CreateRewardItem(int rank)
    {
        MineRanking_config mineRankInfo = null;
        List<MineRanking_config> rankInfos = new List<MineRanking_config>();
        for (int i = 0; i < levels.Length; i++)
        {
            if (Info.accountLv <= levels[i])
            {
                rankInfos = dictRankInfos[i];
                break;
            }
        }
        foreach (var _config in rankInfos)
        {
            string[] rankRange = _config.Rank.Split('|');
            if (rankRange.Length == 1)
            {
                if (int.Parse(rankRange[0]) == rank)
                {
                    mineRankInfo = _config;
                    break;
                }
            }
            else if(rankRange.Length == 2)
            {
                if (rank >= int.Parse(rankRange[0]) && rank <= int.Parse(rankRange[1]))
                {
                    mineRankInfo = _config;
                    break;
                }
            }
        }
        if (mineRankInfo != null)
        {
            string[] reward = mineRankInfo.Reward.Split('_');
            int idx = 0;
            foreach (string itemStr in reward)
            {
                string[] items = itemStr.Split('|');
                int rewardType = int.Parse(items[0]);
                short sID = (short)int.Parse(items[1]);
                int nCnt = int.Parse(items[2]);
                CreateItemSlot(ref idx, rewardType, sID, nCnt, trReward1);
            }
            // A single-value Rank of 1 is the top tier, so only a message is shown and no next
            // tier exists.
            string[] _rank = mineRankInfo.Rank.Split('|');
            if(_rank.Length==1 && int.Parse(_rank[0])==1)
                txtNextRank.text = STR.Get("UI21947");
            else
            {
                // The next better tier is taken as the row whose ID is one lower. This relies on
                // IDs running in rank order.
                MineRanking_config lastMineRankInfo = ConfigMgr.getInstance().getByEntry<MineRanking_config>(mineRankInfo.ID - 1);
                if (lastMineRankInfo == null) return;
                string[] lastRank = lastMineRankInfo.Rank.Split('|');
                // Places to climb: the current rank minus the upper bound of the better tier. For
                // rank 7 with the better tier "2|3", this gives 7 - 3 = 4.
                int cnt = rank - int.Parse(lastRank[lastRank.Length - 1]);
                txtNextRank.text = STR.Get("UI21939", cnt.ToString());

                string[] nextReward = lastMineRankInfo.Reward.Split('_');
                int _idx = 0;
                foreach (string itemStr in nextReward)
                {
                    string[] items = itemStr.Split('|');
                    int rewardType = int.Parse(items[0]);
                    short sID = (short)int.Parse(items[1]);
                    int nCnt = int.Parse(items[2]);
                    CreateItemSlot(ref _idx, rewardType, sID, nCnt, trReward2);
                }
            }

        }
    }
    /// <summary>
    /// Makes one half-scale slot under trans and fills it by reward type. idx is passed by ref and
    /// incremented so each next slot in the same container moves one step right.
    /// </summary>
    void  CreateItemSlot(ref int idx, int rewardType, short sID, int nCnt, Transform trans)
    {
        GameObject obj = ContainerSys.ContainerMonitor.Instantiate(UIContainer.single.Get("DynamicSlot"));
        obj.name = "Item_" + idx;
        RectTransform rectTr = (RectTransform)obj.transform;
        rectTr.SetParent(trans);
        rectTr.localRotation = Quaternion.identity;
        rectTr.localScale = new Vector3(0.5f, 0.5f, 1f);
        // The x offset is (slot width - 60) times the index, so slots overlap slightly to make up
        // for the 0.5 scale.
        rectTr.localPosition = new Vector3((rectTr.rect.width -60) * idx, 0, 0);
        DynamicSlot dynamicSlot = obj.GetComponent<DynamicSlot>();
        dynamicSlot.SetBtnEnable(false);
        TooltipCreator.Add(dynamicSlot, false);
        idx++;
        var rewardTypeEnum = (EMoneyType)rewardType;
        // Types 52 to 71 are treated as currencies. Any other value is read as a random-box reward
        // type, and types not listed in the switch leave the slot unfilled.
        if ((int)rewardTypeEnum > 51 && (int)rewardTypeEnum < 72)
        {
            dynamicSlot.SetETC((EMoneyType)rewardType, nCnt);
        }
        else
        {
            switch ((ERandomBoxRewardType)rewardTypeEnum)
            {
                case ERandomBoxRewardType.eUnit:
                case ERandomBoxRewardType.eUnitPiece:
                    dynamicSlot.SetUnitID(sID, nCnt, 0);
                    // The id was cut to short when parsed, so ids above 32767 would wrap.
                    break;
                case ERandomBoxRewardType.eItem:
                case ERandomBoxRewardType.eItemPiece:
                    dynamicSlot.SetItemID(sID, nCnt);
                    break;
                case ERandomBoxRewardType.eConsumeItem:
                    dynamicSlot.SetConsumeItemID(sID, nCnt, -1L, DynamicSlot.ESlotType.ConsumeItemInven);
                    break;
                case ERandomBoxRewardType.eGemstone:
                    dynamicSlot.SetNewCommonID((ERandomBoxRewardType)rewardTypeEnum, sID, nCnt);
                    break;
            }
        }
    }
    #endregion
}
