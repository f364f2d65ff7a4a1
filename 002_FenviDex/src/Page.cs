/*
 * Base behaviour for UI pages: Awake wires up the canvas, the scaler, scroll inertia, an optional
 * click-catching shadow and the shared title/close frame. Start pauses the battle timer, registers
 * the page with PageMgr, runs a callback the caller supplied and then gathers PageAni children
 * into named groups. StartAni drives a group from a coroutine that reads a shared AniElapsed
 * holder, so a restart or a disable/enable keeps the timeline in step. Frame and shadow clicks go
 * through ExcuteCommand, which closes auto-close pages and forwards other commands to PageMgr.
 * OnDestroy releases the battle timer that Start stopped, and both calls are keyed by the
 * GameObject's name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ContainerSys;
using UtilSys;
using FenviDex;

public class Page : MonoBehaviour
{
	/// <summary>
	/// Only Top affects this class: Awake skips assigning the UI camera for Top pages.
	/// </summary>
	public enum Layout
	{
		Combine,
		Duplicate,
		Top,
		Replace,
	}
	public Layout layout = Layout.Duplicate;
	public bool independentInUI = false;
	public bool overlay = false;
	public bool from_quickmenu = false;
	public bool stop_battle = false;
	public bool hide_parent = false;
	public bool shadow = false;
	public bool click_shadow_to_close = false;
	public bool auto_close = false;
	[HideInInspector]
	public bool hiding = false;
	[HideInInspector]
	public bool finish_tiny_hide = true;
	/// <summary>
	/// "nothing" is the value ExcuteCommand treats as a no-op.
	/// </summary>
	public string cmdEscape = "nothing";

	protected bool doStart = false;
	/// <summary>
	/// Set by Registered(); when it is already true, Start does not register the page with PageMgr
	/// again.
	/// </summary>
	protected bool registered = false;
	protected bool tiny_size = false;

	[HideInInspector]
	public Canvas canvas = null;
	[HideInInspector]
	public GraphicRaycaster raycaster = null;

	/// <summary>
	/// Invoked once from Start, after registration and before animation groups are collected.
	/// </summary>
	protected UnityEngine.Events.UnityAction callAfterStart = null;

	/// <summary>
	/// Maps a group name to its PageAni components. It is filled once in Start, and PageAniQuake
	/// entries sit at the end of each array.
	/// </summary>
	private Dictionary<string, PageAni[]> dicAni = new Dictionary<string, PageAni[]>();
	/// <summary>
	/// Groups currently playing, each with the elapsed-time holder that its Animate coroutine reads
	/// and that StartAni can reset.
	/// </summary>
	private Dictionary<string, AniElapsed> dicAnimating = new Dictionary<string, AniElapsed>();
	/// <summary>
	/// Animate coroutines wait on this flag, so StartAni may be called before Start has collected
	/// the groups.
	/// </summary>
	private bool animation_ready = false;

	//通常画面用のフォーマット変数を追加-----------
	[HideInInspector]
	public PageFrameController pageFrameController = null;
	private GameObject ObjImgMainBg = null;

	private List<ScrollRect> scrollRects = new List<ScrollRect>();
	public bool generalFormat = true;

	public bool IsAnimating()
	{
		// True while any group is playing or waiting to start; a group leaves dicAnimating when it
		// finishes or turns out to be unknown.
		return dicAnimating.Count > 0 ? true : false;
	}

	public void StartAni(string group)
	{
		// A group that is already playing is rewound rather than doubled: setting its elapsed time
		// to 0 makes the running coroutine recompute its start time after its next yield. A new
		// group gets a holder at 0 and its own coroutine.
		if (dicAnimating.ContainsKey(group) == true)
		{
			dicAnimating[group].Set(0f);
		}

		else
		{
			dicAnimating.Add(group, new AniElapsed());
			StartCoroutine(Animate(group));
		}
	}

	private void _collect_animation()
	{
		// Groups keep the order in which their first member appears; empty or "unknown" names are
		// logged and left out.
		var anis = GetComponentsInChildren<PageAni>();

		var groups = new List<string>();
		foreach (var it in anis)
		{
			if (string.IsNullOrEmpty(it.group_name) || it.group_name == "unknown")
			{
				GameDebug.LogError("Strange ani group name");
				continue;
			}

			if (groups.Contains(it.group_name))
				continue;

			groups.Add(it.group_name);
		}

		foreach (var group in groups)
		{
			var components = new List<PageAni>();
			var quackAnis = new List<PageAni>();
			foreach (var it in anis)
			{
				if (it.group_name != group)
					continue;

				// Exact type match: PageAniQuake members are moved after the others so that each
				// frame they are Set last; subclasses of it stay in place.
				if (it.GetType() == typeof(PageAniQuake))
				{
					quackAnis.Add(it);
					continue;
				}

				components.Add(it);
			}

			foreach (var it in quackAnis)
				components.Add(it);

			if (components.Count == 0)
				continue;

			dicAni.Add(group, components.ToArray());
		}

		animation_ready = true;
	}

	/// <summary>
	/// Runs on unscaled time, so slowing or pausing Time.timeScale does not stop the animation.
	/// </summary>
	private IEnumerator Animate(string group)
	{
		while (animation_ready == false)
			yield return null;

		PageAni[] anis;
		if (!dicAni.TryGetValue(group, out anis))
		{
			GameDebug.LogError("Can not found ani '" + group + "'");
			dicAnimating.Remove(group);
			yield break;
		}

		// The group ends at the largest timeMax among its members.
		float timeEnd = 0.0f;
		foreach (var it in anis)
		{
			if (timeEnd < it.timeMax)
				timeEnd = it.timeMax;
		}

		AniElapsed elapsed;
		if (!dicAnimating.TryGetValue(group, out elapsed))
			yield break;

		// Backdating the start by the stored elapsed time resumes the group mid-way: elapsed 0.3
		// at time 10.0 gives a start of 9.7, so the first frame sets 0.3.
		float timeToStart = Time.unscaledTime - elapsed.Get();
		while (true)
		{
			float elapsedNow = Time.unscaledTime - timeToStart;
			elapsed.Set(elapsedNow);

			foreach (var it in anis)
				it.Set(elapsedNow);

			// Every member is Set once at or past timeEnd before the auto_deactivate ones are
			// turned off.
			if (elapsedNow >= timeEnd)
			{
				foreach (var it in anis)
				{
					if (it.auto_deactivate)
						it.gameObject.SetActive(false);
				}
				break;
			}

			yield return null;

			// A changed holder means StartAni reset it during the yield. For example, a reset to 0
			// seen at time 12.0 makes the start 12.0, and the group replays from the beginning.
			if (elapsedNow != elapsed.Get())
				timeToStart = Time.unscaledTime - elapsed.Get();
		}

		dicAnimating.Remove(group);
	}

	void OnEnable()
	{
		// Unity stops coroutines when the object is disabled; groups still listed here resume from
		// their stored elapsed time.
		foreach (var it in dicAnimating)
			StartCoroutine(Animate(it.Key));
	}

	//通常画面用の情報を更新する
	public virtual void FreshMoneyDataInfo()
	{
		// Passes true, so the money info is refreshed and shown whatever SetCommonFrameInfo chose.
		// It needs the frame that Awake created.
		pageFrameController.FreshAllMoneyInfo(true);
	}

	public virtual void SetCommonFrameInfo(string titleName, string bgRes = "default", System.Action funcHelp = null, bool bShowMoneyInfo = false, bool isEnableCloseBtn = true)
	{
		// Does nothing once generalFormat is false. For bgRes, "default" creates the background
		// with its prefab sprite, null or empty leaves it out, and any other value creates it and
		// selects that sprite name.
		if(!generalFormat)
			return;

		pageFrameController.txt_TileName.text = STR.Get(titleName);
		pageFrameController.SetHelpFunc(funcHelp);
		pageFrameController.FreshAllMoneyInfo(bShowMoneyInfo);

		if ("default" == bgRes)
		{
			CreateBg();
		}
		else if (string.IsNullOrEmpty(bgRes))
		{
			//背景は表示しない
		}
		else
		{
			CreateBg();
			UUISpriteSelector uSS = ObjImgMainBg.GetComponent<UUISpriteSelector>();
			if(uSS != null)
				uSS.SetSpriteName(bgRes);
		}

		Button btn = pageFrameController.btnClose;
		// Clearing first replaces the listener that Awake added, so repeated calls leave a single
		// close handler.
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(delegate { ExcuteCommand("close_page"); });
		btn.gameObject.SetActive(isEnableCloseBtn);

		// The tag is "Close_" plus the runtime type name, which gives each page subclass its own
		// close-button tag.
		string str = GetType().ToString();
		TutorialTag ttag = btn.gameObject.GetComponent<TutorialTag>();
		if (null == ttag)
			ttag = btn.gameObject.AddComponent<TutorialTag>();
		ttag.SetTag("Close_"+str);
	}

	private void CreateBg()
	{
		// The background is created at most once per page.
		if (ObjImgMainBg != null)
			return;

		var init_path = "img_main_bg";

		int nTopDepth = 0;

		// Index 1 keeps it just above the Shadow child at index 0; without a shadow it becomes the
		// first child and draws behind the rest.
		if (shadow)
		{
			nTopDepth = 1;
		}
		else
		{
			nTopDepth = 0;
		}

		var go = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get(init_path));
		ObjImgMainBg = go;
		RectTransform rectTransform = (RectTransform)go.transform;
		rectTransform.SetParent(this.transform);
		JUtil.InitTransform(rectTransform);
		rectTransform.SetSiblingIndex(nTopDepth);

		// Stretched vertically at the horizontal centre: 1136 wide, 2 taller than the page, and
		// offset down by 1.
		rectTransform.anchorMin = new Vector2(0.5f, 0.0f);
		rectTransform.anchorMax = new Vector2(0.5f, 1.0f);
		rectTransform.anchoredPosition = new Vector2(0, -1.0f);
		rectTransform.sizeDelta = new Vector2(1136, 2.0f);
		rectTransform.localScale = Vector3.one;

		go.layer = this.gameObject.layer;
	}

	//通常画面の表示ON/OFF
	public virtual void ShowConmonFrame(bool show)
	{
		// Storing the flag also turns later SetCommonFrameInfo calls into no-ops while the frame
		// is hidden.
		generalFormat = show;

		if (null != pageFrameController)
		{
			pageFrameController.gameObject.SetActive(show);
		}

		if (null != ObjImgMainBg)
		{
			ObjImgMainBg.SetActive(show);
		}
	}

	//通常画面のタイトルとクローズボタンだけ表示(背景は非表示)
	public virtual void ShowConmonFrameExtend(bool show)
	{
		// Keeps generalFormat true but always hides the frame controller; only the background
		// follows show.
		generalFormat = true;

		if (null != pageFrameController)
		{
			pageFrameController.gameObject.SetActive(false);
		}

		if (null != ObjImgMainBg)
		{
			ObjImgMainBg.SetActive(show);
		}
	}
	//-----------------------------------------

	public virtual void ExcuteCommand(string cmd)
	{
		// Commands are ignored while the page's raycaster is off.
		if (raycaster.enabled == false)
			return;

		// An auto-close page that has focus is removed first. For "close_page" that removal is the
		// whole action; other commands still go on to PageMgr.
		if (auto_close && PageMgr.focused == this)
		{
			PageMgr.RemoveTop();
			if (cmd == "close_page")
				return;
		}

		// "nothing" goes no further, but it still triggers the auto-close above, and that is how
		// shadow clicks close auto_close pages.
		if (cmd == "nothing")
			return;

		PageMgr.obj.ExcuteCommand(cmd);
	}

	public virtual void InterpretOption(string opt)
	{
	}

	public void Registered()
	{
		registered = true;
	}

	public virtual void UpdateFocus()
	{

	}

	public virtual void OnLeaveTop()
	{

	}

	public void SetCallAfterStart(UnityAction call)
	{
		callAfterStart = call;
	}

	protected virtual void Awake()
	{
		// Any exception is logged and ends setup early, which can leave the scaler disabled and
		// the frame missing.
		try
		{
			generalFormat = true;

			canvas = GetComponent<Canvas>();
			raycaster = GetComponent<GraphicRaycaster>();

			//获取相机
			if (this.layout != Layout.Top && !canvas.worldCamera)
				canvas.worldCamera = PageMgr.GetUICam();

			CanvasScaler scaler = GetComponent<CanvasScaler>();
			// Only an object whose exact type is PageMsgBox matches height.
			if (GetType() == typeof(PageMsgBox))
			{
				scaler.matchWidthOrHeight = 1.0f;
			}
			else
			{
				//Height基準にすると画面比率による要素配置の変化が起きないので、幅基準とする
				scaler.matchWidthOrHeight = 0;
			}

			scaler.enabled = false;
			// Near-zero deceleration stops scroll inertia almost at once; only the ScrollRects
			// found at Awake are affected.
			scrollRects.AddRange(GetComponentsInChildren<ScrollRect>());
			for (int sri = 0; sri < scrollRects.Count; sri++)
				scrollRects[sri].decelerationRate = 0.0001f;

			canvas.pixelPerfect = true;

			// A full-page first child drawn under the rest. Its Button catches clicks so they do
			// not reach what lies behind it, and routes them through ExcuteCommand("nothing").
			if (shadow)
			{
				GameObject go;
				RectTransform rectTransform;

				go = new GameObject("Shadow");
				go.AddComponent<RectTransform>();
				rectTransform = (RectTransform)go.transform;
				rectTransform.SetParent(transform);
				rectTransform.InitTransform();
				rectTransform.SetAsFirstSibling();

				rectTransform.anchorMin = Vector2.zero;
				rectTransform.anchorMax = Vector2.one;
				rectTransform.anchoredPosition = Vector2.zero;
				rectTransform.localScale = Vector3.one;

				var sprImage = go.AddComponent<Image>();
				TexContainer.single.SetSprite("Dynamic_Shadow", sprImage);

				var button = go.AddComponent<Button>();
				button.onClick.AddListener(delegate { ExcuteCommand("nothing"); });
				go.layer = this.gameObject.layer;

				//Page -> Shadow -> Close(※echo中止)
				if (click_shadow_to_close)
					go.AddComponent<BackCommand>();
			}
			
			//画面共通のフォーマット(タイトルとクローズボタン部分)
			if (generalFormat)
			{
				// Index 1, or 2 when a shadow sits at 0. CreateBg later inserts the background at
				// a lower index, so the frame stays above both.
				int nDepth = 1;

				if (shadow)
				{
					nDepth = 1 + 1;
				}
				else
				{
					nDepth = 1;
				}

				var init_path = "obj_common_pageframe";

				var go = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get(init_path));
				if (null != go)
				{
					RectTransform rectTransform = (RectTransform)go.transform;
					rectTransform.SetParent(this.transform);
					rectTransform.InitTransform();
					rectTransform.SetSiblingIndex(nDepth);

					rectTransform.anchorMin = new Vector2(0.0f, 0.0f);
					rectTransform.anchorMax = new Vector2(1.0f, 1.0f);
					rectTransform.pivot = new Vector2(0.5f, 0.5f);

					rectTransform.anchoredPosition = Vector2.zero;
					rectTransform.sizeDelta = new Vector2(0.0f, 0.0f);
					rectTransform.localScale = Vector3.one;

					go.layer = this.gameObject.layer;

					pageFrameController = go.GetComponent<PageFrameController>() as PageFrameController;
					Button btn = pageFrameController.btnClose;
					// Default close handler, which SetCommonFrameInfo later replaces.
					btn.onClick.AddListener(delegate { ExcuteCommand("close_page"); });
				}
			}

			scaler.enabled = true;
		}
		catch (Exception e)
		{
			Debug.LogError("Page Base Awake : " + e.ToString());
		}
	}

	protected virtual void OnDestroy()
	{
		if (stop_battle)
			ResumeBattle();
	}

	protected void ResumeBattle()
	{
		if (World.single == null)
			return;

		// Keyed by the GameObject name, like ZeroTimer in StopBattle, so the name must not change
		// between the two calls.
		World.single.ReleaseTimer(name);
	}

	protected virtual void Start()
	{
		doStart = true;

		if (stop_battle)
			StopBattle();
		
		// Registration is skipped when a Bundle exists but is disabled, or when Registered() has
		// already run.
		if (registered == false)
		{
			if (Bundle.single == null || Bundle.single.Enabled == true)
				PageMgr.Register(this);
		}

		// The callback runs before animation groups are collected; StartAni calls made from it
		// wait for _collect_animation.
		if (callAfterStart != null)
			callAfterStart();

		_collect_animation();

		XSingleton<Localization>.Singleton.LocalizeText(transform);
	}

	protected void StopBattle()
	{
		if (World.single == null)
			return;

		if (PagePlay.obj != null && null != PagePlayMoving.obj)
		{
			PagePlayMoving.obj.SetTrPointZero();
		}
		// The battle world types listed keep their timer running; every other type has it zeroed
		// under the page's name.
		switch (World.single.eWorldType)
		{
			case World.Type.Arena:
			case World.Type.PVP:
			case World.Type.GuildWarPVP:
			case World.Type.Raid:
			case World.Type.PK:
			case World.Type.Combat:
			case World.Type.TeamRaid:
				break;
			default:
				World.single.ZeroTimer(name);
				break;
		}
	}

	protected Coroutine PerformAfterSeconds(float secs, UnityAction _action)
	{
		// Waits on unscaled time. Returning the Coroutine lets a caller cancel it with
		// StopCoroutine, and it also stops if the page is disabled or destroyed.
		return StartCoroutine(_PerformAfterSeconds(secs, _action));
	}

	protected IEnumerator _PerformAfterSeconds(float secs, UnityAction _action)
	{
		yield return CoroutineMgr.single.UnscaledWaitForSeconds(secs);
		_action();
	}

	/// <summary>
	/// A reference type, so the dictionary entry and the local in the Animate coroutine share one
	/// value, and a reset by StartAni is seen mid-play.
	/// </summary>
	public class AniElapsed
	{
		protected float value = 0f;

		public float Get()
		{
			return value;
		}

		public void Set(float val)
		{
			value = val;
		}
	}
}
