/*
 * Shows a terms screen with two agreement buttons. Each press greys and disables that button and
 * posts a message naming which agreement was accepted; once both are disabled, the consent flag is
 * saved to the account settings and the page closes. The static obj holds the enabled instance for
 * outside access.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageServiceTerms : PageTiny
{
    private const string URL_PART1 = "http://api-service.example/v1/service-use-agreement.html";
    private const string URL_PART2 = "http://api-service.example/v1/privacy-policy-agreement.html";
    
    public static PageServiceTerms obj;
    public Button agreeBtn1;
    public Button agreeBtn2;

    //=========================================================================
    public void Agree(Button button)
    {
        MaskableGraphic[] copnents = button.GetComponentsInChildren<MaskableGraphic>();
        for (int i = 0; i < copnents.Length; ++i)
            copnents[i].color = Color.grey;

        button.enabled = false;
        button.GetComponent<ButtonEffect>().enabled = false;
        
        PageMgr.AddSystemMessage("UI0927", STR.Get((button == agreeBtn1 ? "UI0925" : "UI0926")));
        // The buttons' own enabled flags serve as the agreement state, so the presses can come in
        // either order and the flag is written only after the second.
        if (agreeBtn1.enabled == false && agreeBtn2.enabled == false)
        {
            PlayerSettingAccount.SetInt("AgreeServiceTerms", 1, true);
            PageMgr.RemoveTop();
        }
    }

    public void ShowWebView(bool first)
    {
        GameDebug.LogError("PageWebView ShowWebView");
    }


    //=========================================================================
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (PageServiceTerms.obj == this)
            PageServiceTerms.obj = null;
    }

    void OnEnable()
    {
        obj = this;
    }
}
