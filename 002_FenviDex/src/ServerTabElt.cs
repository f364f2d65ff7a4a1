/*
 * Labels one tab of the server list and reports clicks on it. SetTab stores the tab type and
 * section index and picks the label. The toggle listener added in Awake calls OnClickSelect, which
 * recolors the label and, when the toggle is on, passes the type and section to
 * PageServerList.obj.SelectServerSec. For ServerList tabs, each section covers ten entries of
 * Info.listServers.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerTabElt : MonoBehaviour
{
    private Toggle m_tabServer;
    private Text m_txtContent;

    private ServerTabType m_tabType;
    private int m_nSecIndex;

    public void SetTab(ServerTabType type, int nServerSec = 0)
    {
        m_tabType = type;
        m_nSecIndex = nServerSec;

        switch(type)
        {
            case ServerTabType.MyServer:
                m_txtContent.text = STR.Get("UI21608");
                break;
            case ServerTabType.RecommendServer:
                m_txtContent.text = STR.Get("UI0837");
                break;
            case ServerTabType.ServerList:

                // Section n starts at list index n*10; with 25 servers, section 3 would need index
                // 30, so that tab is emptied and its toggle disabled.
                if (nServerSec * 10 >= Info.listServers.Count)
                {
                    GameDebug.LogError("Server Tab Out Of Range!!");
                    m_txtContent.text = string.Empty;
                    m_tabServer.enabled = false;
                }
                else
                {
                    int nStartIdx = nServerSec * 10;
                    Info.ServerInfo startInfo = Info.GetServerInfoByID(Info.listServers[nStartIdx]);
                    // The label shows a one-based range, for example section 2 gives 21 to 30,
                    // whatever the last section really holds.
                    int nStartID = nServerSec * 10 + 1;
                    int nEndID = nServerSec * 10 + 10;

                    if (startInfo != null)
                    {
                        m_txtContent.text = STR.Get("UI21406", nStartID.ToString(), nEndID.ToString());
                    }
                    else
                    {
                        m_txtContent.text = STR.Get("UI21406", nStartID.ToString(), nEndID.ToString());
                    }
                }

                break;
        }
    }

    protected void OnClickSelect(bool isOn)
    {
        // Recolored for both states, so a tab that turns off reverts its label color.
        m_txtContent.color = Info.ToggleTextColor(isOn);
        if (isOn && null != PageServerList.obj)
        {
            PageServerList.obj.SelectServerSec(m_tabType, m_nSecIndex);
        }
    }

	// Use this for initialization
	protected void Awake ()
    {
        m_tabServer = GetComponent<Toggle>();
        m_txtContent = transform.FindChild("Label").GetComponent<Text>();

        m_tabServer.onValueChanged.AddListener((bool isOn) => { OnClickSelect(isOn); });
	}
}
