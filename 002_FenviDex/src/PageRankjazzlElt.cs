/*
 * Fills one row of a ranking list from a RankListCommon entry and handles clicks on it. Awake must
 * run first, because InitItem writes to the child Image and Text components that Awake looks up by
 * path. InitItem keeps the entry in info. OnClickItem later reads it to store the selected account
 * and rank in Info and to request that player's details from the server.
 */
using System.Collections;
using System.Linq;
using FastBuf;
using UnityEngine;
using UnityEngine.UI;

public class RankInfo
{
	public int unitid;
	public int level;
	public string nickName;
}

public class PageRankjazzlElt : MonoBehaviour
{
    private Image m_imgRank;
    private Text m_txtNum;
    private Text m_txtName;
    private Text m_txtJazzName;
    private Image m_imgJazz;
    private Image m_imgItemSeleted;
    /// <summary>
    /// Set by InitItem and stays null until a non-null entry is given; OnClickItem only stores and
    /// requests details when it is set.
    /// </summary>
    private RankListCommon info = null;

    void Start () {
	}

    void Update () {
	}

    void Awake()
    {
        Smart.BeginSearch(this);
        m_imgRank = Smart.CHILD<Image>("img_rank");
        m_txtNum = Smart.CHILD<Text>("img_rank/txt_num");
        m_txtName = Smart.CHILD<Text>("txt_Name");
        m_txtJazzName = Smart.CHILD<Text>("txt_jazzname");
        m_imgJazz = Smart.CHILD<Image>("img_jazz");
        m_imgItemSeleted = Smart.CHILD<Image>("img_select");
    }

    public void SetSelState(bool show)
    {
    }

    public void InitItem(RankListCommon item)
    {
        if (item == null)
        {
            return;
        }
        SetSelState(false);
        info = item;
        m_imgRank.transform.GetComponent<Image>().enabled = false;
        m_txtNum.text = item.iRank.ToString();
        // The selection image is shown on odd ranks only, so rank 3 shows it and rank 4 does not.
        m_imgItemSeleted.gameObject.SetActive((item.iRank % 2) != 0);

        // Ranks 1 to 3 hide the number text and try to show a rank icon instead. The icon Image is
        // only enabled when SetSprite returns true, so a missing sprite leaves the row with
        // neither.
        for (int i = 1; i < 4; ++i)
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

        ArrayList cfgs = ConfigMgr.getInstance().getList<Nobility_config>();
        // Picks the first nobility config whose NobilityLv equals the entry's lScore; with no
        // match, the badge image and name are left as they were.
        Nobility_config cfg = cfgs.Cast<Nobility_config>().ToList().Find(n => n.NobilityLv == item.lScore);

        if (cfg != null)
        {
            if (ContainerSys.TexContainer.single.SetSprite(cfg.Emblem, m_imgJazz))
            {
                
            }
            else
            {
                m_imgRank.transform.GetComponent<Image>().enabled = false;
            }
            m_txtJazzName.text = STR.Get(cfg.Name);
        }
    }

    public void OnClickItem()
    {
        //去查看有无，以及把状态设置回去
        if (PageRankingList.Obj != null && PageRankingList.Obj.SetOperatorState() && Info.i_otherAccountid == info.lAccountId)
        {
            return;
        }
        Info.go_rankParent = gameObject;
        if (info != null)
        {
            Info.i_otherAccountid = info.lAccountId;
            Info.i_Rank = info.iRank;
            FenviDex.JNetClient.Obj.GetFriendDetail_C2S(info.lAccountId);
        }
    }

}
