using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rolling notice bar: the notice text enters at the right edge of its mask, runs left at a
/// fixed speed until it has left on the other side, and then the bar destroys itself, which lets
/// GameNoticeMgr show the next notice. Time is unscaled so a paused battle does not hold it.
/// </summary>
public class GameNoticeMarquee : MonoBehaviour
{
    const float SPEED = 120f;

    RectTransform m_rtMask;
    RectTransform m_rtText;
    Text m_txtNotice;

    bool m_bRunning = false;
    float m_fEndX = 0f;

    public void ShowGameNotice(GameNoticeMgr.GameNoticeShowData data)
    {
        m_txtNotice.text = data.desc;
        float textWidth = m_txtNotice.preferredWidth;
        m_rtText.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textWidth);
        // The text is anchored at the mask's centre: it starts with its left edge on the mask's
        // right edge and ends with its right edge on the mask's left edge.
        float maskHalf = m_rtMask.rect.width / 2f;
        m_rtText.anchoredPosition = new Vector2(maskHalf + textWidth / 2f, m_rtText.anchoredPosition.y);
        m_fEndX = -maskHalf - textWidth / 2f;
        m_bRunning = true;
        gameObject.SetActive(true);
    }

    void Awake()
    {
        m_rtMask = transform.FindChild("Back/Mask") as RectTransform;
        m_txtNotice = transform.FindChild("Back/Mask/Text").GetComponent<Text>();
        m_rtText = m_txtNotice.rectTransform;
        m_rtText.anchorMin = new Vector2(0.5f, 0.5f);
        m_rtText.anchorMax = new Vector2(0.5f, 0.5f);
    }

    void Update()
    {
        if (!m_bRunning)
        {
            return;
        }
        Vector2 pos = m_rtText.anchoredPosition;
        pos.x -= SPEED * Time.unscaledDeltaTime;
        m_rtText.anchoredPosition = pos;
        if (pos.x <= m_fEndX)
        {
            m_bRunning = false;
            Destroy(gameObject);
        }
    }
}
