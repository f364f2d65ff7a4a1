/*
 * Draws one wanted card and reports clicks on it to the common AdA page. SetWantedID loads the
 * Wanted_config, then the TeamDun and Dungeon configs that share its RaidID. From them it sets the
 * portrait, name, grade art, a type-dependent power value or type icon, up to three reward-type
 * icons and the lock state. OnClickSelect passes the stored uID and ID to
 * PageAdA_Common.obj.SelectWanted. SetSelected shows the flag that SetWantedID clears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FastBuf;
using JClass;

public class AdA_WantedElt : MonoBehaviour
{
    private Image           m_imgPortait    = null;
    private Text            m_txtName       = null;
    private Image           m_imgGrade      = null;
    private Image           m_imgFrame      = null;
    private Image           m_imgType       = null;
    private Image[]         m_imgRewardType = new Image[3];

    private Text            m_txtWarPower   = null;
    private GameObject      m_objWarPower   = null;
    private GameObject      m_objLock       = null;
    private GameObject      m_objFlag       = null;

    private GUIEffect       gui_eff = null;

    /// <summary>
    /// Keeps its previous value when SetWantedID fails a config lookup, because both IDs are
    /// assigned only after every lookup succeeds.
    /// </summary>
    private int             m_nWantedID     = -1;
    private long            m_nWantedUID    = -1;

    public int WantedID{ get { return m_nWantedID; } }

    public void SetWantedID(long uID, int nID, GroupWarType type = GroupWarType.None, bool bLocked = false)
    {
        // A missing wanted config hides the card; missing team or dungeon configs only return,
        // leaving the card as it was.
        Wanted_config _config = ConfigMgr.getInstance().getByEntry<Wanted_config>(nID);
        if (_config == null)
        {
            GameDebug.LogError("Invalid Wanted ID | " + nID);
            this.gameObject.SetActive(false);
            return;
        }

        TeamDun_config teamCfg = ConfigMgr.getInstance().getByEntry<TeamDun_config>(_config.RaidID);
        Dungeon_config dunCfg = ConfigMgr.getInstance().getByEntry<Dungeon_config>(_config.RaidID);
        if (teamCfg == null || dunCfg == null)
        {
            GameDebug.LogError("Nonsense Dungeon Info");
            return;
        }

        m_nWantedUID = uID;
        m_nWantedID = nID;

        ContainerSys.TexContainer.single.SetSprite(teamCfg.ProPortrait, m_imgPortait);

        m_txtName.text = STR.Get(teamCfg.DunName);

        // The grade picks the art by name: grade 3 loads Dynamic_AdA_Corner_3 and
        // Dynamic_AdA_Frame_3.
        ContainerSys.TexContainer.single.SetSprite("Dynamic_AdA_Corner_" + teamCfg.Grade, m_imgGrade);
        ContainerSys.TexContainer.single.SetSprite("Dynamic_AdA_Frame_" + teamCfg.Grade, m_imgFrame);

        // Grades 1 to 5 set the name colour; any other grade keeps the colour already on the text.
        switch (teamCfg.Grade)
        {
            case 1:
                m_txtName.color = Color.white;
                break;
            case 2:
                m_txtName.color = new Color(0.3529411764705882f, 0.8509803921568627f, 0.43529411764705882f);
                break;
            case 3:
                m_txtName.color = new Color(0.043137254901960784f,0.7333333333333333f,1f);
                break;
            case 4:
                m_txtName.color = new Color(1f, 0.49019607843137253f, 1f);
                break;
            case 5:
                m_txtName.color = new Color(1f, 0.5254901960784314f, 0.0f);
                break;
        }

        // None cards stay clickable and show the recommended power. Cooperate and Employ cards
        // disable the Button component and show a type icon named after the enum value, such as
        // Dynamic_AdA_Type_Employ.
        switch (type)
        {
            case GroupWarType.None:
                GetComponent<Button>().enabled = true;
                m_imgType.gameObject.SetActive(false);
                string strValue = dunCfg.RecommendAbility.ToString();

                if (Info.AdASelfInfo != null)
                {
                    // The power is wrapped in one of three rich-text colour tags, chosen by
                    // whether the player's WarPower is above, below or equal to RecommendAbility;
                    // without player info the plain number is shown.
                    if (Info.AdASelfInfo.WarPower > dunCfg.RecommendAbility)
                        strValue = "<color=#00DB00>" + dunCfg.RecommendAbility + "</color>";
                    else if (Info.AdASelfInfo.WarPower < dunCfg.RecommendAbility)
                        strValue = "<color=#FF0000>" + dunCfg.RecommendAbility + "</color>";
                    else
                        strValue = "<color=#FFED54>" + dunCfg.RecommendAbility + "</color>";
                }

                m_txtWarPower.text = strValue;
                m_objWarPower.SetActive(true);
                break;
            case GroupWarType.Cooperate:
            case GroupWarType.Employ:
                GetComponent<Button>().enabled = false;
                m_imgType.gameObject.SetActive(true);
                m_objWarPower.SetActive(false);
                ContainerSys.TexContainer.single.SetSprite("Dynamic_AdA_Type_" + type.ToString(), m_imgType);
                break;
        }

        for (int i = 0; i < 3; ++i)
        {
            m_imgRewardType[i].gameObject.SetActive(false);
        }

        // Drop_ftype comes first when positive, then each positive number from the '|'-separated
        // Drop_stype that is not listed yet; non-numeric parts are skipped. Example: Drop_ftype 2
        // and Drop_stype "3|2|x|5|6" give [2, 3, 5, 6], and only 2, 3 and 5 get icons.
        List<int> FlagList = new List<int>();
        if(_config.Drop_ftype > 0)
            FlagList.Add(_config.Drop_ftype);

        string[] junk = _config.Drop_stype.Split(new char[] { '|' });
        foreach (string tmp in junk)
        {
            int outint = 0;
            if (int.TryParse(tmp, out outint) && outint > 0 && !FlagList.Contains(outint))
                FlagList.Add(outint);
        }

        // 加载悬赏
        for (int t = FlagList.Count, j = 0; j < t && j < 3; j++)
        {
            m_imgRewardType[j].gameObject.SetActive(true);
            // Each shown slot loads the sprite Wanted_Type plus the flag number into its child
            // image named type.
            ContainerSys.TexContainer.single.SetSprite("Wanted_Type" + FlagList[j], m_imgRewardType[j].transform.FindChild("type").GetComponent<Image>());
        }

        m_objLock.SetActive(bLocked);
        m_objFlag.SetActive(false);
    }

    /// <summary>
    /// gui_eff is shared with AddEffectForFrame, so whichever runs first decides whether the
    /// component sits on this object or on the frame; later calls of either method reuse it.
    /// Turning it off before setting the fields and back on afterwards lets Unity run its OnDisable
    /// and OnEnable, if it defines them and the object is active, with the new values in place.
    /// </summary>
    public void AddEffect(string eff, string sound = "", bool isLoop = false, float volume = 1f)
    {
        if (gui_eff == null)
            gui_eff = gameObject.AddComponent<GUIEffect>();

        gui_eff.isLoop = isLoop;

        gui_eff.enabled = false;

        gui_eff.eff = eff;
        gui_eff.sound = sound;

        gui_eff.volume = volume;

        gui_eff.enabled = true;
    }

    public void AddEffectForFrame(string eff, string sound = "", bool isLoop = false, float volume = 1f)
    {
        if (gui_eff == null)
            gui_eff = m_imgFrame.gameObject.AddComponent<GUIEffect>();

        gui_eff.isLoop = isLoop;

        gui_eff.enabled = false;

        gui_eff.eff = eff;
        gui_eff.sound = sound;

        gui_eff.volume = volume;

        gui_eff.enabled = true;
    }

    public void SetSelected(bool bSelected)
    {
        m_objFlag.SetActive(bSelected);
    }

    /// <summary>
    /// Does nothing when the common AdA page is not open.
    /// </summary>
    protected void OnClickSelect()
    {
        if (null != PageAdA_Common.obj)
            PageAdA_Common.obj.SelectWanted(m_nWantedUID, m_nWantedID);
    }

    protected void Awake()
    {
        m_imgPortait    = GetComponent<Image>();

        m_imgPortait    = transform.FindChild("").GetComponent<Image>();

        for (int i = 0; i < 3; ++i)
        {
            m_imgRewardType[i] = transform.FindChild("InfoPlate/slot" + (i + 1).ToString()).GetComponent<Image>();
        }
        m_txtName       = transform.FindChild("NamePlate/Name").GetComponent<Text>();
        m_imgGrade      = transform.FindChild("Grade").GetComponent<Image>();
        m_imgFrame      = transform.FindChild("Frame").GetComponent<Image>();
        m_imgType       = transform.FindChild("Type").GetComponent<Image>();

        m_txtWarPower   = transform.FindChild("WarPower/Text/Value").GetComponent<Text>();
        m_objWarPower   = transform.FindChild("WarPower").gameObject;
        m_objLock       = transform.FindChild("Lock").gameObject;
        m_objFlag       = transform.FindChild("Flag").gameObject;


        // Registered once here, so each card has a single select listener however often
        // SetWantedID runs.
        GetComponent<Button>().onClick.AddListener(() => { OnClickSelect(); });
    }
}
