/*
 * Page that plays a shader transition and then hands over to a slide popup. Setting SlideID checks
 * for a StoryPoint_config entry and removes the page at once if there is none. Update then raises
 * the material's _Rate, waits, removes this page and opens PopupSlide with the same id. Obj points
 * at the first instance enabled until that one is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

public class UIChangeBlack : PageTiny
{
    public static UIChangeBlack Obj = null;

    public float TargetRate = 2;
    public float speed = 0.5f;
    public float waitingTime = 1;

    public Image img;

    float rateIn;
    float rateOut;

    short slideConfigId = -1;

    bool isRunLogic = false;

    public short SlideID
    {
        set 
        { 
            slideConfigId = value;
            StoryPoint_config tmpInfo = ConfigMgr.getInstance().getByEntry<StoryPoint_config>(slideConfigId);
            if (tmpInfo == null)
            {
                isRunLogic = false;
            }
            else
            {
                isRunLogic = true;
            }

            if(isRunLogic == false)
            {
                PageMgr.RemoveTop(this);
            }
        }
        get { return slideConfigId; }
    }


    protected override void Awake()
    {
        base.Awake();

        ShowConmonFrame(false);
    }

    private void OnEnable()
    {
        if (Obj == null)
            Obj = this;
    }

    void Start()
    {
    }
    void Update()
    {
        if (img != null && isRunLogic == true)
        {
            if (rateIn < TargetRate)
            {
                // Example: TargetRate 2 at speed 0.5 takes 4 s, then a waitingTime of 1 adds one
                // more second.
                rateIn += (Time.deltaTime * speed);
                img.material.SetFloat("_Rate", rateIn);

                rateOut = rateIn;
            }
            else
            {
                if (waitingTime > 0)
                {
                    waitingTime -= Time.deltaTime;
                }
                else
                {
                    // rateOut only turns positive after a ramp step, so with TargetRate at or
                    // below zero the handoff never happens. Clearing isRunLogic keeps it to one
                    // popup.
                    if (rateOut > 0 && slideConfigId != -1)
                    {
                        PageMgr.RemoveTop(this);

                        PageSlide page = (PageSlide)PageMgr.Add("PopupSlide");
                        page.SetSlideInfo(slideConfigId);
                        isRunLogic = false;
                    }
                }
            }
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (Obj != null)
            Obj = null;
    }
}
