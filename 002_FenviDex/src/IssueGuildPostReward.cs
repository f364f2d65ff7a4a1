/*
 * Lays out one issue-type card per bounty reward config entry in a horizontal scroll row.
 * SetIssueTypeListInfo clears the content, then spawns and positions each card from the left edge
 * and hands it its config row. Finally it widens the content so it ends at the far edge of the
 * last card.
 */
using UnityEngine;
using JClass;
using System.Collections.Generic;
using UnityEngine.UI;
using Proto;

/// <summary>
/// 发布任务类型列表
/// </summary>
public class IssueGuildPostReward : MonoBehaviour
{
    ScrollRect m_scrollrect_group;
    Transform m_trListContent;
    Texture m_txtTag;

    List<PostRewardIssueTypeItem> m_PostRewardIssueTypeList = new List<PostRewardIssueTypeItem>();

    private void Awake()
    {
        transform.FindChild("txt_tag").GetComponent<Text>();
        m_scrollrect_group = transform.FindChild("scrollrect_group").GetComponent<ScrollRect>();
        m_trListContent = transform.FindChild("scrollrect_group/obj_listcontent").GetComponent<Transform>();
    }

    void Start()
    {
    }

    public void SetIssueTypeListInfo()
    {
        PageMgr.ClearScroll(m_trListContent);

        var guildTaskRewardConfigList = ConfigMgr.getInstance().getList<FastBuf.GuildTask_reward_config>();
        float xMargin = 70;
        float maxContTransX = 0;
        int index = 0;
        // Null config rows are skipped and do not advance index, so they leave no gap.
        foreach (FastBuf.GuildTask_reward_config curRewardData in guildTaskRewardConfigList)
        {
            if (curRewardData == null)
            {
                continue;
            }

            //初始化位置
            GameObject teamItem = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_postreward_type_item"));
            // Items are named by task type, so duplicate types give duplicate names.
            teamItem.name = "objItem_" + curRewardData.GuildTask_type;
            RectTransform rectTransform = teamItem.transform as RectTransform;
            rectTransform.SetParent(m_trListContent);
            UtilSys.JUtil.InitTransform(rectTransform);
            rectTransform.anchorMax = new Vector2(0f, 1f);
            rectTransform.anchorMin = new Vector2(0f, 1f);
            // Cards start 80 in and step by width plus 70. With width 200, index 0 sits at 80 and
            // index 2 at 620.
            float positionX = 80 + (xMargin + rectTransform.rect.width) * index;
            float positionY = 0;
            rectTransform.anchoredPosition = new Vector2(positionX, positionY);

            //初始化数据
            PostRewardIssueTypeItem postRewardListItem = teamItem.GetComponent<PostRewardIssueTypeItem>();
            if (postRewardListItem != null)
            {
                m_PostRewardIssueTypeList.Add(postRewardListItem);
                postRewardListItem.SetIssueTypeInfo(curRewardData);
            }
            // Stores the negated far edge of the last item, so the width set below reaches past
            // that item.
            maxContTransX = 0 - (rectTransform.anchoredPosition.x + rectTransform.rect.width);
            index++;
        }

        //设置content的大小
        (m_trListContent as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0 - maxContTransX);
        m_scrollrect_group.verticalNormalizedPosition = 1;
    }
}
