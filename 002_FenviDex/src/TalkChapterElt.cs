/*
 * One chapter button in the talk replay list. SetInfo stores the chapter's talk groups and styles
 * the label by how the chapter compares with lastChapterID. OnClick passes this element to
 * PageTalkPlayer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

public class TalkChapterElt : MonoBehaviour {

	public Text m_txtName;
	public GameObject m_objSelected;

	List<TalkBoxReplay_config> m_talkGroups;

	string m_chapterName = string.Empty;
	string m_chapterNo = string.Empty;


	void Awake() {

		if(m_objSelected != null) {
			m_objSelected.SetActive(false);
		}
	}


	public bool select {
		set {
			if(m_objSelected != null) {
				m_objSelected.SetActive(value);
			}
		}
	}

	public string chapterName {
		get {
			// m_chapterNo already ends with a period and space, so a numbered chapter reads as
			// number, separator, extra space, then name; chapter 0 or below shows no number.
			if(m_chapterNo == string.Empty) {
				return m_chapterName;
			}
			return m_chapterNo + " " + m_chapterName;
		}
	}

	public List<TalkBoxReplay_config> talks {
		get {
			return m_talkGroups;
		}
	}

	public void OnClick() {

		if(PageTalkPlayer.obj == null) {
			return;
		}

		PageTalkPlayer.obj.SetTalkList(this);
	}

	public void SetInfo(short chapterID, List<TalkBoxReplay_config> talkGroups, short lastChapterID) {
		m_talkGroups = talkGroups;

		if(chapterID <= 0) {
			m_chapterName = STR.Get("UI1144");
		} else {
			m_chapterNo = STR.Get("UI0142", chapterID.ToString()) + ". ";
			m_chapterName = ConfigMgrHelper.GetChapterName(chapterID);
		}

		m_txtName.text = chapterName;

		// Chapters after the last one are greyed and skip the outline; the latest chapter's text
		// must have an Outline component.
		if(chapterID > lastChapterID) {
			m_txtName.color = new Color(0.66f, 0.66f, 0.66f, 1f);
			return;
		}

		if(chapterID == lastChapterID) {
			m_txtName.GetComponent<Outline>().effectColor = new Color(0.4f, 0f, 0, 1f);
		}
	}


}
