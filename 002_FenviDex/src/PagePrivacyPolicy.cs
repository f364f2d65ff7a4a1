/*
 * Page that fills its scrolling text with the localized privacy policy string on Awake and hides
 * the common frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PagePrivacyPolicy : Page
{
	RectTransform content;
	TextFit text;
	public PagePrivacyPolicy()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		text = transform.FindChild("Bg/Scroll View/Viewport/Content/Text").GetComponent<TextFit>();
		text.SetText(STR.Get("HELP20141"));
		ShowConmonFrame(false);
    }
}
