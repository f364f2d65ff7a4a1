/*
 * Runs the attack and skill button panel of the play page. Button presses and releases go to the
 * main hero, and a coroutine fades and scales the buttons in or out. A combo counter counts quick
 * successive hits. The charge gauge and the life timer gauge share one canvas group. The static
 * obj points at the enabled instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class PagePlayAtk : PagePlayMoving {

	/// <summary>
	/// Set in OnEnable, and cleared in OnDestroy only while it still refers to this instance.
	/// </summary>
	public static PagePlayAtk obj;
	/// <summary>
	/// Filled in Awake from the SkillButton children under trButtons, keyed by each button's type;
	/// Dictionary.Add throws if two children share a type.
	/// </summary>
	protected Dictionary<SkillButton.Type, SkillButton> dicSkillBtn = new Dictionary<SkillButton.Type, SkillButton>();
	public CanvasGroup cgButtons;					// 캔버스 그룹
	public Transform[] trAllBtns;
	public RectTransform trButtons;					// 버튼 (플레이 인포)
	bool show_combo = true;

	// animation
	bool animatingAtkBtn;
	/// <summary>
	/// 0 is fully hidden and 1 is fully shown; _SnapAtkBtn turns it into alpha, scale and button
	/// positions.
	/// </summary>
	protected float rateShowAtkBtn = 1.0f;

	// skill icons
	List<RectTransform> trSkillBtns = new List<RectTransform>();

	// charge gauge
	int uidCharge = -1;
	CanvasGroup cvsCharge;
	float fChargeWidth;
	Image imgChargeGauge;
	/// <summary>
	/// Captured on the first _SnapAtkBtn call, which Awake makes, so these are the layout positions
	/// before any animation.
	/// </summary>
	Vector2[] originAtkPos;

	// combo
	int combo;
	Text txtCombo;

	bool showAtkBtn;
	private float timeToCombo;

 	public PagePlayAtk() {
 	}

	public void AddCombo() {
		if (!show_combo)
			return;
		// A hit within one second of the previous hit extends the combo; otherwise it restarts.
		// For example, hits at 10.0 s and 10.8 s give 2, and a next hit at 12.0 s gives 1.
		if (Time.timeSinceLevelLoad < timeToCombo + 1)
			++combo;
		else
			combo = 1;
		timeToCombo = Time.timeSinceLevelLoad;
		txtCombo.text = combo.ToString();
		if (Time.timeSinceLevelLoad < timeToCombo + 0.5f)
			StartAni("combo");
	}

	public override void HideUI() {
		base.HideUI();
		ShowAtkBtn(false);
	}

	public override void ShowUI() {
		base.ShowUI();
		ShowAtkBtn(true);
	}

	public bool IsShowAtkBtn() {
		return !animatingAtkBtn && showAtkBtn;
	}

	/// <summary>
	/// The hero always receives the input first; the press effect plays only for an existing button
	/// while the panel is fully shown and not animating.
	/// </summary>
	public void OnPressAtk(int btn) {
		if (World.mainHero) {
			World.mainHero.InputFromUI(btn);
		}
		if (btn > trAllBtns.Length - 1)
			return;
		if (null == trAllBtns[btn])
			return;
		if (!animatingAtkBtn && showAtkBtn) {
			Any3D.AddGUIEffect(trAllBtns[btn], "btnpressround", string.Empty, 1f, false);
		}
	}

	public void OnReleaseAtk(int btn) {
		if (World.mainHero) {
			World.mainHero.ReleaseFromUI(btn);
		}
	}

	public void SetSkillIcon(List<FastBuf.UnitSkill_config> listSkill, List<int> enableSkillList) {
		for(int i=0; i<listSkill.Count; ++i) {
			// The i-th skill maps to the enum value i steps after LNor, so i = 2 gives LNor + 2;
			// skills with no matching button are skipped.
			SkillButton.Type eType = (SkillButton.Type)((int)SkillButton.Type.LNor + i);
			if ( ! dicSkillBtn.ContainsKey(eType) ) {
				continue;
			}

			SkillButton sb;
			bool isIconGrey = ! enableSkillList.Contains( (int)listSkill[i].SkillID );
			if ( ! dicSkillBtn.TryGetValue(eType, out sb)) {
				continue;
			}
			sb.SetSkillIcon(listSkill[i], isIconGrey);
		}

		// If the first skill's ID is one of these two values, the normal attack icon is swapped.
		if (listSkill.Count > 0) {
			if (listSkill[0].SkillID == 101 || listSkill[0].SkillID == 96) {
				ChangeNorAtkIcon( "IconNorStore" );
			}
		}
	}

	public void ChangeNorAtkIcon(string spr) {
		Image img = trButtons.FindChild("IconNor").GetComponent<Image>();
		ContainerSys.TexContainer.single.SetSprite(spr, img);
	}

	public void ShowAtkBtn(bool show) {
		showAtkBtn = show;
		
		// Raycasts stop at once on hide, but AnimateAtkBtn turns them back on only when the rate
		// reaches 1.
		if (!show)
			cgButtons.blocksRaycasts = false;
		
		// A running coroutine reads showAtkBtn every frame, so a reversal mid-animation continues
		// from the current rate.
		if (!animatingAtkBtn)
			StartCoroutine(AnimateAtkBtn());
	}

	/** @brief 연출 없이 확 설정한다 */
	public void ShowAtkBtnImmediate(bool show) {
		// Clearing the flag makes a running AnimateAtkBtn leave its loop at its next check, so it
		// does not override this snap.
		animatingAtkBtn = false;
		showAtkBtn = show;
		cgButtons.blocksRaycasts = show;
		rateShowAtkBtn = show ? 1.0f : 0.0f;
		_SnapAtkBtn();
	}

	void _SnapAtkBtn() {
		if (null == originAtkPos) {
			originAtkPos = new Vector2[trSkillBtns.Count];
			for (int i = 0; i < trSkillBtns.Count; ++i) {
				originAtkPos[i] = trSkillBtns[i].anchoredPosition;
			}
		}

		// opacity
		float rateAlpha = rateShowAtkBtn;
		this.cgButtons.alpha = rateAlpha;
		
		// scale
		float rate;
		// Scale rises linearly to 1 at rate 0.5, then overshoots. Rate 0.25 gives 0.5, rate 0.75
		// gives 1.1, and rate 1 gives 1.0.
		if (rateAlpha < 0.5f)
			rate = rateAlpha * 2;
		else
			rate = (1f + Mathf.Sin((rateAlpha - 0.5f) * 2 * Mathf.PI) * 0.1f);
		this.trButtons.localScale = new Vector3(rate, rate, rate);

		for (int i = 0; i < trSkillBtns.Count; ++i) {
			trSkillBtns[i].anchoredPosition = rate * originAtkPos[i];
		}
	}

	protected override void Awake() {
		base.Awake();

		Smart.BeginSearch(this);
		Smart.IN("ClipRU");
		txtCombo = Smart.CHILD<Text>("Count");
		Smart.OUT();
		cvsCharge = Smart.IN("ClipCD/Charge").GetComponent<CanvasGroup>();
		imgChargeGauge = Smart.CHILD<Image>("Gauge");
		// The full width is stored so each gauge can later be sized as a fraction of it.
		fChargeWidth = imgChargeGauge.rectTransform.rect.width;
		Smart.OUT();

		SkillButton[] skillbtns = trButtons.GetComponentsInChildren<SkillButton>();
		trSkillBtns.Clear();
		for (int i = 0; i < skillbtns.Length; ++i) {
			dicSkillBtn.Add(skillbtns[i].type, skillbtns[i]);
			trSkillBtns.Add(skillbtns[i].transform as RectTransform);
		}

		_SnapAtkBtn();
	}

	// 연출
	IEnumerator AnimateAtkBtn() {
		animatingAtkBtn = true;

		while (animatingAtkBtn) {
			// Unscaled time keeps the animation running while timeScale is 0; at 3 units per
			// second, a full transition takes about a third of a second.
			float delta = showAtkBtn ? Time.unscaledDeltaTime : -Time.unscaledDeltaTime;
			rateShowAtkBtn = Mathf.Clamp(rateShowAtkBtn + delta * 3.0f, 0f, 1f);

			_SnapAtkBtn();

			if (showAtkBtn) {
				if (rateShowAtkBtn == 1f) {
					this.cgButtons.blocksRaycasts = true;
					break;
				}
			} else {
				if (rateShowAtkBtn == 0f)
					break;
			}

			yield return null;
		}

		animatingAtkBtn = false;
	}

	/// <summary>
	/// After each yield, an older charge animation stops once StartCharge has issued a newer uid.
	/// With uids 0 and 1, coroutine 0 exits and leaves the gauge to 1.
	/// </summary>
	IEnumerator AnimateCharge(int uid) {
		var unit = World.mainHero;
		if (unit == null || !unit.IsCharging()) {
			yield break;
		}

		this.cvsCharge.gameObject.SetActive(true);
		this.cvsCharge.alpha = 1f;

		while (true) {
			if (unit == null || !unit.IsCharging()) {
				break;
			}

			float rate = unit.GetChargeRate();
			imgChargeGauge.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rate * fChargeWidth);
			if (rate >= 1f)
				break;

			yield return null;

			// Interrupted
			if (uid < uidCharge)
				yield break;
		}


		// The gauge holds full alpha for 0.5 s, then fades over 0.5 s; 0.75 s after the fill ends,
		// alpha is 0.5.
		float timeToFade = Time.unscaledTime + 0.5f;
		while (true) {
			float elapsed = Mathf.Max(0f, Time.unscaledTime - timeToFade);
			this.cvsCharge.alpha = Mathf.Max(0, 1f - (elapsed*2));
			if (this.cvsCharge.alpha == 0f)
				break;
			yield return null;

			// Interrupted
			if (uid < uidCharge)
				yield break;
		}

		this.cvsCharge.gameObject.SetActive(false);
	}

	/** @brief 차지 충전을 시작한다. */
	public void StartCharge() {
		uidCharge += 1;
		StartCoroutine(AnimateCharge(uidCharge));
	}

	/// <summary>
	/// Types without a registered button are ignored.
	/// </summary>
	public void UpdateCooltime(SkillButton.Type type, float rate, float sec) {
		SkillButton sb;
		if (!dicSkillBtn.TryGetValue(type, out sb)) {
			return;
		}

		sb.UpdateCooltime(rate, sec);
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if (obj == this)
			obj = null;
	}

	protected override void OnEnable() {
		base.OnEnable();
		obj = this;
	}

	protected override void Start() {
		base.Start();
		// The combo counter is disabled in the listed world types.
		switch( World.single.eWorldType) 
		{
		case World.Type.Arena:
		case World.Type.MineRob:
		case World.Type.PVP:
		case World.Type.GuildWarPVP:
		case World.Type.PK:
		case World.Type.Combat:
			show_combo = false;
			break;
		default:
			show_combo = true;
			break;
		}
	}

	Sprite rememberAtkIcon;

	/// <summary>
	/// The gauge drains as the timer rate rises. This animation is not tied to uidCharge, so
	/// StartCharge does not stop it.
	/// </summary>
	IEnumerator AnimateLifeTimer(UnitBattle unit) {
		this.cvsCharge.gameObject.SetActive(true);
		this.cvsCharge.alpha = 1f;

		while (true) {
			if (unit.stop_life_timer) {
				break;
			}

			float rate = unit.GetLifeTimerRate();
			imgChargeGauge.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (1f-rate) * fChargeWidth);
			if (rate == 1f)
				break;

			yield return null;
		}


		float timeToFade = Time.unscaledTime + 0.5f;
		while (true) {
			float elapsed = Mathf.Max(0f, Time.unscaledTime - timeToFade);
			this.cvsCharge.alpha = Mathf.Max(0, 1f - (elapsed*2));
			if (this.cvsCharge.alpha == 0f)
				break;
			yield return null;
		}

		this.cvsCharge.gameObject.SetActive(false);
	}

	public void StartLifeTimer(UnitBattle unit) {
		StartCoroutine( AnimateLifeTimer(unit) );
	}
}
