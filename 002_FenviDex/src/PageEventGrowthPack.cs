/*
 * Runs the growth-plan event page. On Awake, _init takes the first ReCharge_config with
 * ProductType 1 as the purchasable pack. It then builds one reward row per step of quest 30, loads
 * the activity title and description, and reads the VIP limit and price from static_var_config.
 * SetJQuestInfo stores the player's progress and sets every row's claim button state from it. A
 * row's button sends a reward request only for the step right after the last claimed one.
 * ChargePack gates buying on VIP step, and ChargeOver refreshes the page after a successful
 * purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JClass;
using FastBuf;
using System;
using ContainerSys;
using UtilSys;

public class PageEventGrowthPack : MonoBehaviour
{
    public static PageEventGrowthPack obj;
    public GameObject objRewardElt;
    public RectTransform rtScrollRect;
    public ScrollRect scrollRect;

    public Text[] textDesc = new Text[2];

    /// <summary>
    /// Stays null when no config has ProductType 1, and ChargePackStart then sends nothing.
    /// </summary>
    private FastBuf.ReCharge_config jChargeInfo;
    private int total_cubic;

    private Text textTitle;
    private Text textDes;
    private Text textCharge;
    private Text TextVipLimit;
    private Button btnBuy;
    private ActEventType eventType = ActEventType.GrowUpPlan;

    private List<JDictQuestStepInfo> listStep = new List<JDictQuestStepInfo>();
    private List<GameObject> eltList = new List<GameObject>();
    /// <summary>
    /// Progress last passed to SetJQuestInfo; GetReward reads its reward step, so it must be set
    /// before a row button is pressed.
    /// </summary>
    private JQuestInfo groupPlanInfo;
    /// <summary>
    /// Read from static_var_config in RefeshBuyInfo, which _init calls during Awake, before
    /// ChargePack can compare against it.
    /// </summary>
    private int vipLimit;

    private enum EventChieveType
    {
        unachieve = 1,
        unClaimed = 2,
        canClaim = 3,
        claimed = 4
    }

    public void ChargePack()
    {
        // The request is sent only when the account's VIP step is at least the configured limit;
        // otherwise a message is shown.
        if(Info.jAccountInfo.m_byVIPStep >= vipLimit)
        {
            ChargePackStart();
        }
        else
        {
            PageMgr.AddSystemMessage(STR.Get("UI21653"), string.Empty, string.Empty, string.Empty);
        }
    }

    public void ChargePackStart()
    {
        if (jChargeInfo != null)
        {
            FenviDex.JNetClient.Obj.ChargeGrowthPack_REQ();
        }
    }

    public void ChargeOver(bool isSuccess)
    {
        if (isSuccess)
        {
            RefeshBuyInfo();
            // After buying, progress is rebuilt with no steps claimed and the current value set to
            // the account level. Step 1 becomes claimable if its goal is reached, and later
            // reached steps show as unclaimed.
            JQuestInfo _info = new JQuestInfo();
            _info.m_byRewardStep = 0;
            _info.m_nCurValue = Info.accountLv;
            SetJQuestInfo(_info);
            PageMgr.AddSystemMessage(STR.Get("UI21654"), string.Empty, string.Empty, string.Empty);
        }
    }

    public void ViewRegulation()
    {
        GameDebug.LogError("PageWebView ViewRegulation");
    }

    void Awake()
    {
        Smart.BeginSearch(this);
        Smart.IN("Board/PanelInner");
        textDes = Smart.CHILD<Text>("Desc2/Text");
        textTitle = Smart.CHILD<Text>("Desc/Text");
        textCharge = Smart.CHILD<Text>("TextCharge");
        TextVipLimit = Smart.CHILD<Text>("TextVipLimit");
        Smart.OUT();

        Smart.IN("Board");
        btnBuy = Smart.CHILD<Button>("BtnYes");
        Smart.OUT();

        PageLevelUp.showGrowthPack = false;
        _init();
    }


    void Start()
    {

    }

    private void RefeshBuyInfo()
    {
        static_var_config _tempInfo = ConfigMgr.getInstance().GetFirstKey<static_var_config>() as static_var_config;
        vipLimit = _tempInfo.LvGiftsVip;
        int currencyCount = _tempInfo.LvGiftsPrice;
        TextVipLimit.text = STR.Get("UI21652", vipLimit.ToString());
        textCharge.text = currencyCount.ToString();
        // Once the account has bought the growth pack, the buy button is hidden.
        btnBuy.gameObject.SetActive(!Info.jAccountInfo.m_bChargeGrowthPack);
    }

    void OnDestroy()
    {
        if (obj == this)
            obj = null;
    }

    private void _init()
    {
        var allList = ConfigMgr.getInstance().getList<ReCharge_config>();
        for (int i = 0; i < allList.Count; i++)
        {
            ReCharge_config _info = allList[i] as ReCharge_config;
            if (_info.ProductType == 1)
            {
                jChargeInfo = _info;
                break;
            }
        }
        _set_list();
        InitUnitInfo();
        RefeshBuyInfo();
    }

    private void _set_list()
    {
        JDictQuestInfo questInfo = QuestMgr.getInstance().GetQuestInfo(30);
        if (questInfo == null)
            return;
        List<JDictQuestStepInfo> eventList = new List<JDictQuestStepInfo>();
        // Row order follows the enumeration order of m_dictStep; listStep and eltList share that
        // order, so SetEltInfo can pair them by index.
        foreach (KeyValuePair<Byte, JDictQuestStepInfo> temp in questInfo.m_dictStep)
        {
            eventList.Add(temp.Value);
        }
        listStep = eventList;

        float lowerRectTrans = 0f;
        for (int i = 0; i < eventList.Count; i++)
        {
            GameObject _elt = ContainerMonitor.Instantiate<GameObject>(objRewardElt);
            _elt.name = "Elt" + i.ToString();
            JDictQuestStepInfo stepInfo = listStep[i];
            Button button = _elt.transform.FindChild("BtnReward").GetComponent<Button>();
            if (null != button)
            {
                // Each lambda captures its own stepInfo, declared inside the loop, so each button
                // claims the step of its own row.
                button.onClick.AddListener(delegate ()
                {
                    GetReward(stepInfo);
                });
            }
            RectTransform rectTransform = (RectTransform)_elt.transform;
            rectTransform.SetParent(rtScrollRect);
            JUtil.InitTransform(rectTransform);
            Image image = _elt.GetComponent<Image>();
            if (null != image)
            {
                // Rows alternate between the sprites AtBuyBg1 and AtBuyBg2.
                TexContainer.single.SetSprite("AtBuyBg" + (i % 2 + 1), image);
            }
            Transform trans = rectTransform.FindChild("Desc");
            if (trans)
            {
                Text text = trans.GetComponent<Text>();
                if (text)
                {
                    string str = STR.Get("UI1006", eventList[i].m_nGoalValue1.ToString());
                    text.text = str;
                }
            }
            trans = rectTransform.FindChild("Reward");
            if (trans)
            {
                Text text = trans.GetComponent<Text>();
                if (text)
                {
                    int cur_cubic = eventList[i].m_listRewardInfo[0].m_nRewardValue;
                    text.text = cur_cubic.ToString();
                    total_cubic += cur_cubic;
                }
            }
            // With a top pivot and top anchors, row i starts at -15 - i * height. For 100-high
            // rows, row 2 sits at -215 and its lower edge at -315, so the content height becomes
            // 315 + 10 = 325.
            float anchoredPosY = -15 + i * rectTransform.rect.height * -1;
            rectTransform.anchorMin = new Vector2(0.5f, 1);
            rectTransform.anchorMax = new Vector2(0.5f, 1);
            rectTransform.pivot = new Vector2(0.5f, 1);
            rectTransform.anchoredPosition = new Vector2(0, anchoredPosY);
            lowerRectTrans = rectTransform.anchoredPosition.y - rectTransform.rect.height;
            eltList.Add(_elt);
        }
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -lowerRectTrans + 10);
        scrollRect.verticalNormalizedPosition = 1;
        // Hides the template after it has been cloned, so it is not shown as an extra row.
        objRewardElt.SetActive(false);
    }

    void OnEnable()
    {
        obj = this;
    }

    private void InitUnitInfo()
    {
        Activity_config data = ConfigMgr.getInstance().getByEntry<Activity_config>((int)eventType) as Activity_config;
        if (data != null)
        {
            textTitle.text = STR.Get(data.ActivityTitle);
            textDes.text = STR.Get(data.ActivityDec);
        }
    }

    public void SetJQuestInfo(JQuestInfo info)
    {
        groupPlanInfo = info;
        SetEltInfo(info);
    }

    /// <summary>
    /// Checks run in order for each row: goal above the current value gives unachieve, step at or
    /// below m_byRewardStep gives claimed, the next step gives canClaim, and any other reached step
    /// gives unClaimed. With reward step 2 and value 25, a step-4 row with goal 20 shows unClaimed
    /// and a step-3 row shows canClaim. A null questInfo marks every row unachieve.
    /// </summary>
    private void SetEltInfo(JQuestInfo questInfo)
    {
        int index = 0;
        foreach (GameObject _elt in eltList)
        {
            // Index is incremented first, so index - 1 is the row position into both eltList and
            // listStep.
            index++;
            if (null != _elt)
            {
                if (questInfo == null)
                {
                    this.setClaimRewardInfo(index - 1, EventChieveType.unachieve);
                    continue;
                }
                if (listStep[index - 1].m_nGoalValue1 > questInfo.m_nCurValue)
                {
                    this.setClaimRewardInfo(index - 1, EventChieveType.unachieve);
                    continue;
                }
                if (questInfo.m_byRewardStep >= listStep[index - 1].m_nStep)
                {
                    this.setClaimRewardInfo(index - 1, EventChieveType.claimed);
                    continue;
                }
                if (questInfo.m_byRewardStep + 1 != listStep[index - 1].m_nStep)
                {
                    this.setClaimRewardInfo(index - 1, EventChieveType.unClaimed);
                    continue;
                }
                if (questInfo.m_byRewardStep + 1 == listStep[index - 1].m_nStep)
                {
                    this.setClaimRewardInfo(index - 1, EventChieveType.canClaim);
                    continue;
                }
            }
        }
    }

    private void setClaimRewardInfo(int index, EventChieveType type)
    {
        GameObject _elt = eltList[index];
        Button claimButton = _elt.transform.FindChild("BtnReward").GetComponent<Button>();
        Text text = claimButton.GetComponentInChildren<Text>();
        string str = string.Empty;
        bool state = true;
        switch (type)
        {
            case EventChieveType.claimed:
                str = "UI21605";
                state = false;
                break;
            case EventChieveType.canClaim:
                str = "UI0486";
                break;
            case EventChieveType.unClaimed:
                str = "UI21604";
                break;
            case EventChieveType.unachieve:
                str = "UI21603";
                state = false;
                break;
            default:
                break;
        }
        claimButton.enabled = state;
        text.text = STR.Get(str);
        // Disabled states get a new grey-shader material; enabled states clear it back to null.
        claimButton.GetComponent<Image>().material = (!state) ? new Material(Bundle.single.UiGreyShader) : null;
    }

    private void GetReward(JDictQuestStepInfo stepInfo)
    {
        if (stepInfo != null)
        {
            int questStepID = stepInfo.m_nStep;
            int questStepIDByPlan = groupPlanInfo.m_byRewardStep + 1;

            // Only the step immediately after the last claimed one sends the reward request for
            // quest 30; any other row shows a message instead.
            if (questStepID == questStepIDByPlan)
            {
                FenviDex.JNetClient.Obj.QuestReward_REQ(30);
            }
            else
            {
                PageMgr.AddSystemMessage(STR.Get("UI21606"), string.Empty, string.Empty, string.Empty);
            }
        }
    }
}
