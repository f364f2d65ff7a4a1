/*
 * Runs the guild creation popup: a name field, the gold price and the player's own gold.
 * CreateGuild validates the name and the gold, sends the creation request, and remembers the name
 * it sent in lastSend. When the request fails, ErrorMessage stores the shown text in lastErrorMsg.
 * Re-submitting the same name then shows that text again without a new request. The config value
 * GuildNameLimit sets the input's character limit and the maximum length, and half of it is shown
 * as the minimum.
 */
using UnityEngine;
using UnityEngine.UI;
using UtilSys;
using FastBuf;
using ContainerSys;
using JEvtSys;
using FenviDex;

public class PageGuildCreate : PageTiny {

    static public PageGuildCreate obj;

    Text txtNametip_1;

    InputField input;

    string lastErrorMsg = string.Empty;
    /// <summary>
    /// Paired with lastErrorMsg: if the typed text equals lastSend, CreateGuild shows lastErrorMsg
    /// and stops.
    /// </summary>
    string lastSend = string.Empty;

    MoneyInfo m_moneyInfoOfPrice;
    Button btnCreate;
    Text txtTitlename;
    Text txtNametip_2;
    CommonFrameMini m_commonFrameMini;

    MoneyInfo moneyInfo;

    public void CreateGuild()
    {
        if(string.IsNullOrEmpty(input.text))
        {
            // 길드 이름을 입력하세요
            PageMgr.AddSystemMessage("UI0320", string.Empty, string.Empty, string.Empty);
            return;
        }

		if (STR.IsBanNick(input.text))
		{
            PageMgr.AddSystemMessage(STR.Get("UI1179"), string.Empty, string.Empty, string.Empty);
			return;
		}

        // The config value is cast to int and compared with the account's gold. This runs before
        // the repeat-name and length checks.
        int nCreateGold = (int)ConfigMgrHelper.GetOldStaticConfig("GuildCreateReqGold");
        if (Info.jAccountInfo.m_nGold < nCreateGold)
        {
            // 길드개설에 필요한 골드를 소지하고 있지 않습니다
            PageMgr.AddSystemMessage("UI0312", string.Empty, string.Empty, string.Empty);
            return;
        }

        if(lastSend == input.text)
        {
            PageMgr.AddSystemMessage(lastErrorMsg, string.Empty, string.Empty, string.Empty);
            return;
        }

        if(!CheckNameIsInRule(input.text))
        {
			string str = STR.Get("UI21668");

			// Integer division happens before FloorToInt, so a limit of 13 gives a minimum of 6.
			// This minimum appears only in the message; CheckNameIsInRule enforces a length above
			// zero and no more than the limit.
			int guild_name_limit_min = Mathf.FloorToInt((int)ConfigMgrHelper.GetOldStaticConfig("GuildNameLimit") / 2);
			int guild_name_limit_max = (int)ConfigMgrHelper.GetOldStaticConfig("GuildNameLimit");
			str = STR.Get(str, guild_name_limit_min.ToString(), guild_name_limit_max.ToString());

            PageMgr.AddSystemMessage(str, string.Empty, string.Empty, string.Empty);
            return;
        }

        // 길드 생성 요청
        //<api fu:v(REQ_GUILD_CREATE)="void" fd="길드 생성 요청" fx:desc="길드 생성 요청" />
        //<api pr(REQ_GUILD_CREATE_nick)="string" ds="생성할 길드 이름" />
        JNetClient.Obj.GuildCreate_REQ(input.text);

        // Recorded only once the request has been sent. A name that fails a local check never
        // becomes lastSend.
        lastSend = input.text;
    }

    /// <summary>
    /// For the name-length error, a sent name of two characters or fewer uses UI1040; longer names
    /// format the error's own key with the minimum and maximum. Any other error uses the enum name
    /// as its text key.
    /// </summary>
    public void ErrorMessage(JError error)
    {
        if (error == JError.eFRET_FRIEND_SEARCH_WRONG_NICK_LEN)
        {
			int guild_name_limit_min = Mathf.FloorToInt(((int)ConfigMgrHelper.GetOldStaticConfig("GuildNameLimit") / 2));
			int guild_name_limit_max = (int)ConfigMgrHelper.GetOldStaticConfig("GuildNameLimit");

            if (lastSend.Length <= 2)
            {
                lastErrorMsg = STR.Get("UI1040");
            }
            else
            {
                lastErrorMsg = STR.Get(error.ToString(), guild_name_limit_min.ToString(), guild_name_limit_max.ToString());
            }
        }
        else lastErrorMsg = STR.Get(error.ToString());

        // 길드 생성 실패
        PageMgr.AddSystemMessage(lastErrorMsg, string.Empty, string.Empty, string.Empty);
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        m_commonFrameMini   = Any.CHILD<CommonFrameMini>(transform, "obj_common_frame_mini");
        m_commonFrameMini.SetFrameTitle(STR.Get("UI0263"), this, true);

        m_moneyInfoOfPrice  = Any.CHILD<MoneyInfo>(transform, "obj_board/obj_money/obj_common_money_owninfo (1)");


        input        = Any.CHILD<InputField>(transform, "obj_board/input_guildname");
        txtNametip_1 = Any.CHILD<Text>      (transform, "obj_board/txt_nametip_1");
        txtNametip_2 = Any.CHILD<Text>      (transform, "obj_board/txt_nametip_2");
        btnCreate    = Any.CHILD<Button>    (transform, "obj_board/btn_create");

        // characterLimit counts characters, but CheckNameIsInRule counts characters above 255 as
        // two. With a limit of 12, the input accepts 7 Hangul characters, which weigh 14 and then
        // fail the rule.
        input.characterLimit = (int)ConfigMgrHelper.GetOldStaticConfig("GuildNameLimit");


        int guild_name_limit_min = Mathf.FloorToInt(((int)ConfigMgrHelper.GetOldStaticConfig("GuildNameLimit") / 2));
        int guild_name_limit_max = (int)ConfigMgrHelper.GetOldStaticConfig("GuildNameLimit");
       

        txtNametip_1.text = STR.Get("UI0832"); //길드 생성에는 등록에 필요한 Gold가 요구됩니다.
        txtNametip_2.text = STR.Get("UI21253", guild_name_limit_min.ToString(), guild_name_limit_max.ToString());

        btnCreate.onClick.AddListener(delegate {
            CreateGuild();
        });
    }

	protected override void Start()
	{
		base.Start();

        // Found in Start, not Awake. Unity calls OnEnable before Start on first activation, so
        // OnEnable checks for null.
        moneyInfo = Any.CHILD<MoneyInfo>(transform, "obj_board/obj_common_money_owninfo");
        moneyInfo.SetMoneyInfo(JClass.EMoneyType.eGold, Info.jAccountInfo.m_nGold, STR.Get("UI21562"), -1, -1, (int)ConfigMgrHelper.GetOldStaticConfig("GuildCreateReqGold"), false);
        m_moneyInfoOfPrice.SetMoneyInfo(JClass.EMoneyType.eGold, (int)ConfigMgrHelper.GetOldStaticConfig("GuildCreateReqGold"), STR.Get("UI25637"), -1, -1, -1, false);
    }

    /// <summary>
    /// Adds 1 per character up to 255 and 2 above it: "AB한글" weighs 1+1+2+2 = 6. An empty name
    /// weighs 0 and fails.
    /// </summary>
    bool CheckNameIsInRule(string name)
    {
        bool bret = false;

        int strLen = 0;
        char[] letters       = name.ToCharArray();

        foreach(var index in letters)
        {
            if (index > 255)
                strLen += 2;
            else
                ++strLen;
        }

        int guildNameLimit = (int)ConfigMgrHelper.GetOldStaticConfig("GuildNameLimit");

        if (strLen > 0 && strLen <= guildNameLimit)
            bret = true;
        else
            bret = false;

        return bret;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (obj == this)
            obj = null;
    }


    void OnEnable()
    {
        obj = this;

        // On later re-enables, the gold display is refreshed with the current amount.
        if (moneyInfo != null)
            moneyInfo.SetMoneyInfo(JClass.EMoneyType.eGold, Info.jAccountInfo.m_nGold, STR.Get("UI21562"), -1, -1, (int)ConfigMgrHelper.GetOldStaticConfig("GuildCreateReqGold"), false);
    }
}
