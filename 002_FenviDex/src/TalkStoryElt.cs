/*
 * One talk group entry in the replay list. SetInfo counts how many talks the story history has
 * unlocked, writes the title with that count and greys the entry when none are available. OnClick
 * starts the replay coroutine on this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UtilSys;
using FastBuf;

public class TalkStoryElt : MonoBehaviour {

	public Text m_txtName;

	UIColorAnim m_animArrow;
	UIColorAnim m_animColor;
	UIColorAnim m_animTitle;

	Color disableBackColor = new Color(1f, 1f, 1f, 0.7f);
	Color disableTextColor = new Color(0.66f, 0.66f, 0.66f, 1f);
	Color selectColor = new Color(0.3f, 0.3f, 0.3f, 0.5f);

	int m_enableTalkCount = 0;
	TalkBoxReplay_config m_talkGroupCfg;

	public bool isSelected {
		set {
			// Uses the animator cached by SetInfo, so SetInfo must run first.
			m_animColor.ChangeColor(value ? selectColor : UnityEngine.Color.white, 0.3f);
		}
	}
	

	public void OnClick() {

		if(PageTalkBox.obj != null) {
			return;
		}

		if(PageTalkPlayer.obj == null) {
			return;
		}

		if(m_enableTalkCount <= 0) {
			PageMgr.AddSystemMessage(STR.Get("UI1134"));
			return;
		}

		StartCoroutine(PageTalkPlayer.obj.TalkReplay(m_talkGroupCfg, this));
	}

	public void SetInfo(TalkBoxReplay_config talkGroupCfg) {

		m_talkGroupCfg = talkGroupCfg;

		m_enableTalkCount = TalkBoxMgr.single.GetEnableTalkCount(talkGroupCfg, Info.storyHistory.GetStoryHistory());

		// The title reads like "#Name (2/5)": unlocked talks over the group's total.
		m_txtName.text = "#" + STR.Get(talkGroupCfg.Title) + " (" + m_enableTalkCount + "/" + TalkBoxMgr.single.GetTalkGroupIDList(talkGroupCfg).Count + ")";

		m_animColor = GetComponent<UIColorAnim>();
		m_animTitle = Any.CHILD<UIColorAnim>(transform, "Name");
		m_animArrow = Any.CHILD<UIColorAnim>(transform, "BtnShow");
		

		if(m_enableTalkCount <= 0) {
			// A duration of 0 applies the grey colours at once.
			m_animColor.ChangeColor(disableBackColor, 0f);
			m_animTitle.ChangeColor(disableTextColor, 0f);
			m_animArrow.ChangeColor(disableTextColor, 0f);
		}
	}

}
