/*
 * Shows a ranking of damage records in a scroll list. OpenPage only sends a request to the server,
 * and the rows are built later, when SetCardsInfo receives the list of damage groups. OnEnable
 * publishes the instance in the static Obj so callers can reach it, and OnDestroy clears it again.
 * Awake must run before SetCardsInfo, because it finds the scroll content, the ScrollRect and the
 * description text that the rebuild writes to.
 */
using System.Collections.Generic;
using UnityEngine;
using FastBuf;
using ContainerSys;
using UtilSys;
using UnityEngine.UI;
using FenviDex;

/// <summary>
/// 伤害排行
/// </summary>
public class PageActiveHarmRank : PageTiny
{
    /// <summary>
    /// Set on every enable and nulled on destroy; disabling the page leaves it set.
    /// </summary>
    public static PageActiveHarmRank Obj;

    RectTransform m_trScroll;
    ScrollRect m_scroll;
    Text m_txtDesc;    
    /// <summary>
    /// Holds one inner list per row, and each inner list is handed whole to one ActiveHarmRankElt.
    /// </summary>
    List<List<DunEvilDamage>> m_listDamage = null;  

    public PageActiveHarmRank()
    {
    }

    public override void InterpretOption(string opt)
    {
        base.InterpretOption(opt);
    }

    /// <summary>
    /// 通过主界面打开伤害排行界面
    /// </summary>
    public void OpenPage()
    {    
        JNetClient.Obj.DunEvilHarmRankList_REQ();
    }

    public void SetCardsInfo(List<List<DunEvilDamage>> listDamage)
    {        
        m_listDamage = listDamage;     
        RefeshUi();  
    }
	
	protected override void Start()
    {
        base.Start();

        m_txtDesc.text = STR.Get("UI21895", Info.StaticConfig.DevilBossMaxHarmRecordNum.ToString());       
    }

    protected override void Awake()
    {
	    base.Awake ();	

        SetCommonFrameInfo(STR.Get("UI21896"), "Dynamic_MainBg_Fight", null, false, true);

        m_trScroll = transform.FindChild("Board/HarmRank/RankList/Content").GetComponent<RectTransform>();  
        m_scroll = transform.FindChild("Board/HarmRank/RankList").GetComponent<ScrollRect>();    
        m_txtDesc = transform.FindChild("Board/Desc").GetComponent<Text>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if(Obj != null)
        {
            Obj = null;
        }
    }

    void OnEnable()
    {
        Obj = this;
    }

    void RefeshHarmRankInfo()
    {
        PageMgr.ClearScroll(m_trScroll);
        //记录滑动下边界Y值
        float fLowBoardY = 0f;

        for (int i = 0; i < m_listDamage.Count; i++)
        {
            GameObject go = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("ActiveHarmRankElt"));
            go.name = "ectObj_" + i;

            RectTransform rt = (RectTransform)go.transform;
            rt.SetParent(m_trScroll);
            JUtil.InitTransform(rt);
            rt.anchorMin = new Vector2(0.5f, 1f);
            rt.anchorMax = new Vector2(0.5f, 1f);
           
            // Rows are stacked from the top, one row height per step, with a 5-unit top margin;
            // with a row height of 100, row 0 is centered at y = -55 and row 1 at -155.
            rt.anchoredPosition = new Vector2(0f, -rt.rect.height / 2f - rt.rect.height * i - 5f);
              
            ActiveHarmRankElt elt = go.GetComponent<ActiveHarmRankElt>();
            elt.SetHarmRankEltInfo(m_listDamage[i]);

            //计算下边界Y值
            fLowBoardY = rt.anchoredPosition.y - rt.rect.height / 2f - 20f;            
        }

        // In that example the content height becomes 225 + 20 = 245; with an empty list the loop
        // is skipped and the height is just 20.
        m_trScroll.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fLowBoardY + 20);

        m_scroll.horizontalNormalizedPosition = 0;
        PerformAfterSeconds(0f, delegate ()
        {
            m_scroll.horizontalNormalizedPosition = 0;
        });
    }

    /// <summary>
    /// 重建ui
    /// </summary>
    void RefeshUi()
    {
        RefeshHarmRankInfo();        
    }       
}
