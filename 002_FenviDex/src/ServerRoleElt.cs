/*
 * Shows one server row in a toggle-based list, optionally with the player's role on that server.
 * Awake resolves the required children (ButtonBg, ServerID, ServerName, img_state) and the
 * optional ones (State, RoleName, Head), then subscribes to the background toggle. SetServerInfo
 * or SetServerRoleInfo fills the row and remembers the server and the list type. When the toggle
 * turns on, OnClickSelected reports that server ID and list type to PageServerList.obj, so a row
 * filled by neither setter does nothing when checked. SetSelected sets the toggle directly, and
 * Unity's Toggle then fires the same callback if the value changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ServerRoleElt : MonoBehaviour
{
    private Toggle m_tgBg;
    private Text m_txtServerID;
    private Text m_txtServerName;
    private Text m_txtServerState;
    private Text m_txtRoleName;
    private DynamicSlot m_slotHead;
    private Image m_imgState;
    private UUISpriteSelector m_uUISpriteSelector;

    /// <summary>
    /// Holds a ServerInfo or a ServerRoleInfo, which is assignable to it; OnClickSelected reads
    /// only its ID.
    /// </summary>
    private Info.ServerInfo m_serverInfo;
    private ServerListType m_listType = ServerListType.ServerList;

    public void SetServerInfo(Info.ServerInfo info, ServerListType listType)
    {
        // On null the row keeps its previous text, server and list type.
        if (info == null)
        {
            GameDebug.LogError("Null ServerInfo!!!");
            return;
        }

        m_txtServerName.text = info.Name;
        m_serverInfo = info;
        m_listType = listType;

        // Normal and Recommend share the text and sprite index 0, Busy uses 1 and Full uses 2, and
        // Void and NoService get grey text with index 0; only the state text is optional.
        switch (info.State)
        {
            case Info.ServerState.Normal:
            case Info.ServerState.Recommend:
                if (null != m_txtServerState) m_txtServerState.text = "<color='#00ff00'>" + STR.Get("UI21788") + "</color>";
                m_uUISpriteSelector.SetIndex(0);
                break;
            case Info.ServerState.Busy:
                if (null != m_txtServerState) m_txtServerState.text = "<color='#ff0000'>" + STR.Get("UI21786") + "</color>";
                m_uUISpriteSelector.SetIndex(1);
                break;
            case Info.ServerState.Full:
                if (null != m_txtServerState) m_txtServerState.text = "<color='#ff0000'>" + STR.Get("UI21211") + "</color>";
                m_uUISpriteSelector.SetIndex(2);
                break;
            case Info.ServerState.Void:
            case Info.ServerState.NoService:
                if (null != m_txtServerState) m_txtServerState.text = "<color='#aaaaaa'>" + STR.Get("UI21787") + "</color>";
                m_uUISpriteSelector.SetIndex(0);
                break;
        }
    }

    public void SetServerRoleInfo(Info.ServerRoleInfo info, ServerListType listType)
    {
        if (info == null)
        {
            GameDebug.LogError("Null Server Role Info!!!");
            return;
        }

        // SetServerInfo stores the same object again and also records the list type.
        m_serverInfo = info;
        SetServerInfo(m_serverInfo, listType);

        // The role name and head are written only when present and valid, so an empty name or a
        // negative UnitID leaves the previous values on a reused row.
        if (!string.IsNullOrEmpty(info.RoleName) && null != m_txtRoleName)
        {
            m_txtRoleName.text = info.RoleName;
        }

        if (info.UnitID >= 0 && null != m_slotHead)
        {
            m_slotHead.SetUnitID(info.UnitID);
        }
    }

    public void SetSelected(bool isOn)
    {
        m_tgBg.isOn = isOn;
    }

	// Use this for initialization
	protected void Awake ()
    {
        // ButtonBg, ServerID, ServerName and img_state are looked up without checks, while State,
        // RoleName and Head are optional.
        m_tgBg = transform.FindChild("ButtonBg").GetComponent<Toggle>();
        m_txtServerID = transform.FindChild("ServerID").GetComponent<Text>();
        m_txtServerName = transform.FindChild("ServerName").GetComponent<Text>();
        m_imgState = transform.FindChild("img_state").GetComponent<Image>();
        if (m_imgState != null)
        {
            m_uUISpriteSelector = m_imgState.GetComponent<UUISpriteSelector>();
        }
        Transform tr = transform.FindChild("State");
        if (null != tr)
        {
            m_txtServerState = transform.FindChild("State").GetComponent<Text>();
        }
        
        tr = transform.FindChild("RoleName");
        if (null != tr)
        {
            m_txtRoleName = transform.FindChild("RoleName").GetComponent<Text>();
        }

        tr = transform.FindChild("Head");
        if (null != tr)
        {
            m_slotHead = transform.FindChild("Head").GetComponent<DynamicSlot>();
        }

        // Added once here, so every on/off change of the toggle reaches OnClickSelected.
        m_tgBg.onValueChanged.AddListener((bool isOn)=>{OnClickSelected(isOn);});
	}

    protected void OnClickSelected(bool isOn)
    {
        if (isOn && m_serverInfo != null && null != PageServerList.obj)
        {
            PageServerList.obj.SelectServer(m_serverInfo.ID, m_listType);
        }
    }
}
