/*
 * A toggle for one value of a game option. Each instance registers in a static map by option type
 * and value, so Select can switch on the matching toggle from code. Turning a toggle on applies
 * its value through ChangeOption, which stores it and then applies its side effect.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SelectOption : MonoBehaviour
{
    public JOptionInfo.EOptionType type;
    public int val;

    /// <summary>
    /// Maps option type to value to instance; a later Awake for the same pair replaces the earlier
    /// entry.
    /// </summary>
    static Dictionary<JOptionInfo.EOptionType, Dictionary<int, SelectOption>> dicSelectOption = new Dictionary<JOptionInfo.EOptionType, Dictionary<int, SelectOption>>();
    public static void ChangeOption(JOptionInfo.EOptionType type, int val)
    {
        // When the stored value is not accepted, no side effect runs.
        if (!Info.optionInfo.Set(type, val))
            return;

        switch (type)
        {
            case JOptionInfo.EOptionType.Music:
                {
                    // Only 1 resumes music; any other value stops it.
                    if (val == 1)
                        ContainerSys.MusicContainer.single.Recover();
                    else
                        ContainerSys.MusicContainer.single.Stop();
                }
                break;
            case JOptionInfo.EOptionType.Graphic:
                {
                    // The scale is inverted: 0 becomes 3 and 2 becomes 1.
                    Info.QualityOfShadow = 3 - val;
                    PageMgr.obj.RefreshQuality();
                }
                break;
            case JOptionInfo.EOptionType.PushAlarm:
                break;
            case JOptionInfo.EOptionType.ParticleEffect:
                {
                    // Only 1 turns particles on.
                    if (val == 1)
                        Info.OpenParticle = true;
                    else
                        Info.OpenParticle = false;
                }
                break;
            case JOptionInfo.EOptionType.BattleEffect:
                // Inverted in the same way as Graphic.
                Info.QualityOfBattle = 3 - val;
                break;
            default:
                break;
        }
    }

    public static void Select(JOptionInfo.EOptionType t, int v)
    {
        // Pairs that are not registered are ignored.
        if (dicSelectOption.ContainsKey(t) && dicSelectOption[t].ContainsKey(v))
            dicSelectOption[t][v].toggle.isOn = true;
    }

    Text text;
    Toggle toggle;
    Outline outline;
    
    void Awake()
    {
        toggle = GetComponent<Toggle>();
        text = Any.CHILD<Text>(transform, "Text");

        if (!dicSelectOption.ContainsKey(type))
        {
            dicSelectOption.Add(type, new Dictionary<int, SelectOption>());
        }
        if (!dicSelectOption[type].ContainsKey(val))
        {
            dicSelectOption[type].Add(val, this);
        }
        else
        {
            dicSelectOption[type][val] = this;
        }
    }

    public void Refresh()
    {
        if (text != null)
        {
        }
    }

    public void Select()
    {
        // Ignores toggle-off calls, so only the toggle that turned on applies its value.
        if (!toggle.isOn)
            return;

        RefreshSibling();
        ChangeOption(type, val);
    }

    void OnDestroy()
    {
        if (dicSelectOption.ContainsKey(type) && dicSelectOption[type].ContainsKey(val))
            dicSelectOption[type].Remove(val);
    }

    void RefreshSibling()
    {
        SelectOption[] options = toggle.group.GetComponentsInChildren<SelectOption>();
        foreach (var opt in options)
        {
            opt.Refresh();
        }
    }

    void Start()
    {
        // Turns on the toggle that matches the stored value, and NotifyToggleOn tells the group so
        // the other toggles in it turn off.
        int v = Info.optionInfo.Get(type);
        if (v == val)
        {
            toggle.isOn = true;
            toggle.group.NotifyToggleOn(toggle);
        }
    }

}
