/*
 * Drives the title screen: it plays an intro animation, then shows a platform login, then lets the
 * player pick a server and send the game account login request. Start runs AllBeforeOfLogin, which
 * waits for the music container, plays _TitleAnimation and then sets up the overseas login panel.
 * A platform login callback such as SetHaiWaiLoginRetState(true) or SetLoginRetState(true) then
 * starts AfterLoginSuc. That coroutine fetches the player's past roles, picks a server, fades in
 * the "after" panel and shows the notice. Login then sends the account request, and LoginFail
 * undoes its UI changes. The static obj, the shared Info state and PlayerPrefs keys such as
 * LastLoginServer tie these steps together across frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using EffectSys;
using FenviDex;
namespace ClientStage{
	public class PageHome : PageMgr{
		/// <summary>
		/// Points to the live page. Awake and OnEnable set it, and OnDestroy clears it only if it
		/// still points to this instance, so a newer page is not unset by an older one being
		/// destroyed.
		/// </summary>
		public static PageHome obj;
		
		private static readonly float ShowLoadingTime = 6.0f;

		public RectTransform rtBackL			 ;
		public RectTransform rtBackR			 ;
		public RectTransform rtLoading			 ;
		public CanvasGroup cgLoading			 ;

		public GameObject objAfter				 ;
		public CanvasGroup cgAfter				 ;
		public ServerListElt serverElt			 ;
		public TextFit textWaiting				 ;
		public GameObject objGoldParticle		 ;
		public GameObject objParticleFire		 ;
		public GameObject objLoading			 ;

		/// <summary>
		/// Set once the effect progress and coreLoading both reach exactly 1. After that, Update
		/// fades the loading bar out instead of resizing it.
		/// </summary>
		private bool completeLoad				 ;
		/// <summary>
		/// Core part of the loading progress, from 0 to 1. _ShowLoadingBar raises it, and Update
		/// multiplies the bar width by it.
		/// </summary>
		private float coreLoading				 ;
		/// <summary>
		/// Campfire particle made by _TitleAnimation. It is kept so a replay destroys the old one
		/// first.
		/// </summary>
		private GameObject objParticle			 ;

		// 로그인
		public GameObject objLogin				 ;
		public GameObject objBtnStart			 ;
		public GameObject objWxLogin			 ;
		public GameObject objQqLogin    		 ;
		public GameObject objGuestLogin    	     ;
		public GameObject objTxLoginOut			 ;
		public GameObject objTxName    		     ;
		public GameObject objTxLoginGroup 		 ;

		public GameObject objDevLogin    		 ;
		public GameObject objDevName    		 ;
		public GameObject objDevAccount			 ;
		public GameObject objDevLoginGroup		 ;
		public Transform HaiWaiLoginGroup;
		public GameObject AccountName_HW;
		public UnityEngine.UI.Button GuestLoginBtn_HW;
		public UnityEngine.UI.Button LoginBtn_0_HW;
		public UnityEngine.UI.Button LoginBtn_1_HW;
		public UnityEngine.UI.Button LoginBtn_2_HW;
		public UnityEngine.UI.Button LoginBtn_3_HW;
		public UnityEngine.UI.Button LoginOutBtn_HW;

		/// <summary>
		/// Account input under obj_board/DevLoginGroup, bound in Awake. CheckNameIsInRule reads it.
		/// </summary>
		UnityEngine.UI.InputField m_inputEditorAccount     ;
		GameObject m_objBoard = null;

		public UnityEngine.UI.Text textVersion;
		/// <summary>
		/// Makes ShowNotice open the notice popup at most once per page instance.
		/// </summary>
		bool m_bNoticed = false;
		
		private const string GC_MOVIE_NAME = "BeginningGc.mp4";
		
		public Transform BtnGc = null;

		/// <summary>
		/// The first comma-separated token is taken as the command name. With no case here, every
		/// command goes on to the base handler.
		/// </summary>
		public override void ExcuteCommand( string cmd ){
			var tokens = cmd.Split(new char[]{','});
			var command = tokens[0];

			switch (command) {
			
			}
			base.ExcuteCommand (cmd);
		}

		public void LoginAccount()
		{
			GameSDK.Login();
		}

		/// <summary>
		/// Sends the account login for the server in Info._nSelectServerID. The UI stays locked
		/// until a response arrives or LoginFail runs, which Update triggers when sending the
		/// request fails.
		/// </summary>
		public void Login(){
			FenviDex.JDRChatClient.single.OnExit();
			// For a server that Info.CheckCloseServer flags, only a confirm box with key UI1019 is
			// shown and no request is sent.
			if(Info.CheckCloseServer(Info._nSelectServerID)){
				PageMsgBox msgBox = AddMsgBox();
				msgBox.SetConfirm("UI1019");
			}
			else{
				Info.ServerInfo curInfo = Info.GetServerInfoByID(Info._nSelectServerID);
				GameDebug.Log ("Info._nSelectServerID is "+Info._nSelectServerID );
				// The IP and port must be set before AccountLogin_REQ. The server ID is saved so
				// ShowServerList preselects it next time.
				if(curInfo != null){
					FenviDex.JNetClient.Obj.SetServerIPPort(curInfo.IP,curInfo.Port);
					PlayerPrefs.SetInt("LastLoginServer",Info._nSelectServerID);
					GameDebug.Log ("Save LastLoginServer : " + Info._nSelectServerID);
				}
				else {
					// An unknown server ID restores the UI and shows the default error before any
					// request or cache clearing happens.
					LoginFail(true);
					return;
				}
				// Account data cached from an earlier login is cleared first, so nothing from that
				// account carries into this one.
				Info.ClearLastAccountCachedDatas();

				// The OS type is fixed to eAndroid no matter which device runs this.
				JClass.EOSType emOsType = JClass.EOSType.eAndroid;
				FenviDex.JNetClient.Obj.AccountLogin_REQ(
					Info.strPlatformId, Info.eLoginType, Info.strAccessToken, Info.strChannelId, emOsType, string.Empty, string.Empty,SystemInfo.deviceUniqueIdentifier							
				);
				
				// Hides the start button and disables the server selector so the request can't be
				// sent twice or the server changed mid-login. LoginFail turns both back on.
				Transform tfStart = objAfter.transform.FindChild("BtnStart");
				tfStart.gameObject.SetActive(false);
				
				Transform tfServer = objAfter.transform.FindChild("SelectedServer");
				tfServer.GetComponent<UnityEngine.UI.Button>().enabled = false;
				tfServer.GetComponent<ButtonEffect>().enabled = false;

				textWaiting.gameObject.SetActive(true);
				textWaiting.SetText(STR.Get("UI0017"));

				if( PushMgr.tdAccount != null )
				{
					PushMgr.tdAccount.SetGameServer( curInfo.Name );
				}
				PushMgr.SetTDMsg(
					GameAnalytics.EGAProgressionStatus.Start,
					"Login"
				);
			}
		}
		
		/// <summary>
		/// Reverses the UI locking done by Login, drops the net client's pending handler and lets
		/// it send again. The optional box shows str_msg when it is non-empty, and key UI1059
		/// otherwise.
		/// </summary>
		public void LoginFail(bool showMsgBox = true, string str_msg = ""){
			Transform tfStart = objAfter.transform.FindChild("BtnStart");
			tfStart.gameObject.SetActive(true);
				
			Transform tfServer = objAfter.transform.FindChild("SelectedServer");
			tfServer.GetComponent<UnityEngine.UI.Button>().enabled = true;
			tfServer.GetComponent<ButtonEffect>().enabled = true;

			textWaiting.gameObject.SetActive(false);

            // Clearing CurrentHandlEvt and calling SetCanSendMsg(true) lets a later Login send a
            // fresh request.
            if (FenviDex.JNetClient.Obj != null)
            {
                FenviDex.JNetClient.Obj.CurrentHandlEvt = null;
                GameDebug.LogWarning("SetCanSendMsg True --LoginFail");
                FenviDex.JNetClient.Obj.SetCanSendMsg(true);
            }
			if(showMsgBox)
			{
				PageMsgBox msgBox = AddMsgBox();
                string id = "UI1059";
                if (str_msg.Length > 0)
                {
                    id = str_msg;
                }
                msgBox.SetConfirm(id);
			}
		}
		
		public void OpenServerList() {
			PageMgr.Add("PopupServerList");
		}
		
		public void RefreshSelectedServer(){
			serverElt.SetServerUID(Info._nSelectServerID);
		}
		
		public void SkipNewbie(){
			Transform tfBtnSkip = objAfter.transform.FindChild("BtnSkip");
			EffectSys.EffManager.single.Add("DungeonOpenChapter", tfBtnSkip, false);
		}

		/// <summary>
		/// Only logs the byte count of str under the system default encoding. Null or empty input
		/// logs nothing.
		/// </summary>
		private void CheckWordByteCount(string str)
		{
			if (!string.IsNullOrEmpty(str))
			{
				string tempString = str;
				Char[] tempArray = tempString.ToCharArray();

				int byteCount  = System.Text.Encoding.Default.GetByteCount(tempArray);
				GameDebug.Log("m_inputEditorAccount____:"+byteCount);
			}
		}

		/// <summary>
		/// Accepts the account input only if its byte count under the default encoding is 1 to 11.
		/// For example "abc" is 3 bytes and passes, while a 12-byte name or an empty field fails.
		/// </summary>
		private bool CheckNameIsInRule()
		{
			bool tmpret = false;

			int nameByteCount = 0;
			char[] tempArray = m_inputEditorAccount.text.ToCharArray();

			nameByteCount = System.Text.Encoding.Default.GetByteCount(tempArray);
			if ( nameByteCount > 0 && nameByteCount < 12)
			{
				tmpret = true;
			}
			else 
			{

				tmpret = false;
			}

			return tmpret;
		}

		/// <summary>
		/// Binds child objects by fixed paths under obj_board, wires the overseas login buttons and
		/// sets global display settings. It also hides the loading, after and login panels until
		/// the intro flow shows them.
		/// </summary>
		protected override void Awake(){
			base.Awake();
			obj = this;
			
			// These lookups use fixed hierarchy paths, so renaming or moving those children in the
			// prefab breaks Awake.
			m_objBoard = Any.CHILD<Transform>(transform, "obj_board").gameObject;
			m_inputEditorAccount = Any.CHILD<UnityEngine.UI.InputField>(transform, "obj_board/DevLoginGroup/devAccount");
			HaiWaiLoginGroup = transform.Find("obj_board/HaiWaiLoginGroup");
			AccountName_HW = transform.Find("obj_board/HaiWaiLoginGroup/AccountName_HW").gameObject;
			GuestLoginBtn_HW = transform.Find("obj_board/HaiWaiLoginGroup/GuestLoginBtn_HW").GetComponent<UnityEngine.UI.Button>();
			LoginBtn_0_HW = transform.Find("obj_board/HaiWaiLoginGroup/LoginBtn_0_HW").GetComponent<UnityEngine.UI.Button>();
			LoginBtn_1_HW = transform.Find("obj_board/HaiWaiLoginGroup/LoginBtn_1_HW").GetComponent<UnityEngine.UI.Button>();
			LoginBtn_2_HW = transform.Find("obj_board/HaiWaiLoginGroup/LoginBtn_2_HW").GetComponent<UnityEngine.UI.Button>();
			LoginBtn_3_HW = transform.Find("obj_board/HaiWaiLoginGroup/LoginBtn_3_HW").GetComponent<UnityEngine.UI.Button>();
			LoginOutBtn_HW = transform.Find("obj_board/HaiWaiLoginGroup/BtnLoginOut_HW").GetComponent<UnityEngine.UI.Button>();

			// Each of the four account buttons passes its own account type to
			// OnClickHaiWaiLoginBtn.
			LoginOutBtn_HW.onClick.AddListener(() => OnClickHaiWaiLoginOut());
			GuestLoginBtn_HW.onClick.AddListener(() => OnClickHaiWaiGuestLogin());
			LoginBtn_0_HW.onClick.AddListener(() => OnClickHaiWaiLoginBtn(PlatformDefine.JoyAccountType.GOOGLE));
			LoginBtn_1_HW.onClick.AddListener(() => OnClickHaiWaiLoginBtn(PlatformDefine.JoyAccountType.GOOGLEPLUS));
			LoginBtn_2_HW.onClick.AddListener(() => OnClickHaiWaiLoginBtn(PlatformDefine.JoyAccountType.FACEBOOK));
			LoginBtn_3_HW.onClick.AddListener(() => OnClickHaiWaiLoginBtn(PlatformDefine.JoyAccountType.TWITTER));

			// Frame rate, shadow distance and rim colour are global settings, so they stay in
			// effect after this page is gone.
			Application.targetFrameRate = 30;

			UnitBase.colRim = Info.RimUnitHome;
			GameModelWrapper.colRim = Info.RimUnitHome;
			QualitySettings.shadowDistance = 8;

			textVersion.text = string.Format("{0}", FastBuf.FastVersion.GetStrVersion());
			Info.GetVersionString();
			cgLoading.alpha = 0;
			objLoading.SetActive(true);
			textWaiting.gameObject.SetActive(false);
			
			cgAfter.alpha = 0;
			objAfter.SetActive(false);
			objLogin.SetActive(false);

			// Turns on auto-rotation with only the two landscape orientations allowed, so the
			// title screen never turns portrait.
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.orientation = ScreenOrientation.AutoRotation;

			JOptionInfo.EOptionType opt = JOptionInfo.EOptionType.Graphic;
			// Inverts the graphic option into a shadow quality level. For example, option 0 gives
			// 3 and option 3 gives 0.
			Info.QualityOfShadow = 3 - Info.optionInfo.Get(opt);

			// The GC button is optional. When present, it plays the intro movie and starts hidden.
			BtnGc = this.transform.FindChild("obj_board/BtnGc");
			if ( BtnGc != null )
			{
				BtnGc.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => LoadGCMovie());
				BtnGc.gameObject.SetActive(false);
			}
		}

		public void HideAllUI()
		{
			m_objBoard.gameObject.SetActive(false);
		}

		protected override void OnDestroy(){
			base.OnDestroy();
			
			if(obj == this)
				obj = null;
		}

		/// <summary>
		/// The battle is terminated here in the same frame that the title flow starts.
		/// </summary>
		protected override void Start() {
			base.Start();
			
			StartCoroutine(AllBeforeOfLogin());
			XSingleton<JDRAppliaction>.S.TerminateBattle();
		}

		/// <summary>
		/// Waits until the music container exists, because _TitleAnimation plays music through it.
		/// The overseas login panel is shown only after the intro animation ends.
		/// </summary>
		IEnumerator AllBeforeOfLogin()
		{
			while(ContainerSys.MusicContainer.single == false)
				yield return null;
			yield return StartCoroutine(_TitleAnimation());
            InitHaiWaiStart();
		}

        /// <summary>
        /// Runs after a platform login succeeds. The role records must load before the server list
        /// is shown, and the notice comes last, once the after panel is visible.
        /// </summary>
        IEnumerator AfterLoginSuc()
        {
            yield return StartCoroutine(GetLoginRecord());
			yield return StartCoroutine(ShowServerList());

			ShowNotice();
        }

		public void InitCymevelStart()
		{
			GameSDK.Login();
		}

		/// <summary>
		/// Uses the account name saved under LoginAccount. If there is none, it shows the account
		/// input. Otherwise it sets Info.strPlatformId from that name and goes straight to the
		/// post-login flow.
		/// </summary>
		public void InitDevStart()
		{
			string LoginAccountName = PlayerPrefs.GetString("LoginAccount",string.Empty);
			if(LoginAccountName == string.Empty)
			{
				InitDevLoginGroup(false);
			}
			else{
				InitDevLoginGroup(true);
				objDevName.GetComponentInChildren<UnityEngine.UI.Text>().text = LoginAccountName;
				Info.strPlatformId = LoginAccountName;
                StartCoroutine(AfterLoginSuc());
			}
		}

		/// <summary>
		/// false shows the account input and login button and hides the other login widgets. true
		/// shows the saved name, the start button and the logout button.
		/// </summary>
		public void InitDevLoginGroup(bool isLoginSucc)
		{
			objDevLoginGroup.SetActive(true);
			if (!isLoginSucc)
			{
				objDevAccount.SetActive(true);
				objDevLogin.SetActive(true);
				objDevName.SetActive(false);
				objTxLoginGroup.SetActive(false);
				objTxName.SetActive(false);
				objTxLoginOut.SetActive(false);
				objAfter.gameObject.SetActive(false);
                objLogin.SetActive(false);
			}
			else
			{
				objDevAccount.SetActive(false);
				objDevLogin.SetActive(false);
				objDevName.SetActive(true);
				objBtnStart.SetActive(true);
				objTxLoginOut.gameObject.SetActive(true);

			}
		}

		/// <summary>
		/// Each frame, it either resizes the loading bar or fades it out. It also checks whether
		/// the account login request failed to send.
		/// </summary>
		protected override void Update() {
			base.Update();

			if( completeLoad == false ){
				float rate = 0;
				if( EffManager.single )
					rate += EffManager.single.progress;
				
				// Completion needs both values at exactly 1.0, so progress that stops just under 1
				// keeps the bar in resize mode.
				if( rate == 1.0f && coreLoading == 1.0f )
					completeLoad = true;
				
				// Applies the ease-in curve 1-cos(x*pi/2) twice, so the bar grows slowly at first.
				// For example, rate 0.5 gives 0.293 after one pass and about 0.104 after the
				// second, and that is then scaled by coreLoading.
				float ani = rate;
				ani = 1.0f-Mathf.Cos(ani * Mathf.PI * 0.5f);
				ani = 1.0f-Mathf.Cos(ani * Mathf.PI * 0.5f);
				ani *= coreLoading;
				
				// 743 is the full bar width, reached when both factors are 1.
				rtLoading.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ani*743);
				
			}else if( cgLoading.alpha > 0 ){

				// Drops the alpha by dt/0.15 per frame, so the fade from 1 to 0 takes about 0.15 s
				// of unscaled time. The panel is deactivated once it reaches 0.
				cgLoading.alpha = Mathf.Max(0, cgLoading.alpha - Time.unscaledDeltaTime / 0.15f);
				if( cgLoading.alpha == 0 )
					objLoading.SetActive(false);
			}

			// This check runs every frame regardless of the loading state, so a failed send of the
			// login request always restores the UI through LoginFail.
			if(JNetClient.Obj.CheckSendFailed(JEvtSys.EEventID.eAccountLogin_REQ))
			{
				LoginFail();
			}
		}
		
		/// <summary>
		/// Fades the loading group in at 3 per second, taking about 0.33 s. It also raises
		/// coreLoading at 1 per second and stops once it hits 1, after about one second.
		/// </summary>
		IEnumerator _ShowLoadingBar()
		{
			while( true )
			{
				this.cgLoading.alpha = Mathf.Min(1.0f, cgLoading.alpha + Time.unscaledDeltaTime * 3 );
				this.coreLoading = Mathf.Min(1.0f, coreLoading + Time.unscaledDeltaTime * 1.0f );
				
				if( this.coreLoading == 1.0f )
					break;
				yield return null;
			}
		}
		
		/// <summary>
		/// Shows the after panel and refreshes the selected server on every call. The notice part
		/// runs only when a NoticeUrl is configured, and at most once.
		/// </summary>
		void ShowNotice(){
			objAfter.SetActive(true);
			RefreshSelectedServer();
			if( !string.IsNullOrEmpty(Info.GetGameUrlByKey("NoticeUrl")) )
			{
				if( m_bNoticed )
					return;

				m_bNoticed = true;
				// Reuses an existing notice page if one is present. Otherwise it adds the popup,
				// and the second check starts fetching only if a page now exists.
				if (null != PageNotice.obj)
				{
					PageNotice.obj.gameObject.SetActive(true);
				}
				else
				{
					PageMgr.Add("PopupNoticeList");
				}
				if (null != PageNotice.obj)
				{
					PageNotice.obj.StartFetchLJNotice();				
				}
			}
		}
		
		/// <summary>
		/// Waits one frame, then starts the title music. Over 2.5 s the two backgrounds shrink from
		/// 1.3 to 1.0 with a sine ease-out, and show_char plays at 0.2 s. For example, at 1.25 s
		/// the rate is 0.5, the sine is 0.707 and the size is about 1.088.
		/// </summary>
		IEnumerator _TitleAnimation()
		{	
			bool show_char = false;
			
			yield return null;
			ContainerSys.MusicContainer.single.Play("heroesofdiscovery");
			
			float start = Time.timeSinceLevelLoad;
			
			while( true )
			{
				float elapsed = Time.timeSinceLevelLoad - start;
				if( elapsed >= 0.2f && !show_char )
				{
					show_char = true;
					StartAni("show_char");
				}
				
				float rate = Mathf.Min(1, elapsed / 2.5f);
				float rateDec = Mathf.Sin(rate * Mathf.PI * 0.5f);
				float size = 1.3f - rateDec * 0.3f;
				rtBackL.localScale = new Vector3(size, size, 1);
				rtBackR.localScale = new Vector3(size, size, 1);
				yield return null;
				// The frame is yielded before the check, so the final size 1.0 is applied on the
				// last frame before the loop ends.
				if( rate >= 1 ) break;
			}
			
			if( objParticle )
				GameObject.Destroy(objParticle);
			
			// A new campfire particle is created only after the scaling finishes.
			objParticle = GameObject.Instantiate(objParticleFire) as GameObject;
			objParticle.name = "ParticleCampfire";
		}
		
		/// <summary>
		/// Opens the terms popup only when the AgreeServiceTerms key is not set. It then waits
		/// until that popup's page is gone.
		/// </summary>
		IEnumerator AgreeServiceTerms() {
			if (PlayerSettingAccount.HasKey("AgreeServiceTerms") == false)
			{
				PageMgr.Add("PopupServiceTerms");
				
				while(PageServiceTerms.obj != null)
					yield return null;
			}
		}
		
		
		/// <summary>
		/// Repeats the external login until Info.successExternLogin is true. Each pass clears the
		/// platform ID and login type, so the waits below can't finish on values left from an
		/// earlier attempt.
		/// </summary>
		IEnumerator ExternLogin(){
			while( true ){
				
				Info.strPlatformId = null;
				Info.eLoginType = JClass.ELoginType.eNone;
				
				objLogin.SetActive(true);
				Info.ExternLogin();
				
				// Continues only after three conditions hold in turn: a platform ID has arrived,
				// the result has been received and no message box is still open.
				while( string.IsNullOrEmpty(Info.strPlatformId) )
					yield return null;
				
				while( Info.recieveExternLogin == false )
					yield return null;
				
				while( PageMsgBox.obj != null )
					yield return null;

				if( Info.successExternLogin ){
					objLogin.SetActive(false);
					break;
				}
			}
		}
		
		/// <summary>
		/// Fills Info.listServerRecord with the player's roles, newest first. The list is cleared
		/// first, and any parse failure or early exit leaves it empty rather than half filled.
		/// </summary>
		IEnumerator GetLoginRecord(){
			Info.listServerRecord.Clear();
			string recordURL = Info.GetGameUrlByKey("PlayerInfoUrl");
			if( string.IsNullOrEmpty(recordURL) || string.IsNullOrEmpty(Info.strPlatformId) )
				yield break;

			string user_id = Info.strPlatformId;
			// IDs of 30 or more characters are cut to their first 29. For example, a 35-character
			// ID sends only its first 29 characters.
			if(user_id.Length >= 30)
			{
				user_id = user_id.Substring(0,29);
			}
			UnityEngine.WWW recordWWW = new UnityEngine.WWW(recordURL+"get?gameid=1&userid="+user_id);
			yield return recordWWW;

			// A network error only logs a warning, so the records stay empty and the flow
			// continues.
			if( string.IsNullOrEmpty(recordWWW.error) == false ){
				GameDebug.LogWarning("Player login record www error : " + recordWWW.error);
				yield break;
			}
			try{ 
				string tmp = recordWWW.text;
				Dictionary<string, object> dataRoot = new Dictionary<string, object>();
				dataRoot = MiniJSON.Json.Deserialize( tmp ) as Dictionary<string, object>;
				
				object obj;
				
				// The response must be a JSON object with a "data" list. Each entry needs
				// serverid, nickname, icon and create_time.
				if( dataRoot.TryGetValue( "data", out obj ) == false ){
					GameDebug.LogWarning("Player login record parse error : null data.");
					yield break;
				}
				List<object> records = new List<object>();
				records = obj as List<object>;
				
				List<Info.ServerRoleInfo> listRecord = new List<Info.ServerRoleInfo>();
				
				foreach(var value in records)
				{
					Dictionary<string, object> record = new Dictionary<string, object>();
					record = value as Dictionary<string, object>;
					
					if( record.TryGetValue( "serverid", out obj ) == false ){
						GameDebug.LogWarning("Player login record parse error : null serverid.");
						yield break;
					}
					// Entries whose server ID is not in the known server list are skipped without
					// error. A missing field on a known server's entry ends the whole parse.
					int nServerID = Convert.ToInt32(record["serverid"]);
					// 서버 구분
					Info.ServerInfo sInfo = Info.GetServerInfoByID(nServerID);

					if ( sInfo != null) {
						Info.ServerRoleInfo roleInfo = new Info.ServerRoleInfo(sInfo);

						if( record.TryGetValue( "nickname", out obj ) == false ){
							GameDebug.LogWarning("Player login record parse error : null nickname.");
							yield break;
						}
						roleInfo.RoleName = Convert.ToString(record["nickname"]);

						if( record.TryGetValue( "icon", out obj ) == false ){
							GameDebug.LogWarning("Player login record parse error : null icon.");
							yield break;
						}
						roleInfo.UnitID = Convert.ToInt16(record["icon"]);

						if( record.TryGetValue( "create_time", out obj ) == false ){
							GameDebug.LogWarning("Player login record parse error : null create_time.");
							yield break;
						}
						roleInfo.SetTime = Convert.ToInt32(record["create_time"]);
						
						listRecord.Add(roleInfo);
					}
				}
				
				int listCount = listRecord.Count;
				// Bubble sort by SetTime, largest first. Only strictly greater values are swapped,
				// so entries with equal times keep their response order.
				for (int i=0; i<listCount-1; ++i)
				{
					for (int j=listCount-1; j>i; --j)
					{
						if (listRecord[j].SetTime > listRecord[j-1].SetTime)
						{
							Info.ServerRoleInfo swap = listRecord[j];
							listRecord[j] = listRecord[j-1];
							listRecord[j-1] = swap;
						}
					}
				}
				
				// The list is assigned only after every entry has parsed and the sort is done.
				Info.listServerRecord = listRecord;
			}
			catch(Exception e){
				// Exceptions, for example when the JSON is not an object, are logged, and the
				// cleared list stays empty.
				GameDebug.LogWarning("Player login record parse error : " + e.ToString());
			}
		}
		
		/// <summary>
		/// Claims obj again whenever this page is re-enabled.
		/// </summary>
		void OnEnable(){
			obj = this;
		}
		
		/// <summary>
		/// Waits for the shared server list to load, then picks a server and fades in the after
		/// panel.
		/// </summary>
		IEnumerator ShowServerList(){
			yield return JCommonFunctions.Instance.StartCoroutine(JCommonFunctions.Instance.StartInitServerList());
			textWaiting.gameObject.SetActive(false);
			
			// Picks the server in this order: the saved LastLoginServer, then
			// Info.RecommendServerID if the saved value is under 1, then the first listed server
			// if the choice is still under 1 or not in the list. For example, saved 0 with
			// recommended 5 and list [3,4] gives 3.
			int serverID = PlayerPrefs.GetInt("LastLoginServer",0);
			GameDebug.Log ("LastLoginServer  is "+serverID);

			if (serverID  < 1)
				serverID = Info.RecommendServerID;
			GameDebug.Log ("RecommendServerID  is "+Info.RecommendServerID);
			if (serverID  < 1 || Info.listServers.Contains(serverID)==false)
			{
				if (Info.listServers.Count >=1)
					serverID = Info.listServers[0];
			}
			GameDebug.Log ("Final ServerID  is "+serverID);
			Info._nSelectServerID = serverID;
			// Fades the after panel in at 3 alpha per unscaled second, which takes about 0.33 s
			// from 0.
			while( true ){
				this.cgAfter.alpha = Mathf.Min(1.0f, cgAfter.alpha + Time.unscaledDeltaTime * 3 );
				if( this.cgAfter.alpha == 1.0f )
					break;
				yield return null;
			}
		}
        
        /// <summary>
        /// Plays the bundled intro movie full screen on a black background. Any input cancels it.
        /// </summary>
        private void LoadGCMovie()
        {
			Handheld.PlayFullScreenMovie(
				GC_MOVIE_NAME, 
				Color.black, 
				FullScreenMovieControlMode.CancelOnInput, 
				FullScreenMovieScalingMode.Fill
			);
        }

        // DevLogin
		public void DevLogin()
		{
		}
        //Tencent Login
		//NormalAccountLogin
		public void InitTxStart()
		{
            // Resets the platform login UI, then tries an automatic login, whose result comes back
            // through SetLoginRetState.
            InitTencentNoLoginGroup();
            MsdkMgr.Instance.AutoLogin();
        }

        /// <summary>
        /// Stops every coroutine on this page, including any post-login flow or return check still
        /// running.
        /// </summary>
        public void TxLoginOut()
        {
            StopAllCoroutines();
        } 
        
        /// <summary>
        /// Marks a login as in progress and clears TencentReturnOk before starting. That way an
        /// earlier result can't end CheckTencentReturn at once.
        /// </summary>
        public void TxLoginWx()
		{
            MsdkMgr.Instance.isLogining = true;
            MsdkMgr.Instance.TencentReturnOk = false;
			MsdkMgr.Instance.LoginWx();
            textWaiting.gameObject.SetActive(true);
            StartCoroutine(CheckTencentReturn());
        }
		
		public void TxLoginQq()
		{      
            MsdkMgr.Instance.isLogining = true;
            MsdkMgr.Instance.TencentReturnOk = false;
			MsdkMgr.Instance.LoginQq();
			textWaiting.gameObject.SetActive(true);
			
            StartCoroutine(CheckTencentReturn());
        }
		// guest login
		public void TxGuestLogin()
		{
			// Starts a guest login with no waiting text and no timeout check.
			MsdkMgr.Instance.LoginGuest();
		}



        public void InitTencentNoLoginGroup()
        {
            GameDebug.Log("pagehome.cs------InitTencentNoLoginGroup  start");
        }
        /// <summary>
        /// Callback for the platform login result. Success shows the start button and runs
        /// AfterLoginSuc. Either way, isLogining is cleared afterwards.
        /// </summary>
        public void SetLoginRetState(bool isLoginSucess)
        {
            GameDebug.Log("pagehome.cs------SetLoginRetState  start");
            if (isLoginSucess)
            {
                GameDebug.Log("pagehome.cs------SetLoginRetState  loginsucess is true");
                objBtnStart.SetActive(true);
                objLogin.SetActive(false);
                objWxLogin.SetActive(false);
                objQqLogin.SetActive(false);
                objTxLoginOut.gameObject.SetActive(true);
                textWaiting.gameObject.SetActive(false);
                StartCoroutine(AfterLoginSuc());
            }
            else
            {
                GameDebug.Log("pagehome.cs------SetLoginRetState  loginsucess is false");
                InitTencentNoLoginGroup();
                textWaiting.gameObject.SetActive(false);
            }

            MsdkMgr.Instance.isLogining = false;
            GameDebug.Log("pagehome.cs------SetLoginRetState  end");
        }

        /// <summary>
        /// Polls each frame until TencentReturnOk is set. If the eLoginTencent timer, started from
        /// mWaitTencentReturnTime, runs out first, it resets the login UI and clears isLogining.
        /// </summary>
        public IEnumerator CheckTencentReturn()
        {
            GameDebug.Log("pagehome.cs------CheckTencentReturn  start");
            RemainTime.Set(RemainTime.EType.eLoginTencent, (int)MsdkMgr.Instance.mWaitTencentReturnTime);
            textWaiting.gameObject.SetActive(true);
            while (!MsdkMgr.Instance.TencentReturnOk)
            {
                if (RemainTime.Get(RemainTime.EType.eLoginTencent) <= 0)
                {
                    GameDebug.Log("pagehome.cs------CheckTencentReturn  break");
                    InitTencentNoLoginGroup();
                    textWaiting.gameObject.SetActive(false);
                    MsdkMgr.Instance.isLogining = false;
                    StopCoroutine(CheckTencentReturn());
                    break;
                }
                GameDebug.Log("pagehome.cs------CheckTencentReturn  run");
                yield return null;
            }
        }

        /// <summary>
        /// Shows the account name only after a successful platform login. Otherwise the call does
        /// nothing.
        /// </summary>
        public void SetDeafutAccountName(string name)
        {
            if (!MsdkMgr.Instance.isLoginSucess)
            {
                return; 
            }

            objTxName.GetComponentInChildren<UnityEngine.UI.Text>().text = name; //default name
            objTxName.SetActive(true);
        }

		//ha wai login

		public void InitHaiWaiStart()
		{

			InitHaiWaiNoLoginGroup();
			PlatformInterface.Instance.Init_Hw();
		}


		
		/// <summary>
		/// Callback for the overseas login result. Success hides every other login group and the
		/// sign-in buttons, shows the name (default "test") and logout, then runs AfterLoginSuc.
		/// Failure resets the panel.
		/// </summary>
		public void SetHaiWaiLoginRetState(bool isLoginSucess,string name = "test")
		{
			if(isLoginSucess)
			{
				objBtnStart.SetActive(true);
				objLogin.SetActive(false);
				objDevLoginGroup.SetActive(false);
				objTxLoginGroup.SetActive(false);
				HaiWaiLoginGroup.gameObject.SetActive(true);
				AccountName_HW.GetComponentInChildren<UnityEngine.UI.Text>().text = name;
				AccountName_HW.gameObject.SetActive(true);
				
				LoginBtn_0_HW.gameObject.SetActive(false);
				LoginBtn_1_HW.gameObject.SetActive(false);
				LoginBtn_2_HW.gameObject.SetActive(false);
				LoginBtn_3_HW.gameObject.SetActive(false);
				LoginOutBtn_HW.gameObject.SetActive(true);
				GuestLoginBtn_HW.gameObject.SetActive(false);
				textWaiting.gameObject.SetActive(false);

				StartCoroutine(AfterLoginSuc());
			}
			else
			{
				InitHaiWaiNoLoginGroup();
				textWaiting.gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// Resets the title to its pre-login state. The dev and other platform groups, every
		/// overseas button, the after panel and the EditorAccount child are all hidden, and the
		/// overseas group itself stays active.
		/// </summary>
		public void InitHaiWaiNoLoginGroup()
		{
			objDevLoginGroup.SetActive(false);
			objTxLoginGroup.SetActive(false);
			
			HaiWaiLoginGroup.gameObject.SetActive(true);
			AccountName_HW.gameObject.SetActive(false);
				
			LoginBtn_0_HW.gameObject.SetActive(false);
			LoginBtn_1_HW.gameObject.SetActive(false);
			LoginBtn_2_HW.gameObject.SetActive(false);
			LoginBtn_3_HW.gameObject.SetActive(false);
			LoginOutBtn_HW.gameObject.SetActive(false);
			GuestLoginBtn_HW.gameObject.SetActive(false);
			objAfter.gameObject.SetActive(false);
			objLogin.SetActive(false);
			
			this.gameObject.transform.FindChild("obj_board/Title/EditorAccount").gameObject.SetActive(false);
		}

		public void OnClickHaiWaiGuestLogin()
		{
			PlatformInterface.Instance.Login_Hw();
		}
		
		/// <summary>
		/// Every account-type button starts the same overseas login call.
		/// </summary>
		public void OnClickHaiWaiLoginBtn(PlatformDefine.JoyAccountType accountType)
		{
			PlatformInterface.Instance.Login_Hw();
		}
		
		/// <summary>
		/// The panel is reset before the platform logout is requested.
		/// </summary>
		public void OnClickHaiWaiLoginOut()
		{
			InitHaiWaiNoLoginGroup();	
			PlatformInterface.Instance.logout_Hw();
		}



	
	}
}
