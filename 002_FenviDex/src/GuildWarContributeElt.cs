/*
 * Displays one guild-war history row: result text and colour, opponent name, date and a guild
 * mark. A click requests per-user history for that war's date. SetInfo must run before the click
 * handler, because the request uses the stored record.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using FastBuf;
using ContainerSys;

public class GuildWarContributeElt : MonoBehaviour
{
    JClass.JGWarRecord record;

    Image imgGuildMark;

    Text textDate;
    Text textGuildName;
    Text textResult;
    public void PopupGuildWarDetailContirute()
    {
        int ownerGuildUID = -1;
        if (PageGuildWar.obj)
            ownerGuildUID = PageGuildWar.obj.GetOwnerGuildUID();

        // Nothing is sent when the guild-war page is absent or reports -1.
        if (ownerGuildUID != -1)
        {
            FenviDex.JGuildClient.Obj.GWarUserHistory_REQ(Info._nSelectServerID, ownerGuildUID, record.m_dtRegDate);
        }
    }

    #region ETC)

    public void SetInfo(JClass.JGWarRecord jInfo)
    {
        record = jInfo;
        string strWinString = "DRAW";
        Color cColor = Color.gray;
        // Results other than win or lose keep the gray "DRAW" default.
        switch ((JDict.EGWarResult)jInfo.m_byResult)
        {
        case JDict.EGWarResult.eWin:
            strWinString = "WIN";
            cColor = new Color(0.375f, 0.75f, 1.0f);
            break;
        case JDict.EGWarResult.eLose:
            strWinString = "LOSE";
            cColor = Color.red;
            break;
        }

        textResult.text = strWinString;
        textResult.color = cColor;
        textGuildName.text = "<color=#ffaa00>" + STR.Get("UI1112", jInfo.m_sOtherDBIdx.ToString()) + "</color> " + jInfo.m_strOtherGuildName;
        textDate.text = jInfo.m_dtRegDate.ToString("yy.MM.dd");

        // The mark is chosen from the local guild's level, not from the opponent in the record.
        FastBuf.GuildLv_config gInfo = ConfigMgrHelper.GetGuildInfoByLv(Info.myGuild.guildLv);
        if (gInfo != null)
        {
            TexContainer.single.SetSprite(gInfo.GuildMark, imgGuildMark);
        }
    }
    #endregion

    void Awake()
    {
        Smart.BeginSearch(this);

        textGuildName = Smart.CHILD<Text>("Title/Name");
        textResult = Smart.CHILD<Text>("Result/Text");
        textDate = Smart.CHILD<Text>("Date/Text");
        imgGuildMark = Smart.CHILD<Image>("Icon");
    }
}
