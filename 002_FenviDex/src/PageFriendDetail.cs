/*
 * Fills a friend-detail popup from two separate server replies. SetInfo takes the account detail
 * and shows its name, guild, fight value, hero count, league score, icon and up to three arena
 * units. SetPKInfo takes PK results and shows the total, wins and win rate. Awake must run before
 * either call, because it looks up every text and slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using FenviDex;

public class PageFriendDetail : PageTiny
{
    public static PageFriendDetail obj;

    private DynamicSlot m_slot;
    /// <summary>
    /// Three arena hero slots, hidden in Awake and shown by SetInfo only for valid units.
    /// </summary>
    private DynamicSlot[] m_arenaSlots = new DynamicSlot[3];
    private Transform m_trBtnGuildJoin;
    private Transform m_trBtnGuildJoinReq;

    private Text m_txtName;
    private Text m_txtGuildName;
    private Button m_btnClose;
    private Text m_txtArenaScore;
    private Text m_txtFight;
    private Text m_txtHeroNum;

    private Text m_txtPKTotalTimes;
    private Text m_txtPKWinTimes;
    private Text m_txtPKRate;

    public void SetInfo(LJAccountDetail info)
    {
        m_txtName.text = info.CharName;
        // Overwritten below by the league text or the fallback string, depending on whether the
        // league config is found.
        m_txtArenaScore.text = info.LenusScore.ToString();
        m_txtGuildName.text = info.GuildName;
        m_txtFight.text = info.FightValue.ToString();
        m_txtHeroNum.text = info.HeroNum.ToString();

        var conf = ConfigMgrHelper.GetLenusLeague((byte)info.LenusLeague, 0);
        if (conf != null)
        {
            m_txtArenaScore.text = STR.Get(conf.LeagueName) + " " + info.LenusScore + STR.Get("UI0173");
        }
        else
        {
            m_txtArenaScore.text = STR.Get("UI0237");
        }

        m_slot.SetUnitID((short)info.IconId);
        m_slot.SetUnitLv((short)info.Level);

        // Indexes m_arenaSlots by position in LenusUnitInfos. Entries that are null or have a
        // ConfigId of zero or less leave their slot as it was, and the slot's button is turned off
        // for shown units.
        for (int i = 0; i < info.LenusUnitInfos.Count; i++)
        {
            LJLenusUnitInfo lenusUnitInfo = info.LenusUnitInfos[i];

            if (lenusUnitInfo != null && lenusUnitInfo.ConfigId > 0)
            {
                m_arenaSlots[i].gameObject.SetActive(true);
                m_arenaSlots[i].SetUnitID((short)lenusUnitInfo.ConfigId, 0, (byte)lenusUnitInfo.UnitStar);
                m_arenaSlots[i].SetUnitLv((short)lenusUnitInfo.UnitLevel);
                m_arenaSlots[i].SetBtnEnable(false);
            }
        }
    }

    public void SetPKInfo(PKUser_S2C info)
    {
        // A null reply blanks all three PK texts.
        if (info == null)
        {
            m_txtPKTotalTimes.text = string.Empty;
            m_txtPKWinTimes.text = string.Empty;
            m_txtPKRate.text = string.Empty;
        }
        else
        {
            int totalTimes = info.WinTimes + info.LoseTimes;
            m_txtPKTotalTimes.text = STR.Get("UI25531") + totalTimes.ToString();
            m_txtPKWinTimes.text = STR.Get("UI25546") + info.WinTimes.ToString();


            // With no games played the rate is shown as 100.0%; for 3 wins and 1 loss it is 0.75 ×
            // 100, shown as 75.0%.
            float rate = totalTimes <= 0 ? 1 : info.WinTimes * 1.0f / totalTimes;
            rate = rate * 100;
            m_txtPKRate.text = STR.Get("UI23028") + rate.ToString("0.0") + "%";

        }

    }



    protected override void Awake()
    {
        base.Awake();
        SetCommonFrameInfo(STR.Get("UI21703"), "default");

        Smart.BeginSearch(this);
        Smart.IN("Board");

        m_btnClose = Smart.CHILD<Button>("Top/btn_close");
        m_txtName = Smart.CHILD<Text>("Info/Name");
        m_txtGuildName = Smart.CHILD<Text>("Info/Guild/Value");
        m_slot = Smart.CHILD<DynamicSlot>("Info/Slot");
        m_txtArenaScore = Smart.CHILD<Text>("Info/Arena/Value");
        m_txtFight = Smart.CHILD<Text>("Info/Fight/Value");
        m_txtHeroNum = Smart.CHILD<Text>("Info/HeroNum/Value");
        for (int i = 0; i < 3; i++)
        {
            m_arenaSlots[i] = Smart.CHILD<DynamicSlot>("Info/Hero/Slot" + (i + 1));
            m_arenaSlots[i].gameObject.SetActive(false);
        }
        Smart.OUT();

        m_btnClose.onClick.AddListener(delegate() { OnClickBtnClose(); });

        // These lookups use the full path from this transform, because Smart.OUT has already ended
        // the scoped search under "Board".
        m_txtPKTotalTimes = transform.FindChild("Board/Info/obj_pkInfo/TextTotalTimes").GetComponent<Text>();
        m_txtPKWinTimes = transform.FindChild("Board/Info/obj_pkInfo/TextWinTimes").GetComponent<Text>();
        m_txtPKRate = transform.FindChild("Board/Info/obj_pkInfo/TextWinRate").GetComponent<Text>();
    }
    
    void OnClickBtnClose()
    {
        ExcuteCommand("close_page");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    void OnEnable()
    {
        obj = this;
    }
}
