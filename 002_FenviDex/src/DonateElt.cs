/*
 * Shows one donation choice: a text label set through SetDonateItemInfo and a selection marker
 * toggled by SetSelectState, both found once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class DonateElt : MonoBehaviour {

    Text m_txtDesc;
    GameObject m_objSelected;

    void Awake() {
        m_txtDesc = Any.CHILD<Text>(transform, "txt_name");
        m_objSelected = Any.CHILD<Transform>(transform, "obj_select").gameObject;
    }

    public void SetDonateItemInfo(string desc) {
        m_txtDesc.text = desc;
    }

    public void SetSelectState(bool isSelected) {
        m_objSelected.SetActive(isSelected);
    }

    // Use this for initialization
    void Start() {

    }
}
