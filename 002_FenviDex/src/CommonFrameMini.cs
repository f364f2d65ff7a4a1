/*
 * Fills a small frame's title and wires its close button to remove the given page from the page
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonFrameMini : MonoBehaviour
{
    public CommonFrameMini()
    { }
    //标题
    public void SetFrameTitle(string title, Page page, bool isShowBtnClose = true)
    {
        transform.FindChild("txt_title").GetComponent<Text>().text = title;
        Button btn = transform.FindChild("btn_close").GetComponent<Button>();
        // Removing old listeners first keeps repeated calls from stacking several close handlers.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            PageMgr.RemoveTop(page);
        });
        btn.gameObject.SetActive(isShowBtnClose);
    }
}
