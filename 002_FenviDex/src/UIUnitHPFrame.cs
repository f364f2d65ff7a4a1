/*
 * Drives the HP gauge of a unit or boss portrait. Callers set it up with SetPortrait or SetUnit,
 * SetRaidBoss or SetRBoss, then pass health fractions to SetHPRate. SetHPRate records the fraction
 * the bar shows now and a target, then either sizes the bar at once (while the resurrection page
 * is open) or starts the AnimateHP coroutine. That coroutine fills at a constant speed or eases
 * down over a third of a second with a fading highlight. In team raids and guild dungeons a raid
 * boss's health is split over ten stacked bars, and idxBase tracks which bar is on top.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIUnitHPFrame : MonoBehaviour
{
	public Image m_imgChar;
	public Texture m_MaskCircle;
	public Image m_imgHP;
	public Image m_imgHPBase;
	public Image m_imgHPBright;
	public GUIMagicEffect m_magicEffects;
	public Text m_txtHP;
	public Text m_txtLv;
	public Text m_txtMul;
	public Text m_txtName;
	/// <summary>
	/// Number of stacked bars the whole health is split into; 1 means a single bar, and SetRaidBoss
	/// sets 10 in team-raid and guild-dungeon worlds.
	/// </summary>
	private int m_multiply = 1;
	/// <summary>
	/// Empty and filled colours of the base bar, captured in SetRaidBoss; the base bar is lerped
	/// between them as the top bar drains or fills.
	/// </summary>
	private Color colBaseEmpty;
	private Color colBaseFill;
	/// <summary>
	/// Zero-based index of the bar currently on top; SetRaidBoss starts it at m_multiply - 1 and
	/// AnimateHP shifts it when the shown fraction crosses 0 or 1.
	/// </summary>
	private int idxBase;
	private bool m_mainFrame;
	private string m_strNetCharUID;
	/// <summary>
	/// True while AnimateHP runs, so SetHPRate only retargets the running coroutine instead of
	/// starting another.
	/// </summary>
	private bool m_onAnimatingHP;
	private float m_rateHPToStart;
	private float m_rateHPToTarget;
	private float m_timeHPDropToStart;
	private EHPFrame m_type;
	/// <summary>
	/// Material instance owned by this frame; it is destroyed before each replacement and in
	/// OnDestroy.
	/// </summary>
	private Material m_matChar;

	public EHPFrame frametype
	{
		get
		{
			return m_type;
		}
		set
		{
			m_type = value;
		}
	}

	public bool mainFrame
	{
		set
		{
			m_mainFrame = value;
		}
	}

	public string netCharUID
	{
		get
		{
			return m_strNetCharUID;
		}
	}

	/// <summary>
	/// Pixel width of a full bar for the current frame type; a width divided by it gives a fraction
	/// and a fraction times it gives a width. Main frames use the first HP_GAUGE_WIDTH entry,
	/// others the second.
	/// </summary>
	private float hpGaugeWidth
	{
		get
		{
			switch (frametype)
			{
				case EHPFrame.RaidBoss:
					return PagePlayDungeon.HP_GAUGE_BOSS;
				case EHPFrame.RaidParty:
					return PagePlayDungeon.HP_GAUGE_RAID_PARTY;
				case EHPFrame.Boss:
					return PagePlayDungeon.HP_DUN_BOSS;
				default:
					return m_mainFrame ? PagePlayDungeon.HP_GAUGE_WIDTH[0] : PagePlayDungeon.HP_GAUGE_WIDTH[1];
			}
		}
	}

	public void RefreshBuff()
	{
	}

	public void SetHPRate(float rate, EPotEff effType = EPotEff.None)
	{
		// Keeps the overall fraction for the percentage text and the zero-health check, because
		// rate may be rewritten to a per-bar value.
		float a = rate;
		if (m_multiply > 1 && (World.single.eWorldType == World.Type.TeamRaid || World.single.eWorldType == World.Type.GuildDun))
		{
			// Converts the overall fraction to the top bar's fraction: with m_multiply 10 and
			// idxBase 9, rate 0.95 gives (0.95 - 0.9) * 10 = 0.5, a half-full bar labelled x10.
			// Rate 0.85 gives -0.5, which AnimateHP resolves by rolling down to bar 8 at 0.5.
			rate = (rate - (float)idxBase / (float)m_multiply) * (float)m_multiply;
			int barNumber = idxBase + 1;
			m_txtMul.text = "x" + barNumber.ToString();
			m_txtMul.gameObject.SetActive(barNumber > 1);
		}
		else if ((bool)m_txtMul)
		{
			m_txtMul.gameObject.SetActive(false);
		}
		// The start is read from the bar's current width, so a call made mid-animation continues
		// from what is displayed.
		m_rateHPToStart = m_imgHP.rectTransform.sizeDelta.x / hpGaugeWidth;
		m_rateHPToTarget = rate;
		m_timeHPDropToStart = Time.unscaledTime;
		// While the resurrection page is visible the bar jumps straight to the new size without
		// animating.
		if ((bool)PageRessurection.obj && PageRessurection.obj.gameObject.activeSelf)
		{
			SetHPSizeWithCurrentAnchor(rate);
		}
		else if (!m_onAnimatingHP && base.isActiveAndEnabled)
		{
			StartCoroutine(AnimateHP());
		}
		if (m_txtHP != null)
		{
			// Rounds up, so 0.123 shows as 13%.
			m_txtHP.text = Mathf.Ceil(a * 100f).ToString() + "%";
		}
		// At zero health the portrait gets the greyscale masked shader; otherwise the normal
		// masked shader is restored, but only if the image already has a material.
		if (a <= 0f)
		{
			if (m_matChar != null)
			{
				Destroy(m_matChar);
			}
			m_matChar = new Material(Bundle.single.LoadShader("MaskedTextureGrey", "Custom/MaskedTextureGrey"));
			m_imgChar.material = m_matChar;
			if (m_MaskCircle != null)
			{
				m_imgChar.material.SetTexture("_Mask", m_MaskCircle);
			}
			m_imgChar.material.SetTexture("_MainTex", m_imgChar.mainTexture);
		}
		else if (m_imgChar.material != null)
		{
			if (m_matChar != null)
			{
				Destroy(m_matChar);
			}
			m_matChar = new Material(Bundle.single.LoadShader("MaskedTexture", "Custom/MaskedTexture"));
			m_imgChar.material = m_matChar;
			if (m_MaskCircle != null)
			{
				m_imgChar.material.SetTexture("_Mask", m_MaskCircle);
			}
			m_imgChar.material.SetTexture("_MainTex", m_imgChar.mainTexture);
		}
		// A non-zero effect type plays a one-shot GUI effect on the portrait's parent; damage over
		// time also shakes the frame.
		if (effType != 0 && m_imgChar != null && base.gameObject.activeSelf)
		{
			switch (effType)
			{
				case EPotEff.DotDmg:
					Any3D.AddGUIQuake(base.gameObject, 16f, 0f);
					Any3D.AddGUIEffect(m_imgChar.transform.parent, "guibuffdot", string.Empty, 1f, false);
					break;
				case EPotEff.Heal:
					Any3D.AddGUIEffect(m_imgChar.transform.parent, "guibuffheal", string.Empty, 1f, false);
					break;
			}
		}
	}

	/// <summary>
	/// Stores the net character UID and loads the "_R" icon variant; an unknown unit ID leaves the
	/// portrait unchanged.
	/// </summary>
	public void SetPortrait(short sUnitID, string strNetCharUID)
	{
		m_strNetCharUID = strNetCharUID;
		FastBuf.Unit_config unitOrMonsterInfo = ConfigMgrHelper.GetUnitOrMonsterInfo(sUnitID);
		if (unitOrMonsterInfo != null)
		{
			ContainerSys.TexContainer.single.SetSprite(unitOrMonsterInfo.Icon + "_R", m_imgChar);
		}
	}

	public void SetRaidBoss(short unitID)
	{
		// Set first so hpGaugeWidth returns the boss width for this and later SetHPRate calls.
		frametype = EHPFrame.RaidBoss;
		if (World.single.eWorldType == World.Type.TeamRaid || World.single.eWorldType == World.Type.GuildDun)
		{
			m_txtMul.gameObject.SetActive(true);
			m_multiply = 10;
		}
		m_imgHP.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, PagePlayDungeon.HP_GAUGE_BOSS);
		if ((bool)m_imgHPBase)
		{
			m_imgHPBase.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, PagePlayDungeon.HP_GAUGE_BOSS);
		}
		FastBuf.Monster_config byEntry = ConfigMgr.getInstance().getByEntry<FastBuf.Monster_config>(unitID);
		// Falls back to the plain icon name when the "_R" sprite cannot be set.
		if (!ContainerSys.TexContainer.single.SetSprite(byEntry.Icon + "_R", m_imgChar))
		{
			ContainerSys.TexContainer.single.SetSprite(byEntry.Icon, m_imgChar);
		}
		if (m_multiply > 1)
		{
			// Starts with the top bar, so full health shows as bar x10.
			idxBase = m_multiply - 1;
			if ((bool)m_imgHPBase)
			{
				m_imgHPBase.gameObject.SetActive(true);
				colBaseFill = m_imgHPBase.color;
				colBaseEmpty = m_imgHP.color;
			}
		}
		if (World.single != null && World.single.raidBoss != null && m_magicEffects != null)
		{
			m_magicEffects.owner = World.single.raidBoss;
		}
	}

	/// <summary>
	/// Configures a single-bar dungeon boss: multi-bar mode off, the label hidden and both bars
	/// sized to the dungeon boss width.
	/// </summary>
	public void SetRBoss(int unitID)
	{
		frametype = EHPFrame.Boss;
		m_multiply = 1;
		if ((bool)m_txtMul)
		{
			m_txtMul.gameObject.SetActive(false);
		}
		m_imgHP.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, PagePlayDungeon.HP_DUN_BOSS);
		if ((bool)m_imgHPBase)
		{
			m_imgHPBase.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, PagePlayDungeon.HP_DUN_BOSS);
		}
		FastBuf.Monster_config byEntry = ConfigMgr.getInstance().getByEntry<FastBuf.Monster_config>(unitID);
		ContainerSys.TexContainer.single.SetSprite(byEntry.Icon, m_imgChar);
	}

	public void SetUnit(JClass.JUnitInfo infoUnit, long nAccountUID)
	{
		SetPortrait((short)infoUnit.m_sUnitID, infoUnit.GetNetCharUID(nAccountUID));
	}

	public void SetUser(short lv, string userNick)
	{
		if (m_txtLv != null)
		{
			// Level text is the localized prefix followed by the number.
			m_txtLv.text = STR.Get("UI0110") + lv.ToString();
		}
		if (m_txtName != null)
		{
			m_txtName.text = userNick;
		}
	}

	/// <summary>
	/// Runs once per frame until the shown fraction reaches the target. Comparing start with target
	/// fixes the direction for the whole run: filling moves at 0.5 of a bar per second, and
	/// dropping eases over a third of a second.
	/// </summary>
	private IEnumerator AnimateHP()
	{
		m_onAnimatingHP = true;
		while (true)
		{
			if (!base.gameObject.activeSelf)
			{
				m_imgHPBright.enabled = false;
				StopCoroutine(AnimateHP());
				yield return null;
			}
			if (m_rateHPToStart < m_rateHPToTarget)
			{
				float shownRate = m_imgHP.rectTransform.sizeDelta.x / hpGaugeWidth;
				shownRate = Mathf.MoveTowards(shownRate, m_rateHPToTarget, Time.unscaledDeltaTime * 0.5f);
				if (m_multiply > 1)
				{
					// Overshooting a full bar moves to the next bar up; both fractions shift down
					// by 1 and start is reset to 0, so the fill branch keeps running.
					if (shownRate > 1f)
					{
						idxBase++;
						// The base bar reappears when leaving the bottom bar, since a bar now lies
						// beneath.
						if (idxBase == 1 && (bool)m_imgHPBase)
						{
							m_imgHPBase.gameObject.SetActive(true);
						}
						shownRate -= 1f;
						m_rateHPToTarget -= 1f;
						m_rateHPToStart = 0f;
					}
					if ((bool)m_imgHPBase)
					{
						// Example: a top bar at 0.25 gives a base colour halfway between empty and
						// filled.
						m_imgHPBase.color = Color.Lerp(colBaseEmpty, colBaseFill, Mathf.Min(1f, shownRate * 2f));
					}
				}
				SetHPSizeWithCurrentAnchor(shownRate);
				m_imgHPBright.enabled = false;
				// Exact equality works because MoveTowards returns the target itself once within
				// one step.
				if (shownRate == m_rateHPToTarget)
				{
					break;
				}
			}
			else if (m_rateHPToStart > m_rateHPToTarget)
			{
				// dropProgress goes from 0 to 1 over 1/3 s; targetWeight = cos(pi*(dropProgress-1)/2) rises from 0 to 1,
				// so the width eases from start to target.
				float dropElapsed = Time.unscaledTime - m_timeHPDropToStart;
				float dropProgress = Mathf.Clamp(dropElapsed * 3f, 0f, 1f);
				float targetWeight = Mathf.Cos(Mathf.PI * (dropProgress - 1f) / 2f);
				float startWeight = 1f - targetWeight;
				float easedRate = m_rateHPToStart * startWeight + m_rateHPToTarget * targetWeight;
				if (m_multiply > 1)
				{
					if (easedRate < 0f)
					{
						// Dropping below zero moves to the bar beneath; the base bar hides on
						// reaching the bottom bar, and start becomes 1 so easing continues from a
						// full bar.
						idxBase--;
						if (idxBase == 0 && (bool)m_imgHPBase)
						{
							m_imgHPBase.gameObject.SetActive(false);
						}
						easedRate += 1f;
						m_rateHPToTarget += 1f;
						m_rateHPToStart = 1f;
					}
					if ((bool)m_imgHPBase)
					{
						// The base bar turns to its empty colour as the top bar drops below half
						// (easedRate * 2 clamps at 1).
						m_imgHPBase.color = Color.Lerp(colBaseEmpty, colBaseFill, Mathf.Min(1f, easedRate * 2f));
					}
				}
				SetHPSizeWithCurrentAnchor(easedRate);
				// The highlight's alpha equals startWeight, so it fades from opaque to clear as
				// the drop completes.
				m_imgHPBright.enabled = true;
				m_imgHPBright.color = new Color(1f, 1f, 1f, startWeight);
				if (dropProgress >= 1f)
				{
					break;
				}
			}
			else
			{
				// Start equals target, so there is nothing to animate.
				m_imgHPBright.enabled = false;
				break;
			}
			yield return null;
		}
		m_onAnimatingHP = false;
	}

	private void SetHPSizeWithCurrentAnchor(float rate)
	{
		// Negative per-bar rates never produce a negative width.
		rate = Mathf.Max(0f, rate);
		if (m_imgHP != null)
		{
			m_imgHP.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rate * hpGaugeWidth);
		}
	}

	private void OnDisable()
	{
		// Coroutines stop when the GameObject is deactivated, so the flag is cleared to let the
		// next SetHPRate start a new one.
		m_onAnimatingHP = false;
		m_imgHPBright.enabled = false;
	}

	private void OnDestroy()
	{
		if (m_matChar != null)
		{
			Destroy(m_matChar);
		}
	}
}
