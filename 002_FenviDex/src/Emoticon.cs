/*
 * Each Emoticon sits on a UI slot for one side of a match and stores itself under its TARGET in a
 * static table during Awake. AutoRegister then maps the character UIDs of each side's unit list to
 * that slot, so FireEmoticon can turn a sender and receiver UID pair into two slot positions and
 * sizes for EmoticonFly.Create. In enabled world types, Start makes the allowed slots clickable;
 * ShowList then spawns the Emoticons picker over the slot and sets the UID it sends to. Both
 * tables are static and outlive the slots, so Unregister must clear them before slots wake again,
 * because Dictionary.Add throws on a repeated key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Emoticon : MonoBehaviour
{
    /// <summary>
    /// Slot roles. MAX ends the range that AutoRegister loops over, and ShowList rejects it.
    /// </summary>
    public enum TARGET
    {
        ITS_ME,
        PARTY_A,
        PARTY_B,
        OPPONENT,
        MAX,
    }

    /// <summary>
    /// NONE = -1 keeps SMILE at 0, so a picker button index casts straight to a face. EmoticonFly
    /// loads the sprite named "EMT_" plus the face name.
    /// </summary>
    public enum FACE
    {
        NONE = -1,
        SMILE,
        WOW,
        LAUGH,
        CONFUSE,
        CRYING,
        ANGRY,
        UPSET,
        MAX,
    }

    public TARGET target;
    [HideInInspector]
    public float size = 1f;

    /// <summary>
    /// One slot per TARGET. A second slot with the same target waking before Unregister makes Add
    /// throw.
    /// </summary>
    static Dictionary<TARGET, Emoticon> dicByTarget = new Dictionary<TARGET, Emoticon>();
    /// <summary>
    /// Character UID to slot, filled by AutoRegister and read by FireEmoticon.
    /// </summary>
    static Dictionary<string, Emoticon> dicByCharUID = new Dictionary<string, Emoticon>();

    void Awake()
    {
        dicByTarget.Add(target, this);

        RectTransform tr = (RectTransform)transform;
        size = tr.sizeDelta.x;
    }

    void Start()
    {
        if (IsEnable() == false) return;
        // The own slot never gets a button, and ShowList also rejects ITS_ME.
        if (target == TARGET.ITS_ME) return;

        // In PVP-style worlds the party slots stay unclickable, and in Raid the opponent slot
        // does. So in PVP only the opponent can be picked, and in Raid only the party.
        if (World.single.eWorldType == World.Type.PVP || World.single.eWorldType == World.Type.GuildWarPVP || World.single.eWorldType == World.Type.PK || World.single.eWorldType == World.Type.Combat )
        {
            if (target == TARGET.PARTY_A || target == TARGET.PARTY_B) return;
        }
        else if (World.single.eWorldType == World.Type.Raid)
        {
            if (target == TARGET.OPPONENT) return;
        }

        var btn = gameObject.AddComponent<Button>();
        var eff = gameObject.AddComponent <ButtonEffect>();

        btn.onClick.AddListener(() => ShowList());
        // Only the OPPONENT and PARTY_B slots open the picker by themselves as a hint.
        if (target == TARGET.OPPONENT || target == TARGET.PARTY_B)
        {
            StartCoroutine(_AutoShow());
        }
    }

    /// <summary>
    /// Waits while a main hero exists and mustMoving is false, then waits 2 more seconds. A
    /// per-target PlayerPrefs counter caps the hint at two showings: stored counts 0 and 1 show it,
    /// and 2 stops it.
    /// </summary>
    IEnumerator _AutoShow()
    {
        while (World.mainHero != null  && World.mainHero.mustMoving == false) yield return null;
        yield return new WaitForSeconds(2f);

        string key = "help_emoticon_" + target.ToString();
        int cnt_show = PlayerPrefs.GetInt(key, 0);
        if (cnt_show < 2)
        {
            PlayerPrefs.SetInt(key, cnt_show + 1);
            ShowList(true);
        }
    }

    /// <summary>
    /// True only in PVP, GuildWarPVP, Raid and Combat. It is false when no World exists.
    /// </summary>
    public bool IsEnable()
    {
        if (World.single == null) return false;
        return (World.single.eWorldType == World.Type.PVP ||
                World.single.eWorldType == World.Type.GuildWarPVP ||
                World.single.eWorldType == World.Type.Raid ||
                World.single.eWorldType == World.Type.Combat);
    }

    /// <summary>
    /// A manual click sets the counter straight to 2, so the automatic hint never appears again for
    /// this target. The picker then opens without help.
    /// </summary>
    public void ShowList()
    {
        string key = "help_emoticon_" + target.ToString();
        int cnt_show = PlayerPrefs.GetInt(key, 0);
        if (cnt_show < 2)
        {
            PlayerPrefs.SetInt(key, 2);
        }
        ShowList(false);
    }

    public void ShowList(bool help)
    {
        if (target == TARGET.ITS_ME || target == TARGET.MAX) return;
        if (Watcher.activated == false)  return;
         
        // Any open picker is closed before the checks below, so it closes even when the new one is
        // not created.
        if (Emoticons.obj) Emoticons.obj.Hide();

        if (PageMgr.obj == null) return;
        if (World.single == null) return;

        // The picker is a copy of the "MenuEmoticon" template under PageMgr.obj, drawn last, and
        // placed on and sized to this slot so it covers it.
        GameObject uiOrigin = UIContainer.single.Get("MenuEmoticon");
        GameObject ui = ContainerSys.ContainerMonitor.Instantiate<GameObject>(uiOrigin);
        ui.name = "MenuEmoticon";

        RectTransform tr = (RectTransform)ui.transform;
        RectTransform my = (RectTransform)transform;
        tr.SetParent(PageMgr.obj.transform);
        tr.SetAsLastSibling();
        tr.position = transform.position;
        tr.localScale = Vector3.one;

        tr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, my.sizeDelta.x);
        tr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, my.sizeDelta.y);

        Emoticons em = ui.GetComponent<Emoticons>();
        if (em)
        {
            // OPPONENT aims at the first non-null enemy. The party slots aim at mainHeroEx[0] or
            // [1]. If no unit is found, uidTo is left unchanged.
            if (target == TARGET.OPPONENT)
            {
                // 임의로 하나를 대상으로 지정
                if (World.single.enemies != null)
                {
                    foreach (var unit in World.single.enemies)
                    {
                        if (unit)
                        {
                            em.uidTo = unit.GetNetCharUID();
                            break;
                        }
                    }
                }
            }
            else if (target == TARGET.PARTY_A)
            {
                if (World.mainHeroEx.Count > 0 && World.mainHeroEx[0]) em.uidTo = World.mainHeroEx[0].GetNetCharUID();
            }
            else if (target == TARGET.PARTY_B)
            {
                if (World.mainHeroEx.Count > 1 && World.mainHeroEx[1]) em.uidTo = World.mainHeroEx[1].GetNetCharUID();
            }

            // The help flag only activates objHelp, which Emoticons.Start checks to lay out the
            // hint.
            if (help) em.objHelp.SetActive(true);
        }

		Any3D.AddGUIEffect(transform, "btnpressround", string.Empty, 1.0f, false);
    }

    public void RegisterCharUID(string uidChar)
    {
        // Throws if this UID is already registered, even to another slot.
        dicByCharUID.Add(uidChar, this);
    }

    /// <summary>
    /// Visits every TARGET before MAX and skips targets without a slot. Each slot takes the UIDs of
    /// its list: heroes, heroesEx[0], heroesEx[1] or enemies. Running it twice without Unregister
    /// throws on the first repeated UID.
    /// </summary>
    public static void AutoRegister()
    {
        if (World.single == null) return;

        for (TARGET tg = TARGET.ITS_ME; tg != TARGET.MAX; tg ++)
        {
            Emoticon em;
            if (dicByTarget.TryGetValue(tg, out em) == false) continue;

            switch (tg)
            {
                case TARGET.ITS_ME:
                    if (World.single.heroes != null)
                    {
                        foreach (var unit in World.single.heroes)
                        {
                            if (unit) em.RegisterCharUID(unit.GetNetCharUID());
                        }
                    }
                    break;

                case TARGET.PARTY_A:
                    if (World.single.heroesEx != null && World.single.heroesEx.Count > 0)
                    {
                        foreach (var unit in World.single.heroesEx[0])
                        {
                            if (unit) em.RegisterCharUID(unit.GetNetCharUID());
                        }
                    }
                    break;

                case TARGET.PARTY_B:
                    if (World.single.heroesEx != null && World.single.heroesEx.Count > 1)
                    {
                        foreach (var unit in World.single.heroesEx[1])
                        {
                            if (unit) em.RegisterCharUID(unit.GetNetCharUID());
                        }
                    }
                    break;

                case TARGET.OPPONENT:
                    if (World.single.enemies != null)
                    {
                        foreach (var unit in World.single.enemies)
                        {
                            if (unit) em.RegisterCharUID(unit.GetNetCharUID());
                        }
                    }
                    break;

            }
        }
    }

    public static void Unregister()
    {
        dicByCharUID.Clear();
        dicByTarget.Clear();
    }

    /// <summary>
    /// Does nothing unless both UIDs are registered. The flight runs between the two slots' world
    /// positions, using their widths as sizes.
    /// </summary>
    public static void FireEmoticon(string uidFrom, string uidTo, FACE face)
    {
        Emoticon emFrom;
        if (dicByCharUID.TryGetValue(uidFrom, out emFrom) == false) return;

        Emoticon emTo;
        if (dicByCharUID.TryGetValue(uidTo, out emTo) == false) return;

        EmoticonFly.Create(face, emFrom.transform.position, emTo.transform.position, emFrom.size, emTo.size);
    }

}
