/*
 * Holds one integer setting per EOptionType. The values are loaded from PlayerSettingAccount when
 * the object is constructed, and Set writes a value back only when it changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JOptionInfo
{
	public enum EOptionType
	{
		Music,
		Sound,
		Graphic,
		PushAlarm,
		ControlPad,
		Vibration,
		Quality,
		IntensityBattleScreen,
		AutoTag,
		ParticleEffect,
		BattleEffect,
	}

	private Dictionary<EOptionType, int> dicOption = new Dictionary<EOptionType, int>();

	public JOptionInfo()
	{
		// Casting i to EOptionType only works because the enum values run from 0 to n-1 with no
		// gaps. Graphic and BattleEffect default to 2 and every other option defaults to 1.
		int nCount = Enum.GetValues(typeof(EOptionType)).Length;

		for (int i = 0; i < nCount; i++)
		{
			int nVal = PlayerSettingAccount.GetInt(GetKey((EOptionType)i), i == (int)EOptionType.Graphic || i == (int)EOptionType.BattleEffect ? 2 : 1, false);
			dicOption.Add((EOptionType)i, nVal);
		}
	}

	public int Get(EOptionType type)
	{
		return dicOption[type];
	}

	public bool Set(EOptionType type, int val)
	{
		if (dicOption[type] == val)
			return false;

		dicOption[type] = val;

		PlayerSettingAccount.SetInt(GetKey(type), val, false);

		return true;
	}
	
	private static string GetKey(EOptionType type)
	{
		return "Option_" + type.ToString();
	}
}
