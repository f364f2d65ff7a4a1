/*
 * One unit element in the unit unlock chart. It draws link lines to its prerequisite elements,
 * shows rarity, head icon, name and recruit bonus, marks locked, recruitable or owned state, and
 * opens an info popup on click. InitPreUnitLinks runs only when PageUnitInfo.obj exists. Lines are
 * cached by prerequisite ID, so repeated calls reuse them and only update their enabled state.
 */
using FastBuf;
using UnityEngine;
using UnityEngine.UI;
using ContainerSys;
using System.Collections.Generic;

/// <summary>
/// 英雄图鉴政堂里元素
/// </summary>
public class UnlockUnitElt : MonoBehaviour {
	public short UnitTableID = 1;

	private UUISpriteSelector m_imgRare;
	private Image m_imgBGPlate;			// 底板
	private Image m_imgHeadR;
	private Text m_txtName;

	private Text m_txtAttrAdd;	// 属性加成
	private GameObject m_objAttrAdd;
	private GameObject m_objLock;		// 未解锁遮罩
	private GameObject m_objEnableRing;	// 解锁队列就绪图标

	private AlarmIcon m_alarm;

	/// <summary>
	/// Keyed by the prerequisite element's UnitTableID; each value is the line drawn from it to
	/// this element.
	/// </summary>
	private Dictionary<int, UnlockLinkLine> m_dictUnlockLines = new Dictionary<int, UnlockLinkLine>();

	
	/// <summary>
	/// Lines are parented to rtParent and moved to the first sibling so they draw beneath the
	/// elements.
	/// </summary>
	public void InitPreUnitLinks(Transform rtParent) {
		
		if (null != PageUnitInfo.obj) {
			List<UnlockUnitElt> listPreElts = PageUnitInfo.obj.GetPreUnitElts(UnitTableID);
			int nPreCnt = listPreElts.Count;
			RectTransform rtThis = GetComponent<RectTransform>();

            List<ConfigMgrHelper.RecruitUnitParam> cU = ConfigMgrHelper.GetRecruitParams(UnitTableID);
			for (int i = 0; i < nPreCnt; ++i) {
				// 取连线
				UnlockLinkLine linkLine = null;
				m_dictUnlockLines.TryGetValue(listPreElts[i].UnitTableID, out linkLine);
				if (null == linkLine) {
					RectTransform rtPrev = listPreElts[i].GetComponent<RectTransform>();

					// 实例化连线
					GameObject objLine = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("UnlockLinkLine"));
					RectTransform rtLine = objLine.GetComponent<RectTransform>();
					rtLine.SetParent(rtParent);
					rtLine.SetAsFirstSibling();
					UtilSys.JUtil.InitTransform(rtLine);
					linkLine = objLine.GetComponent<UnlockLinkLine>();
					m_dictUnlockLines.Add(listPreElts[i].UnitTableID, linkLine);

					// 排布连线位置
					Vector2 v2ThisToPre = rtThis.anchoredPosition - rtPrev.anchoredPosition;
					float fLength = v2ThisToPre.magnitude;
					float fAngle = Vector2.Angle(v2ThisToPre, Vector2.right);
					fAngle = (Mathf.RoundToInt(fAngle));
					if (v2ThisToPre.y < 0) {
						fAngle *= -1.0f;
					}
					rtLine.localRotation = new Quaternion(0, 0, fAngle, 0); 
					rtLine.localEulerAngles = new Vector3(0, 0, fAngle);
					// The line sits at the midpoint of the two elements, is as long as their
					// distance and 4 units thick.
					rtLine.anchoredPosition = Vector2.Lerp(rtPrev.anchoredPosition, rtThis.anchoredPosition, 0.5f);
					rtLine.sizeDelta = new Vector2(fLength, 4.0f);

					RectTransform rtArrow = rtLine.FindChild("UnlockArrow").GetComponent<RectTransform>();
					// Sets the arrow's x to half this element's width minus 6, e.g. width 100
					// gives 44.
					rtArrow.anchoredPosition = new Vector2(rtThis.sizeDelta.x * 0.5f - 6.0f, rtArrow.anchoredPosition.y);
				}
				// A line is enabled when the player owns the prerequisite unit.
				linkLine.SetLinkEnable(null != Info.GetUnitInfoByID(listPreElts[i].UnitTableID));
			}
		}
	}
	
	/// <summary>
	/// Stops when the unit has no config. Owned state comes from Info, and recruitable state from
	/// the explore record's IsRecruit.
	/// </summary>
	public void RefreshInfo() {
		Unit_config cfg = ConfigMgr.getInstance().getByEntry<Unit_config>(UnitTableID);
		if (null == cfg) {
			return;
		}

		m_alarm.param = UnitTableID;

		bool bGot = (null != Info.GetUnitInfoByID(UnitTableID));

		LJHeroRecruitInfo jInExplore = ConfigMgrHelper.GetCanExploreUnit(UnitTableID);
		bool bCanRecurit = ((null != jInExplore) && jInExplore.IsRecruit);

		m_imgRare.SetIndex(cfg.Rare);
		TexContainer.single.SetSprite(cfg.Icon + "_R", m_imgHeadR);
		m_txtName.text = STR.Get(cfg.Prefixes);
		// RecruitStat is read as a decimal int list: the first entry is an attribute ID and the
		// second a buff value, which RealBuffVal turns into a fraction shown as a percent with one
		// decimal. With fewer than two entries the text is cleared.
		List<int> refAttrAdd = StrParser.ParseDecIntList(cfg.RecruitStat, 0);
		if (refAttrAdd.Count >= 2) {
			m_txtAttrAdd.text = Info.GetAttrName((short)refAttrAdd[0]) + "+" + (BattleBuffUtil.RealBuffVal(refAttrAdd[1]) * 100.0f).ToString("0.0") + "%";
			// The bonus plate is sized to the text's preferred width plus 15.
			m_objAttrAdd.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_txtAttrAdd.preferredWidth + 15);
		} else {
			m_txtAttrAdd.text = string.Empty;
		}

		// Unowned units get a grey material on the plate; owned units have it cleared.
		m_imgBGPlate.material = (bGot ? null : new Material(Bundle.single.LoadShader("GreyBluescale_Stencil", "UI/GreyBlue")));
		// Three states: owned shows neither overlay, recruitable but unowned shows the ring, and
		// anything else shows the lock.
		m_objLock.SetActive(!bGot && !bCanRecurit);
		m_objEnableRing.SetActive(!bGot && bCanRecurit);

		// Removes any effect that ShowUnlockEffect attached, so a refresh clears an unlock effect
		// that was playing.
		Transform tfUnlockEffect = transform.FindChild("unlock_effect");
		if (null != tfUnlockEffect) {
			Destroy(tfUnlockEffect.gameObject);
		}
	}

	public void ShowAttrAdd(bool _bShow) {
		m_objAttrAdd.SetActive(_bShow);
	}

	/// <summary>
	/// The effect is named "unlock_effect" so RefreshInfo can find and remove it. It is placed at
	/// this element's origin with scale 90, and the "reward" sound plays with it.
	/// </summary>
	public void ShowUnlockEffect() {
		GameObject objEffect = ContainerMonitor.Instantiate<GameObject>(EffectSys.EffManager.single.GetExtern("lz_ui_yingxiongjiesuo"));
		objEffect.name = "unlock_effect";
		objEffect.transform.SetParent(transform);
		objEffect.transform.localPosition = new Vector3(0, 0, 0);
		objEffect.transform.localScale = new Vector3(90, 90, 90);
		objEffect.SetActive(true);

		ContainerSys.SoundContainer.single.Play("reward", 1.4f);
	}

	/// <summary>
	/// Opens the unlock info popup for this unit and, when PageUnitInfo.obj exists, records this
	/// element as its selection.
	/// </summary>
	protected void ShowPopInfo() {
		PageUnlockUnitInfo pageInfo = (PageUnlockUnitInfo)PageMgr.Add("PopupUnlockUnitInfo");
		pageInfo.SetUnitInfo(UnitTableID);
		if (null != PageUnitInfo.obj) {
			PageUnitInfo.obj.SelectedUnlockUnitElt = this;
		}
	}

	protected void Awake() {

		m_imgBGPlate = transform.FindChild("Plate").GetComponent<Image>();
		m_imgRare = transform.FindChild("ImageRare").GetComponent<UUISpriteSelector>();
		m_imgHeadR = transform.FindChild("Head_R").GetComponent<Image>();
		m_txtName = transform.FindChild("Name").GetComponent<Text>();
		m_txtAttrAdd = transform.FindChild("ImageAttrPlate/AttrValue").GetComponent<Text>();
		m_objAttrAdd = transform.FindChild("ImageAttrPlate").gameObject;
		m_objLock = transform.FindChild("Lock").gameObject;
		m_objEnableRing = transform.FindChild("EnableRing").gameObject;
		m_alarm = transform.FindChild("AlarmIcon").GetComponent<AlarmIcon>();

        gameObject.GetComponent<Button>().onClick.AddListener(() => {
			ShowPopInfo();
		});
	}

	protected void Start() {
	}
	protected void OnDestroy() {
	}
}
