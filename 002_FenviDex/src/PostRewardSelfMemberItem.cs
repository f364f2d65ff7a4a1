/*
 * Shows one member card of the player's own reward task team: leader mark, name, up to three
 * units, the task boss and whether it has been killed. SetMemberInfo drives everything. It first
 * calls SetPlayerIsNull to switch between the empty placeholder and the member content, then fills
 * the content for a non-null member. GetMemberInfo returns whatever was last passed in, including
 * null.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

public class PostRewardSelfMemberItem : MonoBehaviour
{
    // 选中背景
    private Image m_imgSelected;
    // 大头像
    private Image m_imgBigHeroIcon;
    // 玩家名称
    private Text m_txtPlayerName;
    // 队长
    private Image m_imgLeader;


    private GameObject m_objTeamMember_1;
    private GameObject m_objTeamMember_2;
    private DynamicSlot m_slotMember_1;
    private DynamicSlot m_slotMember_2;
    private Transform m_trParent;

    private Image m_imgBg;
    private Image m_imgNoTeam;


    private Transform m_trBoss;
    private DynamicSlot m_slotBoss;
    private Text m_txtBossTag;
    private Text m_txtBossTarget;
    private Image m_imgBossIcon;
    private Image m_imgBossKillState;

    private LJGuildTaskMemberInfo m_memberInfo;

    public LJGuildTaskMemberInfo GetMemberInfo()
    {
        return m_memberInfo;
    }

    private void Awake()
    {
        m_imgBg = transform.FindChild("img_bg").GetComponent<Image>();
        m_imgNoTeam = transform.FindChild("img_btnRect/img_noTeam").GetComponent<Image>();
        m_imgBigHeroIcon = transform.FindChild("img_btnRect/img_hero_big").GetComponent<Image>();
        m_trParent = transform.FindChild("obj_parent").GetComponent<Transform>();
        m_imgSelected = transform.FindChild("obj_parent/img_select").GetComponent<Image>();
        m_txtPlayerName = transform.FindChild("obj_parent/obj_title/txt_title").GetComponent<Text>();
        m_imgLeader = transform.FindChild("obj_parent/img_leader").GetComponent<Image>();

        m_objTeamMember_1 = transform.FindChild("obj_parent/obj_member_info/obj_member_1").gameObject;
        m_objTeamMember_2 = transform.FindChild("obj_parent/obj_member_info/obj_member_2").gameObject;
        m_slotMember_1 = transform.FindChild("obj_parent/obj_member_info/obj_member_1/slot_item").GetComponent<DynamicSlot>();
        m_slotMember_2 = transform.FindChild("obj_parent/obj_member_info/obj_member_2/slot_item").GetComponent<DynamicSlot>();

        m_trBoss = transform.FindChild("obj_parent/obj_task").GetComponent<Transform>();
        m_slotBoss = transform.FindChild("obj_parent/obj_task/slot_item").GetComponent<DynamicSlot>();
        m_txtBossTag = transform.FindChild("obj_parent/obj_task/txt_tag").GetComponent<Text>();
        m_txtBossTarget = transform.FindChild("obj_parent/obj_task/txt_target").GetComponent<Text>();
        m_imgBossIcon = transform.FindChild("obj_parent/obj_task/img_icon").GetComponent<Image>();
        m_imgBossKillState = transform.FindChild("obj_parent/obj_task/img_kill_state").GetComponent<Image>();
    }

    public void SetMemberInfo(LJGuildTaskMemberInfo memberInfo)
    {
        // SetPlayerIsNull also resets the background to the NoBg sprite; for a real member, the
        // TaskType check at the end replaces it.
        SetPlayerIsNull(memberInfo == null);
        m_memberInfo = memberInfo;

        if (memberInfo == null)
        {
            return;
        }
        // The selection highlight is hidden on every refresh.
        m_imgSelected.gameObject.SetActive(false);
        m_imgLeader.gameObject.SetActive(memberInfo.IsCaptain);
        m_txtPlayerName.text = memberInfo.Name;

        // Unit 0 fills the big portrait and units 1 and 2 fill the two small slots, so a list of 2
        // shows slot 1 and hides slot 2. Units past index 2 are ignored.
        m_slotMember_1.gameObject.SetActive(memberInfo.UnitList.Count >= 2);
        m_slotMember_2.gameObject.SetActive(memberInfo.UnitList.Count >= 3);
        for (int i = 0; i < memberInfo.UnitList.Count; ++i)
        {
            int index = i;
            int nUnitID = memberInfo.UnitList[index].ConfigId;
            int nLevel = 0;
            nLevel = memberInfo.UnitList[index].Level;

            if (index == 0)
            {
                Unit_config unitConfig = ConfigMgr.getInstance().getByEntry<Unit_config>(nUnitID);
                // The portrait sprite is the unit's icon name with _F appended.
                if (unitConfig != null)
                { ContainerSys.TexContainer.single.SetSprite(unitConfig.Icon + "_F", m_imgBigHeroIcon); }
            }
            else if (index == 1)
            {
                if (m_slotMember_1 != null)
                {
                    // Unit id and level are narrowed to short for the slot calls.
                    m_slotMember_1.SetUnitID((short)nUnitID);
                    m_slotMember_1.SetUnitLv((short)nLevel);
                }
            }
            else if (index == 2)
            {
                if (m_slotMember_2 != null)
                {
                    m_slotMember_2.SetUnitID((short)nUnitID);
                    m_slotMember_2.SetUnitLv((short)nLevel);
                }
            }
        }

        // 悬赏任务/讨伐任务
        GuildTask_config taskConfig = ConfigMgr.getInstance().getByEntry<GuildTask_config>(memberInfo.BossId);
        // When BossId has no task config, the whole boss block is hidden and its texts are left
        // unchanged.
        m_trBoss.gameObject.SetActive(taskConfig != null);
        if (taskConfig != null)
        {
            // The boss slot stays hidden; only the icon and texts are used.
            m_slotBoss.gameObject.SetActive(false);
            m_txtBossTag.text = STR.Get("UI25769");
            m_txtBossTarget.text = STR.Get(taskConfig.DunName);
            // TeamDunID holds ids separated by '|'. Only the first one is used for the portrait,
            // and it must parse as an integer; for example, "12|13" uses 12.
            string[] strBossArr = taskConfig.TeamDunID.Split('|');
            if (strBossArr.Length >= 1)
            {
                int arg1 = int.Parse(strBossArr[0]);
                TeamDun_config teamDunConfig = ConfigMgr.getInstance().getByEntry<TeamDun_config>(arg1);
                if (teamDunConfig != null)
                {
                    ContainerSys.TexContainer.single.SetSprite(teamDunConfig.ProPortrait, m_imgBossIcon);
                }
            }

        }

        // The kill-state mark is set from IsComplete whether or not a task config was found.
        m_imgBossKillState.gameObject.SetActive(memberInfo.IsComplete);
        // TaskType 1 gets the common title background, and every other type gets the leader
        // background.
        if (memberInfo.TaskType == 1)
        {
            ContainerSys.TexContainer.single.SetSprite("Dynamic_FormATeam_TeamDetail_TitleBg_Common", m_imgBg);
        }
        else
        {
            ContainerSys.TexContainer.single.SetSprite("Dynamic_FormATeam_TeamDetail_TitleBg_Leader", m_imgBg);
        }
    }

    private void SetPlayerIsNull(bool isNull)
    {
        // This runs on every SetMemberInfo call, so the background and placeholder visibility are
        // reset before any member data is applied.
        ContainerSys.TexContainer.single.SetSprite("Dynamic_FormATeam_TeamDetail_TitleBg_NoBg", m_imgBg);
        m_imgBigHeroIcon.gameObject.SetActive(!isNull);
        m_imgNoTeam.gameObject.SetActive(isNull);
        m_trParent.gameObject.SetActive(!isNull);
    }
}
