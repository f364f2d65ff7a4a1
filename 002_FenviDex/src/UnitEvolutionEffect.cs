/*
 * Effect whose instance is registered in OnEnable; either Show method destroys the effect's
 * GameObject two seconds later through a named Invoke.
 */
using System;
using UnityEngine;

public class UnitEvolutionEffect : MonoBehaviour
{
	public static UnitEvolutionEffect obj;

	public void ShowGrowthEffect()
	{
		Invoke("OpenGrowthInfo", 2f);
	}

	public void ShowPromotionEffect()
	{
		Invoke("OpenPromotionInfo", 2f);
	}

	private void OnEnable()
	{
		obj = this;
	}

	private void OpenGrowthInfo()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void OpenPromotionInfo()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
