/*
 * Animates UI elements with three coroutines: a slide of a given object's anchored position along
 * one axis, a Z rotation of RotationObj, and a horizontal width stretch of this object's
 * RectTransform. Each coroutine moves a timer toward its duration or back to zero, then eases it
 * with a quarter sine that reaches full value once the timer passes its duration divided by 1.2.
 * Move and stretch share one timer field and one direction flag. Rotation and stretch share one
 * running guard, so neither can start while the other runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageRotationEffect : MonoBehaviour {
    /// <summary>
    /// Stays ENone until SetMoveInfo is called; with ENone the move coroutine writes the unchanged
    /// start position every frame.
    /// </summary>
    private MainUiFuncEltMoveDirection _dir = MainUiFuncEltMoveDirection.ENone;

    public float RotationDegree;
    public float RotationTime;
    public GameObject RotationObj;
    /// <summary>
    /// Timer shared by the move and stretch coroutines; StartMove and StartStretch both overwrite
    /// it.
    /// </summary>
    private float rate;
    private float rotateRate;
    private bool isRunLogic;
    private bool isSwitch;

    private float stretchTime;
    public float StretchTime
    {
        get { return stretchTime; }
        set { stretchTime = value; }
    }
    public bool gotoStretch;
    private float stretchWidth;
    public float StretchWidth
    {
        get { return stretchWidth; }
        set { stretchWidth = value; }
    }

    private Vector2 _startVector2;
    private float _moveDis;
    private bool _isMove;
    private GameObject _objMove;
    private bool _isFinishMove;
    private float _moveTime;

    public bool StretchFinishTag
    {
        get { return stretchFinishTag; }
    }

    public bool MoveFinishTag
    {
        get { return _isFinishMove; }
    }

    public void SetMoveInfo(GameObject obj, Vector2 start, float moveDis, MainUiFuncEltMoveDirection dir, float moveTime)
    {
        _objMove = obj;
        _startVector2 = start;
        _moveDis = moveDis;
        _dir = dir;
        _moveTime = moveTime;
    }

    /// <summary>
    /// True slides from the start position toward start plus distance, and false slides back. The
    /// timer is reset to the matching end. If a move is already running, only the flag and timer
    /// change, and the running loop picks them up next frame.
    /// </summary>
    public void StartMove(bool gotoStretch)
    {
        if (_objMove == null)
        {
            return;
        }

        this.gotoStretch = gotoStretch;
        rate = this.gotoStretch ? 0 : _moveTime;
        if (!_isMove)
        {
            StartCoroutine(MoveLogic());
        }
    }

    IEnumerator MoveLogic()
    {
        _isMove = true;
        bool isComplete = false;
        _isFinishMove = false;
        Vector2 movePos = _startVector2;
        // Because of this one-frame wait, the first step uses the next frame's delta.
        yield return null;

        while (true)
        {
            // Unscaled time keeps the animation running while the game's time scale is zero.
            float delta = Time.unscaledDeltaTime;
            if (gotoStretch)
            {
                rate = Mathf.Min(_moveTime, rate + delta);
                if (rate == _moveTime)
                {
                    isComplete = true;
                }
            }
            else
            {
                rate = Mathf.Max(0f, rate - delta);
                if (rate == 0f)
                {
                    isComplete = true;
                }
            }
            // For example, with _moveTime 0.5 and rate 0.25, rRate is 0.6 and sin(0.3π) ≈ 0.81, so
            // the object sits at 81% of _moveDis. From a rate of about 0.417 on, it is at the full
            // distance.
            float rRate = Mathf.Min(1f, rate / _moveTime * 1.2f);
            float stretchRate = Mathf.Sin(rRate * Mathf.PI * 0.5f);
            if (_dir == MainUiFuncEltMoveDirection.EVir)
            {
                movePos.y = _startVector2.y + _moveDis * stretchRate;
            }
            else if (_dir == MainUiFuncEltMoveDirection.EHor)
            {
                movePos.x = _startVector2.x + _moveDis * stretchRate;
            }
            // The moved object needs a RectTransform, because its anchored position is written
            // every frame.
            _objMove.GetComponent<RectTransform>().anchoredPosition = movePos;
            if (isComplete)
            {
                _isMove = false;
                _isFinishMove = true;
                break;
            }
            yield return null;
        }
    }

    public void StartRotation()
    {
        if (RotationObj == null)
        {
            return;
        }

        if (!isRunLogic)
        {
            StartCoroutine(RotationLogic());
        }
    }

    IEnumerator RotationLogic()
    {
        isRunLogic = true;
        bool isComplete = false;
        // Toggling on each start makes successive calls alternate between turning toward
        // RotationDegree and turning back to zero.
        isSwitch = !isSwitch;
        yield return null;

        while (true)
        {
            float delta = Time.unscaledDeltaTime;
            if (isSwitch)
            {
                // Rotation keeps its own progress from its last run, so each turn starts where the
                // previous one ended.
                rotateRate = Mathf.Min(RotationTime, rotateRate + delta);
                if (rotateRate == RotationTime)
                {
                    isComplete = true;
                }
            }
            else
            {
                rotateRate = Mathf.Max(0f, rotateRate - delta);
                if (rotateRate == 0f)
                {
                    isComplete = true;
                }
            }
            float rRate = Mathf.Min(1f, rotateRate / RotationTime * 1.2f);
            float rotationRate = Mathf.Sin(rRate * Mathf.PI * 0.5f);
            // Only the Z angle is kept, so any X or Y local rotation on RotationObj is replaced
            // with zero.
            RotationObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, rotationRate * RotationDegree));
            if (isComplete)
            {
                isRunLogic = false;
                break;
            }
            yield return null;
        }
    }

    private bool stretchFinishTag;
    public void StartStretch(bool isGotoStretch)
    {
        if (!isRunLogic)
        {
            // Both StretchTime and StretchWidth must be positive, otherwise the call does nothing.
            if (stretchTime > 0 && stretchWidth > 0)
            {
                gotoStretch = isGotoStretch;
                // Growing starts from zero width and shrinking starts from full width, whatever
                // width the rect had before.
                rate = gotoStretch ? 0 : stretchTime;
                StartCoroutine(StretchLogic());
            }
        }
    }

    IEnumerator StretchLogic()
    {
        isRunLogic = true;
        bool isComplete = false;

        bool runLogic = true;
        stretchFinishTag = false;
        RectTransform rtImgStretch = GetComponent<RectTransform>();
        if (rtImgStretch == null)
        {
            runLogic = false;
        }
        yield return null;

        while (runLogic)
        {
            float delta = Time.unscaledDeltaTime;
            if (gotoStretch)
            {
                rate = Mathf.Min(stretchTime, rate + delta);
                if (rate == stretchTime)
                {
                    isComplete = true;
                }
            }
            else
            {
                rate = Mathf.Max(0f, rate - delta);
                if (rate == 0f)
                {
                    isComplete = true;
                }
            }
            float rRate = Mathf.Min(1f, rate / stretchTime * 1.2f);
            float stretchRate = Mathf.Sin(rRate * Mathf.PI * 0.5f);
            // The width follows the eased curve using the current anchors, so at full progress the
            // rect is exactly StretchWidth wide.
            rtImgStretch.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, stretchWidth * stretchRate);
            if (isComplete)
            {
                isRunLogic = false;
                stretchFinishTag = true;
                break;
            }
            yield return null;
        }
    }
	/// <summary>
	/// Start and Update are empty; all animation runs in the coroutines launched by the public
	/// start methods.
	/// </summary>
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
    }
}
