using UnityEngine;

/// <summary>
/// The "please wait" popup ("PopupWaiting") shown while a request waits for the server's
/// answer; PageMgr.OperateWattingPage opens and closes it. With use_time_limit it closes itself
/// after time_limit seconds and then runs timeout_cmd on the page manager (empty: nothing).
/// </summary>
public class PageWaiting : Page
{
    public static PageWaiting obj = null;

    public string timeout_cmd = string.Empty;
    public bool use_time_limit = true;
    public float time_limit = 20f;

    private float elapsed = 0f;

    /// <summary>Starts the wait over: the timer from zero, the page shown.</summary>
    public void Reset()
    {
        elapsed = 0f;
        gameObject.SetActive(true);
    }

    protected override void Awake()
    {
        obj = this;
        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    void Update()
    {
        if (!use_time_limit)
            return;
        elapsed += Time.unscaledDeltaTime;
        if (elapsed < time_limit)
            return;

        string cmd = timeout_cmd;
        PageMgr.OperateWattingPage(false);
        if (!string.IsNullOrEmpty(cmd) && PageMgr.obj != null)
        {
            PageMgr.obj.ExcuteCommand(cmd);
        }
    }
}
