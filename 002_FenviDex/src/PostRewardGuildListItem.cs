/*
 * Fills one row of the guild reward task team list from a team record, and sends a join request
 * for that team when its button is pressed. Awake caches the child widgets and wires the button.
 * SetPostRewardItemInfo must run before a click, because the click handler reads the team it
 * stored.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

// 军团-悬赏-列表项
public class PostRewardGuildListItem : MonoBehaviour
{
    private const int MAX_MEMBER_COUNT = 3;

    // 任务类型Name
    private Text m_txtTypeName;
    // 队长昵称
    private Text m_txtCreaterName;
    // 军团名称
    private Text m_txtGuildName;
    // 类型背景
    private Image m_imgTypeBg;
    // 队伍人数
    private Text m_txtMemberCnt;
    // 加入状态标题
    private Text m_txtMax;
    // 加入按钮
    private Button m_btnJoinIn;
    // 加入文字
    private Text m_txtBtnJoinIn;

    private LJGuildTaskTeamInfo m_taskTeamInfo;

    private void Awake()
    {
        m_txtTypeName = transform.FindChild("txt_type_name").GetComponent<Text>();
        m_txtCreaterName = transform.FindChild("txt_creater_name").GetComponent<Text>();
        m_txtGuildName = transform.FindChild("txt_guild_name").GetComponent<Text>();
        m_imgTypeBg = transform.FindChild("img_type_bg").GetComponent<Image>();

        m_txtMemberCnt = transform.FindChild("txt_memeber").GetComponent<Text>();
        m_txtMax = transform.FindChild("txt_max").GetComponent<Text>();

        m_btnJoinIn = transform.FindChild("btn_joinin").GetComponent<Button>();
        m_txtBtnJoinIn = transform.FindChild("btn_joinin/txt_joinin").GetComponent<Text>();


        m_btnJoinIn.onClick.AddListener(() =>
        {
            OnClickBtnJoinIn();
        });

        // The guild name comes from the player's own guild and is set once here, not per team.
        m_txtGuildName.text = Info.myGuild != null ? STR.Get("UI21783") + Info.myGuild.guildName : string.Empty;
    }

    private void OnClickBtnJoinIn()
    {
        FenviDex.JNetClient.Obj.GuildTaskJoinTeam_C2S(m_taskTeamInfo.TeamId);
    }

    public void SetPostRewardItemInfo(LJGuildTaskTeamInfo teamInfo)
    {
        m_taskTeamInfo = teamInfo;
        // The team is stored even when it is null; a null team returns early and leaves the
        // previous texts in place.
        if (teamInfo == null)
        {
            return;
        }

        m_txtCreaterName.text = STR.Get("UI1456", teamInfo.TeamName);

        GuildTask_reward_config guildTaskRewardConfig = ConfigMgr.getInstance().getByEntry<GuildTask_reward_config>(teamInfo.TaskType);
        if (guildTaskRewardConfig != null)
        {
            string sName = string.Empty;
            // Task types above 1 get the highlighted colour tag, while type 1 and below use white.
            if (teamInfo.TaskType > 1)
            {
                sName = STR.Get("<color='#FFED54FF'>_1_</color>", STR.Get(guildTaskRewardConfig.GuildTask_Name));
            }
            else
            {
                sName = STR.Get("<color='#ffffff'>_1_</color>", STR.Get(guildTaskRewardConfig.GuildTask_Name));
            }
            m_txtTypeName.text = sName;
            ContainerSys.TexContainer.single.SetSprite(guildTaskRewardConfig.Icon, m_imgTypeBg);
        }

        m_txtMemberCnt.text = string.Format(STR.Get("UI25440"), teamInfo.NumberCount, MAX_MEMBER_COUNT);
        // MAX_MEMBER_COUNT is 3. At NumberCount 3 the full label shows and the join button hides;
        // at 2 the label hides and the button stays.
        m_txtMax.gameObject.SetActive(teamInfo.NumberCount == MAX_MEMBER_COUNT);
        if (!teamInfo.IsComplete)
        {
            // IsComplete only chooses which string fills the UI25438 template.
            m_txtMax.text = STR.Get(STR.Get("UI25438"), STR.Get("UI25437"));
        }
        else
        {
            m_txtMax.text = STR.Get(STR.Get("UI25438"), STR.Get("UI0115"));
        }

        m_btnJoinIn.gameObject.SetActive(!(teamInfo.NumberCount == MAX_MEMBER_COUNT));
        m_txtBtnJoinIn.text = STR.Get("UI25439");
    }

    public void SetSelecteState(bool isSelected)
    {

    }
}
