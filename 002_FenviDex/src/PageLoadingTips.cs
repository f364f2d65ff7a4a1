/*
 * Loading page that shows a background image with a random tip. The black overlay first fades out
 * to reveal the tip. Once completed is set, the overlay fades back in and m_objBack is hidden,
 * then control passes to the base fade, which removes the page. Awake sets isLoadingTips so that
 * the base CheckWait reports the overlay state.
 */
using UnityEngine;
using UnityEngine.UI;

// 실제 게임에서 쓰는 로딩 페이지
public class PageLoadingTips : PageLoading
{
    public static PageLoadingTips Obj = null;
    
    const float MIN_SHOW_TIME = 5.0f;
    
    public Image m_background;
    public TextFit m_txtTip;

    private float m_timeStartShowTip = -1f;
    public GameObject m_objBack;

    public PageLoadingTips()
        : base()
    {
    }

    public void SetTips()
    {
        string sTextureName = Info.LoadingTip.GetTipBgName();
        if (ContainerSys.TexContainer.single)
        {
            ContainerSys.TexContainer.single.SetSprite(sTextureName, m_background);
        }

        m_background.color = Color.white;
        // Keeps the background at 16:9: a width of 1280 gives a height of 720.
        m_background.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_background.rectTransform.rect.width * 9f / 16f);
        m_txtTip.SetText(Info.LoadingTip.GetRandomTip());
        m_timeStartShowTip = Time.unscaledTime;
    }

    public override void UpdateFocus()
    {
        float deltaTime = Mathf.Min(0.033F, Time.unscaledDeltaTime);

        if (!completed)
        {
            // Fading continues while no tip has been shown, while less than MIN_SHOW_TIME minus
            // duration (4.7 s) has passed since the tip appeared, or while the overlay is still
            // visible; at zero the value stays clamped.
            if (m_timeStartShowTip < 0f || m_timeStartShowTip + (MIN_SHOW_TIME - this.duration) > Time.unscaledTime
                || this.imgBlack.color.a > 0f)
            {
                curDuration = Mathf.Max(0F, curDuration - deltaTime);
                imgBlack.color = new Color(0F, 0F, 0F, curDuration / duration);
            }
        }
        else
        {
            if (m_objBack.activeSelf)
            {
                // Fades the overlay back to black; because curDuration ends at duration, the base
                // fade then starts from full opacity.
                curDuration = Mathf.Min(duration, curDuration + deltaTime);
                imgBlack.color = new Color(0F, 0F, 0F, curDuration / duration);

                if (curDuration >= duration)
                {
                    m_objBack.SetActive(false);
                }
            }
            else
            {
                base.UpdateFocus();
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        isLoadingTips = true;
    }

    protected override void Start()
    {
        base.Start();

        // Only the first instance registers itself, while OnDestroy clears Obj regardless of which
        // instance is destroyed.
        if (Obj == null)
        {
            Obj = this;
        }

        SetTips();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (Obj != null)
        {
            Obj = null;
        }
    }
} // end of class PageLoadingTips
