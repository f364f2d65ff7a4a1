/*
 * Builds the scrollable list of guild bounty teams. SetGuildPostRewadListOfAll clears the scroll
 * content and toggles the empty hint and the issue button. It then instantiates one item prefab
 * per non-null team, stacks the items downward, resizes the content and reselects the remembered
 * index. The item components collected during the build are what OnClickPostRewardItem walks to
 * set highlights, so that list stays in step with the spawned items. The issue button switches the
 * shared page to its issue tab through the page's static instance.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using System.Collections.Generic;
using System;
using Proto;
using XNet.Libs.Utility;
using System.Linq;

/// <summary>
/// 悬赏公会列表
/// </summary>
public class GuildPostRewardList : MonoBehaviour
{
    ScrollRect m_scrollrect_group;
    Transform m_trListContent;
    GameObject m_txtEmpty;

    Button m_btnIssue;

    /// <summary>
    /// The selected index survives rebuilds and is reapplied after each complete list build.
    /// </summary>
    int m_nCurSelectedIndex = 0;
    List<PostRewardGuildListItem> m_postRewardGuildList = new List<PostRewardGuildListItem>();

    private void Awake()
    {
        m_txtEmpty = transform.FindChild("obj_common_empty_tip").gameObject;
        m_scrollrect_group = transform.FindChild("scrollrect_group").GetComponent<ScrollRect>();
        m_trListContent = transform.FindChild("scrollrect_group/obj_content").GetComponent<Transform>();
        m_btnIssue = transform.FindChild("btn_issue").GetComponent<Button>();
        m_btnIssue.onClick.AddListener(() => {
            OnClickBtnIssuse();
        });
    }

    void OnClickBtnIssuse()
    {
        GameDebug.Log("OnClickBtnIssuse");
        // The static page instance is null before any page has been enabled and after that page is
        // destroyed; in those cases the click does nothing.
        if (PageGuildPostReward.obj != null)
        {
            PageGuildPostReward.obj.SetTabType(PageGuildPostReward.PostRewardTabType.eIssue);
        }
    }

    #region test
    void TestData()
    {
        List<LJGuildTaskTeamInfo> teamList = new List<LJGuildTaskTeamInfo>();
        for (int i = 0; i < 10; i++)
        {
            LJGuildTaskTeamInfo teamInfo = new LJGuildTaskTeamInfo();
            teamInfo.NumberCount = i % 3 + 1;
            teamInfo.TaskType = (byte)(i % 2 + 1);
            teamInfo.TeamIcon = i;
            teamInfo.TeamId = 10000 + i;
            teamInfo.TeamName = "taskMemberInfo" + i;
            teamList.Add(teamInfo);
        }
        SetGuildPostRewadListOfAll(teamList);
    }
    #endregion
    /// <summary>
    /// 设置悬赏公会列表
    /// </summary>
    /// <param name="list"></param>
    public void SetGuildPostRewadListOfAll(List<LJGuildTaskTeamInfo> list)
    {
        if (list == null || list.Count <= 0)
        {
            m_txtEmpty.gameObject.SetActive(true);
        }
        else
        {
            m_txtEmpty.gameObject.SetActive(false);
        }
        PageMgr.ClearScroll(m_trListContent);
        m_postRewardGuildList.Clear();

        // The issue button hides whenever the guild already holds bounty member info, regardless
        // of the list content.
        if(Info.myGuild.PostRewardMemberInfos != null && Info.myGuild.PostRewardMemberInfos.Count > 0)
        {
            m_btnIssue.gameObject.SetActive(false);
        }
        else
        {
            m_btnIssue.gameObject.SetActive(true);
        }

        // A null list returns right after clearing, leaving the content size and the selection
        // untouched.
        if (list == null)
        {
            return;
        }

        float xMargin = 0;
        float yMargin = 0;
        int lineCount = 4;
        float maxContTransY = 0;
        for (int i = 0; i < list.Count; i++)
        {
            int index = i;
            LJGuildTaskTeamInfo taskTeamInfot = list[index];
            // A null entry is skipped but still uses up its index, so an empty row gap remains in
            // its place.
            if (taskTeamInfot == null)
            {
                continue;
            }

            //初始化位置
            GameObject teamItem = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_postreward_guildlist_item"));
            teamItem.name = "objItem_" + index;
            RectTransform rectTransform = teamItem.transform as RectTransform;
            rectTransform.SetParent(m_trListContent);
            UtilSys.JUtil.InitTransform(rectTransform);
            rectTransform.anchorMax = new Vector2(0.5f, 1f);
            rectTransform.anchorMin = new Vector2(0.5f, 1f);
            // xMargin is 0 here, so every item sits at x = -460 from the top-centre anchor.
            float positionX = 0 + (xMargin - 920) / 2;
            // Rows step down by item height plus 10 from an offset of 15. With height 100, index 0
            // sits at -15 and index 2 at -235.
            float positionY = -15 - (rectTransform.rect.height + 10) * index;
            rectTransform.anchoredPosition = new Vector2(positionX, positionY);

            //初始化数据
            PostRewardGuildListItem postRewardListItem = teamItem.GetComponent<PostRewardGuildListItem>();
            if (postRewardListItem != null)
            {
                m_postRewardGuildList.Add(postRewardListItem);
                postRewardListItem.SetPostRewardItemInfo(taskTeamInfot);
            }
            // This is overwritten on each pass, so it ends as the bottom edge of the last spawned
            // item. For three 100-high items that is -235 - 100 = -335.
            maxContTransY = rectTransform.anchoredPosition.y - rectTransform.rect.height;
        }

        //设置content的大小
        (m_trListContent as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0 - maxContTransY);
        m_scrollrect_group.verticalNormalizedPosition = 1;
        OnClickPostRewardItem(m_nCurSelectedIndex);
    }

    /// <summary>
    /// 设置悬赏公会列表选择
    /// </summary>
    /// <param name="index"></param>
    void OnClickPostRewardItem(int index)
    {
        m_nCurSelectedIndex = index;
        // An out-of-range index is stored but changes no highlight.
        if (m_postRewardGuildList.Count > index && index >= 0)
        {
            for (int i = 0; i < m_postRewardGuildList.Count; i++)
            {
                PostRewardGuildListItem item = m_postRewardGuildList[i];
                if (item != null)
                {
                    item.SetSelecteState(m_nCurSelectedIndex == i);
                }
            }
        }
    }
}
