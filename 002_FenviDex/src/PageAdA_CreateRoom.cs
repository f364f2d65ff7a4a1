using UnityEngine;
using UnityEngine.UI;
using JClass;

/// <summary>
/// Creates an adventure room against one wanted target: the room kind (cooperate or employ), a
/// name, a lock and the war power a member needs. The page is opened with the options
/// "Wanted:&lt;wanted id&gt;" and "Type:&lt;GroupWarType&gt;". Create asks first when the account is low
/// on strength (as the quick join does); the Yes of that box comes back in MsgOkCreate. The page
/// removes itself when the create reply arrives.
/// </summary>
public class PageAdA_CreateRoom : PageTiny
{
    public static PageAdA_CreateRoom obj = null;

    Toggle m_togCooperate;
    Toggle m_togEmploy;
    InputField m_inputName;
    Toggle m_togLock;
    InputField m_inputWarPower;
    Button m_btnCreate;

    int m_nWantedID = -1;
    GroupWarType m_eType = GroupWarType.Cooperate;

    public override void InterpretOption(string opt)
    {
        base.InterpretOption(opt);
        // A value that is not a number makes int.Parse throw, as in the other pages' options.
        if (opt.StartsWith("Wanted:"))
        {
            m_nWantedID = int.Parse(opt.Substring(7));
        }
        else if (opt.StartsWith("Type:"))
        {
            m_eType = (GroupWarType)int.Parse(opt.Substring(5));
        }
    }

    /// <summary>
    /// Sends the create request with what the page holds; an empty war power means no limit.
    /// </summary>
    public void MsgOkCreate()
    {
        if (m_nWantedID < 0)
        {
            return;
        }
        int nWarPower = 0;
        if (!string.IsNullOrEmpty(m_inputWarPower.text))
        {
            int.TryParse(m_inputWarPower.text, out nWarPower);
        }
        AdventureBossClient.single.Request_AdventureRoomCreate_C2S((byte)m_eType, m_nWantedID, m_inputName.text, m_togLock.isOn, Mathf.Max(0, nWarPower));
    }

    void OnClickCreate()
    {
        // Employ rooms are limited per day, as on the adventure panel.
        if (m_eType == GroupWarType.Employ && Info.employRoomCount >= Info.StaticConfig.WantedGoldNum)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21866"));
            return;
        }
        if (Info.StaticConfig.StrengthWarning > Info.jAccountInfo.m_sGogi && !Info.StrengthToggle)
        {
            var box = PageMgr.AddMsgBox();
            box.SetTitle(STR.Get("UI0000"));
            box.SetText(STR.Get("UI25498"));
            box.SetToggleActive(true);
            box.SetBtnYes("UI0004", "ada_create_Room");
            box.SetBtnNo("UI0005", "close_page");
            return;
        }
        MsgOkCreate();
    }

    protected override void Awake()
    {
        base.Awake();

        Smart.BeginSearch(this);
        Smart.IN("Board");
        m_togCooperate = Smart.CHILD<Toggle>("TypeGroup/togCooperate");
        m_togEmploy = Smart.CHILD<Toggle>("TypeGroup/togEmploy");
        m_inputName = Smart.CHILD<InputField>("Name/Input");
        m_togLock = Smart.CHILD<Toggle>("Lock");
        m_inputWarPower = Smart.CHILD<InputField>("WarPower/Input");
        m_btnCreate = Smart.CHILD<Button>("BtnCreate");
        Smart.OUT();

        m_togCooperate.onValueChanged.AddListener((bool isOn) => { if (isOn) m_eType = GroupWarType.Cooperate; });
        m_togEmploy.onValueChanged.AddListener((bool isOn) => { if (isOn) m_eType = GroupWarType.Employ; });
        m_btnCreate.onClick.AddListener(() => { OnClickCreate(); });
    }

    protected override void Start()
    {
        base.Start();
        // The options are read before Start, so the toggles show the kind the page was opened with.
        m_togCooperate.isOn = m_eType == GroupWarType.Cooperate;
        m_togEmploy.isOn = m_eType == GroupWarType.Employ;
    }

    void OnEnable()
    {
        obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }
}
