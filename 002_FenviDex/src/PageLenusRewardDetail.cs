/*
 * Shows the reward rows for one league's ranks. SetInfo sets the title and asks each UIRankRewards
 * row in m_UIRewards for rank index + 2 and m_LastReward for rank 100. The close and confirm
 * buttons both remove this page from the top.
 */
using UnityEngine;
using UtilSys;
using UnityEngine.UI;

public class PageLenusRewardDetail : PageTiny {
    
    [SerializeField] Text m_txtTitle;
    [SerializeField] Button m_btnClose;
    public UIRankRewards m_LastReward;
    public UIRankRewards[] m_UIRewards;
    [SerializeField] Button m_btnConfirm;

    public static PageLenusRewardDetail obj = null;

  
    void Awake()
    {
        base.Awake();
        
        ShowConmonFrame(false);
        m_txtTitle = Any.CHILD<Text>(this.transform, "obj_common_page_small_1_frame/txt_titlename");
        m_btnClose = Any.CHILD<Button>(this.transform, "obj_common_page_small_1_frame/btn_close");
        m_btnConfirm = Any.CHILD<Button>(this.transform, "Board/BtnConfirm");

        m_btnClose.onClick.AddListener(() => { PageMgr.RemoveTop(this); });
        m_btnConfirm.onClick.AddListener(() => { PageMgr.RemoveTop(this); });
    }

    public void SetInfo(string title_name)
    {
        m_txtTitle.text = title_name + " " + STR.Get("UI0477");
        for (int i = 0; i < m_UIRewards.Length; i++ )
        {
            // Row 0 shows rank 2 and row 3 shows rank 5, so the array length sets how many
            // consecutive ranks appear.
            m_UIRewards[i].SetRank(i+2);
        }
        m_LastReward.SetRank(100);
    }

   protected override void OnDestroy()
    {
        base.OnDestroy();

        if (obj == this) { obj = null; }
    }

    void OnEnable()
    {
        obj = this;
    }
}
