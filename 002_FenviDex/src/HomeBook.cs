/*
 * Makes a clickable book on the main screen. Pressing lights its glow, which follows the pointer
 * while the button is held, and a full click records the open time and plays a sound. From then on
 * Update animates the opening over half a second of real time, scaling and tilting the core and
 * swinging both covers.
 */
using ContainerSys;
using UnityEngine;

/// <summary>
/// 主界面中的书
/// </summary>
public class HomeBook : MonoBehaviour
{
    public int idxBook;

    /// <summary>
    /// 读取中
    /// </summary>
    [HideInInspector] public bool isActivated;
    /// <summary>
    /// 是内部
    /// </summary>
    [HideInInspector] public bool isInner;
    /// <summary>
    /// 打开时间
    /// </summary>
    [HideInInspector] public float timeToOpen;

    private const float SPEED_TO_OPEN = 0.5f;
    private bool activated;
    private GameObject objLight;
    private Transform trCore;
    private Transform trOpenA;
    private Transform trOpenB;

    void Awake()
    {
        Smart.BeginSearch(this);
        this.objLight = Smart.CHILD("Light").gameObject;
        this.trCore = Smart.IN("b01");
        this.trOpenA = Smart.CHILD("b02");
        this.trOpenB = Smart.CHILD("b03");
        Smart.OUT();
    }

    void OnMouseDown()
    {
        this.activated = true;
        this.objLight.SetActive(true);
    }
    void OnMouseEnter()
    {
        if (this.activated)
        {
            this.objLight.SetActive(true);
        }
    }
    void OnMouseExit()
    {
        this.objLight.SetActive(false);
    }
    void OnMouseUp()
    {
        this.activated = false;
        this.objLight.SetActive(false);
    }

    void OnMouseUpAsButton()
    {
        this.timeToOpen = Time.unscaledTime;
        SoundContainer.single.Play("openbook", 2f);
    }

    void Update()
    {
        // timeToOpen stays 0 until the first click, so the book rests; a later click restarts the
        // animation from the start.
        if (this.timeToOpen == 0f)
        {
            return;
        }

        float dt = Time.unscaledTime - this.timeToOpen;
        // factor goes from 0 to 1 over SPEED_TO_OPEN seconds, eased by a quarter sine. At the end
        // the core is 1.5 times larger and tilted 90 degrees, and each cover has turned 70.
        float factor = Mathf.Min(1f, dt / HomeBook.SPEED_TO_OPEN);
        factor = Mathf.Sin(factor * Mathf.PI * 0.5f);
        float angle = factor * 70f;
        this.trCore.localScale = new Vector3(1f + factor * 0.5f, 1f + factor * 0.5f, 1f);
        this.trCore.localRotation = Quaternion.Euler(factor * 90f, 90f, 180f);
        this.trOpenA.localRotation = Quaternion.Euler(0f, 90f, 180f - angle);
        this.trOpenB.localRotation = Quaternion.Euler(0f, 270f, -angle);
    }
}
