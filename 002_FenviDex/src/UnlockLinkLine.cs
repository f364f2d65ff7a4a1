/*
 * Switches a link line and its arrow between sprite index 0 when enabled and index 1 when
 * disabled. The line's own selector and the one on its UnlockArrow child are used.
 */
using FastBuf;
using UnityEngine;

/// <summary>
/// 英雄图鉴关系链连线
/// </summary>
public class UnlockLinkLine : MonoBehaviour {
	UUISpriteSelector m_imgLine;
	UUISpriteSelector m_imgArrow;

	public void SetLinkEnable(bool bEnable) {		
		m_imgLine.SetIndex(bEnable ? 0 : 1);
		m_imgArrow.SetIndex(bEnable ? 0 : 1);
	}

	protected void Awake() {
		m_imgLine = GetComponent<UUISpriteSelector>();
		m_imgArrow = transform.FindChild("UnlockArrow").GetComponent<UUISpriteSelector>();
	}
}
