/*
 * Sets a title bar's title text and button label and wires the button to a caller-supplied action;
 * all child lookups happen inside SetTitleBtnInfo, since Awake does nothing.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CommonTitleBtn : MonoBehaviour {

    Text m_txtTitle;
    Button m_btn;
    Text m_btnName;

    private void Awake()
    {
      
    }

    public void SetTitleBtnInfo(string title, Action action, string btnName)
    {
        Smart.BeginSearch(transform);
        m_txtTitle = Smart.CHILD<Text>("txt_title");
        m_btn = Smart.CHILD<Button>("obj_common_mid_btn");
        m_btnName = Smart.CHILD<Text>("obj_common_mid_btn/txt_btn");
        m_txtTitle.text = title;
        m_btnName.text = btnName;
        m_btn.onClick.AddListener(() => 
        {
            action();
        });
    }

    
}
