/*
 * Keeps an object visible for showTime seconds, then moves target upward while fading its canvas
 * group over flyTime seconds, and finally destroys or deactivates the object. A highlight image
 * fades out separately over highlightTime from the start. All timing uses unscaled time, so it
 * runs while the game's time scale is slowed or zero.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * 用于控制要飞上天的物体 
 */
public class FlyToTheSky : MonoBehaviour
{
    public bool destroy = true;

    public CanvasGroup group;                          // 控制淡出的组
    public Image highlight;                            // 高亮的颜色控制

    public Vector3 flyPos = Vector3.up * 10;
    public RectTransform target;

    public float flyTime = 0.5f;
    public float highlightTime = 0.25f;
    public float showTime = 1.5f;
    private float duration = 1.5f;
    private float elapsed;

    public void SetShowTime(float t)
    {
        //Reset
        showTime = t;
        // duration counts down from showTime; the fly phase runs while it is between 0 and
        // -flyTime.
        duration = showTime;
        elapsed = 0;
        group.alpha = 1;
    }

    void OnEnable()
    {
        SetShowTime(showTime);
    }

    void Update()
    {
        duration -= Time.unscaledDeltaTime;
        if (duration < -flyTime)
        {
            if (destroy)
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
            return;
        }
        else if (duration < 0)
        {
            // per rises from 0 to 1 across flyTime. flyPos * per is added to the current position
            // each frame, so the offset builds up frame by frame instead of interpolating.
            float per = -duration / flyTime;
            Vector3 v3 = target.position;
            v3 += (flyPos * per);
            target.position = v3;

            // Example with flyTime 0.5: alpha = 1.125 - per, so it ends near 0.125 rather than 0.
            group.alpha = Mathf.Max((1 + flyTime * 0.25f - per), 0);
        }

        elapsed += Time.unscaledDeltaTime;
        if (highlight != null && highlight.enabled)
        {
            float hper = Mathf.Clamp(elapsed / highlightTime, 0, 1);
            float alpha = 1 - hper;
            Color col = highlight.color;
            col.a = alpha;
            highlight.color = col;
            // hper clamps to 1 once elapsed reaches highlightTime, which disables the highlight
            // and stops this block.
            if (hper == 1)
            {
                highlight.enabled = false;
            }
        }
    }


}
