/*
 * Renders one server entry in a server selection list. Awake caches the child widgets and the name
 * gradient's original colors. SetServerUID fills the entry from Info's server table and enables or
 * greys it. SelectServer, a click handler, stores the chosen ID in Info._nSelectServerID, pops the
 * top page and asks PageHome to refresh. SetNoRecentServer turns the entry into a disabled
 * placeholder. SetServerUID must run after Awake, because it uses the cached widgets and restores
 * the saved colors, and SelectServer acts on the ID kept by the last SetServerUID call.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientStage;

public class ServerListElt : MonoBehaviour
{
    public GameObject objSelect;
    private Button button;
    private ButtonEffect buttonEffect;
    private Image image;
    private Text txtStatus;

    private Color originalCol_bottom;    //< 이름 하단 색상
    private Color originalCol_top;       //< 이름 상단 색상
    /// <summary>
    /// Stays 0 until SetServerUID receives an ID other than Void, and SelectServer publishes this
    /// value.
    /// </summary>
    private int sServerID = 0;

    private TextGradient textName;          //< 서버 이름
    private Text textStatus;                //< 점검중 표시

    public void SelectServer()
    {
        // A server that CheckCloseServer reports as closed only gets a confirm box; the current
        // selection and the page stack stay unchanged.
        if (Info.CheckCloseServer(sServerID)) 
        {
            PageMsgBox box = PageMgr.AddMsgBox();

            box.SetConfirm("UI1019");

            return;
        }

        Info._nSelectServerID = sServerID;
        // The top page is removed before the home page refreshes, so home reads the newly stored
        // ID.
        PageMgr.RemoveTop();

        if (PageHome.obj)
            PageHome.obj.RefreshSelectedServer();
    }

    public void SetNoRecentServer()
    {
        // Disables clicking and the press effect, and greys every graphic under this object,
        // itself included, so the entry reads as an inactive placeholder.
        GetComponent<Button>().enabled = false;
        GetComponent<ButtonEffect>().enabled = false;
        MaskableGraphic[] children = GetComponentsInChildren<MaskableGraphic>();
        for (int ii = 0; ii < children.Length; ++ii)
        {
            children[ii].color = Color.grey;
        }

        // The gradient's bottom color is a separate field from color, so it is greyed here as
        // well.
        TextGradient txtName = GetComponentInChildren<TextGradient>();
        txtName.m_BottomColor = Color.grey;
        textStatus.gameObject.SetActive(false);

        textName.text = STR.Get("UI0888");

        // Shifts the name 60 units left in anchored space, for example x 100 becomes 40; repeated
        // calls keep shifting it.
        Vector2 pos = textName.rectTransform.anchoredPosition;
        pos.x -= 60;
        textName.rectTransform.anchoredPosition = pos;
    }
    public void SetServerUID(int nID)
    {
        // An ID equal to (int)Info.ServerState.Void hides the name and status, greys the
        // background, disables the button, and returns before sServerID is updated.
        textName.gameObject.SetActive(nID != (int)Info.ServerState.Void);
        txtStatus.gameObject.SetActive(nID != (int)Info.ServerState.Void);
        image.color = (nID != (int)Info.ServerState.Void ? Color.white : Color.grey);
        button.enabled = (nID != (int)Info.ServerState.Void);
        buttonEffect.enabled = (nID != (int)Info.ServerState.Void);

        // The selection marker shows only when this ID matches Info._nSelectServerID, and it is
        // set even for the Void case.
        if (objSelect)
            objSelect.SetActive(nID == Info._nSelectServerID);

        if (nID == (int)Info.ServerState.Void)
            return;

        sServerID = nID;

        Info.ServerInfo info = Info.GetServerInfoByID(nID);

        if (info != null)
        {
            textName.text = info.Name;

            Color statusCol = Info.GetServerStatusColor(info.State);

            // Closed servers get grey in both gradient colors, and others get the colors saved in
            // Awake, so a reused entry regains its normal look.
            if (Info.CheckCloseServer(nID) ) //서버그룹 섬기는곳은 표시 회색으로 보여준다. 
            {
                textName.color = Color.grey;
                textName.m_BottomColor = Color.grey;
            }
            else
            {
                textName.color = originalCol_top;
                textName.m_BottomColor = originalCol_bottom;
            }
           
            // Cleared first, so a state not handled by the switch leaves the status empty.
            txtStatus.text = string.Empty;

            switch (info.State)
            {
                case Info.ServerState.Normal:
                case Info.ServerState.Recommend:
                    txtStatus.text = "<color='#00ff00'>" + STR.Get("UI21788") + "</color>";
                    break;
                case Info.ServerState.Busy:
                    txtStatus.text = "<color='#ff0000'>" + STR.Get("UI21786") + "</color>";
                    break;
                case Info.ServerState.Full:
                    txtStatus.text = "<color='#ff0000'>" + STR.Get("UI21211") + "</color>";

                    break;
                case Info.ServerState.Void:
                case Info.ServerState.NoService:
                    txtStatus.text = "<color='#aaaaaa'>" + STR.Get("UI21787") + "</color>";
                    break;
            }

            // textStatus is the optional StatusFrame/Text child that Awake hides; it gets its
            // color and text from Info's status helpers.
            if (textStatus != null)
            {
                textStatus.color = statusCol;
                textStatus.text = Info.GetServerStatusText(info.State);
            }
        }
        else
        {
            textName.text = string.Empty;
        }
    }

    // Use this for initialization
    void Awake()
    {
        image = GetComponent<Image>();
        button = GetComponent<Button>();
        buttonEffect = GetComponent<ButtonEffect>();

        // txtStatus is the Text on StatusFrame itself, while textStatus is its child named Text.
        textName = Any.CHILD<TextGradient>(transform, "Name");
        txtStatus = Any.CHILD<Text>(transform, "StatusFrame");
        textStatus = Any.CHILD<Text>(transform, "StatusFrame/Text");
        textStatus.gameObject.SetActive(false);

        // Captured once, before anything greys the name, so that SetServerUID can restore them for
        // open servers.
        originalCol_top = textName.color;         //< 이름 상단색상 설정
        originalCol_bottom = textName.m_BottomColor;     //< 이름 하단색상 설정
    }
}
