/*
 * Runs a clickable building in the 3D city. Every frame it pins a screen-space label and its lock
 * icon above the object's collider. It greys the label and shows the lock until the account level
 * and the unlock flag allow the content, and it updates a guild-war countdown for the guild type.
 * A press moves the object to layer 12, sets the gate light and eases the scale up; a change of
 * CameraGate.rate over 0.02 or the pointer reaching UI cancels the press. A completed click checks
 * the level, asks CameraGate to zoom for most commands and, unless clickCmd starts with "+", runs
 * it at once or after walking the player to WalkPoint.
 */
using FastBuf;
using UnityEngine;
using UnityEngine.UI;

public class ContentPoint : MonoBehaviour
{
    public JClass.LJFunType eContentType;

    public RectTransform rtLabel;
    /// <summary>
    /// World offset from the collider's bounds centre to the label point; posCenterGap is a further
    /// world drop below that point, used to place the lock icon.
    /// </summary>
    public Vector3 posLabel;
    public float posCenterGap;

    float scale = 1f;

    public float press_intensity = 0.600f;
    public float press_scale = 1.06f;

    public string clickCmd;
    public bool check_ani;

    public Vector3 lookAtZoom;
    public float unlockShowRate;

    /// <summary>
    /// CameraGate.rate captured at press time; LateUpdate cancels the press when the rate drifts
    /// more than 0.02 from it.
    /// </summary>
    float recCamRate;

    bool pressed = false;
    CameraGate gate;

    /// <summary>
    /// Captured in Start; a press swaps to layer 12 and a release restores this value.
    /// </summary>
    int layerOrigin;

    Vector3 first_scale;
    int require_level = 1;
    
    RectTransform rtLock;
    Transform trLockImage;
    MaskableGraphic[] graphics;

    /// <summary>
    /// Level last handled by RefreshLock; -1 forces the next call to recompute, which
    /// RefreshAfterUnlock relies on.
    /// </summary>
    int lastLevel = -1;

    public GameObject WalkPoint;
    GameObject objFrameGuildWar;
    Text[] textGuildWar = new Text[2];

    /// <summary>
    /// One-shot flag from SetCurtain; the next successful click forwards to PageTalkBox and clears
    /// it.
    /// </summary>
    bool _bCurtainClick = false;
    Collider collider;

    public Vector3 LookTarget()
    {
        return transform.TransformPoint(lookAtZoom);
    }

    public void RefreshAfterUnlock()
    {
        lastLevel = -1;
    }

    public void SetCurtain()
    {
        _bCurtainClick = true;
    }

    /// <summary>
    /// Three states: hidden when no war runs and no time remains; countdown plus label at y -23
    /// while time remains; label alone at y -12 once the war started with no time left. If time
    /// remains and the war started, the countdown branch wins. Each write is guarded so unchanged
    /// values are not reassigned every frame.
    /// </summary>
    void _check_guild_war()
    {
        if (eContentType != JClass.LJFunType.Guild)
            return;

        int iRemain = RemainTime.Get(RemainTime.EType.eGuildWarRemainTime);

        if (!Info.isStartGuildWar && iRemain <= 0)
        {
            if (objFrameGuildWar.activeSelf)
            {
                objFrameGuildWar.SetActive(false);
            }
            return;
        }
        if (iRemain > 0)
        {
            string sRemain = STR.Get("UI1132", Info.TimeToString(iRemain, 2, true));

            if (!textGuildWar[0].gameObject.activeSelf)
            {
                textGuildWar[0].gameObject.SetActive(true);
            }
            if (textGuildWar[0].text != sRemain)
            {
                textGuildWar[0].text = sRemain;
            }
            if (textGuildWar[1].text != STR.Get("UI1121"))
            {
                textGuildWar[1].text = STR.Get("UI1121");
            }
            if (textGuildWar[1].rectTransform.anchoredPosition.y != -23)
            {
                var newpos = textGuildWar[1].rectTransform.anchoredPosition;
                newpos.y = -23;
                textGuildWar[1].rectTransform.anchoredPosition = newpos;
            }
        }
        else if(Info.isStartGuildWar)
        {
            if (textGuildWar[0].gameObject.activeSelf)
            {
                textGuildWar[0].gameObject.SetActive(false);
            }
            if (textGuildWar[1].text != STR.Get("UI1123"))
            {
                textGuildWar[1].text = STR.Get("UI1123");
            }
            if (textGuildWar[1].rectTransform.anchoredPosition.y != -12)
            {
                var newpos = textGuildWar[1].rectTransform.anchoredPosition;
                newpos.y = -12;
                textGuildWar[1].rectTransform.anchoredPosition = newpos;
            }
        }

        if (!objFrameGuildWar.activeSelf)
        {
            objFrameGuildWar.SetActive(true);
        }
    }

    void _release()
    {
        pressed = false;

        // Restore only if the press actually left the object on layer 12, since OnMouseExit may
        // already have put it back.
        if (gameObject.layer == 12)
        {
            Any.ChangeLayer(transform, layerOrigin);
        }
    }


    void Awake()
    {
        // If CameraGate.last_point holds this label's name from an earlier click, the gate's
        // pointZoom is set to this instance again.
        gate = Camera.main.GetComponent<CameraGate>();
        if (CameraGate.last_point == rtLabel.name)
        {
            gate.pointZoom = this;
        }
        // The content's level from its function level row (1 with no row), before the first RefreshLock.
        require_level = Info.GetContentLevel(eContentType);
        rtLabel.gameObject.SetActive(true);

        rtLock = Any.CHILD<RectTransform>(rtLabel.transform, "Lock");
        trLockImage = Any.CHILD(rtLock.transform, "Image");

        // Collected once, including the lock and guild-war children, which RefreshLock skips when
        // tinting.
        graphics = rtLabel.GetComponentsInChildren<MaskableGraphic>();

        if (eContentType == JClass.LJFunType.Guild)
        {
            objFrameGuildWar = Any.CHILD(rtLabel.transform, "GuildWarRemain").gameObject;
            textGuildWar[0] = Any.CHILD<Text>(objFrameGuildWar, "Remain");
            textGuildWar[1] = Any.CHILD<Text>(objFrameGuildWar, "Text");
        }


        RefreshLock(Info.accountLv);
        collider = GetComponent<Collider>();
    }


    void LateUpdate()
    {
        if (Camera.main)
        {
            if (collider == null)
                collider = GetComponent<Collider>();

            // Both anchors take the viewport point, whose 0..1 range matches anchor space, and
            // anchoredPosition is zeroed, so the label sits exactly over the projected point.
            Vector3 targetViewPos = Camera.main.WorldToViewportPoint(collider.bounds.center + posLabel);
            Vector3 centerViewPos = Camera.main.WorldToViewportPoint(collider.bounds.center + posLabel + new Vector3(0, -posCenterGap));

            rtLabel.anchorMin = targetViewPos;
            rtLabel.anchorMax = targetViewPos;
            rtLabel.anchoredPosition = Vector3.zero;

            var rtFullScreen = PageMgr.obj.transform as RectTransform;
            // Example: viewport y 0.60 for the label and 0.55 for the lower point, with a
            // 1080-unit-high page, gives -0.05 × 1080 = -54, so the lock sits 54 units lower.
            rtLock.anchoredPosition = Vector3.up * (((centerViewPos.y - targetViewPos.y) * rtFullScreen.rect.height));
        }


        if (pressed)
        {
            if (Mathf.Abs(recCamRate - CameraGate.rate) > 0.02f)
            {
                _release();
            }
            else if (CameraGate.IsPointerOverGameObject())
            {
                _release();
            }
        }


        float t_scale = 1f;
        // The target is only press_scale while the object is pressed and still on layer 12, that
        // is, while the pointer stays over it.
        if (pressed && gameObject.layer == 12)
        {
            t_scale = press_scale;
        }

        // Exponential ease on unscaled time, so it still moves when Time.timeScale is 0. At 60 fps
        // the factor is about 0.0167 × 12 = 0.2, so from 1 toward 1.06 the first frame reaches
        // 1.012.
        scale = scale + (t_scale - scale) * Time.unscaledDeltaTime * 12f;
        transform.localScale = first_scale * scale;
    }

    void OnMouseDown()
    {
        // These checks are skipped while a loading page exists. Otherwise a press is ignored over
        // UI, or when a non-root page has focus and that page is not a talk box.
        if (PageLoading.obj == null)
        {
            if (CameraGate.IsPointerOverGameObject())
                return;

            if (!PageMgr.onlyRootPage && PageMgr.focused.GetComponent<PageTalkBox>() == null)
                return;
        }


        pressed = true;
        recCamRate = CameraGate.rate;
        gate.light_ex.intensity = press_intensity;

        if (gameObject.layer == layerOrigin)
        {
            Any.ChangeLayer(transform, 12);
        }
    }

    void OnMouseEnter()
    {
        // While pressed, entering and leaving move the object into and out of layer 12, which
        // switches the scale target in LateUpdate.
        if (!pressed) return;

        if (gameObject.layer == layerOrigin)
        {
            Any.ChangeLayer(transform, 12);
        }
    }

    void OnMouseExit()
    {
        if (!pressed) return;

        if (gameObject.layer == 12)
        {
            Any.ChangeLayer(transform, layerOrigin);
        }
    }

    void OnMouseUp()
    {
        _release();
    }

    void OnMouseUpAsButton()
    {
        // A press cancelled in LateUpdate leaves pressed false, so the click does nothing.
        if (!pressed) return;

        ContainerSys.SoundContainer.single.Play("btnclick", ButtonEffect.sound_volume, false);

        // A command starting with "+" is handed to StartZoom and is not run by the branch at the
        // end.
        bool bMoveTo = clickCmd.Substring(0, 1) == "+";


        // "working" skips both the level gate and the zoom; the three list requests pass the gate
        // but do not zoom or set last_point.
        if (clickCmd != "working")
        {
            if ( require_level > 1 && Info.accountLv < require_level )
            {
                PageMgr.AddSystemMessage(STR.Get("UI0138",require_level.ToString()), string.Empty, string.Empty, string.Empty);
                return;
            }

            if(clickCmd != "guild_list_req" && clickCmd != "abyss_list_req" && clickCmd != "prem_dim_pull_list_req")
            {
                CameraGate.last_point = rtLabel.name;
                gate.StartZoom(this, bMoveTo ? clickCmd : string.Empty);
            }
        }

        if (_bCurtainClick)
        {
            if (PageTalkBox.obj != null)
            {
                PageTalkBox.obj.CurtainClick();
            }

            _bCurtainClick = false;
        }

        if (!bMoveTo)
        {
            // The player walks to WalkPoint's position adjusted by the scene's CityHeightCollider,
            // and ExcuteCmd runs as the arrival callback.
            if (WalkPoint != null)
            {
                PageGate.obj.MovePlayer(FindObjectOfType<CityHeightCollider>()
                    .AdjustPos(WalkPoint.gameObject.transform.position),
                    new DestReachedCallBack(ExcuteCmd));
            }
            else
            {
                ExcuteCmd();
            }
        }
    }
    void ExcuteCmd()
    {
        PageGate.obj.ExcuteCommand(clickCmd);
    }

    /// <summary>
    /// bLock is true when the level requirement is met. Graphics then turn white, and grey
    /// otherwise, except the lock and GuildWarRemain objects and their direct children. The lock
    /// shows unless the level is met and the content is already marked unlocked.
    /// </summary>
    void RefreshLock(int level)
    {
        if (lastLevel == level)
            return;

        lastLevel = level;

        bool bLock = require_level <= 1 || level >= require_level;

        for (int step = 0; step < graphics.Length; step++)
        {
            if (graphics[step].transform == rtLock.transform || graphics[step].transform.parent == rtLock.transform)
                continue;
            if (graphics[step].transform.name == "GuildWarRemain" || graphics[step].transform.parent.name == "GuildWarRemain")
                continue;

            graphics[step].color = bLock ? Color.white : Color.grey;
        }

        bool unlocked = bLock && Info.ContentsUnlocked(eContentType);
        rtLock.gameObject.SetActive(!unlocked);

        // The level is met but the content is not yet marked: it is marked now and the gate's
        // unlock coroutine gets the lock image. The lock was already set visible above for this
        // pass.
        if (bLock && !Info.ContentsUnlocked(eContentType))
        {
            GameDebug.Log(name + "-" +eContentType.ToString() + "( " +  rtLabel.name  + " )" +  Info.ContentsUnlocked(eContentType).ToString());
            Info.UnlockComplete(eContentType);

            StartCoroutine(gate.UnlockShowing(rtLabel.name, this, trLockImage));
        }
    }

    void Start()
    {
        layerOrigin = gameObject.layer;
        first_scale = transform.localScale;

        if (check_ani)
        {
            GetComponent<Animation>().Play("start");
            GetComponent<Animation>().PlayQueued("normal");
        }

        if (WalkPoint != null)
        {
            // Lets MainUIBtnPoint.OpenPage find this building's walk target by content type.
            PageGate.obj.Content2WalkPoint[eContentType] = WalkPoint;
        }

    }

    void Update()
    {
        RefreshLock(Info.accountLv);
        _check_guild_war();
    }
}
