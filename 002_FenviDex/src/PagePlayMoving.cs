/*
 * Runs a virtual movement pad for play screens. Each Update, the static UpdateMoving checks a
 * chain of world and page states and follows one finger by its id. It turns that finger's offset
 * from the pad origin into a run flag and an angle, then passes both to the main hero's
 * InputFromPad. SetMoving starts the AnimateMoving coroutine, which scales, fades and places the
 * pad graphics. The pad centre, the tracked finger id and the distance thresholds are static, so
 * all instances share them, while obj points at the most recently enabled instance. Start has to
 * set the centre and thresholds before the touch tests give meaningful results.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class PagePlayMoving : PagePlay
{
    [HideInInspector]
    public Vector2 scrTouchPos = Vector2.zero;
    
    /// <summary>
    /// Offset in screen pixels beyond which a held touch counts as running. Start sets it to 2% of
    /// the UI width in screen units.
    /// </summary>
    public static float     distInvalideMoving = 0.0f;
    /// <summary>
    /// Radius in screen pixels around centerMoving within which a new touch takes the pad. Start
    /// sets it to 20% of the UI width.
    /// </summary>
    public static float     distValideMoving = 0.0f;
    private float           moveR = 110.0f;
    /// <summary>
    /// Reads in screen pixels (moveR times UI2SCR) but writes the raw UI-unit value.
    /// </summary>
    public float            MoveR
    {
        get
        {
            return moveR * Info.UI2SCR;
        }
        set
        {
            moveR = value;
        }
    }
    private bool            pushMoving = false;
    private bool            animatingMoving = false;
    private float           rateAniMoving = 0.0f;
    /// <summary>
    /// Screen point that the current drag is measured from. It jumps to where a finger lands and
    /// eases back to centerMoving after release.
    /// </summary>
    private static Vector2  centerMovingTouch = Vector2.zero;
    private static bool     DYNAMIC_PAD = true;
    /// <summary>
    /// fingerId of the touch driving the pad, or -1 when none.
    /// </summary>
    private static int      idMovingTouch = -1;

    public Image            imgMoving;
    public RectTransform    trMoving;
    public RectTransform    trPoint;

    public static Vector2   centerMoving;
	public static PagePlayMoving obj;
    #region 오브젝트 상태 조작
    public static void UpdateMoving()
    {
        // Each early return leaves both the hero input and the pad state as they were in the
        // previous frame.
        if(Time.timeScale <= 0)
        {
            return;
        }
        if(World.mainHero == null)
        {
            return;
        }
        if(World.single != null)
        {
            if(World.single.show_battle_title == false)
            {
                return;
            }
            if(World.single.WaitForColloctGold == false)
            {
                if(World.single.appreciate_complete)
                {
                    return;
                }
                if(World.single.eWorldType == World.Type.Campaign)
                {
                    if(World.single.GetIsLastZoneEvent() == false)
                    {
                        return;
                    }
                }
            }
        }
        if(PageLoading.obj)
        {
            return;
        }
        if(PageBattleTitle.obj)
        {
            return;
        }
        if(PagePlayMoving.obj && PagePlayMoving.obj.trMoving.gameObject.activeInHierarchy == false)
        {
            return;
        }
        bool move = false;
        bool run = false;
        float angle = 0.0f;
        // With unit input disabled, the hero receives "no run, angle 0" every frame.
        if (World.enableUnitBrain == false)
        {
            World.mainHero.InputFromPad(false, angle);
            return;
        }
        bool touched = false;
        Vector2 scrTouchPos = Vector2.zero;
        
        // The touch with the stored id keeps control. Otherwise a touch within distValideMoving of
        // centerMoving, when none has been found yet this frame, becomes the new drag origin and
        // the tracked finger.
        foreach (Touch touch in Input.touches)
        {
            if (touch.fingerId == idMovingTouch)
            {
                touched = true;
                scrTouchPos = touch.position;
            }
            else if (Vector2.Distance(touch.position, centerMoving) < distValideMoving && !touched)
            {
                Vector2 center = touch.position;
                // Keeps the drag origin at least moveR from the left and bottom edges.
                if (center.x < obj.moveR)
                {
                    center.x = obj.moveR;
                }
                if (center.y < obj.moveR)
                {
                    center.y = obj.moveR;
                }

                centerMovingTouch = center;
                center *= Info.SCR2UI;
                obj.trPoint.anchoredPosition = center;
                obj.trMoving.anchoredPosition = center;
                touched = true;
                scrTouchPos = touch.position;
                idMovingTouch = touch.fingerId;
            }
        }

        if (touched)
        {
			if (obj) {
				obj.scrTouchPos = scrTouchPos;
			}
            Vector2 dif = scrTouchPos - centerMovingTouch;
            float dist = dif.magnitude;
            dif.Normalize();
            // acos of the normalised y gives degrees from screen-up, 0 to 180, and the sign of x
            // makes right positive. A touch straight right gives dif (1,0), so acos(0) = 90 and
            // the angle is +90; straight left gives -90.
            float angleToTouch = (Mathf.Acos(dif.y) * Mathf.Rad2Deg);

            // Run only starts past the dead zone. move is true whenever a finger is held, but only
            // run and angle reach the hero.
            run = dist > PagePlayMoving.distInvalideMoving;
            angle = dif.x > 0 ? angleToTouch : -angleToTouch;
            move = true;
        }
        else
        {
            // With no matching touch, the pad is freed for the next finger.
            idMovingTouch = -1;
        }

		 if (obj) {
			 obj.SetMoving(move);
		 }
		World.mainHero.InputFromPad(run, angle);
    }

    /// <summary>
    /// 조종 쪽모양 오브젝트를 숨깁니다
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();

        trMoving.gameObject.SetActive(false);
    }

    /// <summary>
    /// 조종 패드의 눌림 상태를 지정하고 애니메이션을 시작합니다
    /// </summary>
	public void SetMoving(bool moving)
	{
		// Only changes of state matter. A coroutine that is already running reads the new
		// pushMoving itself, so at most one runs at a time.
		if (pushMoving == moving)
		{
			return;
		}

		pushMoving = moving;
		
		if (animatingMoving == false)
		{
			StartCoroutine(AnimateMoving());
		}
	}

    /// <summary>
    /// 조종 쪽모양 오브젝트를 보이게 합니다
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();

        trMoving.gameObject.SetActive(true);
    }
    #endregion

    #region MonoBehaviour 상속
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        obj = this;
    }

    protected override void Start()
    {
        // Converts the pad's UI position into screen pixels so that it can be compared with Input
        // touch positions.
        centerMoving = new Vector2(trMoving.localPosition.x * Info.UI2SCR, trMoving.localPosition.y * Info.UI2SCR);
        centerMovingTouch = centerMoving;
        distInvalideMoving =  Info.UIWidth * Info.UI2SCR * 0.02f;
        distValideMoving = Info.UIWidth * Info.UI2SCR * 0.2f;
        base.Start();
    }

	protected override void Update()
	{
		base.Update();
        UpdateMoving();
	}
    #endregion
    #region 내부함수
	IEnumerator AnimateMoving()
	{
		animatingMoving = true;
		// Starts at -1 because rateAniMoving stays within 0 to 1, which forces the visuals to be
		// applied on the first frame.
		float rateAdjust = -1.0f;
		Vector2 lastAnchoredPos = Vector2.zero;
		Vector2 lastCenterMoving = centerMoving;

		while (true)
		{
			float spd = pushMoving ? Time.unscaledDeltaTime : -Time.unscaledDeltaTime;
			// The rate changes by 6 per second using unscaled time, so a full press or release
			// takes about 1/6 s and still runs while timeScale is 0.
			rateAniMoving = Mathf.Clamp(rateAniMoving + (spd * 6.0f), 0.0f, 1.0f);
			
			if (rateAdjust != rateAniMoving)
			{
				rateAdjust = rateAniMoving;
				// Fully pressed, the pad is 1.1x, the knob 1.2x and the pad alpha 1.0. Released,
				// these are 1.0, 1.0 and 0.5.
				float scale = 1.0f + (rateAniMoving * 0.1f);
				trMoving.localScale = Vector3.one * scale;
				scale = 1.0f + (rateAniMoving * 0.2f);
				trPoint.localScale = Vector3.one * scale;
				imgMoving.color = new Color(1.0f, 1.0f, 1.0f, (rateAniMoving * 0.5f) + 0.5f);
			}

			if (pushMoving)
			{
				// Knob offset in UI units, capped at length 70. A drag of (120,0) UI units shows
				// the knob at (70,0).
				Vector2 to = scrTouchPos - centerMovingTouch;
				to *= Info.SCR2UI;

				float dist = to.magnitude;
				to = Vector2.ClampMagnitude(to, 70.0f);
				trPoint.anchoredPosition = to;
				lastAnchoredPos = to;
				lastCenterMoving = centerMovingTouch;
			}
			else
			{
				// After release, the knob and, with DYNAMIC_PAD, the pad centre slide back in step
				// with the falling rate. When the rate reaches 0 the loop ends and clears
				// animatingMoving, so SetMoving can start a new run.
				trPoint.anchoredPosition = lastAnchoredPos * rateAniMoving;

				if (DYNAMIC_PAD)
				{
					centerMovingTouch = Vector2.Lerp(centerMoving, lastCenterMoving, rateAniMoving);
					trMoving.localPosition = centerMovingTouch * Info.SCR2UI;
				}

				if (0.0f == rateAniMoving)
				{
					break;
				}
			}
			yield return null;
		}
		animatingMoving = false;
	}
    #endregion

    public void SetTrPointZero()
    {
        if (trPoint != null)
        {
            trPoint.anchoredPosition = Vector2.zero;
        }
    }
}
