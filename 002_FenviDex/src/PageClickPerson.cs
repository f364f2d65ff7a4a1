/*
 * Builds and runs the popup menu for a player clicked in the main city. InitData picks which
 * actions to offer from who the target is (self, friend, guild and troop state) and stores them as
 * int keys in m_funTypeList. SetFunTypeList turns each key into a labelled button, and a click
 * closes the page and then calls the matching method from typeToActionDic. Each action first
 * requires CheckIsCanOperator, then sends a request about PageGate.obj.cityPlayerCheckTemp.
 * OnEnable hides PageGate's UI and the recorded collider, and OnClickClose and OnDestroy restore
 * them through InitPersonData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageClickPerson : PageTiny
{
    /// <summary>
    /// The int value of each member is the key in m_funTypeList and typeToActionDic, so the
    /// numbering starting at PersonInfo=0 must stay the same in both places.
    /// </summary>
    enum CheckEntranceType
    {
        PersonInfo=0,
        AddFriend,
        PK,
        InventInGuild,
        ReqInGuild,
        PlayAnimation,
        FormATeamInviteIn,
        FormATeamReqIn
    };
    public static PageClickPerson obj;

    Transform m_objListBtn;
    Button m_btnClose;
    Transform m_listBtn;
    Image img_baseBg;
    int m_nFunCnt = 0;
    List<int> m_funTypeList = new List<int>();
    Dictionary<int, Action> typeToActionDic = new Dictionary<int, Action>();

    GridLayoutGroup m_gridLayoutGroup;
    Image m_imgFunBg;
    LJAccountDetail m_checkMainCityPlayerAccountData;
    TroopInfo m_checkMainCityPlayerTroopInfo;
    bool m_bIsFriend;
    protected override void Awake()
    {
        // FormatActionData must run before InitData, because the buttons InitData creates look up
        // their action in typeToActionDic when clicked. InitData(-1, ...) builds the other-player
        // menu with every flag false, unless the own account UID equals -1.
        base.Awake();
        ShowConmonFrame(false);
        Smart.BeginSearch(this);
        m_btnClose = Smart.CHILD<Button>("btn_close");
        m_listBtn = Smart.CHILD<Transform>("obj_board/list_btn");
        img_baseBg = Smart.CHILD<Image>("obj_board/obj_common_small_page_frame");
        m_gridLayoutGroup = Smart.CHILD<GridLayoutGroup>("obj_board/list_btn");
        m_imgFunBg = Smart.CHILD<Image>("obj_board/obj_common_small_page_frame");
        FormatActionData();
        InitEvent();
        InitData(-1, false, false, false, null, null);
    }

    /// <summary>
    /// Maps an action type to its localized button label; a value outside the enum gives an empty
    /// string.
    /// </summary>
    private string GetNameByCheckType(CheckEntranceType type)
    {
        string strTypeName = string.Empty;
        switch(type)
        {
            case CheckEntranceType.PersonInfo:
                strTypeName = STR.Get("UI21248");
                break;
            case CheckEntranceType.AddFriend:
            strTypeName = STR.Get("UI0347");
                break;
            case CheckEntranceType.PK:
                strTypeName = STR.Get("UI21732");
                break;
            case CheckEntranceType.InventInGuild:
                strTypeName = STR.Get("UI25508");
                break;
            case CheckEntranceType.ReqInGuild:
                strTypeName = STR.Get("UI25509");
                break;
            case CheckEntranceType.PlayAnimation:
                strTypeName = STR.Get("UI25510");
                break;
            case CheckEntranceType.FormATeamInviteIn:
                strTypeName = STR.Get("UI25511");
                break;
            case CheckEntranceType.FormATeamReqIn:
                strTypeName = STR.Get("UI25512");
                break;
        }
        return strTypeName;
    }

    /// <summary>
    /// Registers one handler for each of the eight enum members, so every key InitData can put in
    /// the list has an action. Dictionary.Add throws on a repeated key, so this may run only once
    /// per instance.
    /// </summary>
    private void FormatActionData()
    {
        typeToActionDic.Add((int)CheckEntranceType.PersonInfo, CheckPersonInfo);
        typeToActionDic.Add((int)CheckEntranceType.AddFriend, CheckAddFriend);
        typeToActionDic.Add((int)CheckEntranceType.PK, CheckPk);
        typeToActionDic.Add((int)CheckEntranceType.InventInGuild, CheckInventInGuild);
        typeToActionDic.Add((int)CheckEntranceType.ReqInGuild, ReqInGuild);
        typeToActionDic.Add((int)CheckEntranceType.PlayAnimation, CheckPlayAnimation);
        typeToActionDic.Add((int)CheckEntranceType.FormATeamInviteIn, FormATeamInviteIn);
        typeToActionDic.Add((int)CheckEntranceType.FormATeamReqIn, FormATeamReqIn);
    }

    public override void ExcuteCommand(string cmd)
    {
        base.ExcuteCommand(cmd);
    }

    /// <summary>
    /// Returns true only when PageGate exists, its camera is not moving, and a clicked player is
    /// recorded in cityPlayerCheckTemp. Every action below reads that target, so it needs this
    /// check first.
    /// </summary>
    private bool CheckIsCanOperator()
    {
        bool isCanOperator = false;
        if(PageGate.obj != null&&!PageGate.obj.GetCameraDoing()&&PageGate.obj.cityPlayerCheckTemp!=null)
        {
            isCanOperator = true;
        }
        return isCanOperator;
    }

    private void CheckPersonInfo()
    {
        GameDebug.Log("CheckPersonInfo");
        if (CheckIsCanOperator())
        {
            FenviDex.JNetClient.Obj.GetFriendDetail_C2S(PageGate.obj.cityPlayerCheckTemp.AccountId);
        }
    }

    private void CheckAddFriend()
    {
        GameDebug.Log("CheckAddFriend");
        if (CheckIsCanOperator())
        {
            FenviDex.JNetClient.Obj.SendFriendRequest_C2S(PageGate.obj.cityPlayerCheckTemp.AccountId);
        }
    }

    private void CheckPk()
    {
        GameDebug.Log("CheckPk");
        if (CheckIsCanOperator())
        {
            FenviDex.JDRChatClient.single.PKInvite_REQ(PageGate.obj.cityPlayerCheckTemp.AccountId, 2);///新增pvp类型参数 只有在活动开启的状态才能选择pvp,邀请对方PVP（同城1对1套路：玩家点击我们的头像，唤出菜单，点击PVP
        }
    }

    private void CheckInventInGuild()
    {
        GameDebug.Log("CheckInventInGuild");
        if (CheckIsCanOperator()&&!CommonFun.CheckFunLevelIsCanOpenWithTips(12))
        {
            return;
        }
    }

    /// <summary>
    /// Sends a join request for the guild id taken from the account details given to InitData; with
    /// no details stored, nothing is sent.
    /// </summary>
    private void ReqInGuild()
    {
        GameDebug.Log("ReqInGuild");
        if (CheckIsCanOperator())
        {
            if (!CommonFun.CheckFunLevelIsCanOpenWithTips(12))
            {
                return;
            }

            if (FenviDex.JNetClient.Obj!=null&&m_checkMainCityPlayerAccountData!=null)
	    	{
                FenviDex.JNetClient.Obj.GuildJoinReq_REQ(m_checkMainCityPlayerAccountData.GuildId, -1);
            }
        }
    }

    private void CheckPlayAnimation()
    {
        GameDebug.Log("CheckPlayAnimation");
        if (CheckIsCanOperator())
        {
            PageGate.obj.CurPlayer.PlayAni(CityPlayer.AniType.idle);
        }
    }

    /// <summary>
    /// The message is formatted from the own nickname and the target's name, and the invite carries
    /// the own troop id and type from Info.mySelfTroopInfo.
    /// </summary>
    private void FormATeamInviteIn()
    {
        GameDebug.Log("FormATeamInviteIn");
        if (CheckIsCanOperator())
        {
            if (!CommonFun.CheckFunLevelIsCanOpenWithTips(39))
            {
                return;
            }
            if (FenviDex.JChatClient.Obj != null)
	        {
                string strContextTemp = string.Format(STR.Get("UI25468"), Info.jAccountInfo.m_strNick, PageGate.obj.cityPlayerCheckTemp.PlayerName);
                //邀请组队的时候，发送的消息​应该是：XXX邀请玩家​xxxxx加入YYY部队",
                //JDRChatClient中，应该使用TroopInvite_REQ函数来发送聊天频道数据
                FenviDex.JDRChatClient.single.TroopInvite_REQ(PageGate.obj.cityPlayerCheckTemp.AccountId, Info.mySelfTroopInfo.TroopId, Info.mySelfTroopInfo.TroopType, strContextTemp);
            }
        }
    }

    /// <summary>
    /// The -1 defaults stay unless InitData received troop info for the target. The request goes
    /// out only when both id and type are non-negative, so a missing TroopInfo silently sends
    /// nothing.
    /// </summary>
    private void FormATeamReqIn()
    {
        GameDebug.Log("FormATeamReqIn");
        if (CheckIsCanOperator())
        {
            if (!CommonFun.CheckFunLevelIsCanOpenWithTips(39))
            {
                return;
            }
            if (FenviDex.JNetClient.Obj != null)
            {
                long nTroopUID = -1;
                int nTroopType = -1;
                if(m_checkMainCityPlayerTroopInfo!=null)
                {
                    nTroopUID = m_checkMainCityPlayerTroopInfo.TroopId;
                    nTroopType = m_checkMainCityPlayerTroopInfo.TroopType;
                }

                if(nTroopUID>-1&&nTroopType>-1)
                {
                    FenviDex.JNetClient.Obj.ApplyJoinTroop_C2S(nTroopUID, nTroopType);
                }
            }
        }
    }

    /// <summary>
    /// Returns null when the type has no registered handler.
    /// </summary>
    private Action GetActionByType(int type)
    {
        Action action = null;
        if(typeToActionDic.TryGetValue(type, out action))
        {
            return action;
        }
        return action;
    }

    /// <summary>
    /// Clicking yourself offers only PlayAnimation. For anyone else the order is PersonInfo first,
    /// then the optional entries, then PK, which is always added last. Example: target not a
    /// friend, in a guild and in a troop, while you have no guild and no troop, gives [PersonInfo,
    /// ReqInGuild, AddFriend, FormATeamReqIn, PK].
    /// </summary>
    public void InitData(long UID,bool isIsMyFriend=false,bool isInTeamOfForm = false,bool isInGuild=false,LJAccountDetail accountDetail=null,TroopInfo troopInfo=null)
    {
        m_checkMainCityPlayerAccountData = accountDetail;
        m_checkMainCityPlayerTroopInfo = troopInfo;
        m_bIsFriend = isIsMyFriend;
        m_funTypeList.Clear();
        if (UID == Info.jAccountInfo.m_nAccountUID)
        {
            m_funTypeList.Add((int)CheckEntranceType.PlayAnimation);
        }else
        {
            m_funTypeList.Add((int)CheckEntranceType.PersonInfo);

            bool isMyselfHasGuild = false;
            bool isOtherPlayerHasGuild = isInGuild;
            bool isFriend = isIsMyFriend;
            bool isInTeam = isInTeamOfForm;

            // A guildUID of -1 is how the own guild state reads as "no guild".
            isMyselfHasGuild = Info.myGuild.guildUID != -1;

            // Requesting to join is offered only when the target has a guild and you have none.
            if (isOtherPlayerHasGuild)
            {
                if(!isMyselfHasGuild)
                {
                    m_funTypeList.Add((int)CheckEntranceType.ReqInGuild);
                }
            }

            if(!isFriend)
            {
                m_funTypeList.Add((int)CheckEntranceType.AddFriend);
            }

            bool isYouHatTeam = false;
            bool isMyselfCaption = false;;
            // Having any member in your own troop list counts as having a troop. Captain status is
            // true only when your own account entry in that list has IsCaption set.
            isYouHatTeam = Info.mySelfTroopInfo.list.Count>0;
            foreach (TroopMemberInfo troopMemberInfo in Info.mySelfTroopInfo.list)
            {
                if(troopMemberInfo.AccountId == Info.jAccountInfo.m_nAccountUID && troopMemberInfo.IsCaption)
                {
                    isMyselfCaption = troopMemberInfo.IsCaption;
                    break;
                }
            }

            // If the target is not in a troop, you can invite them only when you lead your own
            // troop. If the target is in a troop, you can ask to join only when you have no troop.
            if(!isInTeam)
            {
                if (isYouHatTeam&&isMyselfCaption)
                {
                    //组队 暂时发送聊天信息
                    m_funTypeList.Add((int)CheckEntranceType.FormATeamInviteIn);
                }
            }else
            {
                if(!isYouHatTeam)
                {
                    //自己没队伍  可以请求对方加入   做为候选 请求加入对方队伍
                    m_funTypeList.Add((int)CheckEntranceType.FormATeamReqIn);
                }
            }
            
            m_funTypeList.Add((int)CheckEntranceType.PK);
        }
        SetFunTypeList(m_funTypeList);
    }

    /// <summary>
    /// Rebuilds the button list from scratch, so repeated InitData calls do not stack buttons.
    /// </summary>
    private void SetFunTypeList(List<int> funTypeList)
    {   
        PageMgr.ClearScroll(m_listBtn.transform);
        float startDifValue = 22;
        for (int i = 0; i < funTypeList.Count; i++)
        {
            // typeTemp is declared inside the loop, so each button's click lambda captures its own
            // type and not the last one.
            int typeTemp = funTypeList[i];
            GameObject gFunItem = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_maincity_funtype_item"));
            gFunItem.name = "objFunItem_" + i;
            RectTransform rtfFunItem = gFunItem.transform as RectTransform;
            rtfFunItem.gameObject.SetActive(true);
            rtfFunItem.SetParent(m_listBtn.transform);
            UtilSys.JUtil.InitTransform(rtfFunItem);
            Text txtFunType = gFunItem.transform.FindChild("txt_funtype").GetComponent<Text>();
            if(txtFunType!=null)
            {
                txtFunType.text = GetNameByCheckType((CheckEntranceType)typeTemp);
            }
            Button btnFun = gFunItem.GetComponent<Button>();
            if(btnFun!=null)
            {
                btnFun.onClick.RemoveAllListeners();
                btnFun.onClick.AddListener(() =>
                {
                    OnClickFun(typeTemp);
                });
            }
            // The background size depends only on the item count, so every pass computes the same
            // value. Example: 5 items with constraintCount 2 give CeilToInt(2.5)=3 rows, height
            // 3*(cellY+7)+22 and width 2*(cellX+30). With an empty list the loop never runs and
            // the background keeps its old size.
            float fHeightSize = 0;
            float fWidthSize = 0;

            int row = Mathf.CeilToInt((float)funTypeList.Count / m_gridLayoutGroup.constraintCount);
            float verticalCellSize = m_gridLayoutGroup.cellSize.y;
            float horizontalCellSize = m_gridLayoutGroup.cellSize.x;

            fHeightSize = row * (verticalCellSize+7);
            fWidthSize = (m_gridLayoutGroup.constraintCount) * (horizontalCellSize+30);
            if(m_imgFunBg!=null)
            {
                m_imgFunBg.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(fWidthSize, fHeightSize + startDifValue);
            }
        }
    }

    private void SetBgHeightInfo(int count)
    {
        int totalHeight = 100 + 60 * count;
        img_baseBg.rectTransform.sizeDelta = new Vector2(340, totalHeight);
    }

    /// <summary>
    /// The page is closed and PageGate's check state renewed before the chosen action runs.
    /// </summary>
    private void OnClickFun(int type)
    {
        GameDebug.Log("OnClickFun");
        OnClickClose();
        GetActionByType(type)();
    }

    private void InitEvent()
    {
        m_btnClose.onClick.AddListener(() => {OnClickClose();});
    }

    /// <summary>
    /// For an NPC check, restores the camera position, rotation and field of view recorded in
    /// PageGate. Otherwise it reactivates the main camera, destroys the hero-check camera and
    /// releases the temporary hero model. Both paths re-enable the recorded collider and clear
    /// isHadInColliderState.
    /// </summary>
    private void InitPersonData()
    {
        if (PageGate.obj.isNpcCheck)
        {
            Camera.main.transform.position = PageGate.obj.recordCameraPos;
            Camera.main.transform.rotation = PageGate.obj.recordCameraRot;
            Camera.main.fieldOfView = PageGate.obj.recordFielOfView;
        }
        else
        {
            Camera[] cameraTempArray = FindObjectsOfType<Camera>();
            foreach (Camera cameraTemp in cameraTempArray)
            {
                if (cameraTemp.tag == "MainCamera")
                {
                    cameraTemp.gameObject.SetActive(true);
                    break;
                }
            }
            if (PageGate.obj.heroCheckCamera != null)
            {
                PageGate.obj.heroCheckCamera.enabled = false;
                GameObject.Destroy(PageGate.obj.heroCheckCamera.gameObject);
            }

            if (PageGate.obj.heroCheckPlayerTemp != null)
            {
                PageGate.obj.heroCheckPlayerTemp.Release();
            }
            PageGate.obj.mainCamera.gameObject.SetActive(true);
        }
        if (PageGate.obj.isNpcCheck)
        {
            PageGate.obj.isHadInColliderState = false;
            PageGate.obj.recordCollider.enabled = true;
        }
        else
        {
            PageGate.obj.isHadCreateModel = false;
            PageGate.obj.recordCollider.enabled = true;
            PageGate.obj.ShowUI(true);
            PageGate.obj.isHadInColliderState = false;
        }
    }


    /// <summary>
    /// Does nothing when PageGate is gone. Otherwise it closes this page through PageMgr, then
    /// restores the camera and collider state and has PageGate renew its check data.
    /// </summary>
    public void OnClickClose()
    {
        if (PageGate.obj != null)
        {
            PageMgr.obj.ExcuteCommand("close_page");
            InitPersonData();
            PageGate.obj.RenewCheckPlayerStateData();
        }
    }

    /// <summary>
    /// Clears the static reference only if it still points at this instance. It also restores head
    /// info, the clipper and the camera state, so PageGate recovers even when the page is destroyed
    /// without OnClickClose.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if(obj==this)obj=null;
        if(PageGate.obj!=null)
        {
            PageGate.obj.ShowHeadInfo(true);
            PageGate.obj.ShowCliper(true);
        }
        InitPersonData();
	}

	/// <summary>
	/// Undoes what InitPersonData and OnDestroy restore. It disables the recorded collider, hides
	/// PageGate's UI outside NPC checks, hides head info and the clipper, and publishes this
	/// instance through the static obj.
	/// </summary>
	void OnEnable()
	{
        if(PageGate.obj.isNpcCheck)
        {
            PageGate.obj.isHadInColliderState = true;
            if (PageGate.obj.recordCollider != null)
                PageGate.obj.recordCollider.enabled = false;
        }else
        {
            if(PageGate.obj.recordCollider!=null)
                PageGate.obj.recordCollider.enabled = false;
            PageGate.obj.ShowUI(false);
        }
        if(PageGate.obj!=null)
        {
            PageGate.obj.ShowHeadInfo(false);
            PageGate.obj.ShowCliper(false);
        }
        obj = this;
	}
}
