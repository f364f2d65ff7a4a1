/*
 * Popup for choosing a login type. The guest choice opens a confirm box whose yes button issues
 * the "guest_login" command. SetLoginType saves the chosen type in account settings and in
 * Info.eLoginType, then closes the popup.
 */
using JClass;
using UnityEngine;
using UnityEngine.UI;

public class PageSelectLoginType : PageTiny
{
    public static PageSelectLoginType obj;
    
    public GameObject objFacebook;
    public GameObject objGameCenter;
    public GameObject objGoogle;
    
    public RectTransform rtBoard;

    public void SelectFacebook()
    {

    }

    public void SelectGameCenter()
    {

    }

    public void SelectGoogle()
    {

    }

    public void SelectGuest()
    {
        var page = PageMgr.AddMsgBox();
        page.SetTitle("UI0000");
        page.SetText("UI1236");
        page.SetBtnYes("UI0004", "guest_login");
        page.SetBtnNo("UI0005");
        page.SetWidth(780f);
    }

    public void SetLoginType(ELoginType type)
    {
        // Stored as its int value under "LoginType", and also kept in Info for the current
        // session.
        PlayerSettingAccount.SetInt("LoginType", (int)type, true);
        Info.eLoginType = type;

        PageMgr.RemoveTop();
    }

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnDestroy()
    {
        base.OnDestroy();

        if (obj == this)
            obj = null;
    }

    void OnEnable()
    {
        obj = this;
    }
}
