/*
 * Manages the shared chrome of a page: title text, close button, an optional help button and a
 * money panel with three MoneyInfo displays fed from Info.jAccountInfo. Awake finds and wires the
 * help button if the child exists; SetHelpFunc later decides whether it is shown and what it runs.
 * SetFrameInfo sets the title and adds a close listener that sends "close_page" to PageMgr.obj.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using System;


public class PageFrameController : MonoBehaviour
{

#region Property close button
	public Button btnClose;
#endregion

#region Property TileName
	public Text txt_TileName;
#endregion

#region Property MoneyInfo
    public GameObject goMoneyInfo;
    public MoneyInfo moneyInfoOfCubic;
    public MoneyInfo moneyInfoOfGold;
    public MoneyInfo moneyInfoOfDragon;
#endregion

    Button btnHelp;

    /// <summary>
    /// Invoked by the help button; set only through SetHelpFunc.
    /// </summary>
    System.Action m_funcHelp = null;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    public void ShowMoneyInfo(bool show) {
        goMoneyInfo.gameObject.SetActive(show);
    }

    public void FreshMoneyDataByMoneyType(EMoneyType moneyType) {
        switch (moneyType) {
        case EMoneyType.eCubic:
            // Each case skips silently when its display field or the account info is null; types
            // other than these three do nothing.
            if (moneyInfoOfCubic != null && Info.jAccountInfo != null) {
                moneyInfoOfCubic.SetMoneyInfo(moneyType, Info.jAccountInfo.m_nCubic);
            }
                break;
        case EMoneyType.eGold:
            if (moneyInfoOfGold != null && Info.jAccountInfo != null) {
                moneyInfoOfGold.SetMoneyInfo(moneyType, Info.jAccountInfo.m_nGold);
            }
                break;
        case EMoneyType.eDragonCoin:
            if (moneyInfoOfDragon != null && Info.jAccountInfo != null) {
                moneyInfoOfDragon.SetMoneyInfo(moneyType, Info.jAccountInfo.m_nDragonCoin);
            }
                break;
            default:
                break;
        }
    }

    public void FreshAllMoneyInfo(bool bShowMoneyInfo = false) {
        // With the default false the panel is hidden and no amounts are refreshed; true shows it
        // and refreshes all three currencies.
        ShowMoneyInfo(bShowMoneyInfo);
        if (bShowMoneyInfo) {
            FreshMoneyDataByMoneyType(EMoneyType.eCubic);
            FreshMoneyDataByMoneyType(EMoneyType.eGold);
            FreshMoneyDataByMoneyType(EMoneyType.eDragonCoin);
        }
    }

	public void SetFrameInfo(string titleName)
	{
		if (txt_TileName != null) {
			txt_TileName.text = titleName;
		}

		if (btnClose != null) {
			// Every call adds a listener; the click does nothing if PageMgr.obj is null.
			btnClose.onClick.AddListener (() => {
				if (PageMgr.obj != null)
					PageMgr.obj.ExcuteCommand ("close_page");
			});

		}
	}

    public void SetHelpFunc(Action funcHelp)
    {
        // The help button is shown only for a non-null action, and the action is stored only when
        // the button exists.
        if (null != btnHelp)
            btnHelp.gameObject.SetActive(null != funcHelp);

        if (null != funcHelp && null != btnHelp)
        {
            m_funcHelp = funcHelp;
        }
    }

    void OnClickHelp()
    {
        if (m_funcHelp != null)
            m_funcHelp();
    }

    protected void Awake()
    {
        // The help child is optional; without it btnHelp stays null and SetHelpFunc changes
        // nothing.
        Transform tf = transform.FindChild("btn_help");
        if (null != tf)
        {
            btnHelp = transform.FindChild("btn_help").GetComponent<Button>();
            btnHelp.onClick.AddListener(
            () => 
            {
                OnClickHelp();
            });
        }
    }
};
