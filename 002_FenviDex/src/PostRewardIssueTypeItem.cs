/*
 * Displays one guild reward task type that the player can publish: its name, icon background,
 * publishing cost and captain reward items. SetIssueTypeInfo takes the config, keeps it for the
 * button handler and rebuilds the reward slots. Pressing the button sends a publish request that
 * carries that config's task type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FastBuf;
using FenviDex;
using JClass;

// 军团发布悬赏任务类型Item
public class PostRewardIssueTypeItem : MonoBehaviour
{
    // 发布任务按钮
    private Button m_btnIssue;
    // 发布文字
    private Text m_txtBtnIssue;
    // 发布任务名称
    private Text m_txtTypeName;
    // 奖励文字提示
    private Text m_txtRewardTag;
    // 奖励槽
    private GridLayoutGroup m_gridReward;
    // 发布类型bg
    private Image m_imgTypeIconBg;
    // 发布类型icon
    private Image m_imgTypeIcon;
    // 金币消耗
    private MoneyInfo m_moneyInfo;

    private GuildTask_reward_config m_guildTaskRewardConfig;

    private void Awake()
    {
        m_btnIssue = transform.FindChild("btn_issue").GetComponent<Button>();
        m_txtBtnIssue = transform.FindChild("btn_issue/txt_issue").GetComponent<Text>();
        m_txtTypeName = transform.FindChild("txt_type_name").GetComponent<Text>();
        m_gridReward = transform.FindChild("obj_reward_info/grid_reward").GetComponent<GridLayoutGroup>();
        m_txtRewardTag = transform.FindChild("obj_reward_info/txt_tag").GetComponent<Text>();
        m_imgTypeIconBg = transform.FindChild("img_type_icon_bg").GetComponent<Image>();
        m_imgTypeIcon = transform.FindChild("img_type_icon_bg/img_type_icon").GetComponent<Image>();
        m_moneyInfo = transform.FindChild("obj_issue_need/obj_common_need_money_item").GetComponent<MoneyInfo>();

        // The tag text is fixed here rather than taken from the config.
        m_txtRewardTag.text = "奖励";

        InitEvent();
    }

    private void InitEvent()
    {
        m_btnIssue.onClick.AddListener(() =>
        {
            OnClickBtnIssue();
        });
    }

    private void OnClickBtnIssue()
    {
        GameDebug.Log("OnClickBtnIssue___:" + m_guildTaskRewardConfig.GuildTask_type);
        // SetIssueTypeInfo must have run first. The task type is narrowed to a byte for the
        // request.
        JNetClient.Obj.GuildTaskPublish_C2S((byte)m_guildTaskRewardConfig.GuildTask_type);

    }

    public void SetIssueTypeInfo(GuildTask_reward_config config)
    {
        m_guildTaskRewardConfig = config;
        // config must be non-null here, because its fields are read before SetRewardInfo runs.
        m_txtTypeName.text = STR.Get(config.GuildTask_Name);
        ContainerSys.TexContainer.single.SetSprite(config.IconBg, m_imgTypeIconBg);

        List<JRewardInfo> moneyList = ConfigMgrHelper.GetRewardFromString(config.Consume);
        // Only the first entry parsed from Consume is shown as the cost, so Consume must yield at
        // least one entry.
        m_moneyInfo.SetMoneyInfo(moneyList[0].m_eMoneyType, moneyList[0].m_nRewardValue);

        SetRewardInfo(config);

        m_txtBtnIssue.text = STR.Get(config.GuildTask_Name);
    }

    private void SetRewardInfo(GuildTask_reward_config config)
    {
        // Old slots are removed first, so repeated calls do not stack rewards.
        PageMgr.ClearScroll(m_gridReward.transform);
        if (config == null)
        {
            return;
        }

        string rewardItemStr = config.Coptain_reward;

        List<JRewardInfo> rewardList = ConfigMgrHelper.GetRewardFromString(rewardItemStr);
        int index = 0;
        foreach (JRewardInfo rewardInfo in rewardList)
        {
            // 获取道具槽位
            GameObject objRewardItem = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_guildpost_rewrd_item"));
            // Each slot is named by its position (objRewarItem_0, objRewarItem_1 and so on), and
            // the grid layout arranges them.
            objRewardItem.name = "objRewarItem_" + index;
            RectTransform rtRewardItem = objRewardItem.transform as RectTransform;
            rtRewardItem.SetParent(m_gridReward.transform);
            UtilSys.JUtil.InitTransform(rtRewardItem);
            GameObject objSlotItem = objRewardItem.transform.FindChild("slot_item").gameObject;
            if (objSlotItem != null)
            {
                DynamicSlot slotItem = objSlotItem.GetComponent<DynamicSlot>();
                if (slotItem != null)
                {
                    slotItem.SetRewardInfo(rewardInfo);
                }
            }
            index++;
        }
    }
}
