/*
 * Covers the screen with a black image that stays opaque until completed is set. It then fades out
 * over duration seconds while lowering the camera blur, and finally removes itself and runs both
 * callbacks. Awake applies a pending resolution change and turns the blur on when shadow quality
 * is above zero. The page starts fully black, with raycasting off until Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Black 화면으로 로딩 화면을 표시하는 페이지
public class PageLoading : Page
{
    public static PageLoading obj = null;
    
    protected UnityEngine.UI.Image imgBlack;
    protected float duration = 0.3F;
    protected float curDuration;
    protected bool isLoadingTips = false;

    public delegate void pVoidFunc();
    public pVoidFunc callback_func = null;
    public pVoidFunc callback_func_record = null;
    
    // completed가 true가 되는 시점에서 화면이 밝아지며, Page가 삭제된다.
    public bool completed = false;

    Blur blur;

    public PageLoading() : base()
    {
    }

    /// <summary>
    /// True only for the tips variant while the black overlay is still at least partly visible.
    /// </summary>
    public bool CheckWait()
    {
        if (!isLoadingTips)
        {
            return false;
        }
        return imgBlack.color.a > 0.0F;
    }

    public void CompleteLoading()
    {
        completed = true;
    }

    public override void UpdateFocus()
    {
        if (!completed)
        {
            return;
        }

        // Frame time is capped at 0.033 s, so a long frame cannot cut the fade short; with
        // duration 0.3 the fade spans at least ten frames.
        float deltaTime = Mathf.Min(0.033F, Time.unscaledDeltaTime);
        curDuration = Mathf.Max(0F, curDuration - deltaTime);

        // Alpha runs from 1 down to 0; at alpha 0.5 the blur size is 2.5.
        float alpha = curDuration / duration;
        imgBlack.color = new Color(0F, 0F, 0F, alpha);
        
        if (blur)
        {
            blur.blurSize = alpha * 5f;
        }

        if (alpha <= 0)
        {
            if (blur)
            {
                blur.enabled = false;
            }
            
            // The page is removed before the callbacks run, and callback_func runs before
            // callback_func_record.
            PageMgr.RemoveTop(true);

            if (callback_func != null )
            {
                callback_func();
            }

            if(callback_func_record != null) {
                callback_func_record();
            }
        }
    }

    protected override void Awake()
    {
        if (Info.MustSetResolution)
        {
            Info.MustSetResolution = false;
            Screen.SetResolution(Info.WidthScreen, Info.HeightScreen, true);
        }

        // Set before base.Awake, so the fade starts from full opacity.
        curDuration = duration;

        base.Awake();
        ShowConmonFrame(false);

        if (Camera.main && Info.QualityOfShadow > 0)
        {
            blur = Camera.main.GetComponent<Blur>();

            if (blur)
            {
                blur.enabled = true;
            }
        }

        Smart.BeginSearch(this);
        imgBlack =  Smart.CHILD<Image>("Black");
        imgBlack.color = Color.black;

        raycaster.enabled = false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    protected override void Start()
    {
        base.Start();

        raycaster.enabled = true;
    }

    void OnEnable()
    {
        obj = this;
    }

    /// <summary>
    /// 자식용 함수입니다.
    /// </summary>
    /// <param name="tip"> 표시할 팁</param>
    public virtual void SetText(string tip)
    {
    }
} // end of class PageLoading

//////////////////////////////////////
