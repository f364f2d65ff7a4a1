/*
 * Drives one guild dungeon entry in a list. Awake caches child widgets by fixed paths and binds
 * the background and award buttons. SetDungeonInfo then fills the entry from the dungeon, award
 * and boss configs and picks its visual state from MapType, account level and the predecessor
 * dungeon. It resets every marker first, so reusing the entry for new data leaves no stale
 * overlays. The stored info feeds the click handlers, which send open or award requests, so
 * SetDungeonInfo must run before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using System;
using JClass;
using FenviDex;

public class GuildDungeonElt : MonoBehaviour {
    Text m_txtMapOrder;
    Text m_txtMapName;
    Button m_btnBg;
    Button m_btnAward;
    GameObject m_objDrawed;
    GameObject m_objLock;
    Text m_txtLevelLimit;
    GameObject m_objDefeated;
    Image m_imgType;

    GuildMapInfo m_DungeonInfo;

    /// <summary>
    /// Returns false when the info or either config is missing, leaving the entry unchanged. It
    /// also returns false when the entry ends up locked by level or by the predecessor check;
    /// otherwise it returns true.
    /// </summary>
    public bool SetDungeonInfo(GuildMapInfo info) {
        bool bEnter = true;
        if (null == info) {
            GameDebug.LogError("Nonsense Guild Dungeon Info");
            return false;
        }

        Dungeon_config config = ConfigMgr.getInstance().getByEntry<Dungeon_config>(info.GuildDunId);
        
        if (null == config) {
            GameDebug.LogError("No Guild Dungeon Config with ID : " + info.GuildDunId);
            return false;
        }

        GuildDunAward_config awardConfig = ConfigMgr.getInstance().getByEntry<GuildDunAward_config>(info.GuildDunId);
        if (null == awardConfig) {
            GameDebug.LogError("No Guild Dungeon Award Config with ID : " + info.GuildDunId);
            return false;
        }
        m_DungeonInfo = info;

        m_txtMapName.text = STR.Get(config.DunName);
        // The label is chapter and order joined by a dash: ChapterID 3 and OrderInChapter 5 give
        // "3-5".
        m_txtMapOrder.text = config.ChapterID.ToString() + "-" + config.OrderInChapter.ToString();
        ContainerSys.TexContainer.single.SetSprite(awardConfig.BackImg, m_btnBg.image);

        m_objDrawed.SetActive(false);
        m_objLock.SetActive(false);
        m_btnAward.gameObject.SetActive(false);
        m_txtLevelLimit.gameObject.SetActive(false);
        m_objDefeated.SetActive(false);
        m_imgType.gameObject.SetActive(false);
        // Clears any grey material that an earlier LockElt call left on the background.
        m_btnBg.GetComponent<Image>().material = null;

        Monster_config boss = ConfigMgr.getInstance().getByEntry<Monster_config>(awardConfig.GuildBossID);
        if (null != boss) {
            m_imgType.gameObject.SetActive(true);
            string[] type = new string[] { "Strength", "Agulity", "Mentality" };
            // SpecialStat picks the icon name by one-based index: 1 gives Strength, 2 Agulity and
            // 3 Mentality.
            ContainerSys.TexContainer.single.SetSprite("Dynamic_Head_Card_Type_Icon_" + type[boss.SpecialStat - 1], m_imgType);
        }

        if (info.MapType == 3) {
            m_objDrawed.SetActive(true);
            m_objDefeated.SetActive(true);
        }
        else if (info.MapType == 2) {
            m_btnAward.gameObject.SetActive(true);
            m_objDefeated.SetActive(true);
        }
        else if (Info.accountLv < config.Level) {
            bEnter = false;
            LockElt(true, true);

            m_txtLevelLimit.gameObject.SetActive(true);
            m_txtLevelLimit.text = STR.Get("UI21513", config.Level.ToString());
        }
        else
        {
            // Account level is enough here. The entry is greyed without the lock icon only while
            // the predecessor's info has MapType 1; a missing predecessor leaves it enterable.
            GuildMapInfo preInfo = Info.GetGuildDunInfo(awardConfig.PreDunID);
            if (null != preInfo && preInfo.MapType == 1) {
                bEnter = false;
                LockElt(true, false);
            }
        }


        return bEnter;
    }

    protected void LockElt(bool bEnable, bool bShowLock) {
        m_objLock.gameObject.SetActive(bShowLock);

        m_btnBg.enabled = bEnable;
        Image img = m_btnBg.GetComponent<Image>();
        img.material = new Material(Bundle.single.UiGreyShader);
    }

    protected void OnSelectDungeon() {
        // Only MapType 1 sends the open request; any other value shows a system message instead.
        if (1 != m_DungeonInfo.MapType) {
            PageMgr.AddSystemMessage(STR.Get("UI21279"), string.Empty, string.Empty, string.Empty);
            return;
        }

        JNetClient.Obj.GuildMapOpen_REQ(m_DungeonInfo.GuildDunId);
    }

    protected void OnClickAward() {
        JNetClient.Obj.GuildMapGetAward_REQ(m_DungeonInfo.GuildDunId);
    }

    protected void Awake() {
        m_txtMapOrder = transform.FindChild("BgButton/Value").GetComponent<Text>();
        m_txtMapName = transform.FindChild("BgButton/Text").GetComponent<Text>();
        m_btnBg = transform.FindChild("BgButton").GetComponent<Button>();

        m_btnAward = transform.FindChild("AwardButton").GetComponent<Button>();

        m_objDrawed = transform.FindChild("Drawed").gameObject;
        m_objLock = transform.FindChild("Lock").gameObject;
        m_txtLevelLimit = transform.Find("LevelLimit").GetComponent<Text>();
        m_objDefeated = transform.Find("Defeated").gameObject;
        m_imgType = transform.Find("BgButton/Type").GetComponent<Image>();


        m_btnBg.onClick.AddListener(() => {
            OnSelectDungeon();
        });

        m_btnAward.onClick.AddListener(() => {
            OnClickAward();
        });
    }
}
