/*
 * Shows a banner texture, and on click opens its link as a URL when it contains "://"; otherwise
 * it shows the link and contents in the notice page, if one exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using JClass;

public class BannerElt : MonoBehaviour
{
    public RawImage img;
	private JBannerInfo infoBanner;
	public void OnClick()
	{
        if (infoBanner.link.Contains("://"))
        {
            Application.OpenURL(infoBanner.link);
        }
        else
        {
            if (PageNotice.obj != null)
            {
                PageNotice.obj.ShowNoticeContents(infoBanner.link, infoBanner.contents, string.Empty, string.Empty);
            }
            
        }
    }

	public void SetInfo(JBannerInfo infoBan)
	{
		img.texture = infoBan.img;
		infoBanner = infoBan;
	}
}
