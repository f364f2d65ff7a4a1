/*
 * Gives a UI button press feedback: it enlarges a scale target, shows additive shine copies of
 * chosen images and plays a click sound. Awake records the target's resting scale and builds the
 * hidden shine objects. The pointer handlers keep two flags, pressed and pointer-inside, and call
 * _animating after each change. _animating starts the update_scale coroutine and turns the shine
 * objects on only while both flags are true. The sound plays on pointer down, or, when
 * sound_after_click is set, from a Button or Toggle listener that _init adds on the first press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public partial class ButtonEffect : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler {
	public enum BtnSound { None, Normal }
	/// <summary>
	/// Static, so one volume applies to every ButtonEffect; each click passes it to
	/// SoundContainer.Play.
	/// </summary>
	public static float sound_volume = 1.6f;

	#region instance
	private const float MIN_BUTTON_SIZE = 10.0f;
	public bool scaling = true;
	public bool shine = true;
	public BtnSound sound = BtnSound.Normal;

	public Transform scalingTarget;
	public Image[] shineTarget;
	public bool sound_after_click;

	/// <summary>
	/// Stays true while the button is held with the pointer over it; update_scale keeps looping
	/// until it turns false.
	/// </summary>
	private bool animating = false;

	/// <summary>
	/// Peak scale factor reached by update_scale; 1.1 makes the target 10% larger than
	/// originalScale.
	/// </summary>
	private float internal_scaling = 1.1f;

	private bool down = false;
	private bool init = false;
	private bool inner = false;

	private GameObject[] objShine;
	private GameObject objShineToggle;

	private Vector3 originalScale;

	private Toggle tglShine;
	/// <summary>
	/// True while an update_scale loop is running, so _animating does not start a second coroutine
	/// on a quick re-press.
	/// </summary>
	private bool isScale = false;
	public void OnPointerDown(PointerEventData data) {
		// Listener hooking waits until the first press and then runs only once, guarded by init.
		_init();
		down = true;
		_animating();
		// Without sound_after_click the sound plays on press, even when the press ends outside the
		// button and no click follows.
		if(sound != BtnSound.None && sound_after_click == false){
			if(ContainerSys.SoundContainer.single != null){
				string s = "BtnClick";
				ContainerSys.SoundContainer.single.Play(s, sound_volume, true);
			}
		}
	}
	public void OnPointerEnter(PointerEventData data) {
		inner = true;
		// Enter and exit matter only while pressed; without a press the effect is already off.
		if (down) {
			_animating();
		}
	}
	public void OnPointerExit(PointerEventData data) {
		inner = false;
		if (down) {
			_animating();
		}
	}
	public void OnPointerUp(PointerEventData data) {
		down = false;
		_animating();
	}

	public void ShineOff(){
	}

	protected override void Awake() {
		base.Awake();
		_MakeBigButton();
	}

	private void _init() {
		if (init) return;
		init = true;

		// With sound_after_click the sound follows the component's own event: Button.onClick, or
		// Toggle.onValueChanged when there is no Button, which fires on both switching on and
		// switching off.
		if (sound != BtnSound.None && sound_after_click) {
			string sound_name = "BtnClick";
			if (ContainerSys.SoundContainer.single != null) {
				Button b = GetComponent<Button>();
				if (b != null) {
					b.onClick.AddListener(()=>{
						ContainerSys.SoundContainer.single.Play(sound_name, sound_volume, true);
					});
				}
				else {
					Toggle t = GetComponent<Toggle>();
					UnityEngine.Events.UnityAction<bool> action = (bool on) => {
						ContainerSys.SoundContainer.single.Play(sound_name, sound_volume, true);
					};
					t.onValueChanged.AddListener(action);
				}
			}
		}
	}
	private void _MakeShine(Transform parent, ref GameObject obj) {
		Image img = parent.GetComponent<Image>();
		if (img == null) return;

		// The shine is a child of the source image, and as first sibling it draws over that image
		// but under the image's other children.
		obj = new GameObject("Shine");
		obj.transform.parent = parent;
		obj.transform.SetAsFirstSibling();

		UtilSys.JUtil.InitTransform(obj.transform);

		Image image = obj.AddComponent<Image>();
		image.sprite = img.sprite;
		image.type = img.type;
		image.color = img.color;

		// Each shine gets its own new Material built from the loaded additive shader.
		Material material = new Material(Bundle.single.LoadShader("ParticleAdditiveStencil", "UI/Additive"));
		image.material = material;

		// Anchors from 0 to 1 with zero size and position stretch the shine over the parent's full
		// rect.
		RectTransform rt = (RectTransform)obj.transform;
		rt.anchorMin = Vector2.zero;
		rt.anchorMax = Vector2.one;
		rt.anchoredPosition = Vector2.zero;
		rt.sizeDelta = Vector2.zero;

		// Shines start hidden; _animating shows them only while the button is held.
		obj.SetActive(false);
	}

	IEnumerator update_scale() {
		float scale = 0.0f;
		while (animating) {
			// Ramps from 0 to 1 at 20 per unscaled second, so full size comes after 0.05 s even
			// when Time.timeScale is 0. Example: after 0.025 s scale is 0.5 and the factor is 1 -
			// 0.5 + 1.1 * 0.5 = 1.05.
			scale = Mathf.Min(1.0f, scale + Time.unscaledDeltaTime * 20.0f);
			scalingTarget.localScale = originalScale * (1.0f - scale + internal_scaling * scale);
			isScale = true;
			yield return null;
		}
		isScale = false;
		// The release snaps straight back to the resting scale, with no shrinking ramp.
		scalingTarget.localScale = originalScale;
	}

	/// <summary>
	/// Takes the scaling target (this object when none is set) and its resting scale, and builds the
	/// additive shine copies of the shine targets, or of the toggle's graphic for a toggle.
	/// </summary>
	private void _MakeBigButton() {
		if (scalingTarget == null) scalingTarget = transform;
		originalScale = scalingTarget.localScale;
		// A button smaller than MIN_BUTTON_SIZE on either side does not swell.
		RectTransform rt = scalingTarget as RectTransform;
		if (rt != null && (rt.rect.width < MIN_BUTTON_SIZE || rt.rect.height < MIN_BUTTON_SIZE)) scaling = false;
		if (!shine) return;
		if (shineTarget != null && shineTarget.Length > 0) {
			objShine = new GameObject[shineTarget.Length];
			for (int i = 0; i < shineTarget.Length; ++i) {
				if (shineTarget[i] != null) _MakeShine(shineTarget[i].transform, ref objShine[i]);
			}
		}
		tglShine = GetComponent<Toggle>();
		if (tglShine != null && tglShine.graphic != null) {
			_MakeShine(tglShine.graphic.transform, ref objShineToggle);
		}
	}

	/// <summary>
	/// The button swells and shines while it is held with the pointer over it, and falls back as
	/// soon as the pointer leaves or lifts.
	/// </summary>
	private void _animating() {
		bool on = down && inner;
		if (scaling && scalingTarget != null) {
			if (on && !animating) {
				animating = true;
				// StartCoroutine needs an active object, so an inactive button only sets the flag
				// and does not enlarge.
				if (!isScale && gameObject.activeInHierarchy) StartCoroutine(update_scale());
			}
			else if (!on) {
				animating = false;
			}
		}
		else {
			// With scaling off or no target, the flag only tracks the pressed-over state, and
			// nothing is resized.
			animating = on;
		}
		if (objShine != null) {
			foreach (GameObject o in objShine) {
				if (o != null) o.SetActive(on);
			}
		}
		// A toggle's shine lights only while it is held and also switched on.
		if (objShineToggle != null) objShineToggle.SetActive(on && tglShine.isOn);
	}

	protected override void OnDisable() {
		base.OnDisable();
	}
	#endregion
}
