/*
 * Fills one row of a gold purchase result: diamonds spent, gold received and the multiplier. Awake
 * finds the text fields and the Critical object by child path, so SetResult works only after
 * Awake; the Critical object shows only when the rate is above 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyGoldResultElt : MonoBehaviour {
	
	#region instance
	private Text m_txtDiamondCost;
	private Text m_txtGoldCost;
	private Text m_txtCriticalValue;
	private GameObject m_objCritical;
	
	public void SetResult(JClass.Gold_Get_Info info)
	{
		if (info == null)
		{
			GameDebug.LogError("Gold Get Info Error");
			return;
		}
		
		m_txtDiamondCost.text = info.nReqValue.ToString();
		m_txtGoldCost.text = info.nGetValue.ToString();
		// A rate of 3 shows as "X3".
		m_txtCriticalValue.text = "X" + info.nRate.ToString();
		m_objCritical.SetActive(info.nRate > 1);
	}
	
	protected void Awake()
	{	
		m_txtDiamondCost = transform.FindChild("Diamond/Value").GetComponent<UnityEngine.UI.Text>();
		m_txtGoldCost = transform.FindChild("Gold/Value").GetComponent<UnityEngine.UI.Text>();
		m_txtCriticalValue = transform.FindChild("Critical/Value").GetComponent<UnityEngine.UI.Text>();
		m_objCritical = transform.FindChild("Critical").gameObject;
	}
	#endregion
}
