/*
 * Drives a unit's HP bar. SetOwner fills the special-stat text and switches friendly units to
 * sprite index 0. Start caches the front image and its full width, and SetRate scales that width
 * by the clamped rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitHp : MonoBehaviour {
	public void SetOwner(UnitBattle unit, float radiusTo)
	{
		var info = ConfigMgrHelper.GetUnitOrMonsterInfo((short)unit.unitInfo.m_sUnitID);
		specialText = this.transform.FindChild("SpecailStat").GetComponent<Text>();
		specialText.text = Info.GetSpecialStatStringWithColor(info.SpecialStat);

		if (unit.friendly)
			SetFriendBar();
	}

	public void SetFriendBar()
	{
		var spr = transform.FindChild ("UnitHpFront").GetComponent<UUISpriteSelector>();
		spr.SetIndex(0);
	}

	private Text specialText;

	public void SetRate(float rate)
	{
		if (rate <= 0f)
		{
			// A rate of zero or less parks the bar far along x rather than hiding it, and this
			// method never moves it back.
			transform.localPosition = new Vector3(9999, 0, 0);
			return;
		}
		else
		{
			if (!gameObject.activeSelf)
				gameObject.SetActive(true);
		}

		// hpFront stays null until Start runs, so earlier calls only toggle activation.
		if (null == hpFront)
			return;

		rate = Mathf.Clamp( rate, 0.0f, 1.0f);
		hpFront.rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, rate*frontSizeX);
	}

	float frontSizeX;
	Image hpFront;

	/// <summary>
	/// 유닛이 카메라에 보일 떄 처리하는 함수
	/// 카메라의 바뀔때도 이 함수를 호출
	/// </summary>
	private void OnBecameVisible()
	{
		if( World.single ) this.enabled = true;
	}

	void Start()
	{
		hpFront = transform.FindChild ("UnitHpFront").GetComponent<Image>();
		frontSizeX = hpFront.rectTransform.rect.width;
	}
}
