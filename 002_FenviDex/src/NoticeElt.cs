/*
 * Shows one notice row with category, title and date, and on click hands the whole stored notice
 * to the notice page for its detail view.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeElt : MonoBehaviour
{
    public Text category;

    public Text date;

    public Text title;

    private JNoticeInfo m_infoNot;

    /// <summary>
    /// Does nothing unless a PageNotice is open; SetInfo must have run first so m_infoNot is
    /// filled.
    /// </summary>
    public void OnClick()
    {
        if (!(PageNotice.obj == null))
        {
            PageNotice.obj.ShowNoticeContents(m_infoNot.title, m_infoNot.contents, m_infoNot.contentsLink, m_infoNot.contentsLinkText);
        }
    }

    public void SetInfo(JNoticeInfo infoNot)
    {
        m_infoNot = infoNot;
        category.text = infoNot.category;
        title.text = infoNot.title;
        date.text = infoNot.date;
    }
}
