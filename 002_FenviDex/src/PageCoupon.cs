/*
 * Lets the player enter a coupon code and send it to the server. An empty input shows a prompt.
 * Resending the exact text last sent only repeats the last error message, with no new request.
 * ErrorMessage stores the localized error text for that repeat.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

public class PageCoupon : PageTiny
{
    public static PageCoupon obj;

    InputField input;
    string lastErrorMsg = string.Empty;
    string lastSend = string.Empty;

    public PageCoupon()
    {
    }

    public void AcceptCouponNumber()
    {
        if (string.IsNullOrEmpty(input.text))
        {
            PageMgr.AddSystemMessage("UI0979");
            return;
        }
        if (lastSend == input.text)
        {
            PageMgr.AddSystemMessage(lastErrorMsg);
            return;
        }
        FenviDex.JNetClient.Obj.CouponEnter_REQ(input.text);
        lastSend = input.text;
    }

    public void ErrorMessage(JEvtSys.JError error)
    {
        lastErrorMsg = STR.Get(error.ToString());
        PageMgr.AddSystemMessage(lastErrorMsg);
    }

    protected override void Awake()
    {
        base.Awake();
        input = Any.CHILD<InputField>(this.transform, "Board/Input");
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this) obj = null;
    }

    void OnEnable()
    {
        obj = this;
    }
}
