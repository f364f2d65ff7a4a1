/*
 * A full-screen black overlay that fades in or out over 0.5 s in a coroutine and blocks input from
 * the start of a fade-in until a fade-out ends; obj points to the last enabled instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScreenFading : MonoBehaviour
{
    public static ScreenFading obj = null;
    public UIColorAnim m_animBlack;

    public void FadeIn()
    {
        StartCoroutine(Fading(true));
    }

    public void FadeOut()
    {
        StartCoroutine(Fading(false));
    }

    public bool IsFading()
    {
        // Stays true while the screen is covered, not only during the fade itself.
        return group.interactable;
    }
    
    CanvasGroup group;
    void Awake()
    {
        group = GetComponent<CanvasGroup>();
        group.interactable = false;
        group.blocksRaycasts = false;
        // Starts fully transparent at once.
        m_animBlack.FadeOut(0f);
    }

    // 遮罩淡入淡出
    IEnumerator Fading(bool fadeIn)
    {
        if (fadeIn)
        {
            group.interactable = true;
            group.blocksRaycasts = true;
        }

        if (fadeIn)
        {
            m_animBlack.FadeIn(0.5f);
        }
        else
        {
            m_animBlack.FadeOut(0.5f);
        }

        // Polls each frame until the colour animation disables itself.
        while (m_animBlack.enabled == true)
        {
            yield return null;
        }

        // Input is unblocked only after a fade-out has finished.
        if (!fadeIn)
        {
            group.interactable = false;
            group.blocksRaycasts = false;
        }
    }


    void OnDestroy()
    {
        // Clears obj only if it still points to this instance.
        if (obj == this)
            obj = null;
    }

    void OnEnable()
    {
        obj = this;
    }
}
