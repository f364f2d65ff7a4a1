/*
 * Displays one guild skill slot, or an empty placeholder. SetGuildSkill loads the skill's config
 * by id and fills the icon, name, level and buff description. setEmpty hides that content and
 * shows the placeholder, and each method undoes the other's child visibility. Both rely on widgets
 * found in Awake. OnClick opens PopupGuildSkillInfo with the last skill set.
 */
using UnityEngine;
using UnityEngine.UI;
using ContainerSys;
using JClass;
using FastBuf;

public class GuildSkillElt : MonoBehaviour
{
    Image m_imgIcon = null;                 //! icon
    GuildSkillData m_infoSkill = null;
    Transform m_trEmpty = null;
    Transform m_trOnUse = null;
    Transform m_trOnUseText = null;
    Text m_txtSkillDesc = null;
    Text m_txtSkillLv = null;

    Text m_txtSkillName = null;             //等级 + 名称
   
    public void OnClick()
    {
        // Only the guild master or vice chairman can open the skill popup. Clicks from other
        // members do nothing.
        if (Info.myGuild.isMaster || Info.myGuild.isVoiceChairman)
        {
            var page_add = PageMgr.Add("PopupGuildSkillInfo");
            PageGuildSkillInfo pageGuildSkillInfo = page_add.GetComponent<PageGuildSkillInfo>();
            pageGuildSkillInfo.SetSkillInfo(m_infoSkill);
        }
    }

    public void RefreshCurUse()
    {
        if(null == m_trOnUse) return;
    }

    public void setEmpty()
    {
        // Hides every direct child except the frame. m_trEmpty may be one of those children, which
        // is why it is turned back on at the end.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name == "img_skill_frame")
                continue;
            transform.GetChild(i).gameObject.SetActive(false);
        }    

        TexContainer.single.SetSprite("IconMiniSourceTex", m_imgIcon);

        if (null != m_trEmpty)
            m_trEmpty.gameObject.SetActive(true);
    }

    public void SetGuildSkill(GuildSkillData infoSkill,bool bNarrowLV = false,bool isShowSkillLv = true)
    {
        m_infoSkill = infoSkill;
        // bInUse is not changed in this method, so both in-use markers are hidden whenever a skill
        // is set here.
        bool bInUse = false;
        var infoCfg = ConfigMgrHelper.GetGuildSkillConfigInfo(m_infoSkill.id);
        // An id without config returns before any change, leaving the slot showing whatever it
        // showed before.
        if (infoCfg == null)
            return;

        // Re-activates all children that setEmpty may have hidden, including the empty marker,
        // which is hidden again at the end.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        TexContainer.single.SetSprite(infoCfg.SkillIcon, m_imgIcon);

        if (null != m_trOnUse)
            m_trOnUse.gameObject.SetActive(bInUse);
        if (null != m_trOnUseText)
            m_trOnUseText.gameObject.SetActive(bInUse);
        m_txtSkillName.text = STR.Get(infoCfg.SkillName);
        m_txtSkillLv.text = ConfigMgrHelper.GetLvStr(m_infoSkill.lv);
        m_txtSkillLv.gameObject.SetActive(isShowSkillLv);
        // With bNarrowLV, a skill at the guild's maximum level shows the UI0790 text in place of
        // its level string.
        if (bNarrowLV && ConfigMgrHelper.isGuildMaxLevel(m_infoSkill.lv))
        {
            m_txtSkillLv.text = STR.Get("UI0790");                
        }
        MagicEffect_config eftCfg = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(infoCfg.BuffID);
        // The description comes from the MagicEffect entry named by the skill's BuffID, evaluated
        // at the skill's current level.
        m_txtSkillDesc.text = ConfigMgrHelper.GetMagicEffDesc(JDict.SkillType.Buff, eftCfg, m_infoSkill.lv,1,true,false);
        if (null != m_trEmpty)
            m_trEmpty.gameObject.SetActive(false);

    }

    protected void Awake()
    {
        Smart.BeginSearch(this);
        m_imgIcon = Smart.CHILD<Image>("img_skill_icon");
        m_txtSkillLv = Smart.CHILD<Text>("txt_skill_lv");
        // Two prefab layouts are handled: the name text is either nested under the level text or a
        // direct child of the slot.
        var trChild = m_txtSkillLv.transform.FindChild("txt_skill_name");
        if (null != trChild)
            m_txtSkillName = Smart.CHILD<Text>("txt_skill_lv/txt_skill_name");
        else
            m_txtSkillName = Smart.CHILD<Text>("txt_skill_name");
        m_txtSkillDesc = Smart.CHILD<Text>("txt_skill_desc");

        m_trOnUse = transform.FindChild("img_onuse");
        // The in-use text is searched under the name text, so it follows whichever layout was
        // found above.
        m_trOnUseText = m_txtSkillName.transform.FindChild("txt_onuse");
        m_trEmpty = transform.FindChild("txt_guildskill_empty");      

    }
}
