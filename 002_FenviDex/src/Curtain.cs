/*
 * Draws a tutorial mask that leaves a hole around a target element: four dark panels, anchored at
 * the target's viewport position, surround a center frame that holds either a circle or an arrow.
 * ShowCurtain activates the object, measures the target, aims the arrow and starts a fade-in, and
 * EndCurtain starts a fade-out. Both only reset the timer state, which Update then advances in
 * unscaled time. Update sets the group alpha and calls UpdateSize, which shrinks the hole's margin
 * from large to small. When the fade-out completes the object deactivates and the talk box frame
 * is reset.
 */
using UnityEngine;
using FastBuf;
using JClass;
using UnityEngine.UI;

public class Curtain : MonoBehaviour
{
    Image top;
    Image right;
    Image bottom;
    Image left;
    Image center;

    RectTransform rtTop;
    RectTransform rtRight;
    RectTransform rtBottom;
    RectTransform rtLeft;
    RectTransform rtCenter;

    RectTransform rtCircle;
    RectTransform rtArrowAngle;
    RectTransform rtArrowDist;
    RectTransform rtArrow;

    CanvasGroup group;
    CanvasGroup centerGroup;

    /// <summary>
    /// ShowCurtain, EndCurtain and Update share these: showing picks the fade direction, and a fade
    /// runs while timer has not passed timeLength.
    /// </summary>
    bool showing;
    float timer;
    float timeLength;

	/// <summary>
	/// This is the target position in viewport coordinates (0 to 1), and UpdateSize uses it as the
	/// anchor split between the four panels.
	/// </summary>
	Vector3 posView;
    Vector2 centerPos;
    Vector2 size;

    // 动画后，尺寸变化
    Vector2 delta = new Vector2(50f, 50f);
    // 动画前，尺寸变化
    Vector2 delta_start = new Vector2(1600f, 1000f);

	/// <summary>
	/// Counts clicks on the dark panels and is reset by each ShowCurtain.
	/// </summary>
	int m_nStuckCount = 0;

	void Awake()
    {
        group = GetComponent<CanvasGroup>();
        Smart.BeginSearch(this);
        top = Smart.CHILD<Image>("Top");
        right = Smart.CHILD<Image>("Right");
        bottom = Smart.CHILD<Image>("Bottom");
        left = Smart.CHILD<Image>("Left");
        center = Smart.CHILD<Image>("Center");
        top.GetComponent<Button>().onClick.AddListener(() => { AvoidStuck(); });
        right.GetComponent<Button>().onClick.AddListener(() => { AvoidStuck(); });
        bottom.GetComponent<Button>().onClick.AddListener(() => { AvoidStuck(); });
        left.GetComponent<Button>().onClick.AddListener(() => { AvoidStuck(); });
        

        rtTop = (RectTransform)top.transform;
        rtRight = (RectTransform)right.transform;
        rtBottom = (RectTransform)bottom.transform;
        rtLeft = (RectTransform)left.transform;
        rtCenter = (RectTransform)center.transform;

        rtCircle = (RectTransform)Smart.CHILD("Center/Circle");
        rtArrowAngle = (RectTransform)Smart.CHILD("Center/ArrowAngle");
        rtArrowDist = (RectTransform)Smart.CHILD("Center/ArrowAngle/ArrowDist");
        rtArrow = (RectTransform)Smart.CHILD("Center/ArrowAngle/ArrowSwing/Arrow");

        centerGroup = rtCenter.GetComponent<CanvasGroup>();

        // The object starts invisible and inactive, so Update does nothing until ShowCurtain
        // activates it.
        group.alpha = 0f;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 结束遮罩效果
    /// </summary>
    public void EndCurtain(float time)
    {
        timer = 0f;
        timeLength = time;
        showing = false;
    }

    /// <summary>
    /// 开始遮罩效果
    /// </summary>
    public void ShowCurtain(TutorialTag tutorialTag, float time, bool noTouch)
    {
        gameObject.SetActive(true);
        group.alpha = 0f;

        timer = 0f;
        timeLength = time;
        showing = true;

		m_nStuckCount = 0;

        // Circle mode disables the center Image, while arrow mode keeps it enabled.
        rtCircle.gameObject.SetActive(noTouch);
        rtArrowAngle.gameObject.SetActive(!noTouch);

        center.enabled = !noTouch;

        TutorialTag ht = tutorialTag;
        
        RectTransform rt = (RectTransform)ht.transform;
        Canvas cv = ht.GetComponentInParent<Canvas>();

        Camera cam = cv.worldCamera;
        // The target's canvas must have a worldCamera for this projection.
        posView = cam.WorldToViewportPoint(rt.position);
        centerPos = rt.rect.center;
        size = new Vector2(rt.rect.width, rt.rect.height);
        delta_start = new Vector2(1136, 640);

        if (noTouch)
        {// circle
            // The margin is the target's average side times 0.25 plus 20, capped at 50, so a
            // 100x60 target gives 160*0.5*0.25+20 = 40. Arrow mode uses 0.5 and 40, capped at 120,
            // which gives 80.
            delta = Vector2.one * Mathf.Min((rt.rect.width + rt.rect.height) * 0.5f * 0.25f + 20f, 50f);
        }
        else
        {// arrow
            delta = Vector2.one * Mathf.Min((rt.rect.width + rt.rect.height) * 0.5f * 0.5f + 40f, 120f);
        }

        // 箭头位置和角度修正系统的值奇怪，此处我所取的值和系统的不同（系统一下取：左上150，右上30，左下210，右上-30）
        float rotate = 30f;
        float trans = 20f;
        // This adds arrow distance for holes wider than tall: 100x60 with margin 80 gives
        // (180-140)*0.35 = 14, and taller holes give 0.
        float distExtra = Mathf.Max(0f, ((size + delta).x - (size + delta).y) * 0.35f);
        Vector3 scale = Vector3.one;
        // In the right quarter of the screen the arrow is flipped horizontally and its offsets are
        // negated. Rotation is 150 at bottom-right, 210 elsewhere on the right, 330 on the left
        // above the bottom quarter, and the default 30 at bottom-left.
        if (posView.x > 0.75f && posView.y <= 0.25f)
        {// 右下角
            rotate = 150f;
            trans *= -1f;
            distExtra *= -1f;
            scale.x = -1;
        }
        else if (posView.x > 0.75f)
        {// 右上角
            rotate = 210f;
            trans *= -1f;
            distExtra *= -1f;
            scale.x = -1;
        }
        else if (posView.y > 0.25f)
        {// 左上角
            rotate = 330f;
        }

        rtArrowAngle.localEulerAngles = new Vector3(0f, 0f, rotate);
        rtArrowAngle.anchoredPosition = new Vector2(trans, -25.83f);
        rtArrowDist.anchoredPosition = new Vector2(distExtra, 0f);
        rtArrow.localScale = scale;
    }

	/// <summary>
	/// Nothing happens while World reports a tutorial; otherwise the click is counted.
	/// </summary>
	void AvoidStuck()
	{
		if (World.single && World.single.isTutorial)
			return;

		m_nStuckCount++;

		if (3 <= m_nStuckCount)
		{
			if(null != PageTalkBox.obj)
			{

				return;
			}
		}
	}

    void Update()
    {
        // During the fade-in, alpha and hole size follow rate from 0 to 1. Once timer passes
        // timeLength neither branch runs, so the final state holds.
        if (showing && timer <= timeLength)
        {
            // 遮罩出现
            timer += Time.unscaledDeltaTime;

            float rate = Mathf.Min( 1f, timer / timeLength );
            group.alpha = rate;

            UpdateSize(rate);
        }
        else if (!showing && timer <= timeLength)
        {
            // 遮罩消失
            timer += Time.unscaledDeltaTime;

            float rate = Mathf.Min(1f, timer / timeLength);
            group.alpha = 1f - rate;

            UpdateSize(1f - rate);

            // Only the fade-out deactivates the object.
            if (rate >= 1f)
            {
                gameObject.SetActive(false);

                // 新手教程遮罩动画结束，重置对话框位置
                if (PageTalkBox.obj != null)
                {
                    PageTalkBox.obj.SetRtFrame();
                }
            }
        }
    }

    /// <summary>
    /// 设置遮罩的尺寸
    /// </summary>
    /// <param name="rate">Rate.</param>
    void UpdateSize(float rate)
    {
        // The hole size is the target size plus a margin lerped from delta_start to delta. For a
        // 100x60 target with delta 40, rate 0.5 gives 100+588 by 60+340, which is 688x400.
        Vector2 size = this.size + Vector2.Lerp(delta_start, delta, rate);
        // The panels form a pinwheel around the hole without overlap. Top runs from the left edge
        // to the hole's right edge above the hole, right runs down to the hole's bottom, bottom
        // runs left to the hole's left edge, and left runs up to the hole's top. Each sizeDelta
        // moves the inner edges by centerPos plus or minus half the hole. Shifting
        // anchoredPosition by half the sizeDelta keeps the outer edges on the screen when pivots
        // are centered.
        rtTop.anchorMin = new Vector2(0f, posView.y);
        rtTop.anchorMax = new Vector2(posView.x, 1f);
        rtTop.sizeDelta = new Vector2(centerPos.x + size.x * 0.5f, -centerPos.y - size.y * 0.5f);
        rtTop.anchoredPosition = new Vector2(rtTop.sizeDelta.x * 0.5f, -rtTop.sizeDelta.y * 0.5f);

        rtRight.anchorMin = new Vector2(posView.x, posView.y);
        rtRight.anchorMax = new Vector2(1f, 1f);
        rtRight.sizeDelta = new Vector2(-centerPos.x - size.x * 0.5f, -centerPos.y + size.y * 0.5f);
        rtRight.anchoredPosition = new Vector2(-rtRight.sizeDelta.x * 0.5f, -rtRight.sizeDelta.y * 0.5f);

        rtBottom.anchorMin = new Vector2(posView.x, 0f);
        rtBottom.anchorMax = new Vector2(1f, posView.y);
        rtBottom.sizeDelta = new Vector2(-centerPos.x + size.x * 0.5f, centerPos.y - size.y * 0.5f);
        rtBottom.anchoredPosition = new Vector2(-rtBottom.sizeDelta.x * 0.5f, rtBottom.sizeDelta.y * 0.5f);

        rtLeft.anchorMin = new Vector2(0f, 0f);
        rtLeft.anchorMax = new Vector2(posView.x, posView.y);
        rtLeft.sizeDelta = new Vector2(centerPos.x - size.x * 0.5f, centerPos.y + size.y * 0.5f);
        rtLeft.anchoredPosition = new Vector2(rtLeft.sizeDelta.x * 0.5f, rtLeft.sizeDelta.y * 0.5f);

        rtCenter.anchorMin = new Vector2(posView.x, posView.y);
        rtCenter.anchorMax = new Vector2(posView.x, posView.y);
        rtCenter.sizeDelta = size;
        rtCenter.anchoredPosition = centerPos;

        centerGroup.alpha = rate;
    }
}
