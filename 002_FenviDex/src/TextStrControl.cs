/*
 * Sets the sibling Text to STR_Key's localized string whenever STR returns a non-null string.
 */
using UnityEngine;
public class TextStrControl:MonoBehaviour
{
	public string STR_Key = string.Empty;

	// Use this for initialization
	void Start ()
    {
		if(STR.Get(STR_Key)!=null)
			transform.GetComponent<UnityEngine.UI.Text>().text=STR.Get(STR_Key);
	}
}
