/*
 * Moves the object back and forth between startPos and endPos on a cosine curve in unscaled time,
 * so it keeps moving while game time is paused.
 */
using UnityEngine;

public class SwingSwing : MonoBehaviour {

    protected Page parentPage;
    protected float timer = 0;

    public Vector3 endPos = Vector3.up * 30;

    public float speed = 1.0f;

	public Vector3 startPos = Vector3.zero;

    protected RectTransform tran;

    bool first = true;
    
    void Awake()
    {
        tran = GetComponent<RectTransform>();
    }

    void Update () {
        if (first)
        {
            parentPage = this.GetComponentInParent<Page>();
            first = false;
        }

        if (parentPage != null)
            if (parentPage.enabled == false)
                return;

        timer += Time.unscaledDeltaTime;

        Vector3 pos = (startPos + endPos) * 0.5f;

        // At speed 1 it sits at startPos at 0s, endPos at 1s and startPos again at 2s. The timer
        // stops while the parent Page is disabled.
        Vector3 mod_pos = (pos + Mathf.Cos((timer) * Mathf.PI * speed) * (startPos - pos));
        tran.localPosition = mod_pos;
    }
}
