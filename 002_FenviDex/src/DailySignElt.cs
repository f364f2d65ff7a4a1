/*
 * Shows one day of the daily sign-in grid: a reward slot, a selected frame for today, and a signed
 * mark with a greyed icon for days already claimed. SetDailySignInfo stores the data and redraws
 * through RefeshWidget. The first time the day is shown as today, RefeshWidget adds a GUIEffect to
 * this object, and SetEffVisable and OnEnable act only once that component exists.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;


public class DailySignElt : MonoBehaviour
{
    GameObject objSlected;
    GameObject objSingedIcon;
    Text textDate;
    DynamicSlot rewardSlot;

    int dayIndex;
    JRewardInfo rewardInfo;
    bool isShowArrow;
    bool isDimondGift;
    GUIEffect gui_eff;

    public void SetEffVisable(bool isShow)
    { 
        if(gui_eff!=null)
            gui_eff.enabled=isShow;
    }

    void Awake()
    {
        objSlected = transform.FindChild("obj_border/img_slected").gameObject;
        objSingedIcon = transform.FindChild("obj_border/img_haveSinged").gameObject;
        textDate = transform.FindChild("obj_border/text_date").GetComponent<Text>();
        rewardSlot = transform.FindChild("obj_border/obj_itemSlot").GetComponent<DynamicSlot>();
    }

    // Use this for initialization
    void Start()
    {      
    }

    void OnDestroy()
    {                 
    }
    void OnDisable()
    {
    }
    /// <summary>
    /// gui_eff lives on this same GameObject, so this call targets the object that is already being
    /// enabled.
    /// </summary>
    void OnEnable()
    {
        if (gui_eff != null)
            gui_eff.gameObject.SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {
    }   

    //sign info
    public void SetDailySignInfo(JRewardInfo rewardInfo,int index ,bool isShowArrow,SignState state, bool isDimondGift= false)
    {
        this.rewardInfo = rewardInfo;
        this.dayIndex = index;
        this.isShowArrow = isShowArrow;
        // Only a true flag is ever written, so once it is set it stays true for later calls on
        // this element.
        if (isDimondGift)
            this.isDimondGift = isDimondGift;

        RefeshWidget(state);

    }

    //刷新界面
    void RefeshWidget(SignState state)
    {
        bool isSelect =false;
        bool isSinged = false;

        // States other than eSignToday and eSinged leave both marks hidden.
        switch(state)
        {
            case SignState.eSignToday:
                isSelect = true;
                break;
            case SignState.eSinged:
                isSinged = true;
                break;        
        }

        objSlected.SetActive(isSelect);
        objSingedIcon.SetActive(isSinged);

        rewardSlot.SetRewardInfo(rewardInfo, false);
        // Signed days get a new material built from the grey UI shader on each refresh; every
        // other day resets the icon to its default material.
        rewardSlot.transform.FindChild("Icon").GetComponent<Image>().material = (isSinged) ? new Material(Bundle.single.UiGreyShader) : null;

        if(isSelect)
        {
            this.SetRewardEff();
            gui_eff.GetComponent<RectTransform>().localScale = Vector3.one;
        }
    }

    //特效
    void SetRewardEff()
    {
        if (gui_eff == null)
        {
            // The component is added once and then reused. The effect name is assigned while it is
            // disabled, and it is enabled again afterwards.
            gui_eff = GetComponent<RectTransform>().gameObject.AddComponent<GUIEffect>();

        }
        gui_eff.enabled = false;
        gui_eff.eff = "SignRewardEff";
        gui_eff.enabled = true;
    }
}
