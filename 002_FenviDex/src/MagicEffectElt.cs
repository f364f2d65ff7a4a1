/*
 * Shows one buff as an icon on a unit's status bar, with an optional stack count, a fill that
 * tracks elapsed duration, and, for effect type 102, a shield bar. Awake caches the child widgets,
 * so it must run before SetEff. SetEff sets up the icon and records the start time, and
 * RefreshData restarts the timer and updates the stack count. Each frame, Update advances the fill
 * from that start time and ChangeProgress resizes the shield bar. MagicEffectElt reads a battle
 * unit's absolute Shield on the level clock, while MagicEffectEltView reads a view's ShieldRate on
 * WorldView.TimeNow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

public class MagicEffectElt : MonoBehaviour 
{
    [HideInInspector]
    public MagicEffect_config info = null;
    [HideInInspector]
    public byte level = 0;

    int uid = 0;
    Image img = null;
    float realLength = 0f;
    Image remain = null;
    Text stack = null;
    float startTime = 0f;
    Image shieldBar = null;
    UnitBattle ownerUnit = null;
    float shieldBarLen = 0;
    float shieldMaxVal = 1f;

    // 获取剩余时间
    public float GetRemainSec()
    {
        // The fill grows from 0 to 1 as time passes, so the unfilled part scales the length:
        // length 10 with fill 0.3 gives 7 seconds. While the fill is hidden it stays at the 0 set
        // in SetEff, so the full length is returned.
        return (1f - remain.fillAmount) * realLength;
    }

	void SetStack ( int buffstack )
	{
		// A count of 1 or less hides the label, so a single stack shows no "x1".
		if ( buffstack > 1 )
		{
			stack.gameObject.SetActive ( true );
			stack.text = "x" + buffstack.ToString ();
		}
		else
		{
			stack.gameObject.SetActive ( false );
		}
	}

    // 设置Buff
    public void SetEff( int uid, int buffstack, MagicEffect_config magicEffCfg, byte levelTo, float buffLength, UnitBattle owner = null )
    {
        if (magicEffCfg == null)
        {
            // A null config returns before any field changes, so an element that was set up keeps
            // its earlier buff.
            return;
        }

        this.uid = uid;
        info = magicEffCfg;
        level = levelTo;
        realLength = buffLength;

        if (info != null && info.Icon != string.Empty)
        {
            // Only icons whose name contains "magic" are drawn; any other icon, or an empty one,
            // hides both images.
            if (info.Icon.Contains("magic"))
            {
                ContainerSys.TexContainer.single.SetSprite(info.Icon, img);
                ContainerSys.TexContainer.single.SetSprite(info.Icon, remain);
                SetStack(buffstack);
                TooltipCreator.Add(this);

                remain.fillAmount = 0f;
                // A zero or negative length is treated as having no countdown, which also keeps
                // Update from dividing by it. The countdown is also hidden in the LabyrinthField
                // world.
                remain.gameObject.SetActive(World.single.eWorldType != World.Type.LabyrinthField && realLength > 0f);

                // 护盾显示
                if (info.EffType1 == 102)
                {
                    // Type 102 needs an owner. The owner's Shield is reset to buffVal[102], and
                    // that value becomes the maximum the bar is scaled against.
                    ownerUnit = owner;
                    ownerUnit.Shield = shieldMaxVal = ownerUnit.buffVal[102];
                    // The bar's width at setup is taken as its full length, so later resizes are
                    // measured against this width.
                    shieldBarLen = shieldBar.rectTransform.rect.width; // 得到横向长度
                    shieldBar.transform.parent.gameObject.SetActive(true);
                }

            }
            else
            {
                img.gameObject.SetActive(false);
                remain.gameObject.SetActive(false);
            }
        }
        else
        {
            img.gameObject.SetActive(false);
            remain.gameObject.SetActive(false);
        }

        // Set last, on the same clock Update reads, so the fill starts from zero at this moment.
        startTime = Time.timeSinceLevelLoad;
    }

    // 设置Buff 根据ID
    public void SetEffID(int idx, short effID, byte lv)
    {
        var EffCfg = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(effID);
        // A missing config passes a zero length, and SetEff then ignores it.
        SetEff(idx, 1, EffCfg, lv, EffCfg != null ? EffCfg.Duration : 0f);
    }

    // 重置Buff，结束时间和叠加层数
    public void RefreshData(float time, int buffstack)
    {
        // The caller's time must be on the Time.timeSinceLevelLoad clock that Update subtracts it
        // from.
        startTime = time;
        SetStack(buffstack);

        if (info.EffType1 == 102)
        {
            // A refreshed shield buff restores the owner's shield to the full buff value.
            ownerUnit.Shield = ownerUnit.buffVal[102];
        }
    }

    // 修改进度事件
    void ChangeProgress()
    {
        // 护盾显示
        if (info.EffType1 == 102)
        {
            float val = ownerUnit.Shield;

            // A shield worn down to exactly zero removes the buff through World by its uid, and
            // the bar is left as it is.
            if (val == 0f)
            {
                World.single.ClearBuff(uid);
                return;
            }

            if (shieldMaxVal <= 0f) shieldMaxVal = 1f;
            if (val > shieldMaxVal) val = shieldMaxVal;

            // The bar scales with the remaining shield: a maximum of 200, a shield of 50 and a
            // width of 120 give 30.
            shieldBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, val / shieldMaxVal * shieldBarLen);
        }
    }

    void Awake()
    {
        img = GetComponent<Image>();
        remain = transform.FindChild("Remain").GetComponent<Image>();
        stack = transform.FindChild("Stack").GetComponent<Text>();
        shieldBar = transform.FindChild("Shield/Fill").GetComponent<Image>();
    }

    void Update()
    {
        // The fill is skipped while the countdown is hidden; the shield bar still updates.
        if (info == null || !gameObject.activeSelf)
        {
            return;
        }

        if (remain.gameObject.activeSelf)
            remain.fillAmount = Mathf.Min((Time.timeSinceLevelLoad - startTime) / realLength, 1f);
        ChangeProgress();
    }

    void OnDestroy()
    {
        if (info.EffType1 == 102)
        {
            shieldBar.transform.parent.gameObject.SetActive(false);

            // Destroying a shield buff clears the owner's shield along with hiding the bar.
            ownerUnit.Shield = 0f;
        }
    }
}

public class MagicEffectEltView : MonoBehaviour
{
    [HideInInspector]
    public MagicEffect_config info = null;
    [HideInInspector]
    public byte level = 0;

    int uid = 0;
    Image img = null;
    float realLength = 0f;
    Image remain = null;
    Text stack = null;
    float startTime = 0f;
    Image shieldBar = null;
    JDRUnitView ownerUnit = null;
    float shieldBarLen = 0;
    float shieldRate = 1f;
    // 获取剩余时间
    public float GetRemainSec()
    {
        return (1f - remain.fillAmount) * realLength;
    }

    void SetStack(int buffstack)
    {
        if (buffstack > 1)
        {
            stack.gameObject.SetActive(true);
            stack.text = "x" + buffstack.ToString();
        }
        else
        {
            stack.gameObject.SetActive(false);
        }
    }

    // 设置Buff
    public void SetEff(int uid, int buffstack, MagicEffect_config magicEffCfg, byte levelTo, float buffLength, JDRUnitView owner = null)
    {
        if (magicEffCfg == null)
        {
            return;
        }

        this.uid = uid;
        info = magicEffCfg;
        level = levelTo;
        realLength = buffLength;

        if (info != null && info.Icon != string.Empty)
        {
            if (info.Icon.Contains("magic"))
            {
                // The countdown image takes the sprite only when the main icon's SetSprite reports
                // success.
                if (ContainerSys.TexContainer.single.SetSprite(info.Icon, img))
                    ContainerSys.TexContainer.single.SetSprite(info.Icon, remain);
                SetStack(buffstack);
                TooltipCreator.Add(this);
                remain.fillAmount = 0f;
                // Unlike the battle element, the countdown here ignores the world type.
                remain.gameObject.SetActive(realLength > 0f);

                // 护盾显示
                if (info.EffType1 == 102)
                {
                    ownerUnit = owner;
                    // This class only records the owner for type 102; the shield value is read as
                    // a rate on each frame.
                    shieldBarLen = shieldBar.rectTransform.rect.width; // 得到横向长度
                    shieldBar.transform.parent.gameObject.SetActive(true);
                }
            }
            else
            {
                img.gameObject.SetActive(false);
                remain.gameObject.SetActive(false);
            }
        }
        else
        {
            img.gameObject.SetActive(false);
            remain.gameObject.SetActive(false);
        }

        // The start time is on the WorldView clock, which RefreshData's time and Update must also
        // use.
        startTime = XSingleton<WorldView>.Singleton.TimeNow;
    }

    // 重置Buff，结束时间和叠加层数
    public void RefreshData(float time, int buffstack)
    {
        startTime = time;
        SetStack(buffstack);

        if (info.EffType1 == 102)
        {
        }
    }

    // 修改进度事件
    void ChangeProgress()
    {
        // 护盾显示
        if (info.EffType1 == 102)
        {
            // The rate is clamped to 0..1 and multiplied by the bar's full width, so 0.5 with a
            // width of 120 gives 60.
            float val = Mathf.Clamp(ownerUnit.ShieldRate,0.0f,1.0f);

            shieldBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, val * shieldBarLen);
        }
    }

    void Awake()
    {
        img = GetComponent<Image>();
        remain = transform.FindChild("Remain").GetComponent<Image>();
        stack = transform.FindChild("Stack").GetComponent<Text>();
        shieldBar = transform.FindChild("Shield/Fill").GetComponent<Image>();
    }

    void Update()
    {
        // The fill is skipped while the countdown is hidden; the shield bar still updates.
        if (info == null || !gameObject.activeSelf)
        {
            return;
        }

        if (remain.gameObject.activeSelf)
            remain.fillAmount = Mathf.Min((XSingleton<WorldView>.Singleton.TimeNow - startTime) / realLength, 1f);
        ChangeProgress();
    }

    void OnDestroy()
    {
        if (info.EffType1 == 102)
        {
            // Only the bar is hidden here; this class never changes the owner's shield.
            shieldBar.transform.parent.gameObject.SetActive(false);
        }
    }
}
