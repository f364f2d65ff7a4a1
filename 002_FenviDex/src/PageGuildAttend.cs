/*
 * Shows the guild attendance week: one reward item per daily config row, plus a final extra gift
 * for signing every day. Each item's look comes from two bit masks on the player's guild, one for
 * signed days and one for claimed rewards. Awake reads the config sizes and wires the gift button.
 * InitData then builds or reuses the day items, sets their labels, highlights and claim buttons,
 * and sets the gift's fill and state. Claim clicks send the 1-based day or gift entry number to
 * the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using JClass;
using FenviDex;
using FastBuf;
using UtilSys;

public class PageGuildAttend : Page
{
    /// <summary>
    /// Static handle set on every enable and cleared on destroy only by the instance it still
    /// points to.
    /// </summary>
    public static PageGuildAttend obj;

    private enum RewardState
    {
        reward_CanDraw,
        reward_HadDraw,
        reward_HadNotDraw,
        reward_CannotDraw,
    }

    Text m_txtSmartTips;

    GameObject m_objAttendList;

    GameObject m_objWeekList;

    DynamicSlot m_objExtraGift;
    Button m_btnExtraGift;
    Text m_txtExtraGiftHadSignDays;

    private int m_nAttendCountMax = 3;
    /// <summary>
    /// Defaults until Awake replaces them from config: the last GuildAttend_config row is the extra
    /// gift and the rest are days, so eight rows give seven days and gift entry 8.
    /// </summary>
    private int m_nAttendToWeekCnt = 7;
    private int m_nExtraGiftEntry = 8;
    /// <summary>
    /// Slots of the created day items in day order; position i holds day i+1.
    /// </summary>
    List<DynamicSlot> dynamicSlotList = new List<DynamicSlot>();//奖励列表

    protected override void Awake()
    {
        base.Awake();
        Smart.BeginSearch(this);
        m_txtSmartTips = Smart.CHILD<Text>("obj_board/obj_down/txt_smalltips");
        m_objAttendList = Smart.CHILD<Transform>("obj_board/obj_up/obj_addend_list").gameObject;
        m_objWeekList = Smart.CHILD<Transform>("obj_board/obj_down/obj_list_week").gameObject;
        m_objExtraGift = Smart.CHILD<DynamicSlot>("obj_board/obj_down/obj_extra_gift/DynamicSlot");
        m_btnExtraGift = Smart.CHILD<Button>("obj_board/obj_down/obj_extra_gift/btn_extra_gift");
        m_txtExtraGiftHadSignDays = Smart.CHILD<Text>("obj_board/obj_down/obj_extra_gift/txt_extrafigt");

        // Config sizes must be read here, before InitData builds the week and checks the gift.
        ArrayList configList = ConfigMgr.getInstance().getList<GuildAttendType_config>();
        m_nAttendCountMax = configList.Count;
        ArrayList configList2 = ConfigMgr.getInstance().getList<GuildAttend_config>();
         m_nAttendToWeekCnt = configList2.Count - 1;
         m_nExtraGiftEntry = configList2.Count;

        InitEvent();
    }

    public void InitData()
    {
        SetCommonFrameInfo(STR.Get("UI21231"), "Dynamic_MainBg_Guild", null, false, true);

        m_txtSmartTips.text = STR.Get("UI21232");

        SetAttendListInfo();

        SetAttendToWeekInfo();

        // The gift is passed its config entry, which is the last GuildAttend_config row.
        SetExtraGiftInfo(m_nExtraGiftEntry);
    }

    private void InitEvent()
    {
        // Wired once in Awake, unlike the day buttons, which are rebound on every refresh.
        m_btnExtraGift.onClick.AddListener(() =>
        {
            OnClickExtraGift();
        });
    }

    private void SetAttendListInfo()
    {
    }

    private void OnClickGetReward(int index)
    {
        GameDebug.Log("OnClickGetReward________：" + index);

        // The day number or gift entry is sent unchanged and 1-based.
        int realIndex = index;

        //发送请求
        JNetClient.Obj.GuildAwardGift_REQ(realIndex);
    }

    private void SetAttendToWeekInfo()
    {
        // Only items past the existing slot count are created, so repeated calls reuse earlier
        // items.
        for (int i = 0; i < m_nAttendToWeekCnt; i++)
        {
            if (i >= dynamicSlotList.Count)
            {

                GameObject tempObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_attend_week_item"));
                tempObj.name = "attend_week_item" + i.ToString();
                RectTransform rectTransform = tempObj.transform as RectTransform;
                rectTransform.SetParent(m_objWeekList.transform);
                JUtil.InitTransform(rectTransform);
                rectTransform.anchoredPosition = new Vector2(100f, 100f);
                // The slot is a child of the item; the label, arrow and claim button are its
                // siblings and are reached later through slot.transform.parent.
                DynamicSlot slot = rectTransform.FindChild("DynamicSlot").GetComponent<DynamicSlot>();
                if (null != slot)
                {
                    dynamicSlotList.Add(slot);
                }

            }
           
        }

        //设置各个滑动块状态
        for (int i = 0; i < dynamicSlotList.Count; i++)
        {
            // Day i+1 maps to config entry i+1; an entry that does not exist leaves an empty
            // reward.
            JRewardInfo rewardInfo = new JRewardInfo();
            rewardInfo= GetRewardByDayCnt(i + 1);

            DynamicSlot slot = dynamicSlotList[i].GetComponent<DynamicSlot>();
            // A missing slot stops the loop, leaving later days unset.
            if (null == slot)
            {
                return;
            }

            //奖励赋值
            slot.SetRewardInfo(rewardInfo, false);

            //设置索引点击响应事件
            int index = i + 1;
            
            Button btn = slot.transform.parent.FindChild("btn_reward").GetComponent<Button>();
            // Clearing listeners first keeps repeated refreshes from sending several requests per
            // click.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => { OnClickGetReward(index); });

            //设置 相应的 状态
            SetRewardCanDraw(slot, index);
        }
    }
    //状态有：【可领取【高亮】】、失效【灰色】(灰色有两种情况，1、不可领取，2、已领取)、未领取【正常】
    private void SetRewardState(DynamicSlot slot, RewardState state,int index)
    {
        // Any value outside the four named states uses the cannot-draw handler.
        switch (state)
        {
            case RewardState.reward_CanDraw:
                {
                    SetRewardCanDraw(slot, index);
                    break;
                }
            case RewardState.reward_HadDraw:
                {
                    SetRewardHadDraw(slot,index);
                    break;
                }
            case RewardState.reward_HadNotDraw:
                {
                    SetRewardCanDrawHadnotDraw(slot, index);
                    break;
                }
            case RewardState.reward_CannotDraw:
                {
                    SetRewardCannotDraw(slot, index);
                    break;
                }
            default:
                {
                    SetRewardCannotDraw(slot, index);
                    break;
                }
        }
    }

    private void SetRewardCanDraw(DynamicSlot slot, int index)
    {
        // Does nothing unless the slot carries a Button.
        Button btn = slot.GetComponent<Button>();
        int tempIndex = index;
        if (null != btn)
        {
            Transform tfImgAttendBg = slot.transform.parent.FindChild("img_attend_bg");
            tfImgAttendBg.gameObject.SetActive(true);
            Text txtDayAncient = (slot.transform.parent.FindChild("img_attend_bg/txt_weekday")).GetComponent<Text>();
            if (null != txtDayAncient)
            {
                // The label is UI21233 followed by the text ConfigMgrHelper gives for the 0-based
                // day.
                txtDayAncient.text = STR.Get("UI21233") + ConfigMgrHelper.ChangeIndexToString(index-1);
            }

            Transform tfImgTitleBlock = slot.transform.parent.FindChild("img_titleblock");
            Text txtAttendState = (slot.transform.parent.FindChild("img_titleblock/txt_attendstate")).GetComponent<Text>();
            Transform tfImgAttendCheck = slot.transform.parent.FindChild("img_titleblock/img_attendcheck");

            // Claimed days show UI21634 and signed but unclaimed days show UI21635. An unsigned
            // day shows UI21636 if a later day is signed and hides the label otherwise. For
            // example, with signMsg 5 (days 1 and 3) and nothing claimed: day 1 shows UI21635, day
            // 2 UI21636, day 3 UI21635, and day 4 is hidden.
            if(ChedHadDraw(tempIndex))
            {
                txtAttendState.text = STR.Get("UI21634");
                tfImgTitleBlock.gameObject.SetActive(true);
            }
            else if (CheckRewardCanDraw(tempIndex))
            {
                txtAttendState.text = STR.Get("UI21635");
                tfImgTitleBlock.gameObject.SetActive(true);
            }
            else
            {
                if( (getIsSignMaxDayIdx()<tempIndex) )
                {
                    tfImgTitleBlock.gameObject.SetActive(false);
                }
                else
                {
                    //如果该日没有简到，但是有不是到指定的签到日子，那么也隐藏
                    if(!CheckHadSign(tempIndex))
                    {
                        if (getIsSignMaxDayIdx()<tempIndex)
                        {
                            tfImgTitleBlock.gameObject.SetActive(false);
                        }
                        else
                        {
                        txtAttendState.text = STR.Get("UI21636");
                        tfImgTitleBlock.gameObject.SetActive(true);
                        }
                    }
                }
            }

            Transform tfImgArrow = slot.transform.parent.FindChild("img_arrow");
            //如果图标状态本身是领取过的，那么就隐藏掉箭头
            tfImgArrow.gameObject.SetActive(!ChedHadDraw(tempIndex)) ;

            slot.SetBtnEnable(!ChedHadDraw(tempIndex));
            // Greyed unless the day is signed and unclaimed, so claimed days and unsigned days are
            // both grey.
            slot.SetAllGray(ChedHadDraw(tempIndex)||(!ChedHadDraw(tempIndex)&&!CheckHadSign(tempIndex)));
            slot.isSelect = CheckRewardCanDraw(tempIndex);
            // Signed, unclaimed days get selection, the alpha effect, the claim button and two
            // glow effects; the claim button is hidden for every other day.
            if(CheckRewardCanDraw(tempIndex))
            {
                slot.SetIsSelectEffectOfAlpha();
            }
            slot.transform.parent.FindChild("btn_reward").gameObject.SetActive(CheckRewardCanDraw(tempIndex));
            if (CheckRewardCanDraw(tempIndex))
            {
                slot.AddEffect("RewardIcon", "Reward", false, 1f);         // 添加按钮道具高亮
                slot.AddEffect("UpgradeIcon", "Reward", false, 1f);         // 添加框框发光
            }
        }
    }

    private void SetRewardHadDraw(DynamicSlot slot, int index)
    {

    }

    private void SetRewardCanDrawHadnotDraw(DynamicSlot slot, int index)
    {

    }

    private void SetRewardCannotDraw(DynamicSlot slot, int index)
    {
      
    }



    private JRewardInfo GetRewardByDayCnt(int dayIndex)
    {
        JRewardInfo reward = new JRewardInfo();

        // Looks up config by 1-based entry and copies type, count and id into the reward,
        // narrowing them to byte and short.
        var config = ConfigMgr.getInstance().getByEntry<GuildAttend_config>(dayIndex);
        if (null != config)
        {
            reward.m_byRewardType = (byte)config.RewardType;
            reward.m_nRewardValue = config.RewardCount;
            reward.m_sRewardID = (short)config.RewardId;
        }
        return reward;
    }



    private void SetExtraGiftInfo(int index)
    {
        // The label shows the signed-day count, and the button image fill is the unsigned share;
        // for example, 3 of 7 days signed gives 1 - 3/7 ≈ 0.57.
        m_txtExtraGiftHadSignDays.text = STR.Get("UI21378", checkHadSignHowMuchDays().ToString());

        float percent = ((float)checkHadSignHowMuchDays() / (float)m_nAttendToWeekCnt);
        Image imgBtn = m_btnExtraGift.gameObject.GetComponent<Image>();
        imgBtn.fillAmount = 1 - percent;

        //按钮上需要控制其遮罩在水面以下
        bool isRewardCanDraw = false;
        // The gift is claimable only when every day from 1 to m_nAttendToWeekCnt is signed. It
        // stays grey if not, or once its own award bit is set, while selection and glow depend
        // only on all days being signed.
        isRewardCanDraw = checkIsHadSignSevenDays();

         JRewardInfo rewardInfo = new JRewardInfo();
         rewardInfo = GetRewardByDayCnt(index);
         m_objExtraGift.SetRewardInfo(rewardInfo, false);
         m_objExtraGift.SetAllGray(!isRewardCanDraw||(checkIsHadDrawExtraGift()));
         m_objExtraGift.isSelect=isRewardCanDraw;
         if(isRewardCanDraw)
         {
            m_objExtraGift.AddEffect("RewardIcon", "Reward", false, 1f);
            m_objExtraGift.AddEffect("UpgradeIcon", "Reward", false, 1f);
         }
    }

    private bool CheckRewardIsHadDrawOrNot(int rewardIndex)
    {
        bool isHad = false;
        // Days outside 1 to 8 are rejected; inside that range, the result equals the day's award
        // bit.
        if (rewardIndex <= 0 || rewardIndex >= 9) return isHad = false;
        bool isHadDraw = false;
        isHadDraw = ChedHadDraw(rewardIndex);
        bool ishadSign = false;
        ishadSign = ChedHadDraw(rewardIndex );
        isHad = ((isHadDraw) && (ishadSign));
        return isHad;
    }

    private bool CheckRewardCanDraw(int rewardIndex)
    {
        bool isHad = false;
        // Only days 1 to 8 can be claimable, and only when signed and not yet claimed.
        if (rewardIndex <= 0 || rewardIndex >= 9) return isHad = false;
        bool isHadDraw = false;
        isHadDraw = ChedHadDraw(rewardIndex);
        bool ishadSign = false;
        ishadSign = CheckHadSign(rewardIndex);
        isHad = ((!isHadDraw) && (ishadSign));
        return isHad;
    }

    private bool CheckHadSign(int rewardIndex)
    {
        bool isHad = false;
        // >> binds before &, so this tests bit day-1 of signMsg; for example, signMsg 5 is binary
        // 101, and day 3 shifts it to 1, so day 3 is signed.
        isHad = ((Info.myGuild.signMsg >> (rewardIndex -1) & 1) != 0 ) ;
        return isHad;
    }

    private bool ChedHadDraw(int rewardIndex)
    {
        bool isHad = false;
        // The same bit test on signAward, the claimed mask; the gift entry uses its own bit, for
        // example bit 7 for entry 8.
        isHad = ((Info.myGuild.signAward >> (rewardIndex - 1) & 1) != 0);
        return isHad;
    }

    private bool checkIsHadSignSevenDays()
    {
        // True only if every day is signed; with no days the loop never runs and it returns true.
        bool isHad = true;
        for (int tempIndex = 1; tempIndex < m_nAttendToWeekCnt + 1; tempIndex++)
        {
            int index = tempIndex;
            bool temp = CheckHadSign(index);
            isHad = isHad && temp;
        }
        return isHad;
    }

    private bool checkIsSignConsecutive(int idx)
    {
        // True when every day before idx is signed; an idx of 1 or less checks nothing and returns
        // true.
        bool isHad = true;
        bool tempBool = true;
        for (int tempIndex = 1; tempIndex < m_nAttendToWeekCnt + 1; tempIndex++)
        {
            
            if (tempIndex < idx)
            {
                int index = tempIndex;
                tempBool = tempBool && CheckHadSign(index);
            }
            else
            {
                break;
            }
        }
        isHad = tempBool;
        return isHad;
    }

    /// <summary>
    /// 获得签到到哪一天了
    /// </summary>
    private int getIsSignMaxDayIdx()
    {
        // Scans downward from m_nAttendToWeekCnt+1 to 2 and returns the first signed day, or 0
        // when none in that range is signed.
        int idx = 0;
        for (int tempIndex = m_nAttendToWeekCnt + 1; tempIndex > 1; tempIndex--)
        {

            int index = tempIndex;
            bool temp = CheckHadSign(index);
            if (temp)
            {
                idx = index;
                break;
            }
        }
        return idx;
    }

    /// <summary>
    /// 获得已经签到了多少天
    /// </summary>
    private int checkHadSignHowMuchDays()
    {
        // Counts the set sign bits for days 1 to m_nAttendToWeekCnt; for example, signMsg 5 gives
        // 2.
        int hadSignDays = 0;
        for (int tempIndex = 1; tempIndex < m_nAttendToWeekCnt + 1; tempIndex++)
        {
            int index = tempIndex;
            bool temp = CheckHadSign(index);
            if (temp)
            {
                hadSignDays++;
            }
        }
        return hadSignDays;
    }

    private bool checkIsHadDrawExtraGift()
    {
        bool isHad = false;
        // The gift's claimed state is the award bit at its config entry number.
        isHad = ChedHadDraw(m_nExtraGiftEntry);
        return isHad;
    }

    private void OnClickExtraGift()
    {
        GameDebug.Log("OnClickExtraGift");
        // The gift is claimed through the same request as the days, using its entry number.
        OnClickGetReward(m_nExtraGiftEntry);
    }

    private void OnEnable()
    {
        // 将自身缓存
        obj = this;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // 销毁缓存
        if (null != obj && obj == this)
        {
            obj = null;
        }
    }
}
