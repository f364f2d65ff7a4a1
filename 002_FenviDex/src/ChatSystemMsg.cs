/*
 * Keeps one persistent canvas that fades system chat messages in and out, one at a time. A message
 * that arrives while another is showing is queued in Info.listChatSystem. Update passes the head
 * of that queue to ShowAlarm once isShowing clears, and empties the queue while PageChat.obj
 * exists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChatSystemMsg : MonoBehaviour
{
    public static ChatSystemMsg obj;
    public bool isShowing;
    Canvas canvas;
    CanvasGroup groupSystem;
    TextFit textFitSystem;
    public void SetUICam()
    {
        canvas.worldCamera = PageMgr.GetUICam();
    }
    public void ShowAlarm(Info.ChatFrom from, string text)
    {
        if (from == Info.ChatFrom.System)
        {
            if (isShowing)
            {
                Info.listChatSystem.Add(text);
            }
            else
            {
                textFitSystem.SetText(text);
                StartCoroutine(Show());
            }
        }
    }

    void Awake()
    {
        // Any later copy destroys itself, so only the first instance lives across scene loads.
        if (obj != null)
        {
            Destroy(gameObject);
            return;
        }
        obj = this;

        DontDestroyOnLoad(gameObject);
        canvas = GetComponent<Canvas>();
        canvas.sortingOrder = 20;
        SetUICam();

        CanvasScaler css = GetComponent<CanvasScaler>();
        float ratio = (float)Screen.width / (float)Screen.height;
        // Screens narrower than Info.RATIO1610 match width (0); all others match height (1).
        css.matchWidthOrHeight = ratio < Info.RATIO1610 ? 0 : 1;

        Smart.BeginSearch(this);
        groupSystem = Smart.CHILD<CanvasGroup>("System");
        textFitSystem = Smart.CHILD<TextFit>("System/Msg");
        groupSystem.alpha = 0;
    }
    void OnEnable()
    {
        if (obj == null)
            obj = this;
    }

    IEnumerator Show()
    {
        isShowing = true;
        groupSystem.alpha = 0;
        while (groupSystem.alpha < 1)
        {
            // Unscaled time gives a fade of about 0.33 seconds even when the time scale is
            // changed.
            groupSystem.alpha = Mathf.Min(1, groupSystem.alpha + Time.unscaledDeltaTime / 0.33f);
            yield return null;
        }

        // Hold time grows with text length: 50 characters give 1 + 5 = 6 seconds, and 10
        // characters give 2, raised to the 3-second minimum.
        yield return new WaitForSeconds(Mathf.Max(3, 1f + textFitSystem.GetText().Length / 10f));

        while (groupSystem.alpha > 0)
        {
            groupSystem.alpha = Mathf.Max(0, groupSystem.alpha - Time.unscaledDeltaTime / 0.33f);
            yield return null;
        }
        isShowing = false;
    }
    void Update()
    {
        if (PageMgr.obj == null)
            return;
        if (PageChat.obj)
            Info.listChatSystem.Clear();
        if (Info.listChatSystem.Count > 0 && obj != null)
        {
            if (obj.isShowing == false)
            {
                // Because isShowing is false here, ShowAlarm starts Show directly, and the head of
                // the queue is then removed.
                obj.ShowAlarm(Info.ChatFrom.System, Info.listChatSystem[0]);
                Info.listChatSystem.RemoveAt(0);
            }
        }
    }

}
