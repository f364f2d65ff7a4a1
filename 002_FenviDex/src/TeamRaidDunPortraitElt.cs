/*
 * Shows a portrait card for one team-raid dungeon, with texts from its TeamDun_config and the
 * Dungeon_config that shares its TeamDunID. Awake caches the widgets and wires two buttons. Both
 * handlers set PageTeamRaid.CurBossType from the config's SpecialStat and refresh PageTeamRaid's
 * flags; the SelectDun button also opens the TeamRaidDunList page. SetDunID must run before either
 * click, since both handlers read m_DungeonCfg.
 */
using UnityEngine;
using FastBuf;
using JClass;
using UnityEngine.UI;

public class TeamRaidDunPortraitElt : MonoBehaviour {

    private Image m_imgPortait;
    private Text m_txtGradeVal;
    private Button m_btnSelectDun;
    private Text m_txtDunName;
    private Text m_txtLevelLimitVal;
    private Text m_txtAbilityLimitVal;
    private Text m_txtBossHint;
    private GameObject m_objFlag;

    private TeamDun_config m_DungeonCfg;

    /// <summary>
    /// 设置关卡ID
    /// </summary>
    /// <param name="nDunID"></param>
    public void SetDunID(int nDunID)
    {
        TeamDun_config temCfg = ConfigMgr.getInstance().getByEntry<TeamDun_config>(nDunID);
        if (null == temCfg)
        {
            GameDebug.LogError("Invalid Team Dungeon ID | " + nDunID.ToString());
            return;
        }
        // Stored before the Dungeon_config lookup, so when that lookup fails, clicks still use
        // this config while the texts stay unchanged.
        m_DungeonCfg = temCfg;

        // TeamDunID also serves as the key into Dungeon_config.
        Dungeon_config duncfg = ConfigMgr.getInstance().getByEntry<Dungeon_config>(temCfg.TeamDunID);
        if (null == duncfg)
        {
            GameDebug.LogError("Nonsense Dungeon Info");
            return;
        }

        // Card texts: the grade name and boss hint come from the team config, and the dungeon
        // name, level requirement and recommended ability come from the dungeon config.
        ContainerSys.TexContainer.single.SetSprite(temCfg.ProPortrait, m_imgPortait);
        m_txtGradeVal.text = STR.Get(temCfg.DunName);
        m_txtDunName.text = STR.Get(duncfg.DunName);
        m_txtLevelLimitVal.text = duncfg.Level.ToString();
        m_txtAbilityLimitVal.text = duncfg.RecommendAbility.ToString();
        m_txtBossHint.text = STR.Get(temCfg.DunDesc);
    }

    /// <summary>
    /// \brief 设置为选中状态
    /// </summary>
    /// <param name="bSelected"></param>
    public void SetSelected(bool bSelected)
    {
        m_objFlag.SetActive(bSelected);
    }

    protected void OnClickSelectDun()
    {
        // SpecialStat is cast straight to TeamRaidBossPro.
        PageTeamRaid.CurBossType = (TeamRaidBossPro)m_DungeonCfg.SpecialStat;
        if (null != PageTeamRaid.obj)
        {
            PageTeamRaid.obj.RefreshDunFlag();
        }
        
        // The list page opens after the boss type and flags are updated.
        PageMgr.Add("TeamRaidDunList");
    }

    protected void OnClickSelectDunGrade()
    {
        // Same update as OnClickSelectDun, without opening the list page.
        PageTeamRaid.CurBossType = (TeamRaidBossPro)m_DungeonCfg.SpecialStat;
        if (null != PageTeamRaid.obj)
        {
            PageTeamRaid.obj.RefreshDunFlag();
        }
    }
    protected void Awake()
    {
        // The portrait Image is on this GameObject, and the click listener below needs a Button on
        // that same object.
        m_imgPortait = GetComponent<Image>();
        m_txtGradeVal = transform.FindChild("Grade/Value").GetComponent<Text>();
        m_btnSelectDun= transform.FindChild("SelectDun").GetComponent<Button>();
        m_objFlag = transform.FindChild("Flag").gameObject;
        m_txtDunName = transform.FindChild("DunName").GetComponent<Text>();
        m_txtLevelLimitVal = transform.FindChild("LevelLimit/Value").GetComponent<Text>();
        m_txtAbilityLimitVal = transform.FindChild("AbilityLimit/Value").GetComponent<Text>();
        m_txtBossHint = transform.FindChild("Hint/Value").GetComponent<Text>();

        m_imgPortait.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickSelectDunGrade();
        });
        m_btnSelectDun.onClick.AddListener(() =>
        {
            OnClickSelectDun();
        });
    }
}
