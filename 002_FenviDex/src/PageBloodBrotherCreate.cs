/*
 * Small page that lets the player create a blood brother team by name, and shows an NPC line with
 * a list of reply toggles. Awake finds all parts through nested Smart search scopes, Start wires
 * the buttons, and a caller uses SetDataInfo to show or hide the create panel and build the
 * toggles. Picking a toggle recolors the labels, then the page closes after half a second, in one
 * case opening the team detail page first. While enabled it marks the player as talking to the
 * NPC; on destroy it clears that mark and notifies the gate page.
 */
using FenviDex;
using TalnoTec;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UtilSys;

public class PageBloodBrotherCreate : PageTiny
{
    /// <summary>
    /// Action chosen by a reply toggle; every value closes the page, and EnterScene also posts a
    /// message and opens the detail page.
    /// </summary>
    enum ToggleFunType
    {
        Leave = 0,
        EnterScene = 1,
        SaySorryAndLeave = 2,
    }
    public static PageBloodBrotherCreate obj;

    Button m_btnConfirm;                //创建按钮;
    Text m_txtBtnConfirm;               //创建按钮文本内容;
    InputField m_inputChat;             //创建内容
    Text m_txtInputChatDefault;         //创建默认数据;
    Text m_txtTeamTarget;               //队伍目标;

    Button m_btnCancel;                 //取消按钮;
    Text m_txtBtnCancel;                //取消按钮文本内容;

    Transform m_trUpInfo;               //创建信息;
    Transform m_trTogglelist;           //选择框;
    Text m_txtNpcTips;                  //NPC讯息;

    Button m_btnQuit;                   //离开按钮;
    Text m_txtBtnQuit;                  //离开按钮文本;
   
    ToggleGroup m_toggleGroupChat;      //Toggle组;

    List<Toggle> m_chatToggleList = new List<Toggle>();     //选择按钮列表;

    CommonFrameMini m_commonFrameMini;      //通用背景组件;


	protected override void Awake ()
	{
		base.Awake ();
        ShowConmonFrame(false);
        
        // Each IN narrows the search to the named child and each OUT steps back one level, so they
        // must stay balanced: obj_board and obj_up_create are entered, one OUT returns to
        // obj_board for obj_down_tips, and two OUTs leave both.
        Smart.BeginSearch(this);    // 开启搜索模式（这时候对孩子搜索）
        Smart.IN("obj_board");          // 迭代查找孩子
		m_trUpInfo = Smart.CHILD<Transform>("obj_up_create");
        

        //Create组
        Smart.IN("obj_up_create"); 
        m_commonFrameMini = Smart.CHILD<CommonFrameMini>("obj_common_frame_mini");
        m_btnConfirm = Smart.CHILD<Button>("btn_confirm");
        m_txtBtnConfirm = Smart.CHILD<Text>("btn_confirm/txt_confirm");
        m_btnCancel = Smart.CHILD<Button>("btn_cancel");
        m_txtBtnCancel = Smart.CHILD<Text>("btn_cancel/txt_cancel");
        m_txtInputChatDefault = Smart.CHILD<Text>("obj_input/input_chat/Placeholder");
        m_inputChat = Smart.CHILD<InputField>("obj_input/input_chat");
        m_txtTeamTarget = Smart.CHILD<Text>("obj_input/txt_team_target");
        //离开第一圈
        Smart.OUT();
         

        Smart.IN("obj_down_tips");
        m_trTogglelist = Smart.CHILD<Transform>("obj_toggle_list");
        m_txtNpcTips = Smart.CHILD<Text>("txt_tips");
        m_btnQuit = Smart.CHILD<Button>("btn_quit");
        m_txtBtnQuit = Smart.CHILD<Text>("btn_quit/txt_quit");
        // The toggle list root also holds the ToggleGroup that keeps only one reply toggle on at a
        // time.
        m_toggleGroupChat = Smart.CHILD<ToggleGroup>("obj_toggle_list");
        
        //退出第二圈周
        Smart.OUT();
        //离开第一圈
        Smart.OUT();



        m_commonFrameMini.SetFrameTitle(STR.Get("UI25630"), this, true);
        m_txtBtnQuit.text = STR.Get("UI0770");
    }
    protected override void Start()
    {
        base.Start();
        // Listeners are added here; calling InitData again would add a second handler to each
        // button.
        InitData();
    }

    /// <summary>
    /// tips is a string key resolved through STR.Get, and toggleCnt sets how many reply toggles are
    /// built; the default 0 leaves the list empty.
    /// </summary>
    public void SetDataInfo(bool showCreate, bool showToggleInfo,string tips, int toggleCnt = 0)
    {
        ShowCreateInfo(showCreate);
        SetToggleData(showToggleInfo,tips, toggleCnt);
    }

    void ShowCreateInfo(bool show)
    {
        this.m_trUpInfo.gameObject.SetActive(show);
    }

    void ShowToggleInfo(bool show,int toggleCnt)
    {
        m_trTogglelist.gameObject.SetActive(show);
        SetToggleList(toggleCnt);
    }

    void SetToggleData(bool showToggleInfo, string sTips,int toggleCnt)
    {
        m_txtNpcTips.text = STR.Get(sTips);
        ShowToggleInfo(showToggleInfo, toggleCnt);
    }

    /// <summary>
    /// Destroys every child of the list root.
    /// </summary>
    void ClearScroll(Transform root)
    {
        // Counts down from the last child; Unity removes the destroyed objects at the end of the
        // frame, not immediately.
        for (int i = root.childCount - 1; i >= 0; --i)
        {
            Destroy(root.GetChild(i).gameObject);
        }
    }

    void SetToggleList(int nCnt)
    {
        m_chatToggleList.Clear();
        ClearScroll(m_trTogglelist);
        for (int i = 0,length = nCnt; i < length; i++)
        {
            int index = i;
            ToggleFunType typeTemp = ToggleFunType.Leave;
            // A single toggle is always Leave; with two or more, index 0 is EnterScene, index 1 is
            // SaySorryAndLeave and any later index keeps the Leave default, e.g. nCnt 3 gives
            // EnterScene, SaySorryAndLeave, Leave.
            if (nCnt == 1)
            {
                typeTemp = ToggleFunType.Leave;
            }
            else
            {
                if (index == 0)
                {
                    typeTemp = ToggleFunType.EnterScene;
                }
                else if (index == 1)
                {
                    typeTemp = ToggleFunType.SaySorryAndLeave;
                }
            }
            GameObject toggleItemTemp = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_npc_chat_toggle_item"));
            Toggle toggleTemp = toggleItemTemp.GetComponent<Toggle>();
            if (toggleTemp != null)
            {
                Text txtToggle = toggleItemTemp.transform.FindChild("txt_toggle").GetComponent<Text>();
                if (txtToggle != null)
                {
                    string str = string.Empty;
                    switch (typeTemp)
                    {
                        case ToggleFunType.EnterScene:
                            str = STR.Get("UI25631");
                            break;
                        case ToggleFunType.Leave:
                            str = STR.Get("UI25632");
                            break;
                        case ToggleFunType.SaySorryAndLeave:
                            str = STR.Get("UI25633");
                            break;
                        default:
                            str = STR.Get("UI25632");
                            break;
                    }
                    txtToggle.text = str;
                }
                toggleTemp.group = m_toggleGroupChat;
                // typeTemp is declared inside the loop, so each listener captures its own value
                // rather than the last one.
                toggleTemp.onValueChanged.AddListener((bool isOn) => { OnToggleValueChange(isOn, typeTemp); });
                m_chatToggleList.Add(toggleTemp);
            }
            // The item is parented and reset even when it has no Toggle component; in that case it
            // is shown but not tracked or grouped.
            var toggleRect = (RectTransform)toggleItemTemp.transform;
            toggleRect.SetParent(m_trTogglelist); 
            JUtil.InitTransform(toggleRect);
        }

    }

    void OnToggleValueChange(bool isOn, ToggleFunType type = ToggleFunType.Leave)
    {
        // Only the toggle being switched on acts; the off event from the previously selected
        // toggle is ignored.
        if (isOn)
        {
            for (int i = 0; i < m_chatToggleList.Count; i++)
            {
                Toggle toggleTemp = m_chatToggleList[i];
                if (toggleTemp != null)
                {
                    Text txt = toggleTemp.transform.FindChild("txt_toggle").GetComponent<Text>();
                    string strName = txt.text;
                    // The label is passed to STR.Get with a colour template holding _1_: yellow
                    // for the selected toggle, white for the rest.
                    string strColor = "<color='#FFED00'>_1_</color>";
                    if (toggleTemp.isOn)
                    {
                        strColor = "<color='#FFED00'>_1_</color>";
                    }
                    else
                    {
                        strColor = "<color='#ffffff'>_1_</color>";
                    }
                    txt.text = STR.Get(strColor, strName);
                }
            }

            switch (type)
            {
                case ToggleFunType.EnterScene:
                    // The message is posted and the detail page opened right away, while the close
                    // waits for LateQuit.
                    PageMgr.AddSystemMessage(STR.Get("UI25634"),string.Empty, string.Empty, string.Empty);
                    StartCoroutine(LateQuit());
                    CommonFun.OpenBloodBrotherDetail();
                    break;
                case ToggleFunType.Leave:
                    StartCoroutine(LateQuit());
                    break;
                case ToggleFunType.SaySorryAndLeave:
                    StartCoroutine(LateQuit());
                    break;
                default:
                    StartCoroutine(LateQuit());
                    break;
            }
        }
    }


    public void InitData()
    {
        m_inputChat.text = string.Empty;
        m_txtBtnConfirm.text = STR.Get("UI21327");      //创建按钮文本
        m_txtInputChatDefault.text = STR.Get("UI25339");

        m_btnConfirm.onClick.AddListener(() => { OnClickBtnConfirm(); });
        m_btnCancel.onClick.AddListener(() => { OnClickBtnCancel(); });
        m_btnQuit.onClick.AddListener(() => { OnClickQuit(); });
    }

    void OnClickQuit()
    {
        OnClose();
    }


    void OnClickBtnCancel()
    {
        OnClose();
    }

    
    void OnClose()
    {
        ExcuteCommand("close_page");
    }

    IEnumerator LateQuit()
    {
        // Clicks are blocked through the canvas group during the 0.5 s delay, so no second toggle
        // or button can act before the page closes.
        canvas_group.blocksRaycasts = false;
        yield return new WaitForSeconds(0.5f);
        canvas_group.blocksRaycasts = true;
        OnClose();
    }
    void OnClickBtnConfirm()
    {
        //创建焰戮;
        string text = m_inputChat.text;
        if (!string.IsNullOrEmpty(text))
        {
            var limitNum = (int)ConfigMgrHelper.GetOldStaticConfig("BloodBrotherNameLimit");
            // Half the configured limit, used only in the warning; the integer division already
            // floors, so a limit of 13 gives 6.
            var halfLimit = Mathf.FloorToInt((int)ConfigMgrHelper.GetOldStaticConfig("BloodBrotherNameLimit")/2);
            // A name that fails the length rule shows both limits and returns with the page still
            // open.
            if (!CommonFun.CheckStringLengthIsInRule(text, limitNum))
            {
                string str = STR.Get("UI21667");
                str = STR.Get(str, halfLimit.ToString(), limitNum.ToString());
                PageMgr.AddSystemMessage(str, string.Empty, string.Empty, string.Empty);
                return;
            }

            List<long> list = new List<long>();
            // Collects every troop member except the local account, so a player without other
            // members sends an empty invite list.
            foreach (var tempInfo in Info.mySelfTroopInfo.list)
            {
                if (tempInfo.AccountId != Info.jAccountInfo.m_nAccountUID) //除了队长外，其它队伍成员都邀请入焰戮
                {
                    list.Add(tempInfo.AccountId);
                }
            }

            JNetClient.Obj.CreateBloodTeam_C2S(text, list);
            OnClose();
        }
        else
        {
            // An empty name reuses the input's placeholder prompt as the warning and keeps the
            // page open.
            PageMgr.AddSystemMessage(STR.Get("UI25339"), string.Empty, string.Empty, string.Empty);
        }
    }

    public override void UpdateFocus()
    {

        base.UpdateFocus();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The gate is told about leaving the NPC only if the talk flag set in OnEnable is still on
        // and the gate page exists; the flag is cleared afterwards, so this check must come first.
        if (Info.jBloodBrotherInfo.isTalkNpc && PageGate.obj != null)
        {
            PageGate.obj.OnLeaveTriggerNpc(false);
        }

        if (obj == this)
        {
            obj = null;
        }

        Info.jBloodBrotherInfo.isTalkNpc = false;
    }

    void OnEnable()
    {
        obj = this;
        // Each enable takes over obj, and OnDestroy clears it only if it still points here.
        Info.jBloodBrotherInfo.isTalkNpc = true;
    }

 
}
