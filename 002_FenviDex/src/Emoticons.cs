/*
 * Runs the picker menu opened by Emoticon.ShowList. The static obj points at the current menu, so
 * opening a new one hides the old one. Start slides the icons outward while fading in over 0.25 s.
 * Click sends a face to uidTo and restarts the timer; Update hides the menu 1.5 s after the last
 * send, or 7.5 s after opening (6 + 1.5) if nothing is sent. _Hide plays the slide in reverse and
 * destroys the menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Emoticons : MonoBehaviour
{
    public static Emoticons obj;

    public CanvasGroup cg;
    public RectTransform[] icons;
    public GameObject objHelp;
    public SwingSwing swingHelp;
    public Text txtHelp;

    [HideInInspector]
    public string uidTo = string.Empty;

    static float TIME_SHOW = 0.25f;
    static float FIRST_HIDE_TIME = 6f;
    static float AUTO_HIDE_TIME = 1.5f;

    /// <summary>
    /// Time of the last send; -1 turns auto-hide off.
    /// </summary>
    float timeToShot = -1f;
    bool hiding = false;

    void OnEnable()
    {
        obj = this;
    }

    void OnDestroy()
    {
        if (obj == this) obj = null;
    }
    
    IEnumerator Start()
    {
        if (objHelp.activeSelf)
        {
            // On the right half of the screen, the hint text and pointer are mirrored to the left.
            if (transform.position.x > 0)
            {
                RectTransform tr = (RectTransform)txtHelp.transform;
                tr.anchoredPosition = new Vector2(-270, -110);
                txtHelp.alignment = TextAnchor.UpperRight;

                tr = (RectTransform)swingHelp.transform;
                tr.localEulerAngles = new Vector3(0f, 0f, 330f);
                tr.anchoredPosition = new Vector2( -30, -80);
                swingHelp.startPos = new Vector3(-30, -80, 0);
                swingHelp.endPos = new Vector3(-40, -110, 0);
            }
        }

        timeToShot = Time.unscaledTime + FIRST_HIDE_TIME;

        float timeToStart = Time.unscaledTime;
        float elapsed = 0f;
        while( elapsed < TIME_SHOW)
        {
            elapsed = Time.unscaledTime - timeToStart;
            float rate = Mathf.Min(1f, elapsed / TIME_SHOW);
            float rateDec = Mathf.Sin(rate * Mathf.PI * 0.5f);
            _set_rate(rateDec);
            yield return null;
        }
        _set_rate(1f);
    }

    IEnumerator _Hide()
    {
        float timeToStart = Time.unscaledTime;
        float elapsed = 0f;
        while (elapsed < TIME_SHOW)
        {
            elapsed = Time.unscaledTime - timeToStart;
            float rate = Mathf.Min(1f, elapsed / TIME_SHOW);
            float rateDec = Mathf.Sin(rate * Mathf.PI * 0.5f);
            _set_rate(1f - rateDec);
            yield return null;
        }
        Destroy(gameObject);
    }

    void _set_rate(float rate)
    {
        RectTransform tr = (RectTransform)transform;
        // The first icon sits half the panel width plus 45 out, and each next icon is 90 further.
        // A width of 100 gives 95, 185 and 275 at rate 1.
        float sizePanel = tr.sizeDelta.x * 0.5f + 45;

        cg.alpha = rate;

        // On the right half, the icons fan out to the left.
        if (transform.localPosition.x > 0) rate *= -1f;

        for (int i = 0; i < icons.Length; i++)
        {
            icons[i].anchoredPosition = new Vector2((i * 90 + sizePanel) * rate , 0);
        }
    }

    public void Hide()
    {
        if (hiding) return;

        // obj is cleared at once, so a dying menu is no longer the current one. hiding stops the
        // fade from restarting.
        obj = null;
        hiding = true;
        StartCoroutine(_Hide());
    }

    public void Click(int idx)
    {
        // A negative index closes the menu, and indices at or above FACE.MAX are ignored.
        if (idx < 0)
        {
            Hide();
            return;
        }
        if (idx >= (int)Emoticon.FACE.MAX) return;

        timeToShot = Time.unscaledTime;
        // The sender is always the main hero.
        Emoticon.FireEmoticon(World.mainHero.GetNetCharUID(), uidTo, (Emoticon.FACE)idx);
    }

    void Update()
    {
        if (hiding) return;
        if (timeToShot < 0) return;

        if( timeToShot + AUTO_HIDE_TIME < Time.unscaledTime)
        {
            Hide();
            // Resetting to -1 makes the hide fire only once.
            timeToShot = -1f;
        }
    }
}
