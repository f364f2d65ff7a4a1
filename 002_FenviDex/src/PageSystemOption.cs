/*
 * Options page with a game option tab, a customer tab and account actions. Logout, withdrawal and
 * account linking go through message boxes whose yes buttons send command strings. AccountLink
 * waits for recieveAck and recieveError, which are set outside this code, then runs the external
 * login and the account change request. Several buttons open outside pages through OpenURL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using JEvtSys;
using JClass;
using UtilSys;

public class PageSystemOption : PageTiny
{
	public static PageSystemOption obj;
	public GameObject alreadyLink;
	public Button btnCoupon;
	public GameObject guestLink;
	public GameObject objCommunityPart;
	public GameObject objGuestLinkFacebookBtn;
	public GameObject objGuestLinkGameCenterBtn;
	public GameObject objGuestLinkGoogleBtn;
	public GameObject objHorizLine;
	public bool recieveAck;
    public Transform guestBind;
	public JEvtSys.JError recieveError;
	public RectTransform rtAccountWithdraw;
	public RectTransform[] rtVertLine;
	public GameObject tabForCustomer;
	public GameObject tabGameOption;
	public GameObject waiting;

	public void AccountWithdraw()
	{
		PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
		pageMsgBox.SetTitle("UI1084");
		pageMsgBox.SetText("UI1085");
		pageMsgBox.SetBtnYes("UI0004", "account_withdraw");
		pageMsgBox.SetBtnNo("UI0005", null);
	}

	/// <summary>
	/// 1 shows the game options and 2 the customer tab; any other value hides both.
	/// </summary>
	public void ChangeTab(int tabType)
	{
		tabGameOption.gameObject.SetActive((tabType == 1));
		tabForCustomer.gameObject.SetActive((tabType == 2));
	}

	/// <summary>
	/// While the waiting overlay is active, close_page is ignored, so the page can't close during
	/// an account link. Every other command passes through.
	/// </summary>
	public override void ExcuteCommand(string cmd)
	{
		if (cmd != "close_page")
		{
			base.ExcuteCommand(cmd);
		}
		else if (!this.waiting.activeSelf)
		{
			base.ExcuteCommand(cmd);
		}
	}

	public void LinkFacebook()
	{
	}

	public void LinkGameCenter()
	{
	}

	public void LinkGoogle()
	{
	}

	public void LogOut()
	{
		PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
		pageMsgBox.SetTitle("UI0972");
		pageMsgBox.SetText("UI0973");
		pageMsgBox.SetBtnYes("UI0004", "logout");
		pageMsgBox.SetBtnNo("UI0005", null);
	}
	
	void OpenPrivacyPolicy()
	{
		PageMgr.Add("PopupPrivacyPolicy");
	}

	public void ShowCafe()
	{
		OpenURL("http://m.cafe.naver.com/dragonrajam");
	}

	public void ShowCommunity1()
	{
		OpenURL("http://m.inven.co.kr/?site=dragonrajam");
	}

	public void ShowCommunity2()
	{
		OpenURL("http://m.hungryapp.co.kr/bbs/list.php?bcode=dragonraja");
	}

	public void ShowCoupon()
	{
		PageMgr.Add("PopupCoupon");
	}

	public void ShowHelp()
	{
		OpenURL("http://help.example/consult.asp?gameCode=dragonraja");
	}

	public void ShowNotice()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		SetCommonFrameInfo(STR.Get("UI1047"), "default", null, false, true);
		Smart.BeginSearch(this);
		{
			// Logout, ServeUrl and GuestBind get a Button added here, while PrivacyPolicy uses the
			// one already on its object.
			Transform transform = Smart.CHILD<Transform>("obj_board/Contents/Inner/GameOptionGroup/Logout");
			transform.gameObject.AddComponent<Button>().onClick.AddListener(delegate
			{
				LogOut();
			});
			Transform serveUrlTrans = Smart.CHILD<Transform>("obj_board/Contents/Inner/GameOptionGroup/ServeUrl");
			serveUrlTrans.gameObject.AddComponent<Button>().onClick.AddListener(delegate
			{
				OnClicnBtnServeUrl();
			});
			guestBind = this.transform.Find("obj_board/Contents/Inner/GameOptionGroup/GuestBind");
			guestBind.gameObject.AddComponent<Button>().onClick.AddListener(delegate
      		{
        		PlatformInterface.Instance.Bind_Hw();
      		});
			this.waiting.SetActive(false);
			// On this device, landscape autorotation is allowed while the page exists. OnDestroy
			// turns it off again.
			if (Info.IsNote4Device)
			{
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
			}
			Transform privacyPolicyTrans = Smart.CHILD<Transform>("obj_board/Contents/Inner/GameOptionGroup/PrivacyPolicy");
			privacyPolicyTrans.GetComponent<Button>().onClick.AddListener(delegate
			{
				OpenPrivacyPolicy();
			});
		}
		Smart.EndSearch();
		ChangeTab(1);
	}
	
	void OnClicnBtnLogout()
	{
		Application.LoadLevelAsync("Home");
	}

	void OnClicnBtnServeUrl()
	{
		OpenURL("http://support.example/SubProblem?pid=26");
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (obj == this)
		{
			obj = null;
		}
		if (Info.IsNote4Device)
		{
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
		}
		// Lets the gate page reapply its quality setting when the options page closes.
		if ((UnityEngine.Object)PageGate.obj != (UnityEngine.Object)null)
		{
			PageGate.obj.RefreshQuality();
		}
	}

	protected override void Start()
	{
		base.Start();
		_show_refresh_ios();
		SetGuestBindState();
		// Only the child named after the current login type stays visible.
		for (int i = 0; i < alreadyLink.transform.childCount; i++)
		{
			Transform child = alreadyLink.transform.GetChild(i);
			child.gameObject.SetActive((child.name == Info.eLoginType.ToString()));
		}
	}

   public void SetGuestBindState()
   {
   		// The guest bind button is shown only while the platform reports a guest account.
   		bool guest = PlatformDefine.Instance.isGuestHaiWai();
      guestBind.gameObject.SetActive( guest );
   }

	private void _show_refresh_ios()
	{
		// isIos is fixed to false, so the coupon button, the community part and
		// objGuestLinkGoogleBtn are shown, and objGuestLinkGameCenterBtn is hidden.
		bool isIos=false;
		btnCoupon.gameObject.SetActive(!isIos);
		objCommunityPart.SetActive(!isIos);
		objGuestLinkGoogleBtn.SetActive(!isIos);
		objGuestLinkGameCenterBtn.SetActive(false);
	}

	private IEnumerator AccountLink(ELoginType type, string typeStrID)
	{
		// recieveError starts out as failed, so if the prompt ends without a zero error, the
		// coroutine stops before any login change.
		recieveAck = false;
		recieveError = JError.eFRET_FAILED;
		PageMsgBox msg = PageMgr.AddMsgBox();
		msg.SetTitle("UI0916");
		msg.SetText(STR.Get("UI0974", STR.Get(typeStrID)));
		msg.SetBtnYes("UI0004", "do_account_link");
		msg.SetBtnNo("UI0005", null);
		while (!recieveAck)
		{
			yield return null;
		}
		if (recieveError != 0)
		{
			yield break;
		}
		waiting.SetActive(true);
		// The current login details are saved so they can be restored if the link fails.
		ELoginType type_backup = Info.eLoginType;
		string strLoginMail_backup = Info.strPlatformId;
		short sAuthCode_backup = (short)Info.jAccountInfo.m_sAuthCode;
		Info.eLoginType = type;
		Info.ExternLogin();
		while (!Info.recieveExternLogin)
		{
			yield return null;
		}
		if (Info.successExternLogin)
		{
			recieveAck = false;
			recieveError = JEvtSys.JError.eFRET_OK;
			FenviDex.JNetClient.Obj.AccountChange_REQ(strLoginMail_backup, sAuthCode_backup, Info.strPlatformId, (byte)Info.eLoginType, Info.strAccessToken);
			while (!recieveAck)
			{
				yield return null;
			}
			waiting.SetActive(false);
			msg = PageMgr.AddMsgBox();
			msg.SetTitle("UI0000");
			// Both success and an already existing account store the new login type and ask for an
			// app restart, leaving the new login in place.
			if (recieveError == 0)
			{
				msg.SetConfirm("UI0977", "app_restart");
				PlayerSettingAccount.SetInt("LoginType", (int)type, true);
				yield break;
			}
			if (recieveError == JError.eFRET_ACCOUNT_ALREADY_EXIST)
			{
				msg.SetConfirm(STR.Get("UI0976"), "app_restart");
				PlayerSettingAccount.SetInt("LoginType", (int)type, true);
				yield break;
			}
			msg.SetConfirm(STR.Get("UI0975"), null);
		}
		// If the external login or the account change fails for any other reason, the previous
		// login type, platform id and auth code are restored.
		Info.eLoginType = type_backup;
		Info.strPlatformId = strLoginMail_backup;
		Info.jAccountInfo.m_sAuthCode = sAuthCode_backup;
		waiting.SetActive(false);
	}

	private void OnEnable()
	{
		obj = this;
	}

	private void OpenURL(string url)
	{
		Application.OpenURL(url);
	}
}
