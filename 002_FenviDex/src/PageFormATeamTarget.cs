/*
 * Lets the team leader pick a team target type and a level range, and sends the choice to the
 * server when the page is destroyed. Awake finds the UI parts and parses every Troop_config level
 * list into a dictionary from config ID to level ranges. SetTargetInfo must be called after the
 * page is added: it builds one toggle per troop type, selects the troop's current type, and that
 * builds the level toggles for the type. Each level toggle change rebuilds the selected range from
 * the toggles. OnDestroy compares the selection with Info.mySelfTroopInfo and sends
 * UpdateTroopInfo_C2S only when something differs.
 */
using System;
using System.Collections;
using FastBuf;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PageFormATeamTarget : PageTiny
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only while it still points at this instance, so an
    /// older page being torn down cannot clear a newer one's registration.
    /// </summary>
    public static PageFormATeamTarget obj = null;

    /// <summary>
    /// Starts at 1, is overwritten by OnClickToggleType, and is the type sent to the server on
    /// destroy.
    /// </summary>
    private int m_selTeamType = 1;
    /// <summary>
    /// Filled by CheckCurReqData. A fresh instance has both bounds at 0, which
    /// JudgeCurReqDataIsEqualLast treats as "no range chosen".
    /// </summary>
    private TargetLvData m_selTargetLvData = new TargetLvData();

    private Transform m_trTargetTypeInfo;
    private Transform m_trTargetLvInfo;

    private GridLayoutGroup m_gridTargetType;
    private GridLayoutGroup m_gridTargetLv;

    private ToggleGroup m_toggleGroupTargetType;
    private ToggleGroup m_toggleGroupTargetLv;

    private Text m_txtTargetType;
    private Text m_txtTargetLv;

    private CommonFrameMini m_commonFrameMini;
    private List<Toggle> toggleTargetTypeList = new List<Toggle>();
    private List<Toggle> toggleLvList = new List<Toggle>();
    /// <summary>
    /// After SetTargetLvInfo this refers to the dictionary's list for the shown type, and it stays
    /// index-aligned with toggleLvList; CheckCurReqData reads both by the same index.
    /// </summary>
    private List<TargetLvData> targetLvDataList = new List<TargetLvData>();

    private Dictionary<int,List<TargetLvData>> m_targetIdToLvDataListDic = new Dictionary<int, List<TargetLvData>>();

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        Smart.BeginSearch(this);
        Smart.IN("obj_board");
        m_commonFrameMini = Smart.CHILD<CommonFrameMini>("obj_common_frame_mini");
        m_trTargetTypeInfo = Smart.CHILD<Transform>("obj_target_type_info");
        m_trTargetLvInfo = Smart.CHILD<Transform>("obj_target_lv_info");
        m_gridTargetType = Smart.CHILD<GridLayoutGroup>("obj_target_type_info/obj_fun_info/obj_group");
        m_gridTargetLv = Smart.CHILD<GridLayoutGroup>("obj_target_lv_info/obj_fun_info/obj_group");

        m_txtTargetType = Smart.CHILD<Text>("obj_target_type_info/txt_target_type");
        m_txtTargetLv = Smart.CHILD<Text>("obj_target_lv_info/txt_target_lv");
        m_toggleGroupTargetType = Smart.CHILD<ToggleGroup>("obj_target_type_info/obj_fun_info/obj_group");
        m_toggleGroupTargetLv = Smart.CHILD<ToggleGroup>("obj_target_lv_info/obj_fun_info/obj_group");
        Smart.OUT();
        m_commonFrameMini.SetFrameTitle(STR.Get("UI25629"), this, true);
        // Must run before SetTargetInfo, because SetTargetLvInfo looks types up in the dictionary
        // built here.
        GetTargetIdToLvListDicData();
    }
    protected override void Start()
    {
        base.Start();
    }

    public void SetTargetInfo()
    {
        SetTargetTypeInfo();
    }

    public void SetTargetTypeInfo()
    {
        // Old items are cleared first so that calling this again does not stack a second set of
        // toggles.
        PageMgr.ClearScroll(m_gridTargetType.transform);
        m_txtTargetType.text = STR.Get("UI25803");

        ArrayList teamList = ConfigMgr.getInstance().getList<Troop_config>();
        
        toggleTargetTypeList.Clear();
        int index = 0;
        foreach (var obj in teamList)
        {
            if (obj != null)
            {
                Troop_config itemInfo = obj as Troop_config;
                var btnTargetType = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_target_type_item"));
                btnTargetType.name = "objTargetType_" + itemInfo.ID;
                RectTransform rt = btnTargetType.transform as RectTransform;
                rt.gameObject.SetActive(true);
                rt.SetParent(m_gridTargetType.transform);
                UtilSys.JUtil.InitTransform(rt);

                btnTargetType.AddComponent<FormATeamTargetData>();
                FormATeamTargetData targetData = null;

                if (null != btnTargetType)
                {
                    targetData = btnTargetType.GetComponent<FormATeamTargetData>();
                    if (targetData != null)
                    {
                        targetData.SetData(itemInfo.ID, index);
                    }
                }
                var toggleTargetType = btnTargetType.GetComponent<Toggle>();
                if (toggleTargetType != null)
                {
                    toggleTargetType.group = m_toggleGroupTargetType;
                    // The first toggle is switched on before its listener is added, so building
                    // the list fires no callback.
                    toggleTargetType.isOn = (index == 0);
                    // Each loop pass has its own targetData, so every toggle reports its own type.
                    // Only switching on reacts; switching off, as the toggle group does to the old
                    // choice, is ignored.
                    toggleTargetType.onValueChanged.AddListener(delegate(bool press) {
                        if (press)
                        {
                            OnClickToggleType(targetData.m_targetType, targetData.m_index);
                        }
                    });
                }
                toggleTargetTypeList.Add(toggleTargetType);
                Text txtSubTitle = btnTargetType.transform.FindChild("txt_toggle").GetComponent<Text>();
                if (txtSubTitle != null)
                {
                    txtSubTitle.text = STR.Get(itemInfo.Name);
                }
                index++;
            }
        }

        // The troop's current type decides the selection and overrides the index-0 default set
        // above.
        OnClickToggleType(Info.mySelfTroopInfo.TroopType);
    }

    /// <summary>
    /// The index is only logged. Setting isOn on a toggle that was off raises its listener, which
    /// re-enters this method for the same type; that nested call finds the toggle already on, so it
    /// stops there. The level grid can therefore be rebuilt twice. If no toggle matches, the type
    /// is still stored and looked up.
    /// </summary>
    private void OnClickToggleType(int type,int index = 0)
    {
        GameDebug.Log("Type___:" + type + "_______index__;" + index);

        m_selTeamType = type;
        //每一次的选中数值
        foreach (var toggle in toggleTargetTypeList)
        {
            if (toggle != null)
            {
                FormATeamTargetData targetData = null;
                if (toggle != null)
                {
                    targetData = toggle.GetComponent<FormATeamTargetData>();
                    if (targetData != null && targetData.m_targetType == type)
                    {
                        toggle.isOn = true;
                        break;
                    }
                }
            }
        }
        SetTargetLvInfo(m_selTeamType);
    }

    public void SetTargetLvInfo(int type)
    {
        toggleLvList.Clear();
        PageMgr.ClearScroll(m_gridTargetLv.transform);

        m_txtTargetLv.text = STR.Get("UI1241");

        // On a missing type, TryGetValue sets targetLvDataList to null and the grid stays empty.
        // toggleLvList is empty too, so CheckCurReqData reads neither list.
        if (m_targetIdToLvDataListDic.TryGetValue(type, out targetLvDataList))
        {

        }
        else
        {
            GameDebug.LogError("local troopData is error！");
            return;
        }

        for (int i = 0; i < targetLvDataList.Count; i++)
        {
            var indexTemp = i;
            var data = targetLvDataList[indexTemp];

            var btnTargetLv = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_toggle_lv_item"));
            btnTargetLv.name = "objTargetLv_" + i;
            RectTransform rt = btnTargetLv.transform as RectTransform;
            rt.gameObject.SetActive(true);
            rt.SetParent(m_gridTargetLv.transform);
            UtilSys.JUtil.InitTransform(rt);
            Text txtSubTitle = btnTargetLv.transform.FindChild("txt_toggle").GetComponent<Text>();
            if (txtSubTitle != null)
            {
                txtSubTitle.text = string.Format("{0}-{1}", data.minLv, data.maxLv);
            }

            var toggleTargetLvel = btnTargetLv.GetComponent<Toggle>();
            if (toggleTargetLvel != null)
            {
                // A range starts on only if it lies wholly inside the troop's current range. For
                // example, a troop set to 11–30 turns on 11-20 and 21-30 but not 1-10 or 25-35.
                if(data.minLv >= Info.mySelfTroopInfo.MinLevel && data.maxLv <= Info.mySelfTroopInfo.MaxLevel)
                {
                    toggleTargetLvel.isOn = true;
                }
                else
                {
                    toggleTargetLvel.isOn = false;
                }
                // These toggles are not put in m_toggleGroupTargetLv, so several can be on at
                // once. Any change, on or off, recomputes the selection. isOn is set before this
                // listener, so building the list does not trigger it.
                toggleTargetLvel.onValueChanged.AddListener(delegate(bool isPress) {
                    OnClickToggleTargetLv(indexTemp, data);
                });
            }
            // A null toggle is still added so that positions stay aligned with targetLvDataList.
            toggleLvList.Add(toggleTargetLvel);
        }
    }

    private void SetTargetLvCurData()
    {
        
    }
    /// <summary>
    /// Takes the first run of consecutive toggles that are on: min comes from the run's first entry
    /// and max from its last. For example, ranges 1-10, 11-20, 21-30, 31-40, 41-50 with states off,
    /// on, on, off, on give 11–30, and the fifth entry is ignored. If none is on, both bounds stay
    /// 0.
    /// </summary>
    private void CheckCurReqData()
    {
        TargetLvData curReqLvData = new TargetLvData();
        bool beginSel = false;
        for (int j = 0; j < toggleLvList.Count; j++)
        {
            var indexTemp = j;
            var toggle = toggleLvList[indexTemp];
            var dataLv = targetLvDataList[indexTemp];
            if (toggle != null)
            {

                if (!beginSel)
                {
                    if (toggle.isOn)
                    {
                        beginSel = true;
                        curReqLvData.minLv = dataLv.minLv;
                        curReqLvData.maxLv = dataLv.maxLv;
                    }
                }
                else 
                {
                    if (toggle.isOn )
                    {
                        beginSel = true;//多于一个的选择
                        curReqLvData.maxLv = dataLv.maxLv;
                    }
                    else
                    {
                        break;
                    }
                }

            }
        }
        m_selTargetLvData = curReqLvData;
    }

    /// <summary>
    /// The index and data are only logged; the result always comes from rescanning every toggle.
    /// </summary>
    private void OnClickToggleTargetLv(int index, TargetLvData data)
    {
        GameDebug.Log("OnClickToggleTargetLv___:" + index + "______________data_____:" + string.Format("{0}-{1}", data.minLv, data.maxLv));
        CheckCurReqData();
    }

    /// <summary>
    /// Splits each Levellist on '_'. A piece containing '|' gives min from its first part and max
    /// from its second; a plain number gives min equal to max. For example, "1|10_11|20_30" gives
    /// 1-10, 11-20 and 30-30. Non-numeric text makes Convert.ToInt32 throw.
    /// </summary>
    private void GetTargetIdToLvListDicData()
    {
        m_targetIdToLvDataListDic.Clear();
        var teamList = ConfigMgr.getInstance().getList<Troop_config>();
        foreach (Troop_config itemInfo in teamList)
        {
            List<TargetLvData> targetLvList = new List<TargetLvData>();

            string[] levelGroupStr = itemInfo.Levellist.Split('_');
            foreach (string contentStr in levelGroupStr)
            {
                TargetLvData curData = new TargetLvData();

                if (contentStr.Contains("|")) //区间
                {
                	string[] levelStr = contentStr.Split('|');
                	if (levelStr.Length >= 2)
                	{
                    	curData.minLv = Convert.ToInt32(levelStr[0]);
                    	curData.maxLv = Convert.ToInt32(levelStr[1]);
                	}
                	else
                	{
                    	GameDebug.LogError("Troop_config is hade wrong_::" + itemInfo.Levellist);
                	}
                }
                else//单个数
                {
                    curData.minLv =  Convert.ToInt32(contentStr);
                    curData.maxLv = Convert.ToInt32(contentStr);
                }
                targetLvList.Add(curData);
            }

            List<TargetLvData> dataTemp;
            if (m_targetIdToLvDataListDic.TryGetValue(itemInfo.ID, out dataTemp))
            {
                dataTemp = targetLvList;
            }
            else
            {
                m_targetIdToLvDataListDic.Add(itemInfo.ID, targetLvList);
            }
        }
    }

    public override void UpdateFocus()
    {
        base.UpdateFocus();
    }

    /// <summary>
    /// An inclusive level range; both bounds default to 0.
    /// </summary>
    class TargetLvData
    {
        public int minLv;
        public int maxLv;
    }

    /// <summary>
    /// Closing the page commits the choice. The update is sent only when the selection differs from
    /// the troop's current data.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (JudgeCurReqDataIsEqualLast() == false)
        {
            FenviDex.JNetClient.Obj.UpdateTroopInfo_C2S(Info.mySelfTroopInfo.TroopId, m_selTeamType, m_selTargetLvData.minLv, m_selTargetLvData.maxLv);
        }
        if(obj == this) obj = null;
    }

    /// <summary>
    /// Rebuilds the selection from the toggles first. For example, a troop of type 2 at 11–30 with
    /// type 2 and 31-40 chosen counts as different and gets sent. With no level toggle on, the
    /// range is 0–0 and counts as equal, so nothing is sent even if the type changed.
    /// </summary>
    private bool JudgeCurReqDataIsEqualLast()
    {
        CheckCurReqData();
        bool isEqual = true;
        if (Info.mySelfTroopInfo.TroopType != m_selTeamType || Info.mySelfTroopInfo.MinLevel != m_selTargetLvData.minLv || Info.mySelfTroopInfo.MaxLevel != m_selTargetLvData.maxLv)
        {
            isEqual = false;
        }

        if (m_selTargetLvData.maxLv == m_selTargetLvData.minLv && m_selTargetLvData.minLv == 0)
        {
            isEqual = true;
        }
        return isEqual;
    }
    void OnEnable()
    {
        obj = this;
    }
}
