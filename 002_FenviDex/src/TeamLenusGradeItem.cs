/*
 * Fills one rank-tier row from a Lenus33Rank_config: the rank range, the tier name, the tier icon
 * and up to two reward slots with tooltips. FillItemData stores the config and then calls
 * SetRewardInfo and SetGradeIconPosion, in that order, because the icon position depends on which
 * reward slots SetRewardInfo turned on. SetCurGradeStae is called separately with the player's
 * tier and switches between the normal and the highlighted background; it reads cfg, so it needs
 * FillItemData first.
 */
using FastBuf;
using JClass;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TeamLenusGradeItem : MonoBehaviour
{

    public Image img_bg;
    public Image img_self_bg;

    public Image img_reward_small_bg;
    public Image img_rewqrd_big_bg;


    public Text txt_rank_desc;
    public Text txt_rank_value;

    public Text txt_grade;
    public Image img_icon;

    public GameObject rewardItem0;
    public GameObject rewardItem1;

    /// <summary>
    /// Set by FillItemData and read by every other method here.
    /// </summary>
    public Lenus33Rank_config cfg = null;

    public void FillItemData(Lenus33Rank_config config)
    {
        transform.GetComponent<Button>().onClick.AddListener(() => { OnClickShowTip(); });
        cfg = config;
        // A null config hides the row; the click listener above has already been added by then.
        if (cfg == null)
        {
            gameObject.SetActive(false);
            return;
        }

        txt_rank_desc.text = STR.Get("UI21312");//排名
        // Tier 1 shows only a lower bound: RankingMin 101 gives ">100". Other tiers show a range,
        // such as RankingMin 11 and RankingMax 50 giving "11-50".
        if (cfg.RandID == 1)
        {
            txt_rank_value.text = ">" + (cfg.RankingMin - 1);
        }
        else
        {
            txt_rank_value.text = cfg.RankingMin + "-" + cfg.RankingMax;

        }
        txt_grade.text = STR.Get(cfg.Name);

        ContainerSys.TexContainer.single.SetSprite(cfg.RandIcon, img_icon);
        SetRewardInfo();
        SetGradeIconPosion();
    }

    public void SetGradeIconPosion()
    {
        // The icon sits 325 above the big reward background when the second slot is active,
        // otherwise 335 above the small one; with neither slot active it keeps its position.
        if (rewardItem1.activeSelf)
        {
            img_icon.transform.localPosition = new Vector3(img_icon.transform.localPosition.x, img_rewqrd_big_bg.transform.localPosition.y + 325, 0);
        }else if(rewardItem0.activeSelf)
        {
            img_icon.transform.localPosition = new Vector3(img_icon.transform.localPosition.x, img_reward_small_bg.transform.localPosition.y + 335, 0);
        }
    }

    public void SetRewardInfo()
    {
        // With no reward string, the slots and backgrounds keep their prefab state.
        if (cfg.RankRenown.Equals(string.Empty))
        {
            return;
        }

        // Entries are split on "_", and each entry's integers are split on '|' as type, id and
        // value; "1|0|500_2|3001|2" gives two rewards. Each entry needs at least three numbers.
        List<string> strRewardList = StrParser.ParseStringList(cfg.RankRenown,"_");
        int nCount = strRewardList.Count;
        for (int i = 0; i < strRewardList.Count; i++)
        {
            List<int> temp = StrParser.ParseDecIntListEx(strRewardList[i], -1, '|');
            int _itemType = temp[0];
            int _itemId = temp[1];
            int _value = temp[2];

            // The entry index selects the slot; only indexes 0 and 1 map to slots, so any later
            // entries are dropped in setRewardItme.
            setRewardItme(i, _itemType, _itemId, _value);
        }
    }

    public void SetCurGradeStae(int curGrade)
    {
        // Highlights the row whose RandID equals the given tier and shows the normal background on
        // the others.
        if (curGrade == cfg.RandID)
        {
            img_bg.gameObject.SetActive(false);
            img_self_bg.gameObject.SetActive(true);
        }
        else
        {
            img_bg.gameObject.SetActive(true);
            img_self_bg.gameObject.SetActive(false);
        }
    }

    public void setRewardItme(int itemIndex, int _itemType, int _itemId, int _value)
    {
        GameObject obj = null;
        // Slot 0 shows the small background and slot 1 the big one; because entries are handled in
        // order, a two-reward row ends with the big background showing.
        switch (itemIndex)
        {
            case 0:
                obj = rewardItem0;
                img_reward_small_bg.gameObject.SetActive(true);
                img_rewqrd_big_bg.gameObject.SetActive(false);
                break;
            case 1:
                obj = rewardItem1;
                img_reward_small_bg.gameObject.SetActive(false);
                img_rewqrd_big_bg.gameObject.SetActive(true);
                break;
            default:
                break;
        }

        if (obj == null)
        {
            return;
        }

        TooltipCreator tp = TooltipCreator.Add(obj);
        if (tp != null)
        {
            tp.SetTeamLenusGrdeRewardTipInfo(obj, TooltipCreator.ToolTipType.TypeTeamLenusGradeReward, new TooltipCreator.TeamLenusGrdeRewardModle() { type = _itemType, itemId = _itemId, value = _value });
        }

        obj.SetActive(true);
        // The icon name comes from the item type cast to EMoneyType together with the item id.
        ContainerSys.TexContainer.single.SetSprite(MoneyInfo.GetIconName((EMoneyType)_itemType, _itemId), obj.transform.Find("img_icon").GetComponent<Image>());

        obj.transform.Find("txt_value").GetComponent<Text>().text = _value.ToString();
    }

    public void OnClickShowTip()
    {
        GameDebug.Log("dev   ---TeamLenusGradeItem-----OnClickShowTip------"+cfg.RandID);
    }
}
