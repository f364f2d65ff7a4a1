using System;
using System.Collections;
using FastBuf;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Newly opened function notice on the main UI: the function icon appears in the middle
/// (ShowFlutterElt), stays stayTime seconds, then flies to its button position endPos in time
/// seconds (StartMoveElt) and reports to the page through the end callback.
/// </summary>
public class FuncFlutterElt : MonoBehaviour
{
    private short funcFlutterId = -1;
    private float moveTime = 0.5f;
    private float stayTime = 0.3f;
    private Vector3 endPos = Vector3.zero;
    private Action<FuncFlutterElt> endCallBack = null;

    private Image imgIcon = null;
    private GameObject objEff = null;
    private GameObject objFirstEff = null;
    private Coroutine flutter = null;

    public short FuncFlutterId
    {
        get { return funcFlutterId; }
    }

    void Awake()
    {
        imgIcon = Any.CHILD<Image>(transform, "Icon");
        Transform tr = transform.Find("Eff");
        objEff = tr != null ? tr.gameObject : null;
        tr = transform.Find("FirstEff");
        objFirstEff = tr != null ? tr.gameObject : null;
        SetEffVisable(false);
        SetFirstEffVisable(false);
        gameObject.SetActive(false);
    }

    public void SetFuncFlutterInfo(short id, float time, float stayTime, Action<FuncFlutterElt> callBack, Vector3 endPos)
    {
        funcFlutterId = id;
        moveTime = time;
        this.stayTime = stayTime;
        endCallBack = callBack;
        this.endPos = endPos;

        NewFunctionUi_config cfg = ConfigMgr.getInstance().getByEntry<NewFunctionUi_config>(id);
        if (cfg != null && imgIcon != null)
        {
            ContainerSys.TexContainer.single.SetSprite(cfg.FuctionIcon, imgIcon);
        }
    }

    public void SetEffVisable(bool visable)
    {
        if (objEff != null)
        {
            objEff.SetActive(visable);
        }
    }

    public void SetFirstEffVisable(bool visable)
    {
        if (objFirstEff != null)
        {
            objFirstEff.SetActive(visable);
        }
    }

    /// <summary>
    /// Shows the icon in the middle with the opening effect; after stayTime it flies on its own.
    /// </summary>
    public void ShowFlutterElt()
    {
        gameObject.SetActive(true);
        SetFirstEffVisable(true);
        StopFlutterContinue();
        flutter = StartCoroutine(StayThenMove());
    }

    /// <summary>
    /// Flies to the end position at once, without the stay.
    /// </summary>
    public void StartMoveElt()
    {
        gameObject.SetActive(true);
        StopFlutterContinue();
        flutter = StartCoroutine(Move());
    }

    public void StopFlutterContinue()
    {
        if (flutter != null)
        {
            StopCoroutine(flutter);
            flutter = null;
        }
    }

    private IEnumerator StayThenMove()
    {
        float rate = 0f;
        while (rate < stayTime)
        {
            rate += Time.unscaledDeltaTime;
            yield return null;
        }
        yield return Move();
    }

    private IEnumerator Move()
    {
        SetFirstEffVisable(false);
        SetEffVisable(true);
        RectTransform rt = transform as RectTransform;
        Vector3 startPos = rt.localPosition;
        float rate = 0f;
        while (rate < moveTime)
        {
            rate += Time.unscaledDeltaTime;
            rt.localPosition = Vector3.Lerp(startPos, endPos, Mathf.Min(1f, rate / moveTime));
            yield return null;
        }
        rt.localPosition = endPos;
        flutter = null;
        if (endCallBack != null)
        {
            endCallBack(this);
        }
    }
}
