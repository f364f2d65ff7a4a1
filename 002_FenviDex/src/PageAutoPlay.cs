/*
 * Popup for choosing how many automatic runs to play, each costing m_useGogi out of the account's
 * m_sGogi, with an upper limit from static_var_config. Start reads the limits and shows a count of
 * 1. The add and subtract buttons change the count within the limits, and OK stores the count in
 * Info.jAccountInfo.m_autoPlayedCount and passes the per-run value to the dungeon page or the
 * hard-type page, depending on isDun.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageAutoPlay : PageTiny
{
    public static PageAutoPlay obj;
    private Button m_btnSub;

    private Button m_btnAdd;

    private Text m_txtCount;

    private Text m_txtGogi;

    private Text m_txtAllGogi;

    private int m_iAutoCount;

    /// <summary>
    /// Cost of one run. Start reads it, so it must be set before Start for the first cost label to
    /// be right.
    /// </summary>
    public int m_useGogi;

    private int m_DungeonAutoPlayMaxCount;

    private int m_DungeonAutoPlayOneTime;

    /// <summary>
    /// Chooses whether OK goes to PageDunInfo or to PageHardTypeSelect.
    /// </summary>
    public bool isDun;

    protected override void Start()
    {
        base.Start();
        // Only the first static_var_config entry is read. If it is not that type, both limits stay
        // 0, so the first add is rejected as over the maximum.
        FastBuf.static_var_config static_var_config = ConfigMgr.getInstance().getList<FastBuf.static_var_config>()[0] as FastBuf.static_var_config;
        if (static_var_config != null)
        {
            m_DungeonAutoPlayMaxCount = static_var_config.DungeonAutoPlayMaxCount;
            m_DungeonAutoPlayOneTime = static_var_config.DungeonAutoPlayOneTime;
        }
        m_iAutoCount = 1;
        m_txtCount.text = m_iAutoCount.ToString();
        m_txtAllGogi.text = Info.jAccountInfo.m_sGogi.ToString();
        m_txtGogi.text = (m_useGogi * m_iAutoCount).ToString();
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        Smart.BeginSearch(this);
        Smart.IN("obj_board");
        Smart.IN("obj_inner");
        m_txtGogi = Smart.CHILD<Text>("txt_gogi");
        m_txtAllGogi = Smart.CHILD<Text>("txt_allGogi");
        Smart.IN("obj_count");
        m_btnAdd = Smart.CHILD<Button>("Btn_add");
        m_btnSub = Smart.CHILD<Button>("Btn_sub");
        m_txtCount = Smart.CHILD<Text>("Image/txt_count");
        Smart.OUT();
        Smart.OUT();
        Smart.OUT();
    }

    /// <summary>
    /// The count is raised first and put back if it goes over the maximum or if the total cost
    /// exceeds m_sGogi. For example, with a cost of 6, 20 held and a count of 3, trying 4 costs 24,
    /// so the count goes back to 3.
    /// </summary>
    public void ClickBtnAdd()
    {
        m_iAutoCount++;
        if (m_iAutoCount > m_DungeonAutoPlayMaxCount)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24193"), string.Empty, string.Empty, string.Empty);
            m_iAutoCount--;
            return;
        }
        if (m_iAutoCount * m_useGogi > Info.jAccountInfo.m_sGogi)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24191"), string.Empty, string.Empty, string.Empty);
            m_iAutoCount--;
            return;
        }
        m_txtCount.text = m_iAutoCount.ToString();
        m_txtGogi.text = (m_useGogi * m_iAutoCount).ToString();
    }

    /// <summary>
    /// A count that would drop below 1 is put back to 1; the labels change only when every check
    /// passes.
    /// </summary>
    public void ClickBtnSub()
    {
        m_iAutoCount--;
        if (m_iAutoCount > m_DungeonAutoPlayMaxCount)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24193"), string.Empty, string.Empty, string.Empty);
            return;
        }
        if (m_iAutoCount * m_useGogi > Info.jAccountInfo.m_sGogi)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24191"), string.Empty, string.Empty, string.Empty);
            return;
        }
        if (m_iAutoCount < 1)
        {
            m_iAutoCount++;
            return;
        }
        m_txtCount.text = m_iAutoCount.ToString();
        m_txtGogi.text = (m_useGogi * m_iAutoCount).ToString();
    }

    /// <summary>
    /// Entry point for the held-button repeat; it behaves exactly like a single add click.
    /// </summary>
    public void RepeatBtnClickAdd()
    {
        ClickBtnAdd();
    }

    public void RepeatBtnClickSub()
    {
        ClickBtnSub();
    }

    public void ClickBtnOk()
    {
        StartAutoFight();
    }

    /// <summary>
    /// Closes the popup first and stores the count, then calls OpenAutoPlayed on the page that
    /// isDun selects. If that page's obj is null, nothing opens.
    /// </summary>
    public void StartAutoFight()
    {
        PageMgr.RemoveTop(this);
        Info.jAccountInfo.m_autoPlayedCount = m_iAutoCount;
        if (isDun)
        {
            if (PageDunInfo.obj != null)
            {
                PageDunInfo.obj.OpenAutoPlayed(m_DungeonAutoPlayOneTime);
            }
        }
        else
        {
            if (PageHardTypeSelect.obj != null)
            {
                PageHardTypeSelect.obj.OpenAutoPlayed(m_DungeonAutoPlayOneTime);
            }
        }
    }

    /// <summary>
    /// Closes the popup without saving a count or starting anything.
    /// </summary>
    public void ClickBtnNo()
    {
        PageMgr.RemoveTop(this);
    }

    private void OnEnable()
    {
        obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }
}
