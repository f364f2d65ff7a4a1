using UnityEngine;
using UnityEngine.UI;


public class PageRankguildlElt:MonoBehaviour
{

    Image m_imgRank;
    Text m_txtNum;
    Text m_txtName;
    Text m_txtPreName;
    Text m_txtGuildLev;
    Image m_imgItemSeleted;
    
    
    private RankListCommon info;

	void Start () 
    {

    }

    void Update() 
    {
    
    }


    void Awake()
    {
        // Starts the child lookups that follow, and each path string must match the item prefab's
        // hierarchy.
        Smart.BeginSearch(this);
        m_imgRank = Smart.CHILD<Image>("img_rank");
        m_txtNum = Smart.CHILD<Text>("img_rank/txt_num");
        m_txtName = Smart.CHILD<Text>("txt_Name");
        m_txtPreName = Smart.CHILD<Text>("txt_pretitle/txt_preName");
        m_txtGuildLev = Smart.CHILD<Text>("txt_Guildlevtitle/txt_guildLev");
        m_imgItemSeleted = Smart.CHILD<Image>("img_select");
    }


    public void SetSelState(bool show)
    {
    }


    /// <summary>
    /// Fills the row from one ranking entry, and a null entry leaves the row and its stored entry
    /// unchanged.
    /// </summary>
    public void InitItem(RankListCommon item)
    {
        if (item == null)
        {
            return;
        }
        SetSelState(false);
        this.info = item;
        // The rank image starts hidden and is shown again only when a rank sprite is set below.
        m_imgRank.transform.GetComponent<Image>().enabled = false;
        m_txtNum.text = item.iRank.ToString();
        // Odd ranks show the select image, so rows alternate: rank 3 shows it, while rank 4 does
        // not.
        m_imgItemSeleted.gameObject.SetActive(item.iRank % 2 != 0);
        // For ranks 1 to 3 the number text is hidden and a sprite named by rank is used, so rank 2
        // loads "Dynamic_Icon_Rank_2". If SetSprite returns false, the image stays disabled.
        for (int i = 1; i < 4; i++)
        {
            if (i == item.iRank)
            {
                m_txtNum.gameObject.SetActive(false);
                if (ContainerSys.TexContainer.single.SetSprite("Dynamic_Icon_Rank_" + item.iRank, m_imgRank))
                    m_imgRank.transform.GetComponent<Image>().enabled = true;
             
            }

        }
        m_txtName.text = item.GuildName;
        
        m_txtPreName.text = item.sNickName;
        m_txtGuildLev.text = item.lScore.ToString();
      


    }


    public void OnClickItem()
    {
        if (PageRankingList.Obj != null)
        {
            // When SetOperatorState returns true, a repeat click on the account already stored in
            // Info is ignored.
            if (PageRankingList.Obj.SetOperatorState() && Info.i_otherAccountid == info.lAccountId)
            {
                return;
            }
        }
        // This is set before the null check, so the row is recorded even without an entry.
        Info.go_rankParent = this.gameObject;
        if (info != null)
        {
            Info.i_otherAccountid = info.lAccountId;
            Info.i_Rank = info.iRank;
            // The account id is narrowed from lAccountId to int for the guild request.
            FenviDex.JNetClient.Obj.GetGuildeInfoById_REQ((int)info.lAccountId);
        }
    }
}
