/*
 * Drives one attribute bar. Awake finds the bar, count text and arrows and hides both arrows;
 * SetBarInfo sets the bar width as a fraction and prints the value, and SetAttChangeImgIsShow
 * shows at most one arrow.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersonalWeaponAtrrBarItem : MonoBehaviour
{
    private Image imgExpBar;
    private Text txtCount;
    private Image img_up_arrow;
    private Image img_down_arrow;

    protected void Start()
    {
    }

    protected void Awake()
    {
        imgExpBar = this.transform.Find("ExpbarBg/ExpBar").GetComponent<Image>();
        txtCount = transform.Find("ExpbarBg/Count").GetComponent<Text>();
        img_up_arrow = transform.Find("img_up_arrow").GetComponent<Image>();
        img_down_arrow = transform.Find("img_down_arrow").GetComponent<Image>();
        img_up_arrow.gameObject.SetActive(false);
        img_down_arrow.gameObject.SetActive(false);
    }

    public void SetAttChangeImgIsShow(bool isShow, bool isUp)
    {
        img_up_arrow.gameObject.SetActive(isShow && isUp);
        img_down_arrow.gameObject.SetActive(isShow && !isUp);
    }

    public void SetBarInfo(float fillScaleX, int MaxValue)
    {
        // The width is the x scale, so 0.5 draws half a bar and values above 1 draw it wider than
        // its full size.
        imgExpBar.transform.localScale = new Vector3(fillScaleX, 1, 1);
        txtCount.text = MaxValue.ToString();
    }
}
