/*
 * Builds one row of an activity's detail list: a title, an optional progress count, a claim button
 * and a row of reward icons for a single activity item. PageActivity creates one per item and
 * calls SetActivityDetail, which stores the item and its parent activity and then fills the UI
 * from both. The item's RewardStat picks the button's look, and the parent activity's type decides
 * whether progress is shown. A click on the button goes back to PageActivity.obj to request the
 * reward.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using UtilSys;
using ContainerSys;
using System.Collections.Generic;

public class ActivityDetailItem : MonoBehaviour {

    Text m_txtTitle;
    Text m_txtProgCnt;
    Button m_btnGetReward;
    Text m_txtBtnGetReward;
    Transform m_trRewardContent;
    Text m_txtHadGetRewad;

    LJActivityItem m_ljActivityItem;
    LJActivity m_ljActivityData;

	/// <summary>
	/// The child paths are fixed by the prefab, and every field filled here is used later without a
	/// null check.
	/// </summary>
	void Awake () {
        m_txtTitle = transform.FindChild("obj_title/txt_title").GetComponent<Text>();
        m_txtProgCnt = transform.FindChild("obj_title/txt_prog_cnt").GetComponent<Text>();
        m_btnGetReward = transform.FindChild("btn_reward").GetComponent<Button>();
        m_txtBtnGetReward = transform.FindChild("btn_reward/txt_reward").GetComponent<Text>();
        m_trRewardContent = transform.FindChild("obj_reward/scrollrect_group/content_list").GetComponent<Transform>();
        m_txtHadGetRewad = transform.FindChild("txt_hadget_reward").GetComponent<Text>();
    }

    /// <summary>
    /// Use this entry point rather than SetActivityDetailItemInfo alone, because the progress
    /// switch reads m_ljActivityData, which is only set here.
    /// </summary>
    public void SetActivityDetail( LJActivityItem activeItem, LJActivity activitydata )
    {
        m_ljActivityItem = activeItem;
        m_ljActivityData = activitydata;
        SetActivityDetailItemInfo(activeItem, activitydata.ItemName);
    }

    public void SetActivityDetailItemInfo( LJActivityItem activeItem, string activeName )
    {
        if (null == activeItem)
        {
            GameDebug.LogError("LJActivityItem is null!");
            return;
        }
        GameDebug.Log("activeName____;"+activeName);
        // The activity's ItemName is used as the text key, and the item's Condition is passed as
        // its argument.
        m_txtTitle.text = STR.Get(activeName, activeItem.Condition.ToString());

        m_btnGetReward.onClick.AddListener(() =>
        {
            OnClickBtnGetReward();
        });
        ButtonEffect btnEffect = m_btnGetReward.GetComponent<ButtonEffect>();
        string btnTxt = string.Empty;

        // Each state sets the text key, the button's visibility and interactable flag, the
        // "already claimed" label and ButtonEffect together. A RewardStat matching no case leaves
        // btnTxt empty and the visibility flags as they were.
        switch ((LJActivityRewardState)activeItem.RewardStat)
        {
            case LJActivityRewardState.Drawn:
                btnTxt = "UI21605";
                m_btnGetReward.gameObject.SetActive(false);
                m_txtHadGetRewad.gameObject.SetActive(true);
                m_btnGetReward.interactable = false;
                if( btnEffect != null )
                {
                    btnEffect.enabled = false;
                }
                break;
            case LJActivityRewardState.UnDrawn:
                btnTxt = "UI0486";
                m_btnGetReward.gameObject.SetActive(true);
                m_txtHadGetRewad.gameObject.SetActive(false);
                m_btnGetReward.interactable = true;
                if (btnEffect != null)
                {
                    btnEffect.enabled = true;
                }
                break;
            case LJActivityRewardState.UnFulfilled:
                btnTxt = "UI25810";
                m_btnGetReward.gameObject.SetActive(true);
                m_txtHadGetRewad.gameObject.SetActive(false);
                m_btnGetReward.interactable = false;
                if (btnEffect != null)
                {
                    btnEffect.enabled = false;
                }
                break;
        }
        m_txtBtnGetReward.text = STR.Get(btnTxt);
        // The shared helper is given the interactable value chosen by the switch just above.
        CommonFun.SetBtnStateBase(m_btnGetReward, m_btnGetReward.interactable);

        bool isShowProgCnt = false;
        string progStr = string.Empty;
        // Only the four count-based types show the progress text. Login and invalid types hide it,
        // and any type not listed keeps the default of false.
        switch ((LJActivityType)m_ljActivityData.ActivityType)
        {
            case LJActivityType.eInvalid:
                isShowProgCnt = false;
                break;
            case LJActivityType.eSeperateLogin:
                isShowProgCnt = false;
                break;
            case LJActivityType.eAccountLvStage:
                isShowProgCnt = true;
                break;
            case LJActivityType.eWantedRaid:
                isShowProgCnt = true;
                break;
            case LJActivityType.eLenusEnterCount:
                isShowProgCnt = true;
                break;
            case LJActivityType.eTowerCount:
                isShowProgCnt = true;
                break;

        }
        // With RewardStat 1 the count shows Condition over Condition. Otherwise it shows
        // CurrentValue over Condition; for example 3 and 5 fill the two placeholders as 3 and 5.
        if (activeItem.RewardStat == 1)
        {
            m_txtProgCnt.text = STR.Get("(_1_/_2_)", activeItem.Condition.ToString(), activeItem.Condition.ToString());
        }
        else
        {
            m_txtProgCnt.text = STR.Get("(_1_/_2_)", m_ljActivityData.CurrentValue.ToString(), activeItem.Condition.ToString());
        }
        m_txtProgCnt.gameObject.SetActive(isShowProgCnt);

        List<JRewardInfo> listReward = ConfigMgrHelper.GetRewardFromString(activeItem.RewardInfo);
        SetRewardInfo(listReward);
    }

    /// <summary>
    /// Lays the icons out left to right from the top-centre anchor. With a width of 100, index 1
    /// goes at x = -130 + 1 * 118 = -12, and every icon sits at y = -46.
    /// </summary>
    void SetRewardInfo(List<JRewardInfo> listReward)
    {
        for (int i = 0; i < listReward.Count; i++)
        {
            int index = i;
            JRewardInfo jrwInfo = listReward[index];
            GameObject go = ContainerMonitor.Instantiate(UIContainer.single.Get("obj_active_common_reward_item")) as GameObject;
            go.name = "objRewarItem_" + index;
            RectTransform itemRt = go.transform as RectTransform;
            itemRt.SetParent(m_trRewardContent);
            JUtil.InitTransform(itemRt);
            itemRt.anchorMin = new Vector2(0.5f, 1);
            itemRt.anchorMax = new Vector2(0.5f, 1);
            float x = -130f + index*(itemRt.rect.width+18f);
            float y = -46f;
            itemRt.anchoredPosition = new Vector2(x,y);
            GameObject objSlot = go.transform.FindChild("slot_item").gameObject;
            if (null != objSlot)
            {
                DynamicSlot slot = objSlot.GetComponent<DynamicSlot>();
                if (null != slot)
                {
                    // The second argument is false for every icon in this row.
                    slot.SetRewardInfo(jrwInfo, false);
                }
                slot.SetBtnEnable(false);
            }
        }
    }

    /// <summary>
    /// Only UnDrawn sends a network request. It passes this item's Index, and PageActivity adds the
    /// activity ID that is currently selected. The other states only post a system message.
    /// </summary>
    void OnClickBtnGetReward()
    {
        GameDebug.Log("OnClickBtnGetReward");
        string str = string.Empty; 
        switch ((LJActivityRewardState)m_ljActivityItem.RewardStat)
        {
            case LJActivityRewardState.Drawn:
                str = "当前已领取";
                PageMgr.AddSystemMessage(str, string.Empty, string.Empty, string.Empty);
                break;
            case LJActivityRewardState.UnDrawn:
                if (null != PageActivity.obj)
                {
                    PageActivity.obj.RequestGetActivityReward(m_ljActivityItem.Index);
                }
                break;
            case LJActivityRewardState.UnFulfilled:
                str = "未完成，还不能领取奖励";
                PageMgr.AddSystemMessage(str, string.Empty, string.Empty, string.Empty);
                break;
        }

    }

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
