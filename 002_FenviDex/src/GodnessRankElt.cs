/*
 * Fills one row of the evil-god ranking list. The row shows rank, character name, total damage,
 * total time, account level and unit portrait, a medal sprite instead of the number for the top
 * three, and reward slots. The rewards come from ConfigMgrHelper, keyed by account level and rank.
 * Awake finds the child widgets by path, and SetGodnessInfo must be called after it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//邪神排行条目组件
public class GodnessRankElt : MonoBehaviour {
    Text textRank = null;
    Text textName = null;
    Text textPoint = null;
    Text textTime = null;
    Text textLevel = null;

    Image imgRankBg = null;

    DynamicSlot slotUser;

    List<DynamicSlot> rewardList = new List<DynamicSlot>();

    #region 更新显示数据
    public void SetGodnessInfo(EvilRankInfo info, bool showBg)
    {
        // The caller decides whether this row's own background Image is drawn.
        GetComponent<Image>().enabled = showBg;

        textRank.text = info.order.ToString(); ;
        textName.text = info.CharName; ;
        textPoint.text = info.TotalDamage.ToString();     ;
        textTime.text = info.TotalTime.ToString();      ;
        textLevel.text = info.AccountLv.ToString();

        slotUser.SetUnitID((short)info.UnitId);
        slotUser.SetUnitLv((short)info.AccountLv);

        textRank.enabled = true;
        imgRankBg.gameObject.SetActive(info.order > 0 && info.order <= 3);

        // Ranks 1 to 3 hide the number text and pick sprite index order minus 1, so rank 2 uses
        // index 1. Rank 0, negative ranks and ranks above 3 show the plain number.
        if (info.order <= 3 && info.order > 0)
        {
            textRank.enabled = false;
            imgRankBg.GetComponent<UUISpriteSelector>().SetIndex(info.order-1);
        }

        //奖励
        var rewards = ConfigMgrHelper.GetGodnessRankReward(info.AccountLv, info.order);

        int rewardIndex = 0;
        // Every slot is hidden first, then slot i is shown only if reward i exists. With one
        // reward, only the first slot shows. Rewards beyond the number of slots are not drawn.
        foreach (var reward in rewardList)
        {
            reward.gameObject.SetActive(false);

            if (rewardIndex < rewards.Count)
            {
                reward.SetRewardInfo(rewards[rewardIndex], false);
                reward.gameObject.SetActive(true);
            }

            ++rewardIndex;
        }
    }
    #endregion

    #region unity函数
    void Awake()
    {
        var tf = transform.FindChild("Img_Rank/Text_Value");
        if (tf != null)
        {
            textRank = tf.GetComponent<Text>();
        }

        tf = transform.FindChild("Text_UserName");
        if (tf != null)
        {
            textName = tf.GetComponent<Text>();
        }

        tf = transform.FindChild("Text_Point/Text");
        if (tf != null)
        {
            textPoint = tf.GetComponent<Text>();
        }

        tf = transform.FindChild("Text_Time/Text_Value");
        if (tf != null)
        {
            textTime = tf.GetComponent<Text>();
        }

        tf = transform.FindChild("Text_Level/Text_Value");
        if (tf != null)
        {
            textLevel = tf.GetComponent<Text>();
        }

        tf = transform.FindChild("Slot_User");
        if (tf != null) { slotUser = tf.GetComponent<DynamicSlot>(); }

        // Looks for Slot_Reward1 and Slot_Reward2. A missing child is skipped, so rewardList can
        // hold fewer than two slots.
        for (int i = 0; i < 2 ; ++i)
        {
            tf = transform.FindChild("Slot_Reward" + (i + 1));
            if (tf != null) { rewardList.Add(tf.GetComponent<DynamicSlot>()); }
        }

        tf = transform.FindChild("Img_Rank/Img");
        if (tf != null)
        {
            imgRankBg = tf.GetComponent<Image>();
        }
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
    #endregion
}
