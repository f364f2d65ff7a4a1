/*
 * Three row components for ranking lists: a 3v3 row, a per-equip weapon row and a level row. Awake
 * finds each row's widgets by path, and InitItem then fills them from one server record and keeps
 * that record. OnClickItem writes the clicked row and its account into the shared statics of Info
 * (go_rankParent, i_otherAccountid, i_Rank, and for the weapon row m_rankPweaponInfo), then asks
 * the server for that account's friend details. InitItem must run before a click, because the
 * click reads the kept record.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using JClass;

public class PageRank3v3Elt : MonoBehaviour
{

    Image m_imgRank;
    Text m_txtNum;
    Text m_txtName;
    Text m_txtLev;
    Text m_txtPoint;
    Image m_imgItemSeleted;

    /// <summary>
    /// The record from the last InitItem. It is null until then, and OnClickItem reads its account
    /// and rank.
    /// </summary>
    RankListCommon info;
    // Use this for initialization
    void Start()
    {

    }
    void Update()
    {
    }

    void Awake()
    {
        Smart.BeginSearch(this);

        m_imgRank = Smart.CHILD<Image>("img_rank");
        m_txtNum = Smart.CHILD<Text>("img_rank/txt_num");
        m_txtName = Smart.CHILD<Text>("txt_Name");
        m_txtLev = Smart.CHILD<Text>("txt_Levtitle/txt_lev");
        m_txtPoint = Smart.CHILD<Text>("txt_pointtitle/txt_point");
        m_imgItemSeleted = Smart.CHILD<Image>("img_select");

    }
    public void SetSelState(bool show)
    {

    }
    public void InitItem(RankListCommon item)
    {
        if (item == null)
            return;
        SetSelState(false);
        info = item;


        // The medal image starts disabled. Only ranks 1 to 3 hide the number and turn the image
        // back on, when the sprite "Dynamic_Icon_Rank_" plus the rank is found. For iRank 2, the
        // loop matches at i == 2 and loads "Dynamic_Icon_Rank_2"; for iRank 5, nothing matches and
        // "5" stays as text.
        m_imgRank.transform.GetComponent<Image>().enabled = false;
        m_txtNum.text = item.iRank.ToString();

        // The highlight shows on odd ranks (1, 3, 5…), giving alternate rows a different look.
        m_imgItemSeleted.gameObject.SetActive(item.iRank % 2 != 0);


        for (int i = 1; i < 4; i++)
        {
            if (i == item.iRank)
            {
                m_txtNum.gameObject.SetActive(false);
                if (ContainerSys.TexContainer.single.SetSprite("Dynamic_Icon_Rank_" + item.iRank, m_imgRank))
                {

                    m_imgRank.transform.GetComponent<Image>().enabled = true;
                }
            }

        }

        m_txtName.text = item.sNickName;

        m_txtLev.text = item.level.ToString();
        m_txtPoint.text = item.lScore.ToString();

    }//InitItem

    public void OnClickItem()
    {
        // When SetOperatorState returns true, a second click on the account already chosen does
        // nothing. Otherwise every click sends a new request.
        if (PageRankingList.Obj != null && PageRankingList.Obj.SetOperatorState())
        {
            if (Info.i_otherAccountid == info.lAccountId)
            {
                return;
            }
        }
        // The row's object is stored even when no record was set.
        Info.go_rankParent = this.gameObject;   //记录
        if (this.info != null)
        {
			Info.i_otherAccountid = info.lAccountId;
			Info.i_Rank = info.iRank;
            FenviDex.JNetClient.Obj.GetFriendDetail_C2S(info.lAccountId);
        }
    }



}






/// <summary>
/// Row of the per-equip ranking: the equip score and an online label instead of level.
/// </summary>
public class PageRankExWeaponlElt : MonoBehaviour
{
    Image m_imgRank;
    Text m_txtNum;
    Text m_txtName;
    Text m_txtPower;
    Text m_txtoline;
    Image m_imgItemSeleted;


    RankListPerEquip info;
    // Use this for initialization
    void Start()
    {

    }
    void Update()
    {
    }

    void Awake()
    {
        Smart.BeginSearch(this);

        m_imgRank = Smart.CHILD<Image>("img_rank");
        m_txtNum = Smart.CHILD<Text>("img_rank/txt_num");
        m_txtName = Smart.CHILD<Text>("txt_Name");
        m_txtPower = Smart.CHILD<Text>("img_power/txt_power");
        m_txtoline = Smart.CHILD<Text>("txt_oline");

        m_imgItemSeleted = Smart.CHILD<Image>("img_select");

    }
    public void SetSelState(bool show)
    {

    }
    public void InitItem(RankListPerEquip item)
    {
        if (item == null)
            return;
        SetSelState(false);
        info = item;


        m_imgRank.transform.GetComponent<Image>().enabled = false;
        m_txtNum.text = item.iRank.ToString();

        m_imgItemSeleted.gameObject.SetActive(item.iRank % 2 != 0);


        for (int i = 1; i < 4; i++)
        {
            if (i == item.iRank)
            {
                m_txtNum.gameObject.SetActive(false);
                if (ContainerSys.TexContainer.single.SetSprite("Dynamic_Icon_Rank_" + item.iRank, m_imgRank))
                {

                    m_imgRank.transform.GetComponent<Image>().enabled = true;
                }
            }

        }

        m_txtName.text = item.sNickName;
        m_txtPower.text = item.perEquipScore.ToString();
        // The online flag picks between two text keys.
        m_txtoline.text = item.IsOnline == true ? STR.Get("UI25644") : STR.Get("UI21787");




    }//InitItem

    public void OnClickItem()
    {
        if (PageRankingList.Obj != null && PageRankingList.Obj.SetOperatorState())
        {
            // This row compares against the whole record stored by the last weapon-row click, not
            // against i_otherAccountid.
            if (Info.m_rankPweaponInfo.lAccountId == info.lAccountId)
            {
                return;
            }
        }

        Info.go_rankParent = this.gameObject;   //记录
        if (this.info != null)
        {
			// Besides the account and rank, the full record is kept in Info for use after the
			// reply.
			Info.m_rankPweaponInfo = info;
			Info.i_Rank = info.iRank;
            Info.i_otherAccountid = info.lAccountId;
            FenviDex.JNetClient.Obj.GetFriendDetail_C2S(info.lAccountId);
        }
    }



}

/// <summary>
/// Row of the level ranking, with a guild name column.
/// </summary>
public class PageRankLevelElt : MonoBehaviour
{
    Image m_imgRank;
    Text m_txtNum;
    Text m_txtName;
    Text m_txtLev;
    Text m_txtGuild;
    Image m_imgItemSeleted;


    RankListCommon info;
    // Use this for initialization
    void Start()
    {

    }
    void Update()
    {
    }

    void Awake()
    {
        Smart.BeginSearch(this);

        m_imgRank = Smart.CHILD<Image>("img_rank");
        m_txtNum = Smart.CHILD<Text>("img_rank/txt_num");
        m_txtName = Smart.CHILD<Text>("txt_Name");
        m_txtLev = Smart.CHILD<Text>("txt_Levtitle/txt_lev");
        m_txtGuild = Smart.CHILD<Text>("txt_Guildtle/txt_guild");
        m_imgItemSeleted = Smart.CHILD<Image>("img_select");

    }
    public void SetSelState(bool show)
    {

    }
    public void InitItem(RankListCommon item)
    {
        if (item == null)
            return;
        SetSelState(false);
        info = item;


        m_imgRank.transform.GetComponent<Image>().enabled = false;
        m_txtNum.text = item.iRank.ToString();

        m_imgItemSeleted.gameObject.SetActive(item.iRank % 2 != 0);


        for (int i = 1; i < 4; i++)
        {
            if (i == item.iRank)
            {
                m_txtNum.gameObject.SetActive(false);
                if (ContainerSys.TexContainer.single.SetSprite("Dynamic_Icon_Rank_" + item.iRank, m_imgRank))
                {

                    m_imgRank.transform.GetComponent<Image>().enabled = true;
                }
            }

        }

        m_txtName.text = item.sNickName;

        // The level column is filled from lScore, not from the record's level field.
        m_txtLev.text = item.lScore.ToString();

        m_txtGuild.text = item.GuildName;
    }//InitItem

    public void OnClickItem()
    {
        if (PageRankingList.Obj != null && PageRankingList.Obj.SetOperatorState())
        {
            if (Info.i_otherAccountid == info.lAccountId)
            {
                return;
            }
        }

        Info.go_rankParent = this.gameObject;   //记录
        if (this.info != null)
        {
			Info.i_otherAccountid = info.lAccountId;
			Info.i_Rank = info.iRank;
            FenviDex.JNetClient.Obj.GetFriendDetail_C2S(info.lAccountId);
        }

    }



}
