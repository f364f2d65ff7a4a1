/*
 * Runs one guild war skill button: it checks whether a skill may be cast, sends the cast request
 * and draws the cooldown. OnPressAtk applies a per-skill check and then requests the cast on the
 * selected tile. UpdateCooltime is fed a progress rate and draws a radial overlay with a countdown
 * until the rate reaches 1, then hides it and plays a completion effect once. RefreshButtonColor
 * keeps the tint and clickability in step with that overlay. Awake finds the child images, so it
 * must run before the other methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenviDex;
using JDict;

public class GuildWarSkillButton : MonoBehaviour
{
    /// <summary>
    /// Values are cast to byte and sent as the skill type in the cast request.
    /// </summary>
    public enum Type : int
    {
        Ping = 1,
        Detect = 2,
        Meteo = 3,
        Haste = 11,
        Recovery = 21,
    }

    public Type type;

    Button button;
    ButtonEffect buttonEffect;

    float elapsedCoolFinish = 0f;
    Image imgBtn;
    Image imgCool;
    Image imgCoolFinish;
    Image imgCoolLight;
    Text imgCoolSec;

    /// <summary>
    /// The int argument, not the type field, chooses the checks; a failed check returns before any
    /// request is sent, and types without a branch go straight to the request.
    /// </summary>
    public void OnPressAtk(int type)
    {
        if(type == (int)GuildWarSkillButton.Type.Detect)
        {
            // Detect is dropped silently while the world still holds detect effects.
            if (GuildWarWorld.obj && GuildWarWorld.obj.eff_detect.Count > 0)
            {
                return;
            }
        }
        else if(type == (int)Type.Meteo)
        {
            var selectTile = Info.GuildWarManager.selectTile;
            var x = selectTile.m_byPosX;
            var y = selectTile.m_byPosY;

            // The map is keyed by x then y; a selected tile missing from it sends nothing, and an
            // HQ or haste tower tile shows message UI1054 instead.
            if (!Info.GuildWarManager.m_dicMap.ContainsKey(x))
            {
                return;
            }
            if (!Info.GuildWarManager.m_dicMap[x].ContainsKey(y))
            {
                return;
            }

            var tile = Info.GuildWarManager.m_dicMap[x][y];
            if (tile.m_sValue == (short)JClass.EGWarMapFeature.eStructureHQ)
            {
                PageMgr.AddSystemMessage("UI1054", string.Empty, string.Empty, string.Empty);
                return;
            }
            else if (tile.m_sValue == (short)JClass.EGWarMapFeature.eStructureHasteTower)
            {
                PageMgr.AddSystemMessage("UI1054", string.Empty, string.Empty, string.Empty);
                return;
            }
        }
        else if(type == (int)Type.Haste)
        {
            // Haste is scout-only and Recovery soldier-only; with no own user the job check is
            // passed over.
            if(Info.GuildWarManager.ownUser != null)
            {
                if (Info.GuildWarManager.ownUser.m_byJob != (byte)EGWarJob.eScout)
                {
                    PageMgr.AddSystemMessage("UI0828", string.Empty, string.Empty, string.Empty);
                    return;
                }
            }

            var skillConfig = ConfigMgrHelper.GetGuildWarBuffConfigInfo((byte)type);
            if(skillConfig != null)
            {
                // The buff's MaintainTime is stored before the request is sent.
                Info.GuildWarManager.nUseSkillHasteCnt = skillConfig.MaintainTime;
            }
        }
        else if(type == (int)Type.Recovery)
        {
            if (Info.GuildWarManager.ownUser != null)
            {
                if (Info.GuildWarManager.ownUser.m_byJob != (byte)EGWarJob.eSoldier)
                {
                    PageMgr.AddSystemMessage("UI0828", string.Empty, string.Empty, string.Empty);
                    return;
                }
            }
        }

        JGuildClient.Obj.GWarBattleSkillCast_REQ((byte)type, Info.GuildWarManager.selectTile.m_byPosX, Info.GuildWarManager.selectTile.m_byPosY);
    }

    /// <summary>
    /// bActive forces the dimmed, disabled look even with no cooldown showing.
    /// </summary>
    public void RefreshButtonColor(bool bActive = false)
    {
        Color color = Color.white;
        if (imgCool.gameObject.activeSelf || bActive)
        {
            color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
        }

        imgBtn.color = color;
        // When the Button sits on a child object, its own Image is tinted too.
        if (imgBtn.gameObject != button.gameObject)
        {
            button.GetComponent<Image>().color = color;
        }

        button.interactable = ((!imgCool.gameObject.activeSelf && !bActive));
        buttonEffect.enabled = ((!imgCool.gameObject.activeSelf && !bActive));
    }

    public void SetSkillIcon(string skill_icon)
    {
        ContainerSys.TexContainer.single.SetSprite(skill_icon, imgBtn);
        RefreshButtonColor();
        imgCool.gameObject.SetActive(false);
    }

    public void StartUseAni(bool bStart)
    {
        if(bStart)
        {
            StartCoroutine(_start_use_ani());
        }
        else
        {
            if(imgCoolFinish.gameObject.activeSelf)
                imgCoolFinish.gameObject.SetActive(false);
        }
    }

    public void UpdateCooltime(float rate, string sec)
    {
        if (!this.gameObject.activeSelf) return;

        if (rate < 1f)
        {
            if (!imgCool.gameObject.activeSelf) imgCool.gameObject.SetActive(true);

            if (imgCoolSec.text != sec)
            {
                imgCoolSec.text = sec;
            }
            elapsedCoolFinish = 0f;
            RefreshButtonColor();

            RectTransform rt = (RectTransform)imgCoolLight.transform;
            imgCool.fillAmount = rate;
            // Example: rate 0.25 gives rad π/2, so the light sits at (55, 0) on a 55-unit circle,
            // turned (0.25 - 0.02) × -360 = -82.8 degrees.
            rt.localEulerAngles = new Vector3(0f, 0f, (rate - 0.02f) * -360f);
            float rad = rate * Mathf.PI * 2f;
            rt.anchoredPosition = new Vector2(Mathf.Sin(rad) * 55f, Mathf.Cos(rad) * 55f);
        }
        else if (rate >= 1.0f)
        {
            // elapsedCoolFinish is reset on each call with rate below 1, so gap is 0 only on the
            // first full-rate call after a cooldown, and the hide and effect run once.
            var gap = elapsedCoolFinish;
            elapsedCoolFinish += Time.unscaledDeltaTime;
            if (gap < 0.5f && gap == 0)
            {
                imgCool.gameObject.SetActive(false);
                Any3D.AddGUIEffect(transform, "coolcomplete", "coolcomplete", 1, false);
                RefreshButtonColor();
            }
        }
    }

    /// <summary>
    /// Alpha follows sin(rate·π) with rate growing 1.2 per second, clamped to 0–0.75, so the glow
    /// shows for about 0.83 s of each 1.67 s cycle; the loop ends once StartUseAni(false)
    /// deactivates the image.
    /// </summary>
    IEnumerator _start_use_ani()
    {
        if (!imgCoolFinish.gameObject.activeSelf)
            imgCoolFinish.gameObject.SetActive(true);

        var col = imgCoolFinish.color;
        float rate = 0f;

        while(true)
        {
            if(!imgCoolFinish.gameObject.activeSelf)
            {
                break;
            }

            rate += Time.unscaledDeltaTime * 1.2f;
            float alpha = Mathf.Clamp(Mathf.Sin(rate * 3.14159f), 0f, 0.75f);
            col.a = alpha;
            imgCoolFinish.color = col;

            yield return null;
        }
    }

    void Awake()
    {
        imgBtn = GetComponent<Image>();

        Smart.BeginSearch(this);
        imgCool = Smart.CHILD<Image>("Circle");
        imgCoolSec = Smart.CHILD<Text>("Circle/Second");
        imgCoolLight = Smart.CHILD<Image>("Circle/CLight");
        imgCoolFinish = Smart.CHILD<Image>("CoolFinish");

        button = GetComponentInChildren<Button>();
        buttonEffect = GetComponentInChildren<ButtonEffect>();
    }
}
