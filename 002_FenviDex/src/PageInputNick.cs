/*
 * Page for creating a character nickname. AcceptNick checks that the text is not empty, not
 * banned, not the same as the last request and within the width limit from NickNameLimit, and only
 * then sends AccountNickCreate_REQ. Server errors arrive through ErrorMessage and are cached, so
 * resubmitting the same text shows the cached message without a new request. The random button
 * builds candidates from RandName_config until one passes the width and ban checks. Cancelling
 * tells PageHome the login failed and closes the page.
 */
using System.Collections;
using System.Collections.Generic;
using FastBuf;
using FenviDex;
using UnityEngine;
using UnityEngine.UI;
using ClientStage;

public class PageInputNick : PageTiny
{
    public static PageInputNick obj = null;

    private Text desc;
    private InputField input;
    /// <summary>
    /// Message from the latest ErrorMessage call, shown again when lastSend is resubmitted.
    /// </summary>
    private string lastErrorMsg = string.Empty;
    /// <summary>
    /// Text of the latest request, set only after a request is sent.
    /// </summary>
    private string lastSend = string.Empty;
    private Button m_btnRandomName;
    private Text m_txtBtnRandomName;

    private Text m_txtNameTips;
    private CommonFrameMini m_commonFrameMiNi;

    public void AcceptNick()
    {
        if (string.IsNullOrEmpty(input.text))
        {
            PageMgr.AddSystemMessage("UI0833");
            return;
        }        
        if (STR.IsBanNick(input.text))
        {
            PageMgr.AddSystemMessage(STR.Get("UI1179"));
            return;
        }
        if (lastSend == input.text)
        {
            PageMgr.AddSystemMessage(lastErrorMsg);
            return;
        }
        if (!CheckNameIsInRule(input.text))
        {
            string sFormat =STR.Get("UI21667");//                {0}글자 부터 {1}글자 사이로 입력해주세요.
            // The minimum is half the limit, rounded down, so limit 12 gives 6–12 and 13 gives
            // 6–13. It appears only in the message, since CheckNameIsInRule checks only for a
            // width above 0 and at most the limit.
            int nMinLen = Mathf.FloorToInt((int)ConfigMgrHelper.GetOldStaticConfig("NickNameLimit") / 2);
            int nMaxLen = (int)ConfigMgrHelper.GetOldStaticConfig("NickNameLimit");
            sFormat = STR.Get(sFormat, nMinLen.ToString(), nMaxLen.ToString());
            PageMgr.AddSystemMessage(sFormat);
            return;
        }
        JNetClient.Obj.AccountNickCreate_REQ(input.text);

        lastSend = input.text;
    }

    /// <summary>
    /// Counts width rather than characters: a char code above 255 counts 2 and any other counts 1.
    /// With limit 12, six Hangul chars (12) pass, seven (14) fail and "abc" (3) passes. An empty
    /// name has width 0 and fails.
    /// </summary>
    private bool CheckNameIsInRule(string name)
    {
        bool bRet = false;
        int nLen = 0;      
        char[] letters = name.ToCharArray();
        foreach (char letter in letters)
        {
            if ((int)letter > 255)
            {
                nLen += 2;
            }
            else
            {
                nLen += 1;
            }
        }
        int nLimit = (int)ConfigMgrHelper.GetOldStaticConfig("NickNameLimit");
        if(nLen > 0 && nLen <= nLimit)//일단 길드이름 길이제한 하나로 합니다.
        {
            bRet = true;
        }
        else
        {
            bRet = false;
        }
        return bRet;
    }

    public void ErrorMessage(JEvtSys.JError error)
    {
        if (error == JEvtSys.JError.eFRET_FRIEND_SEARCH_WRONG_NICK_LEN)
        {
            int nMinLen = Mathf.FloorToInt((int)ConfigMgrHelper.GetOldStaticConfig("NickNameLimit") / 2);
            int nMaxLen = (int)ConfigMgrHelper.GetOldStaticConfig("NickNameLimit");
            // The short-name case uses lastSend.Length, a character count, not the weighted width.
            if (lastSend.Length <= 2)
            {
                lastErrorMsg = STR.Get("UI1040");
            }
            else
            {
                // The error enum's name is used as the string key, formatted with the min and max
                // lengths.
                lastErrorMsg = STR.Get(error.ToString(), nMinLen.ToString(),nMaxLen.ToString());
            }
        }
        else
        {
            lastErrorMsg = STR.Get(error.ToString());
        }
        PageMgr.AddSystemMessage(lastErrorMsg);
    }

    public override void ExcuteCommand(string cmd)
    {
        switch (cmd)
        {
            case "cancel_input_nick":
                // PageHome is told about the failure only if it exists. The command then becomes
                // close_page for the base handler.
                if (PageHome.obj != null)
                {
                    PageHome.obj.LoginFail();
                }
                cmd = "close_page";
                break;
        }
        base.ExcuteCommand(cmd);
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        m_commonFrameMiNi = Any.CHILD<CommonFrameMini>(transform, "obj_board/obj_common_frame_mini");
        m_btnRandomName = Any.CHILD<Button>(transform, "obj_board/btn_random/obj_common_small_btn");
        m_txtBtnRandomName =Any.CHILD<Text>(transform, "obj_board/btn_random/obj_common_small_btn/txt_btn");
        m_txtNameTips = Any.CHILD<Text>(transform, "obj_board/txt_nametips");
        input = Any.CHILD< InputField>(transform, "obj_board/Input");
        desc = Any.CHILD< Text>(transform, "obj_board/txt_desc");

        // 텍스트 길이 체크. 계정도 같은 Config 체크.
        input.characterLimit = (int)ConfigMgrHelper.GetOldStaticConfig("NickNameLimit");
        int nMinLen = Mathf.FloorToInt((int)ConfigMgrHelper.GetOldStaticConfig("NickNameLimit") / 2);
        int nMaxLen = (int)ConfigMgrHelper.GetOldStaticConfig("NickNameLimit");
        desc.text = STR.Get("UI25470", nMinLen.ToString(), nMaxLen.ToString());

        m_commonFrameMiNi.SetFrameTitle(STR.Get("UI25472"), this,false); //캐릭터명 생성

        this.m_btnRandomName.onClick.AddListener(() => 
        {
            this.OnClickBtnRandom();
        });

        this.m_txtBtnRandomName.text = STR.Get("UI21657"); //이름추첨
        this.m_txtNameTips.text = STR.Get("UI21656"); //캐릭터명은 영문, 한글, 숫자로 구성실 수 있습니다.

        // Hides the play UI while this page is open, if that page exists.
        if (PagePlay.obj)
            PagePlay.obj.HideUI();
    }

    private void OnClickBtnRandom()
    {
        string finStr = string.Empty;

        // Starting from an empty string forces at least one pass. Drawing repeats until a
        // candidate passes both the width and ban checks.
        while (!this.CheckNameIsInRule(finStr) || STR.IsBanNick(finStr))
        {
            ArrayList arConfig = ConfigMgr.getInstance().getList<FastBuf.RandName_config>();
            string r_name_first = string.Empty;
            string r_name_last = string.Empty;

            List<string> strRealClasssName_first = new List<string>();
            List<string> strRealClasssName_last = new List<string>();
            foreach (RandName_config data in arConfig)
            {
                if (!string.IsNullOrEmpty(data.Name_first))
                {
                    strRealClasssName_first.Add(data.Name_first);
                }
                if (!string.IsNullOrEmpty(data.Name_last))
                {
                    strRealClasssName_last.Add(data.Name_last);
                }
            }

            int nRandom_first = UnityEngine.Random.Range(0, strRealClasssName_first.Count - 1);
            int nRandom_last = UnityEngine.Random.Range(0, strRealClasssName_last.Count - 1);

            r_name_first = strRealClasssName_first[nRandom_first];
            r_name_last = strRealClasssName_last[nRandom_last];

            // The random index is also looked up as a config entry. When an entry exists, its
            // names replace the ones picked from the lists.
            RandName_config resCfg_first = ConfigMgr.getInstance().getByEntry<RandName_config>(nRandom_first);
            RandName_config resCfg_last = ConfigMgr.getInstance().getByEntry<RandName_config>(nRandom_last);

            if (resCfg_first != null)
            {
                r_name_first = resCfg_first.Name_first;
            }
            if (resCfg_last != null)
            {
                r_name_last = resCfg_last.Name_last;
            }

            // Chinese joins the localized first and last parts with a space. Other languages use
            // the first part only.
            if (Localization.Singleton.CustomLanguage == Localization.ELanguage.EChinese)
            {
                //중국어일때는 한크스페이스
                finStr = STR.Get(r_name_first) + " " + STR.Get(r_name_last);
            }
            else
            {
                finStr = STR.Get(r_name_first);
            }
        }

        //텍스트 입력
        if (!string.IsNullOrEmpty(finStr))
        {
            // Only fills the input box. Nothing is sent until AcceptNick runs.
            this.input.text = finStr;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        if (obj == this)
            obj = null;
    }

    private void OnEnable()
    {
        obj = this;
    }
}
