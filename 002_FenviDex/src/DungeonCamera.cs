/*
 * Turns the dungeon map camera between two Euler angles using a single value, rate, which the
 * player drags horizontally and which keeps coasting after release. UpdateCamera runs in each
 * LateUpdate during play mode, and StartZoom jumps rate to a chapter point's angle.
 * DunChapterPoint reads IsPointerOverGameObject, light_ex and UpdateLab from this class.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class DungeonCamera : MonoBehaviour 
{
    float rateZoom = 1f;
    float fieldOfView = 45f;
    float maxRate = 1f;

    // 光线调节
    public Light light_ex;

    public bool UpdateLab = true;

    // X轴角度，最小值
    public Vector3 eularEnd;
    // X轴角度，最大值
    public Vector3 eularStart;

    float rateScr = 1f;
    float rate = -1f;
    float lastRate = 0f;

    bool isZoom = false;
    DunChapterPoint pointZoom;

    public void StartZoom(DunChapterPoint pt)
    {
        this.transform.eulerAngles = new Vector3(eularStart.x, pt.angleCam, eularStart.z);
        // rate is the point's Y angle as a fraction of the start-to-end span. With start Y 100 and
        // end Y 200, an angleCam of 149.2 gives 0.492.
        rate = (pt.angleCam - eularStart.y) / (eularEnd.y - eularStart.y);
    }

    bool inDrag;
    float minRate;
    float xMouse;
    float spdRate;
    float spdRatePrev;
    float spdRatePrevPrev;
    void UpdateCamera()
    {
        // 是否拖拽
        bool bDrag = PageMgr.onlyRootPage || PageLoading.obj != null;
        // Dragging counts only while just the root page or the loading page is up. During a drag,
        // speed is the horizontal pixel delta times rateScr per 1/60 s, so the change in rate per
        // frame does not depend on frame time. For example, 20 pixels with a rateScr of 0.05 moves
        // rate by about 0.017.
        if (inDrag)
        {
            if (Input.GetMouseButton(0) && bDrag)
            {
                spdRatePrevPrev = spdRatePrev;
                spdRatePrev = spdRate;
                spdRate = (xMouse - Input.mousePosition.x) * rateScr / (60f * Time.unscaledDeltaTime);

                xMouse = Input.mousePosition.x;
            }
            else
            {
                // On release, the average of the two samples before the last one becomes the
                // coasting speed.
                spdRate = (spdRatePrevPrev + spdRatePrev) * 0.5f;
                inDrag = false;
            }
        }
        else
        {
			if(bDrag && Input.GetMouseButtonDown(0))
			{
				// A drag starts only in the lower 80% of the screen, off UI, and with no talk box
				// open.
				if(Input.mousePosition.y<Screen.height*0.8f &&
				   !IsPointerOverGameObject() && PageTalkBox.obj == null)
				{
					inDrag = true;
					xMouse = Input.mousePosition.x;
				}
            }
        }
        lastRate = rate;
        rate = Mathf.Clamp(rate + spdRate * Time.unscaledDeltaTime, minRate, maxRate);
        // When rate does not change the method returns here, so the zoom fade and the angles stay
        // as they are for that frame.
        if (lastRate == rate)
        {
            return;
        }
        if(rate==minRate || rate==maxRate)
        {
            spdRate = 0f;
        }
        // Damping is a factor of 0.9 per 1/60 s, with frame time floored at 0.01 s.
        spdRate *= Mathf.Pow(0.9f, Mathf.Max(0.01f, Time.unscaledDeltaTime) * 60f);  // 阻值
        // 角度修正
        // 转动的角度
        Vector3 euler = Vector3.Lerp(eularStart, eularEnd, rate);
        // 时间修正
        float timEx = Mathf.Min(0.03f, Time.unscaledDeltaTime);
        // rateZoom falls from 1 toward 0 by at most 0.03 per frame. The expression 1 -
        // cos(rateZoom·π/2) turns it into a blend weight that starts at 1 and eases to 0, fading
        // out the look-at pull toward pointZoom.
        rateZoom = Mathf.Max(0f, rateZoom - timEx);
        // 0~1,转动时的修正
        float ratioZoom = 1f - Mathf.Cos(rateZoom * 3.1415926f * 0.5f);
        if (ratioZoom > 0f && pointZoom)
        {
            Vector3 v = pointZoom.LookTarget();
            this.transform.LookAt(v);
            euler = Vector3.Lerp(euler, this.transform.eulerAngles, ratioZoom);
        }
        transform.eulerAngles = euler;
    }

	void Awake()
    {
        fieldOfView = Camera.main.fieldOfView;
        rateZoom = 1f;
        if (rate < 0f)
        {
           	// A negative starting rate is clamped into the min-to-max range.
           	rate = Mathf.Clamp(rate, minRate, maxRate);
        }
    }

    // Use this for initialization
    void Start()
    {
        light_ex = transform.FindChild("LightEx").GetComponent<Light>();

        // Scales drag distance so that a full screen width maps to 80 units.
        rateScr = 80.0f / Screen.width;
    }
		
    // Update is called once per frame
    void LateUpdate()
    {
        if (!Application.isPlaying)
            return;
        UpdateCamera();
    }


    /// <summary>
    /// 根据屏幕比例计算最大最小值
    /// </summary>
    /// <param name="aspectScr">Aspect screen.</param>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Max.</param>
    public static void CalcMinMaxRate(float aspectScr, out float min, out float max)
    {
        // Interpolates the rate limits by aspect ratio: at RATIO0403 they are -0.10 and 1.10, and
        // at RATIO1609 they are 0.04 and 0.98. The limits are only returned; minRate and maxRate
        // are not written here.
        float ratio = (aspectScr - Info.RATIO0403) / (Info.RATIO1609 - Info.RATIO0403);
        min = ratio * 0.04f + (1.0f - ratio) * -0.10f;
        max = ratio * 0.98f + (1.0f - ratio) * 1.10f;
    }

    /// <summary>
    /// 是否在UI点击,EventSystem.current.IsPointerOverGameObject()判断有问题！
    /// </summary>
    public bool IsPointerOverGameObject()
    {
        // Raycasts at the mouse position and reports a hit if anything is found. Without a current
        // EventSystem the list stays empty, so the result is false.
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        if(EventSystem.current)
		{
			EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		}
        return results.Count > 0 ? true : false;
    }
}
